/*
 * Assembles outgoing binary packets. Each sending method takes one fixed frame from
 * MG2CommandFormat and lets OverrideSendData write the payload bytes into it. It then stores a
 * one-byte checksum of the payload in the frame's last byte. A refused or throwing payload write
 * is logged and gives null. ACK and NAK frames are returned as they are, with no payload and no
 * checksum step.
 */
using prtPHCommandCreator.Common;
using System;


namespace prtPHCommandCreator
{
    /// <summary>
    /// コマンド端末操作用のパケット作成クラス
    /// </summary>
    public class MG2CommandCreator
    {
        /// <summary>コマンド端末仕様による確定済みJsonテクストクラス</summary>
        private MG2CommandFormat cmdFormat = new();

        public MG2CommandCreator()
        {
        }

        /// <summary>バイナリに対してSumを設定したものを返却</summary>
        /// <param name="header">ユニークヘッダー</param>
        /// <param name="pramaeter">ユニークパラメーター</param>
        /// <returns>送信文字列、失敗時はnull</returns>
        private byte[] AddSum(byte[] header, byte[] pramaeter)
        {
            try
            {
                // source starts as the frame from the format property. OverrideSendData may
                // replace it through ref, and the checksum is written into whatever array source
                // ends up holding.
                byte[] source = header;

                if (!cmdFormat.OverrideSendData(ref source, pramaeter))
                    return null;

                // The checksum covers only the payload bytes, not the fixed part of the frame.
                SetSum(pramaeter, ref source);
                return source;
            }
            catch (Exception ex)
            {
                Galtenex.Common.Log.InfoLog(ex.ToString());
                return null;
            }
        }
        /// <summary>バイナリのSum値を計算する</summary>
        /// <param name="source">計算対象</param>
        /// <returns>Sum値</returns>
        private byte getSumValue(byte[] source)
        {
            int sum = 0;
            foreach (byte s in source)
            {
                sum += s;
            }
            // Keeps the low eight bits of the byte total. Example: 0xFF + 0x02 = 257, and 257 &
            // 0xFF = 0x01.
            return (byte)(sum & 0xFF);
        }

        /// <summary>送信文字列の終端にSum値を設定する</summary>
        /// <param name="temp">Sum計算対象</param>
        /// <param name="send">送信文字列</param>
        private void SetSum(byte[] temp, ref byte[] send)
        {
            try
            {
                // An empty frame has no last byte to hold the sum, so the event is logged and the
                // frame is returned unchanged.
                if (send.Length == 0)
                {
                    Galtenex.Common.Log.InfoLog("srcData is empty");
                    return;
                }

                // Overwrites the final byte, so the frame must already reserve that position for
                // the sum.
                send[send.Length - 1] = getSumValue(temp);
            }
            catch (Exception ex)
            {
                Galtenex.Common.Log.InfoLog(ex.ToString());
            }
        }


        /// <summary>キープアライブ応答を返却する </summary>
        public byte[] RequestKeepAliveCommand(byte[] data)
        {
            return AddSum(cmdFormat.FormatKeepAliveRequest, data);
        }

        /// <summary>操作要求応答を返却する </summary>
        public byte[] ResponseOperationCommand(byte[] data)
        {
            return AddSum(cmdFormat.FormatOperationResponse, data);
        }

        /// <summary>状態要求応答を返却する </summary>
        public byte[] ResponceStatusCommand(byte[] data)
        {
            return AddSum(cmdFormat.FormatStatusResponse, data);
        }
        /// <summary>状態通知要求を返却する </summary>
        public byte[] NotifyStatusCommand(byte[] data)
        {
            return AddSum(cmdFormat.FormatNotifyStatus, data);
        }

        /// <summary>認証状態通知要求を返却する </summary>
        public byte[] NotifyAuthCommnad(byte[] data)
        {
            return AddSum(cmdFormat.FormatNotifyAuth, data);
        }

        /// <summary>ACK要求を返却する </summary>
        public byte[] ResponseAckCommand()
        {
            // Returned straight from the format object without AddSum, so no payload or checksum
            // is applied.
            return cmdFormat.FormatAckResponse;
        }

        /// <summary>NAK要求を返却する </summary>
        public byte[] ResponseNakCommand()
        {
            return cmdFormat.FormatNakResponse;
        }
    }

}
