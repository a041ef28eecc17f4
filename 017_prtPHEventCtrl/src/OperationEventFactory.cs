/*
 * Turns an incoming frame into the matching operation request event, tied to the TcpClient given
 * to the constructor. The public CreateFromCommand first classifies the frame. Byte 5 must be 0,
 * the JSON header must have Id "FC" and Res "N", and its Cmd string selects the enum value. The
 * private overload then hands off to one builder per type. Each builder parses the payload again
 * into its own request type and checks the required fields. It either sets requestEvent and
 * returns true, or usually sets responseCommand to an error reply and returns false. The register,
 * unregister, auth and show-screen events get a handler from the PHOperationEventManager
 * singleton.
 */
using System.Net.Sockets;
using prtPHCommandCreator;
using Galtenex.Common;
using static prtPHEventCtrl.OperationEventFactory;

namespace prtPHEventCtrl
{
    /// <summary>
    /// オペレーション系イベントファクトリクラス
    /// </summary>
    public class OperationEventFactory
    {
        /// <summary>
        /// オペレーションの要求タイプ
        /// </summary>
        public enum OperationRequestType
        {
            /// <summary>
            /// -1 marks anything not recognised. The members after MachineInfoRequest = 1 count on
            /// from it, so NotifyAuthStatus is 2, MachineInfoListRequest 3 and ShowScreenRequest 4.
            /// </summary>
            NotOperationRequest = -1
            /// <summary>
            /// プリンターの追加/削除
            /// </summary>
            , AddPrinter = 0
            /// <summary>
            /// プリンター情報要求
            /// </summary>
            , MachineInfoRequest = 1
            /// <summary>
            /// 認証情報変更
            /// </summary>
            , NotifyAuthStatus
            /// <summary>
            /// プリンター情報リスト　情報要求
            /// </summary>
            , MachineInfoListRequest
            /// <summary>
            /// プリンタに対する指示
            /// </summary>
            , ShowScreenRequest
        }

        /// <summary>
        /// TCPクライアント
        /// </summary>
        private TcpClient tcpClient;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OperationEventFactory(TcpClient tcpClient)
        {
            // The client is passed unchanged to every event this factory builds. The factory
            // itself never reads from it or writes to it.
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
            , out OperationRequestEvent requestEvent
            , out byte[] responseCommand)
        {
            requestEvent = null;
            responseCommand = null;

            // A frame that is null, short, has the wrong ID byte or header, or has an unknown Cmd
            // becomes NotOperationRequest. The overload below answers that with the
            // undefined-command frame and false.
            OperationRequestType operationType = GetOperationRequestType(requestCommand);

            return CreateFromCommand(operationType
                , requestCommand
                , out requestEvent
                , out responseCommand);
        }

        /// <summary>
        /// 受信したMG2コマンドから、オペレーション要求系イベントの種類を取得します。
        /// </summary>
        /// <param name="requestCommand">受信したコマンド</param>
        /// <returns>オペレーションイベントの種類</returns>
        private OperationRequestType GetOperationRequestType(byte[] requestCommand)
        {
            // Byte 5 must be 0 before any JSON is read.
            if (!IsOperationRequestCommand(requestCommand))
            {
                return OperationRequestType.NotOperationRequest;
            }

            string json;
            if (!GetMG2JsonData(requestCommand, out json))
            {
                return OperationRequestType.NotOperationRequest;
            }

            // This lenient Deserialize returns null on failure. Only the header matters here; each
            // builder parses the same payload again into its own request type.
            var reqCmd = JsonData<CommonReqParam>.Deserialize<CommonRequest>(json);
            if (reqCmd == null)
            {
                return OperationRequestType.NotOperationRequest;
            }

            var hdr = reqCmd.HEADER;
            // Only Id "FC" together with Res "N" counts as a request. Any other pair is handled
            // like an unknown command.
            if (hdr.Id != "FC" || hdr.Res != "N")
            {
                return OperationRequestType.NotOperationRequest;
            }

            // Cmd must match exactly, including case. For example, "INF_machine_list" maps to
            // MachineInfoListRequest, while a differently cased spelling falls to the default.
            switch (hdr.Cmd)
            {
                case "ACT_machine_register":
                    return OperationRequestType.AddPrinter;
                case "INF_machine":
                    return OperationRequestType.MachineInfoRequest;
                case "INF_machine_list":
                    return OperationRequestType.MachineInfoListRequest;
                case "ACT_notify_auth_status":
                    return OperationRequestType.NotifyAuthStatus;
                case "ACT_show_screen":
                    return OperationRequestType.ShowScreenRequest;
                default:
                    return OperationRequestType.NotOperationRequest;
            }
        }

