/*
 * Authentication-status update request that carries the same NotifyAuthStatusReqParam block as the
 * notification. IsHeaderValid accepts Id FC, an ACT-prefixed Cmd, a non-empty Seq and Res N.
 */
using System;
using Newtonsoft.Json;

namespace prtPHCommandCreator
{
    /// <summary>
    /// 認証情報更新要求クラス
    /// </summary>
    [JsonObject]
    public class UpdateAuthStatusRequest : JsonData<NotifyAuthStatusReqParam>, IParameter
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
            // IDがFCの場合は、ホストからプリンターへの要求メッセージのみ送信、認められているため、それ以外はFalse
            if (HEADER.Id != "FC")
            {
                return false;
            }

            // Cmdがリクエストコマンドでない場合は、ホストから何かで受け取るため、それ以外はFalse
            if (!HEADER.Cmd.StartsWith("ACT"))
            {
                return false;
            }

            //　Seqが無い場合エラー
            if (HEADER.Seq is null || HEADER.Seq == string.Empty)
            {
                return false;
            }
            if (HEADER.Res != "N")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Leaves HEADER and PARA null. Newtonsoft.Json picks this parameterless constructor and
        /// then fills both from the JSON.
        /// </summary>
        public UpdateAuthStatusRequest() : base()
        {

        }
        /// <summary>
        /// A null argument gives a PARA whose Auth_config is null; nothing is thrown.
        /// </summary>
        public UpdateAuthStatusRequest(NotifyAuthStatusReqParam notifyAuthStatusReqParam) : base()
        {
            // The header is set first, then PARA through the NotifyAuthStatusReqParam copy
            // constructor, which shares the argument's Auth_config object.
            SetJsonHeader();

            //  shallow cpoyがまずいので手前でディープコピーしてからセットする
            PARA = new NotifyAuthStatusReqParam(notifyAuthStatusReqParam);
        }


        /// <summary>
        /// ジェイソンヘッダーのみメッセージを設定する
        /// </summary>
        private void SetJsonHeader()
        {
            HEADER = new JsonHeader("FN", "STS_notify_auth_status", 1.ToString("D3"), "N");
        }
    }
}
