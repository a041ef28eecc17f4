using Newtonsoft.Json;
using System;

namespace prtPHCommandCreator
{
    /// <summary>
    /// グラポリループバックポート「STS_keep_alive」要求コマンド
    /// プリンターからホストに送信する
    /// </summary>
    [JsonObject]
    public class KeepAliveRequest : JsonData<KeepAliveResParam>, IParameter
    {
        /// <summary>
        /// Header and an empty PARA are set at construction, so serializing produces "PARA":{}.
        /// </summary>
        public KeepAliveRequest() : base()
        {
            SetJsonHeader();

            PARA = new KeepAliveResParam();
        }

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
                // Accepts only FN ids with the STS_keep_alive command and Res of N,
                // matching the header set in SetJsonHeader.
                return false;
            }
            // IDがFNの場合は、プリンターからホストへの通知メッセージのみ送信、認められているため、それ以外はFalse
            if (HEADER.Id != "FN")
            {
                return false;
            }
            // CmdがSTS_keep_aliveでない場合は、False
            if (HEADER.Cmd != "STS_keep_alive")
            {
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

        /// <summary>
        /// ジェイソンヘッダーのみメッセージを設定する
        /// </summary>
        private void SetJsonHeader()
        {
            // Seq is always "001".
            HEADER = new JsonHeader("FN", "STS_keep_alive", 1.ToString("D3"), "N");
        }
    }


    /// <summary>
    /// プリンターからホストへのキープアライブ要求Parameterクラス
    /// パラメータ無し
    /// カラにすることによって空のPARA欄が作成される
    /// </summary>
    [JsonObject]
    public class KeepAliveResParam : IParameter
    {
        /// <summary>
        /// Has no members, so it serializes as an empty object {}.
        /// </summary>
        public KeepAliveResParam()
        {

        }
    }
}
