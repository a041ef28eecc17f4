/*
 * Builds an access key from 20 characters drawn evenly from an uppercase letter and digit seed by
 * a cryptographic random generator. It puts a fixed string in front and encrypts the whole with
 * EncryptoAes256BFC, using that same string as the key. The result is hex text that starts with a
 * 32-character IV.
 */
using System.Text;
using System.Security.Cryptography;

namespace prtCloudEncrypter
{
    /// <summary>
    /// 認可用アクセスキーを作成するクラス
    /// </summary>
    public class AuthorizationKeyCreator
    {
        /// <summary>
        /// 接頭辞
        /// </summary>
        private const string _SuffixKey = "YOUR_ACCESS_KEY_PREFIX";

        /// <summary>
        /// 認証連続文字列作成用の種
        /// </summary>
        private const string _CreateKeySeed = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

        /// <summary>
        /// 認可用アクセスキーを生成します。
        /// </summary>
        /// <param name="accessKey">アクセスキー</param>
        /// <returns></returns>
        public static bool CreateAccessKey(out string accessKey)
        {
            //ランダム生成＝種から指定した桁数だけランダム抽出して文字列作成
            char[] chars = new char[20];
            // With 36 seed characters, 256 / 36 = 7 and limit = 252, so bytes 252 to 255 are
            // discarded and each character is reached by exactly 7 byte values.
            int limit = _CreateKeySeed.Length * (256 / _CreateKeySeed.Length);
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                byte[] b = new byte[1];
                // i advances only when a byte is accepted.
                for (int i = 0; i < chars.Length; )
                {
                    rng.GetBytes(b);
                    if (b[0] < limit)
                    {
                        chars[i++] = _CreateKeySeed[b[0] % _CreateKeySeed.Length];
                    }
                }
            }
            string s = new string(chars);
            //接頭辞とランダム部分を結合
            string target = _SuffixKey + s;

            //接頭辞を共通鍵として、暗号化する
            EncryptoAes256BFC encrypt = new EncryptoAes256BFC();
            accessKey = encrypt.EncryptoAes256ByCFB(_SuffixKey, target);

            return string.IsNullOrEmpty(accessKey) == false;
        }
    }
}
