/*
 * Encrypts and decrypts strings with AES in CFB mode, using 8-bit feedback and no padding, and
 * turns any key string into a 256-bit key with SHA-256. Encryption draws a fresh IV on every call
 * and returns it as 32 uppercase hex characters followed by the ciphertext in hex. Decryption
 * splits that layout back apart and rebuilds the bytes with StringToBytes. With one-byte feedback
 * the ciphertext is exactly as long as the UTF-8 plaintext.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace prtCloudEncrypter
{
	/// <summary>
	/// AES-256で暗号化するクラスです。
	/// </summary>
	internal class EncryptoAes256BFC
	{

		/// <summary>
		/// IVの16進文字列の長さ（16バイトのデータブロック＝32文字）
		/// </summary>
		private const int _DataBlockSize = 32;

		/// <summary>
		/// 共通鍵暗号AES-256、CFB(ストリーム暗号式のブロック暗号)
		/// </summary>
		/// <param name="encryptionKey"></param>
		/// <param name="decryptedString"></param>
		/// <returns></returns>
		internal string EncryptoAes256ByCFB(string encryptionKey, string decryptedString)
		{
			try
			{
				//暗号化アルゴリズム「AES」
				using (var aes = new RijndaelManaged())
				{
					aes.BlockSize = 128;    //AESは 128bit単位の暗号化。＝ AES-128
					aes.KeySize = 256;  //＝ AES-256
					aes.Mode = CipherMode.CFB;
					// One-byte feedback lets CFB work byte by byte, so PaddingMode.None accepts
					// any plaintext length.
					aes.FeedbackSize = 8;
					aes.Padding = PaddingMode.None;
					// A fresh IV per call means equal inputs encrypt differently, so the IV has to
					// travel with the output.
					aes.GenerateIV();
					// SHA-256 always yields 32 bytes, which matches KeySize 256 for any key
					// string, even an empty one.
					aes.Key = CreateHashSha256(encryptionKey);

					//①文字列をバイト配列hに変換
					byte[] h = Encoding.UTF8.GetBytes(decryptedString);

					//バイト配列tsEncrにhを暗号化
					byte[] tsEncr;
					using (ICryptoTransform encryptor = aes.CreateEncryptor())
					{
						using (var saveFrame = new MemoryStream())
						{
							using (CryptoStream cs = new CryptoStream(saveFrame, encryptor, CryptoStreamMode.Write))
							{
								using (BinaryWriter binaryWriter = new BinaryWriter(cs, Encoding.UTF8))
								{
									binaryWriter.Write(h);
									// Closing the writer also closes the CryptoStream, which
									// flushes the final bytes into saveFrame; MemoryStream.ToArray
									// still works after the stream is closed.
									binaryWriter.Close();   //リソースを明示的に破棄
									tsEncr = saveFrame.ToArray();
								}
							}
						}
					}

					//②暗号に使用したIVを文字列に変換
					byte[] ivBytes = new byte[16];
					aes.IV.CopyTo(ivBytes, 0);
					String ivStr = "";
					foreach (byte ib in ivBytes)
					{
						// Each byte becomes two uppercase hex digits, e.g. 0x0A becomes "0A", so
						// the 16 IV bytes give the 32 characters that decryption expects.
						ivStr += String.Format("{0:X2}", ib);
					}

					//②暗号をした文字列に変換
					String encrStr = "";
					foreach (byte eb in tsEncr)
					{
						encrStr += String.Format("{0:X2}", eb);
					}

					//ivStr(32文字) + 暗号文字列
					return ivStr + encrStr;
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// 共通鍵暗号AES-256、CFB(ストリーム暗号式のブロック暗号)で復号します。
		/// </summary>
		/// <param name="encryptionKey"></param>
		/// <param name="decryptedString"></param>
		/// <returns></returns>
		internal string DecryptoAes256ByCFB(string encryptionKey, string decryptedString)
		{
			try
			{
				// If the length of source data is not greater than data block size, fail.
				if (decryptedString.Length <= _DataBlockSize)
				{
					return string.Empty;
				}

				//暗号化アルゴリズム「AES」
				using (var aes = new RijndaelManaged())
				{
					aes.BlockSize = 128;    //AESは 128bit単位の暗号化。＝ AES-128
					aes.KeySize = 256;  //＝ AES-256
					aes.Mode = CipherMode.CFB;
					aes.FeedbackSize = 8;
					aes.Padding = PaddingMode.None;
					aes.Key = CreateHashSha256(encryptionKey);

					// The first 32 characters are the IV and the rest is the ciphertext, the same
					// layout the encryption method produces.
					string ivStr = decryptedString.Substring(0, _DataBlockSize);
					string encStr = decryptedString.Substring(_DataBlockSize);
					byte[] iv = this.StringToBytes(ivStr);
					byte[] encrs = this.StringToBytes(encStr);
					aes.IV = iv;

					byte[] bufferHex;
					using (ICryptoTransform dec = aes.CreateDecryptor())
					using (MemoryStream loadFrame = new MemoryStream(encrs))
					using (CryptoStream loadCrypt = new CryptoStream(loadFrame, dec, CryptoStreamMode.Read))
					using (BinaryReader binaryReader = new BinaryReader(loadCrypt, Encoding.UTF8))
					{
						//暗号の長さ分読み込む
						bufferHex = binaryReader.ReadBytes(encrs.Length);
					}

					// With no padding or integrity check, a wrong key gives garbled text here
					// rather than an exception.
					return Encoding.UTF8.GetString(bufferHex);
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// SHA-256でハッシュ値を作成します。
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		private byte[] CreateHashSha256(string source)
		{
			byte[] bs = Encoding.UTF8.GetBytes(source);
			SHA256 sha256 = new SHA256CryptoServiceProvider();

			byte[] buffer = sha256.ComputeHash(bs);

			return buffer;
		}

		/// <summary>
		/// バイトデータに変換します。
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		private byte[] StringToBytes(string source)
		{
			List<byte> list = new List<byte>();

			// Integer division drops an odd trailing character, "0AFF" becomes {0x0A, 0xFF}, and a
			// pair that is not hex makes Convert.ToByte throw.
			for (int i = 0; i < source.Length / 2; ++i)
			{
				list.Add(Convert.ToByte(source.Substring(i * 2, 2), 16));
			}

			return list.ToArray();
		}
	}
}
