/*
 * Host-to-printer ACT_start_port request. IsHeaderValid accepts Id FC, any Cmd starting with ACT,
 * a non-empty Seq and Res N, and GetIsStart reads the On flag under Start.
 */
using System;
using Newtonsoft.Json;

namespace prtPHCommandCreator
{
    /// <summary>
    /// グラポリループバックポート「ACT_start_port」要求コマンド
    /// </summary>
    [JsonObject]
    public class StartPortRequest : JsonData<StartPortReqParam>, IParameter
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

        /// <summary>On指令有無取得</summary>
        /// <param name="isStart">起動指令</param>
        /// <returns>取得有無</returns>
        public bool GetIsStart(out bool isStart)
        {
            // Returning false separates a missing PARA or Start from an On that is false. For
            // example, {"Start":{"On":false}} returns true with isStart false. SchemaVersion and
            // Commands are not read here.
            isStart = false;
            if (PARA == null)
            {
                return false;
            }
            if (PARA.Start == null)
            {
                return false;
            }

            isStart = PARA.Start.On;

            return true;
        }
    }
}
