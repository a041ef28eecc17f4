using System;
using System.IO;
using prtCloudEncrypter;
using Xunit;

namespace Tests.Net48
{
    /// <summary>011 prtCloudEncrypter: a password and a file, each encrypted and decrypted back.</summary>
    public class CloudEncrypterTests
    {
        [Fact]
        public void PasswordIsDecryptedBackWithItsKey_AndATextShorterThanTheIvIsRefused()
        {
            Assert.True(PasswordEncrypter.EncryptPassword("key", "pässword", out string encrypted));
            Assert.True(PasswordEncrypter.EncryptPassword("key", "pässword", out string again));
            Assert.NotEqual(encrypted, again);   // a fresh IV each time
            Assert.True(PasswordEncrypter.DecryptPassword("key", encrypted, out string decrypted));
            Assert.Equal("pässword", decrypted);
            Assert.False(PasswordEncrypter.DecryptPassword("key", encrypted.Substring(0, 32), out _));
        }

        [Fact]
        public void FileIsDecryptedBack_AndAMissingFileIsRefused()
        {
            string dir = Path.Combine(Path.GetTempPath(), "encrypter-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            byte[] key = new byte[32], iv = new byte[16];
            key[0] = 7;
            File.WriteAllText(Path.Combine(dir, "plain.json"), "{\"EmailAddress\":\"user@example.com\"}");
            Assert.True(ZenravikEncrypter.EncryptToBase64(Path.Combine(dir, "plain.json"), Path.Combine(dir, "encrypted"), key, iv));
            Assert.DoesNotContain("user@example.com", File.ReadAllText(Path.Combine(dir, "encrypted")));
            Assert.True(ZenravikEncrypter.DecryptFromBase64(Path.Combine(dir, "encrypted"), Path.Combine(dir, "decrypted.json"), key, iv));
            Assert.Equal("{\"EmailAddress\":\"user@example.com\"}", File.ReadAllText(Path.Combine(dir, "decrypted.json")));
            Assert.False(ZenravikEncrypter.EncryptToBase64(Path.Combine(dir, "missing.json"), Path.Combine(dir, "out"), key, iv));
        }
    }
}
