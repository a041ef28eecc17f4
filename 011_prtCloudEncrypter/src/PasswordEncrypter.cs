/*
 * Static wrappers run EncryptoAes256BFC with a caller key and report success as a non-empty
 * result; decrypting 32 or fewer characters gives an empty result and false.
 */
namespace prtCloudEncrypter
{
	public class PasswordEncrypter
	{
		public static bool EncryptPassword(string key, string source, out string result) 
		{
			EncryptoAes256BFC encrypto = new EncryptoAes256BFC();
			result = encrypto.EncryptoAes256ByCFB(key, source);
			return string.IsNullOrEmpty(result) == false;
		}

		public static bool DecryptPassword(string key, string encrypted, out string result) 
		{
			EncryptoAes256BFC encrypto = new EncryptoAes256BFC();
			result = encrypto.DecryptoAes256ByCFB(key, encrypted);
			return string.IsNullOrEmpty(result) == false;
		}
	}
}