        /// <summary>
        /// 受信したMG2コマンドから、コマンドの種別とMG2のリクエスト取引情報を作成します。
        /// </summary>
        /// <param name="operationType">オペレーションイベントの種類</param>
        /// <param name="cmd">受信したコマンド</param>
        /// <param name="requestEvent">作成したイベント処理用クラスのインスタンスへの参照</param>
        /// <param name="responseCommand">応答要求を作成する必要があればnullではない値が設定される</param>
        /// <returns>true:イベント処理用クラス作成成功 / false:作成失敗</returns>
        private bool CreateFromCommand(OperationRequestType operationType
                                    , byte[] cmd
                                    , out OperationRequestEvent requestEvent
                                    , out byte[] responseCommand)
        {
            requestEvent = null;
            responseCommand = null;

            // Each case logs the request and hands off to its builder. The builder's return value
            // and response are passed back unchanged.
            switch (operationType)
            {
                case OperationRequestType.AddPrinter:
                    Log.InfoLog("Received printer registration/unregistration request.");
                    return CreateAddPrinterEvent(cmd, out requestEvent, out responseCommand);

                case OperationRequestType.MachineInfoRequest:
                    Log.InfoLog("Received machine information request.");
                    return CreatePrinterInfoRequestEvent(cmd, out requestEvent, out responseCommand);

                case OperationRequestType.MachineInfoListRequest:
                    Log.InfoLog("Received machine information list request.");
                    return CreatePrinterInfoListRequestEvent(cmd, out requestEvent, out responseCommand);

                case OperationRequestType.NotifyAuthStatus:
                    Log.InfoLog("Received authentication status notification request.");
                    return CreateAuthChangeEvent(cmd, out requestEvent, out responseCommand);
                case OperationRequestType.ShowScreenRequest:
                    Log.InfoLog("Received show screen request.");
                    return CreateShowScreenEvent(cmd, out requestEvent, out responseCommand);
                default:
                    Log.InfoLog("Received unknown or unsupported command.");
                    // An unrecognised type is the only case decided here without a builder. It is
                    // answered with the undefined-command frame.
                    responseCommand = MG2CommandUtility.ResponseUndefinedCommand();
                    return false;
            }
        }

        /// <summary>
        /// 受信したMG2コマンドから、プリンター追加／削除用イベントを作成し、要求情報をセットします。
        /// 要求に不正がある場合はnullを設定します。
        /// </summary>
        /// <param name="cmd">受信したコマンド</param>
        /// <param name="requestEvent">作成したイベント処理用クラスのインスタンスへの参照</param>
        /// <param name="resCmd">応答要求を作成する必要があればnullではない値が設定される</param>
        private bool CreateAddPrinterEvent(byte[] cmd, out OperationRequestEvent requestEvent, out byte[] resCmd)
        {
            requestEvent = null;
            resCmd = null;

            if (!GetMG2JsonData(cmd, out string reqJson))
            {
                Log.InfoLog("Failed to extract or parse printer JSON data.");
                resCmd = MG2CommandUtility.ResponseUndefinedCommand();
                return false;
            }

            // The payload is parsed into MachineRegisterRequest. This failure, like every
            // rejection in this builder, is answered with the undefined-command frame.
            if (!JsonData<MachineRegisterReqParam>.Deserialize(reqJson, out MachineRegisterRequest req))
            {
                Log.InfoLog("Deserialization of MachineRegisterRequest failed.");
                resCmd = MG2CommandUtility.ResponseUndefinedCommand();
                return false;
            }

            // The flag chooses between register and unregister. Without it, the request is
            // rejected before Machine_config is examined.
            if (!req.GetIsRegister(out bool isRegister))
            {
                Log.InfoLog("Missing registration flag in request.");
                resCmd = MG2CommandUtility.ResponseUndefinedCommand();
                return false;
            }

            if (req?.PARA?.Machine_config == null)
            {
                Log.InfoLog("No register info.");
                resCmd = MG2CommandUtility.ResponseUndefinedCommand();
                return false;
            }

            // DashBoardStatusUtility derives the connection info from Machine_config, and both
            // events receive it.
            var connectionInfo = DashBoardStatusUtility.GetConnectionInfo(req.PARA.Machine_config);

            if (isRegister)
            {
                // Registration binds the singleton manager's AddPrinter as the handler, and the
                // unregister branch binds DeletePrinter. Both events also keep the raw frame and
                // the shared client.
                requestEvent = new PrinterRegisterRequestEvent(this.tcpClient, cmd, connectionInfo, PHOperationEventManager.GetInstance().AddPrinter);
            }
            else
            {
                requestEvent = new PrinterUnregisterRequestEvent(this.tcpClient, cmd, connectionInfo, PHOperationEventManager.GetInstance().DeletePrinter);
            }

            return true;
        }

