/*
 * Host-to-printer registration request. IsHeaderValid accepts Id FC with an ACT-prefixed Cmd, a
 * non-empty Seq and Res N, and GetIsRegister reads the On flag from PARA.
 */
using Newtonsoft.Json;
using System;

namespace prtPHCommandCreator
{
    /// <summary>
    /// 端末登録起動要求クラス
    /// </summary>
    [JsonObject]
    public class MachineRegisterRequest : JsonData<MachineRegisterReqParam>, IParameter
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

        /// <summary>登録指令有無取得</summary>
        /// <param name="isRegister">登録指令</param>
        /// <returns>取得有無</returns>
        public bool GetIsRegister(out bool isRegister)
        {
            // The return value separates an absent flag from a false one. With PARA or Register
            // null it returns false and isRegister stays false. With {"Register":{"On":true}} it
            // returns true and isRegister is true.
            isRegister = false;
            if (PARA == null)
            {
                return false;
            }
            if (PARA.Register == null)
            {
                return false;
            }

            isRegister = PARA.Register.On;

            return true;
        }

    }
}
