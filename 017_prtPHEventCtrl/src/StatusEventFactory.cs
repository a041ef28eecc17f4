/*
 * Turns an incoming frame into a status request event in the same way as the operation factory,
 * but only one command is recognised. Classification checks that byte 5 is 0 and that the JSON
 * header has Id "FC", Res "N" and Cmd "ACT_status_init". Its builder then parses the payload into
 * StartPortRequest and creates a NotifyPortStartRequestEvent only when the start flag is true.
 * Every other outcome returns false with the undefined-command frame as the reply. The client
 * given to the constructor is passed into the event.
 */
using prtPHCommandCreator;
using Galtenex.Common;
using System.Net.Sockets;
using System.Text;
using static prtPHEventCtrl.StatusEventFactory;

namespace prtPHEventCtrl
{
    /// <summary>
    /// ステータス系イベントファクトリクラス
    /// </summary>
    public class StatusEventFactory
    {
        /// <summary>
        /// ステータスの要求タイプ
        /// </summary>
        public enum StatusRequestType
        {
            /// <summary>
            /// -1 is the sentinel for unrecognised frames, and StatusNotifyInit = 0 is the only
            /// real type.
            /// </summary>
            NotStatusRequest = -1
            /// <summary>
            /// ステータス初期化通知
            /// </summary>
            , StatusNotifyInit = 0
        }

        /// <summary>
        /// TCPクライアント
        /// </summary>
        private TcpClient tcpClient;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public StatusEventFactory(TcpClient tcpClient)
        {
            // The client is passed unchanged into the port-start event. The factory itself does
            // not use it.
            this.tcpClient = tcpClient;
        }

        /// <summary>
        /// 受信したMG2コマンドから、イベント処理用のクラスとヘッダー情報を作成します。
        /// </summary>
        /// <param name="requestCommand">受信したコマンド</param>
        /// <param name="requestEvent">作成したイベント処理用クラスのインスタンスへの参照</param>
        /// <param name="responseCommand">必要に応じて作成したエラー応答
        ///                               （要求に対応するイベントクラスがない場合はnullまたはNotSupported応答）</param>
        /// <returns>true:イベント処理用クラス作成成功 / false:作成失敗</returns>
        public bool CreateFromCommand(byte[] requestCommand
            , out StatusRequestEvent requestEvent
            , out byte[] responseCommand)
        {
            requestEvent = null;
            responseCommand = null;

            // A null, short, wrong-ID or unrecognised frame is classified as NotStatusRequest and
            // answered with the undefined-command frame and false.
            StatusRequestType statusType = GetStatusRequestType(requestCommand);

            return CreateFromCommand(statusType
                , requestCommand
                , out requestEvent
                , out responseCommand);
        }

        /// <summary>
        /// 受信したMG2コマンドから、ステータス要求系イベントの種類を取得します。
        /// </summary>
        /// <param name="requestCommand">受信したコマンド</param>
        /// <returns>ステータスイベントの種類</returns>
        private StatusRequestType GetStatusRequestType(byte[] requestCommand)
        {
            if (!IsStatusRequestCommand(requestCommand))
            {
                return StatusRequestType.NotStatusRequest;
            }

            string json;
            if (!GetMG2JsonData(requestCommand, out json))
            {
                return StatusRequestType.NotStatusRequest;
            }

            // The lenient Deserialize returns null on failure. Only the header is read here, and
            // the builder parses the payload again.
            var reqCmd = JsonData<CommonReqParam>.Deserialize<CommonRequest>(json);
            if (reqCmd == null)
            {
                return StatusRequestType.NotStatusRequest;
            }

            var hdr = reqCmd.HEADER;
            // The same Id and Res rule as in the operation factory applies. Because both byte
            // checks are identical as well, Cmd alone decides which factory accepts a frame.
            if (hdr.Id != "FC" || hdr.Res != "N")
            {
                return StatusRequestType.NotStatusRequest;
            }

            switch (hdr.Cmd)
            {
                // The match is exact and case-sensitive; any other Cmd falls to the default.
                case "ACT_status_init":
                    return StatusRequestType.StatusNotifyInit;
                default:
                    return StatusRequestType.NotStatusRequest;
            }
        }