        /// <summary>
        /// 受信したMG2コマンドから、プリンター情報取得用イベントを作成し、要求情報をセットします。
        /// </summary>
        /// <param name="cmd">受信したコマンド</param>
        /// <param name="responseCommand">応答要求を作成する必要があればnullではない値が設定される</param>
        /// <param name="requestEvent">作成したイベント処理用クラスのインスタンスへの参照</param>
        private bool CreatePrinterInfoRequestEvent(byte[] cmd, out OperationRequestEvent requestEvent, out byte[] responseCommand)
        {
            requestEvent = null;
            responseCommand = null;

            // リクエストデータ部のJSONデータを取り出し、コマンド情報に追加
            string jsonData;
            if (!GetMG2JsonData(cmd, out jsonData))
            {
                Log.InfoLog("Failed to extract or parse printer JSON data.");
                responseCommand = MG2CommandUtility.ResponseUndefinedCommand();
                return false;
            }

            // リクエストコマンドの変換
            if (!JsonData<MachineInfoReqParam>.Deserialize(jsonData, out MachineInfoRequest request))
            {
                Log.InfoLog("Deserialization of MachineInfoRequest failed.");
                responseCommand = MG2CommandUtility.ResponseUndefinedCommand();
                return false;
            }

            // Only the presence of Machine_config is checked; interpreting its contents is left to
            // GetConnectionInfo.
            if (request?.PARA?.Machine_config == null)
            {
                Log.InfoLog("No acquisition info.");
                responseCommand = MG2CommandUtility.ResponseUndefinedCommand();
                return false;
            }

            var connectionInfo = DashBoardStatusUtility.GetConnectionInfo(request.PARA.Machine_config);

            // No manager handler is passed here, unlike the register, auth and show-screen events.
            requestEvent = new MachineInfoRequestEvent(this.tcpClient, cmd, connectionInfo);

            return true;
        }

        /// <summary>
        /// 受信したMG2コマンドから、プリンター情報リスト取得用イベントを作成し、要求情報をセットします。
        /// </summary>
        /// <param name="cmd">受信したコマンド</param>
        /// <param name="responseCommand">応答要求を作成する必要があればnullではない値が設定される</param>
        /// <param name="requestEvent">作成したイベント処理用クラスのインスタンスへの参照</param>
        private bool CreatePrinterInfoListRequestEvent(byte[] cmd, out OperationRequestEvent requestEvent, out byte[] responseCommand)
        {
            requestEvent = null;
            responseCommand = null;

            // リクエストデータ部のJSONデータを取り出し、コマンド情報に追加
            string jsonData;
            if (!GetMG2JsonData(cmd, out jsonData))
            {
                Log.InfoLog("Failed to extract or parse printer JSON data.");
                responseCommand = MG2CommandUtility.ResponseUndefinedCommand();
                return false;
            }

            // リクエストコマンドの変換
            if (!JsonData<MachineInfoListReqParam>.Deserialize(jsonData, out MachineInfoListRequest request))
            {
                Log.InfoLog("Deserialization of MachineInfoRequest failed.");
                responseCommand = MG2CommandUtility.ResponseUndefinedCommand();
                return false;
            }

            // Kind must be present, but it is not passed on. The event receives only the client
            // and the raw frame.
            if (request?.PARA?.Kind == null)
            {
                Log.InfoLog("No acquisition info.");
                responseCommand = MG2CommandUtility.ResponseUndefinedCommand();
                return false;
            }

            requestEvent = new MachineInfoListRequestEvent(this.tcpClient, cmd);

            return true;
        }

