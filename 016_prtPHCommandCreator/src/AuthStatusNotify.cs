/*
 * Builds and checks the authentication-status notification sent from printer to host. The
 * constructor fixes the header and stores a copy of the parameter object. IsHeaderValid tests a
 * received or built header against the same fixed values. A header built here always starts with
 * Seq "001".
 */
using Newtonsoft.Json;

namespace prtPHCommandCreator
{
    /// <summary>
    /// 認証状態通知クラス
    /// </summary>
    [JsonObject]
    public class AuthStatusNotify : JsonData<NotifyAuthStatusReqParam>, IParameter
    {
        /// <summary>
        /// ヘッダー内容の有効性テストを行う。
        /// </summary>
        /// <returns>有効性テスト結果</returns>
        public override bool IsHeaderValid()
        {
            //Seqのみはシステムが順番に生成するため、このリクエストに対してイレギュラーを中イバリデーションはしない

            // HEADERがnullの場合は、不正なメッセージとしてFalse
            if (HEADER is null)
            {
                return false;
            }
            // IDがFNの場合は、プリンターからホストへの通知メッセージのみ送信、認められているため、それ以外はFalse
            if (HEADER.Id != "FN")
            {
                return false;
            }
            // Cmdが通知コマンドでない場合は、それ以外はFalse
            if (!HEADER.Cmd.StartsWith("STS"))
            {
                // Any Cmd with the STS prefix passes, so a header for STS_job or STS_machine is
                // accepted here too. Only Id FN, the prefix, a non-empty Seq and Res N are
                // enforced.
                return false;
            }
            //　Seqが無い場合エラー
            if (HEADER.Seq is null || HEADER.Seq == string.Empty)
            {
                return false;
            }
            //　Resが左記以外の場合は、無効なのでエラー
            if (HEADER.Res != "N")
            {
                return false;
            }


            return true;
        }

        public AuthStatusNotify(NotifyAuthStatusReqParam notifyAuthStatusReqParam) : base()
        {
            // The header is set before PARA. Passing null gives a PARA whose Auth_config is null,
            // because the parameter's copy constructor returns early on null.
            SetJsonHeader();

            //  shallow cpoyがまずいので手前でディープコピーしてからセットする
            PARA = new NotifyAuthStatusReqParam(notifyAuthStatusReqParam);
        }


        /// <summary>
        /// ジェイソンヘッダーのみメッセージを設定する
        /// </summary>
        private void SetJsonHeader()
        {
            // Cmd matches NotifyCommandName.AuthStatus.
            HEADER = new JsonHeader("FN", "STS_notify_auth_status", 1.ToString("D3"), "N");
        }
    }
}
