/*
 * Encrypts and decrypts whole files with AES under a key and IV supplied by the caller. The source
 * file is read fully into memory and the result is written as raw bytes, overwriting the result
 * path. Any exception, including a missing file or a key or IV of the wrong size, is reported as
 * false rather than thrown. No Base64 text is produced; the encrypted file holds raw ciphertext.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace prtCloudEncrypter
{
	public class ZenravikEncrypter
	{
		/// <summary>
		/// ファイルを暗号化して、結果ファイルに書き込む
		/// </summary>
		/// <param name="sourceFilePath">暗号化するファイルのパス</param>
		/// <param name="resultFilePath">結果ファイルのパス</param>
		/// <param name="key"></param>
		/// <param name="iv"></param>
		/// <returns></returns>
		public static bool EncryptToBase64(String sourceFilePath, string resultFilePath, byte[] key, byte[] iv)
		{
			try
			{
				// AesManaged defaults to CBC with PKCS7 padding, so 30 input bytes become 32 and
				// 32 become 48.
				using (var aes = new AesManaged())
				using (var encryptor = aes.CreateEncryptor(key, iv))
				using (var encryptedStream = new MemoryStream())
				{
					byte[] resultEncryptedJson;
					using (var cs = new CryptoStream(encryptedStream, encryptor, CryptoStreamMode.Write))
					{
						byte[] jsonData = null;
						using (FileStream fileStream = new FileStream(sourceFilePath, FileMode.Open))
						{
							jsonData = new byte[fileStream.Length];
							fileStream.Read(jsonData, 0, jsonData.Length);
						}

						cs.Write(jsonData, 0, jsonData.Length);
						// Writes the padded last block before encryptedStream is read.
						cs.FlushFinalBlock();
					}
					resultEncryptedJson = encryptedStream.ToArray();

					File.WriteAllBytes(resultFilePath, resultEncryptedJson);
				}
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// 暗号化データを復号する
		/// </summary>
		/// <param name="sourceFilePath">暗号化されたファイルのパス</param>
		/// <param name="resultFilePath">結果ファイルのパス</param>
		/// <param name="key"></param>
		/// <param name="iv"></param>
		/// <returns></returns>
		public static bool DecryptFromBase64(String sourceFilePath, string resultFilePath, byte[] key, byte[] iv)
		{
			try
			{
				using (FileStream fileStream = new FileStream(sourceFilePath, FileMode.Open))
				{
					byte[] encEncryptedData = new byte[fileStream.Length];
					fileStream.Read(encEncryptedData, 0, encEncryptedData.Length);
					using (var ms = new MemoryStream(encEncryptedData))
					using (var aes = new AesManaged())
					using (var decryptor = aes.CreateDecryptor(key, iv))
					{
						using (var cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
						{
							// The buffer matches the ciphertext length, which padding makes longer
							// than the plaintext, so the bytes Read does not fill stay zero.
							byte[] buffer = new byte[encEncryptedData.Length];
							cs.Read(buffer, 0, buffer.Length);

							File.WriteAllBytes(resultFilePath, buffer);
						}
						// Reading the file back as text and trimming NUL characters from both ends
						// removes those leftover zero bytes.
						string resultStr = File.ReadAllText(resultFilePath);
						resultStr = resultStr.Trim('\0');
						File.WriteAllText(resultFilePath, resultStr);
					}
				}
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}
	}
}