        /// <summary>
        /// 受信したMG2コマンドから、認証情報変更用イベントを作成し、要求情報をセットします。
        /// </summary>
        /// <param name="cmd">受信したコマンド</param>
        /// <param name="responseCommand">応答要求を作成する必要があればnullではない値が設定される</param>
        /// <param name="requestEvent">作成したイベント処理用クラスのインスタンスへの参照</param>
        private bool CreateAuthChangeEvent(byte[] cmd, out OperationRequestEvent requestEvent, out byte[] responseCommand)
        {
            requestEvent = null;
            responseCommand = null;

            // リクエストデータ部のJSONデータを取り出し、コマンド情報に追加
            string jsonData;
            if (!GetMG2JsonData(cmd, out jsonData))
            {
                Log.InfoLog("Failed to extract or parse printer JSON data.");
                responseCommand = MG2CommandUtility.ResponseUndefinedCommand();
                return false;
            }

            // リクエストコマンドの変換
            if (!JsonData<NotifyAuthStatusReqParam>.Deserialize(jsonData, out UpdateAuthStatusRequest request))
            {
                Log.InfoLog("Deserialization of NotifyAuthStatusRequest failed.");
                responseCommand = MG2CommandUtility.ResponseUndefinedCommand();
                return false;
            }

            // A missing Auth_config is answered with the undefined-command frame, like the other
            // field checks.
            if (request?.PARA?.Auth_config == null)
            {
                Log.InfoLog("No acquisition info.");
                responseCommand = MG2CommandUtility.ResponseUndefinedCommand();
                return false;
            }

            // Auth_config is known to be non-null here. Request_type and Updated_at_uts may still
            // be null, and AuthConfig.TryParse deals with them.
            string reqType = request?.PARA?.Auth_config.Request_type;
            string updatedUTS = request?.PARA?.Auth_config.Updated_at_uts;

            // This is the only rejection in this factory that returns false with responseCommand
            // still null. The caller then has no reply to send.
            if (!AuthConfig.TryParse(reqType, updatedUTS, out var authConfig))
            {
                // パース失敗時は応答なしで終了
                return false;
            }

            // The parsed AuthConfig and the manager's ChangeAuth handler go into the event
            // together with the raw frame.
            requestEvent = new UpdateAuthStatusRequestEvent
                (this.tcpClient
                , cmd
                , authConfig
                , PHOperationEventManager.GetInstance().ChangeAuth);

            return true;
        }
        /// <summary>
        /// 受信したMG2コマンドから、画面表示用イベントを作成し、要求情報をセットします。
        /// </summary>
        /// <param name="cmd">受信したコマンド</param>
        /// <param name="responseCommand">応答要求を作成する必要があればnullではない値が設定される</param>
        /// <param name="requestEvent">作成したイベント処理用クラスのインスタンスへの参照</param>
        private bool CreateShowScreenEvent(byte[] cmd, out OperationRequestEvent requestEvent, out byte[] responseCommand)
        {
            requestEvent = null;
            responseCommand = null;

            // リクエストデータ部のJSONデータを取り出し、コマンド情報に追加
            if (!GetMG2JsonData(cmd, out string reqJson))
            {
                Log.InfoLog("Failed to extract or parse show screen JSON data.");
                responseCommand = MG2CommandUtility.ResponseUndefinedCommand();
                return false;
            }

            // リクエストコマンドを変換
            if (!JsonData<ShowScreenReqParam>.Deserialize(reqJson, out ShowScreenRequest req))
            {
                Log.InfoLog("Deserialization of ShowScreenRequest failed.");
                responseCommand = MG2CommandUtility.ResponseUndefinedCommand();
                return false;
            }

            // Only this builder also checks the request header, through IsHeaderValid.
            if (req == null || !req.IsHeaderValid())
            {
                Log.InfoLog("Invalid show screen request header.");
                responseCommand = MG2CommandUtility.ResponseUndefinedCommand();
                return false;
            }

            // ScreenType取得
            if (!req.GetScreenType(out string screenType))
            {
                Log.InfoLog("Screen type is empty.");
                responseCommand = MG2CommandUtility.ResponseShowScreenResultCommand(cmd, new prtPHCommandCreator.Result("E", "1"));
                return false;
            }

            // 対象機器取得
            if (!req.GetTargetMachine(out string serial, out string modelName))
            {
                Log.InfoLog("Target machine is empty.");
                responseCommand = MG2CommandUtility.ResponseShowScreenResultCommand(cmd, new prtPHCommandCreator.Result("E", "1"));
                return false;
            }

            // The target is built directly from the serial and model name, without
            // DashBoardStatusUtility.
            var connectionInfo = new prtStatusPortMgr.SearchPrinter.SearchPrinter.ConnectionInfo { serialNo = serial, modelName = modelName };

            // The manager's ProcessShowScreen handler is bound to the event, together with the
            // target machine.
            requestEvent = new ShowScreenRequestEvent(this.tcpClient, cmd, connectionInfo, PHOperationEventManager.GetInstance().ProcessShowScreen);

            return true;
        }

        /// <summary>
        /// 受信したコマンドがオペレーション要求IDを持っているかをチェックします。
        /// </summary>
        /// <param name="data">受信したコマンド</param>
        /// <returns>true:要求IDあり / false:なし</returns>
        private bool IsOperationRequestCommand(byte[] data)
        {
            // データがそもそもないならfalse
            if (data == null || data.Length < 6)
            {
                // With fewer than six bytes there is no byte 5, the byte GetDataType reads.
                // Otherwise a request is marked by 0 in that byte.
                return false;
            }

            // 要求ID (受信したコマンドのデバイスの種類チェック（要求なら0)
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
            // ASCII decoding turns each byte above 0x7F into '?'. An empty payload gives an empty
            // string, not null.
            return true;
        }
    }
}