        /// <summary>
        /// 受信したMG2コマンドから、コマンドの種別とMG2のリクエスト取引情報を作成します。
        /// </summary>
        /// <param name="operationType">ステータスイベントの種類</param>
        /// <param name="cmd">受信したコマンド</param>
        /// <param name="requestEvent">作成したイベント処理用クラスのインスタンスへの参照</param>
        /// <param name="responseCommand">応答要求を作成する必要があればnullではない値が設定される</param>
        /// <returns>true:イベント処理用クラス作成成功 / false:作成失敗</returns>
        private bool CreateFromCommand(StatusRequestType operationType
                                    , byte[] cmd
                                    , out StatusRequestEvent requestEvent
                                    , out byte[] responseCommand)
        {
            requestEvent = null;
            responseCommand = null;

            switch (operationType)
            {
                case StatusRequestType.StatusNotifyInit:
                    Log.InfoLog("Received status notify init command.");
                    return CreatePortStartRequestEvent(cmd, out requestEvent, out responseCommand);
                default:
                    Log.InfoLog("Received unknown or unsupported command.");
                    // Anything that is not a status-init request is answered with the
                    // undefined-command frame.
                    responseCommand = MG2CommandUtility.ResponseUndefinedCommand();
                    return false;
            }
        }

        /// <summary>
        /// 受信したMG2コマンドから、ポート初期化通知用イベントを作成し、要求情報をセットします。
        /// </summary>
        /// <param name="cmd">受信したコマンド</param>
        /// <param name="requestEvent">作成したイベント処理用クラスのインスタンスへの参照</param>
        /// <param name="resCmd">応答要求を作成する必要があればnullではない値が設定される</param>
        private bool CreatePortStartRequestEvent(byte[] cmd, out StatusRequestEvent requestEvent, out byte[] resCmd)
        {
            requestEvent = null;
            resCmd = null;

            if (!GetMG2JsonData(cmd, out string reqJson))
            {
                Log.InfoLog("Failed to extract or parse printer JSON data.");
                resCmd = MG2CommandUtility.ResponseUndefinedCommand();
                return false;
            }

            // The payload is parsed into StartPortRequest. A failure is answered with the
            // undefined-command frame, like every rejection in this builder.
            if (!JsonData<StartPortReqParam>.Deserialize(reqJson, out StartPortRequest req))
            {
                Log.InfoLog("Deserialization of StartPortRequest failed.");
                resCmd = MG2CommandUtility.ResponseUndefinedCommand();
                return false;
            }

            // A missing or unreadable start flag is rejected before any field under PARA is read.
            if (!req.GetIsStart(out bool isStart))
            {
                Log.InfoLog("Invalid request data.");
                resCmd = MG2CommandUtility.ResponseUndefinedCommand();
                return false;
            }

            if (isStart)
            {
                // Commands is null when PARA or Start is missing, and it is passed to the event as
                // it is.
                var commands = req.PARA?.Start?.Commands;

                requestEvent = new NotifyPortStartRequestEvent(this.tcpClient, cmd, commands);
            }
            else
            { 
                // 開始要求以外は未定義コマンドとして応答
                resCmd = MG2CommandUtility.ResponseUndefinedCommand();
                // A request with the start flag false is rejected like an unknown command.
                return false;
            }

            return true;
        }

        /// <summary>
        /// 受信したコマンドがステータス要求IDを持っているかをチェックします。
        /// </summary>
        /// <param name="data">受信したコマンド</param>
        /// <returns>true:要求IDあり / false:なし</returns>
        private bool IsStatusRequestCommand(byte[] data)
        {
            // データがそもそもないならfalse
            if (data == null || data.Length < 6)
            {
                return false;
            }

            // The test on byte 5 matches IsOperationRequestCommand exactly.
            return data[5] == 0;    // PCTOOLと同じ方法
        }

        /// <summary>
        /// 受信したコマンドからメッセージデータを分離してJSON形式の文字列として返します。
        /// 内部エラーでnullを返す場合もあります。
        /// </summary>
        /// <param name="srcData">受信したコマンド</param>
        /// <param name="jsonString">JSON形式のメッセージデータ</param>
        /// <returns>true:分離成功 / false:失敗</returns>
        private bool GetMG2JsonData(byte[] srcData, out string jsonString)
        {
            jsonString = null;

            // MG2コマンドのバイナリ配列の先頭から、MG2のデータ（JSON文字列）部分を取り出す
            if (!MG2CommandUtility.ExtractDataPart(srcData, out byte[] mg2data))
            {
                // This fails whenever ExtractDataPart fails: a null frame, fewer than five bytes,
                // a negative length, or a frame shorter than the header plus the length.
                return false;
            }

            // バイナリコマンドを文字として認識
            jsonString = System.Text.Encoding.ASCII.GetString(mg2data);
            // Bytes above 0x7F decode to '?', and an empty payload gives an empty string.
            return true;
        }
    }
}
