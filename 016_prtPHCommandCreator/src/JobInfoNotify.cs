/*
 * Builds the job-information notification sent from printer to host. The constructor writes the
 * fixed header (Id FN, Cmd STS_job, Seq "001", Res N) and then a copy of the parameter object.
 * IsHeaderValid checks such a header again.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using prtDBDataCreator;
using prtPHCommandCreator.Common;

namespace prtPHCommandCreator
{
    /// <summary>
    ///  プリンターからホストへのジョブ情報通知クラス
    /// </summary>
    [JsonObject]
    public class JobInfoNotify : JsonData<JobInfoNotifyParam>, IParameter
    {
        /// <summary>
        /// ヘッダー内容の有効性テストを行う。
        /// </summary>
        /// <returns>有効性テスト結果</returns>
        public override bool IsHeaderValid()
        {
            //Seqのみはシステムが順番に生成するため、何もしない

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
                return false;
            }
            //　Seqが無い場合エラー
            if (HEADER.Seq is null || HEADER.Seq == string.Empty)
            {
                // Only the presence of Seq is tested here, so any non-empty text such as "abc"
                // passes. JsonHeader.IsHeaderValid, by contrast, needs a number from 1 to 999.
                return false;
            }
            //　ResがN以外の場合は、無効なのでエラー
            if (HEADER.Res != "N")
            {
                return false;
            }

            return true;
        }

        public JobInfoNotify(JobInfoNotifyParam jobInfoReqParam) : base()
        {
            // Neither the argument nor its Machine_config may be null, because the
            // JobInfoNotifyParam copy constructor dereferences both.
            SetJsonHeader();

            //  shallow cpoyがまずいので手前でディープコピーしてからセットする
            PARA = new JobInfoNotifyParam(jobInfoReqParam);
        }


        /// <summary>
        /// ジェイソンヘッダーのみメッセージを設定する
        /// </summary>
        private void SetJsonHeader()
        {
            // 1.ToString("D3") pads to three digits, giving "001".
            HEADER = new JsonHeader("FN", "STS_job", 1.ToString("D3"), "N");
        }

    }
}
