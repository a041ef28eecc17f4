/*
 * Decrypts an encrypted credential file into a destination path. The source path is fixed at
 * construction, and Decrypt passes it with this class's key and IV to
 * ZenravikEncrypter.DecryptFromBase64; when the source file is missing it returns false and writes
 * nothing.
 */
using System.IO;
using prtCloudEncrypter;

namespace StringResources
{
    class CredentialDecrypter
    {
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CredentialDecrypter(string sourceFilePath)
        {
            // Stored without checks; a null or empty path simply fails the File.Exists test in
            // Decrypt.
            m_sourceFilePath = sourceFilePath;
        }
        #endregion

        #region 暗复号

        /// <summary>
        /// 暗号化された認証情報キーファイルを復号して出力先に保存する
        /// </summary>
        /// <returns></returns>
        public bool Decrypt(string destinationFilePath)
        {
            // ファイルが存在しなければ、falseを返す
            if (File.Exists(m_sourceFilePath) == false)
            {
                return false;
            }

            // The success flag comes straight from DecryptFromBase64, and any exception it throws
            // goes up to the caller.
            return ZenravikEncrypter.DecryptFromBase64(m_sourceFilePath,destinationFilePath,m_key,m_iv);
            
        }

        #endregion

        #region メンバ変数
        string m_sourceFilePath = "";

        /// <summary>
        /// 暗号キー（RijndaelManaged用）
        /// </summary>
        private readonly byte[] m_key = {
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
        };


        /// <summary>
        /// 暗号IV（RijndaelManaged用）
        /// </summary>
        private readonly byte[] m_iv = {
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
        };
        #endregion //メンバ変数        
    }
}
