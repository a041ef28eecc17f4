/*
 * Builds the machine-status notification sent from printer to host. The constructor sets the fixed
 * header and copies the parameter object. IsHeaderValid checks a header for Id FN, an STS prefix,
 * a non-empty Seq and Res N.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using prtDBDataCreator;
using prtPHCommandCreator.Common;

namespace prtPHCommandCreator
{
    /// <summary>
    ///  プリンターからホストへの状態通知クラス
    /// </summary>
    [JsonObject]
    public class MachineStatusNotify : JsonData<MachineStatusNotifyParam>, IParameter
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
                // Any non-empty Seq passes here, including non-numeric text.
                return false;
            }
            //　Resが有効応答以外の場合は、無効なのでエラー
            if (HEADER.Res != "N")
            {
                return false;
            }

            return true;
        }

        public MachineStatusNotify(MachineStatusNotifyParam machineStatusReqParam) : base()
        {
            // The header is set before PARA. The argument and its Machine_config must be non-null,
            // because the MachineStatusNotifyParam copy constructor reads both without a check.
            SetJsonHeader();

            //  shallow cpoyがまずいので手前でディープコピーしてからセットする
            PARA = new MachineStatusNotifyParam(machineStatusReqParam);
        }


        /// <summary>
        /// ジェイソンヘッダーのみメッセージを設定する
        /// </summary>
        private void SetJsonHeader()
        {
            // Seq is "001", the three-digit form produced by 1.ToString("D3").
            HEADER = new JsonHeader("FN", "STS_machine", 1.ToString("D3"), "N");
        }

    }
}
