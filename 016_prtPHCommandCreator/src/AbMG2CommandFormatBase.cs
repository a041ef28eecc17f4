using prtPHCommandCreator.Common;

namespace prtPHCommandCreator
{
    /// <summary>
    /// コマンド端末操作用のフォーマット情報基本クラス
    /// </summary>
    public abstract class AbMG2CommandFormatBase
    {
        /// <summary>バッファ上書き送信文字列</summary>
        /// <param name="source">送信用ジェイソン文字列</param>
        /// <param name="sendData">上書きするデータ</param>
        /// <returns>成否</returns>
        public abstract bool OverrideSendData(ref byte[] source, byte[] sendData);

        /// <summary>キープアライブ応答用送信文字列</summary>
        public abstract byte[] FormatKeepAliveRequest { get; }

        /// <summary>操作要求応答用送信文字列</summary>
        public abstract byte[] FormatOperationResponse { get; }

        /// <summary>状態要求応答用送信文字列</summary>
        public abstract byte[] FormatStatusResponse { get; }

        /// <summary>状態通知用送信文字列</summary>
        public abstract byte[] FormatNotifyStatus { get; }

        /// <summary>認証状態通知用送信文字列</summary>
        public abstract byte[] FormatNotifyAuth { get; }

        /// <summary>ACK応答用送信文字列</summary>
        public abstract byte[] FormatAckResponse { get; }

        /// <summary>NAK応答用送信文字列</summary>
        public abstract byte[] FormatNakResponse { get; }
    }
}
