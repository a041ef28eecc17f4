/*
 * Builds the binary reply frames sent back for requests that arrive in MG2 frames, and reads the
 * fixed fields of those frames. Each typed reply first calls ExtractDataPart to take the JSON
 * payload out of the request. It then parses only the header, pairs that header with a
 * result-specific parameter object, and serializes the object to ASCII JSON. MG2CommandCreator
 * wraps the JSON as either an operation or a status command. A frame whose payload cannot be
 * extracted is answered with ResponseUndefinedCommand. Both event factories use this class for
 * extraction and for their error replies.
 */
using System;
using System.Collections.Generic;

using prtPHCommandCreator;
using prtStatusPortMgr.SearchPrinter;

using Galtenex.Data.Settings;

using prtDBDataCreator;
using Galtenex.Common;

namespace prtPHEventCtrl
{
    /// <summary>
    /// MG2 コマンドユーティリティクラス
    /// </summary>
    public class MG2CommandUtility
    {
        /// <summary>
        /// プリンター追加／削除の結果応答コマンドを生成します。
        /// </summary>
        /// <param name="requestCmd">受信したリクエストコマンド</param>
        /// <param name="result">処理結果</param>
        /// <param name="uploadStatus">アップロード状態</param>
        /// <returns>応答用コマンドのバイナリ配列</returns>
        public static byte[] ResponseMachineRegisterResultCommand(byte[] requestCmd
            , Result result, JsonStatusData uploadStatus)
        {
            // コマンド生成クラスを初期化
            MG2CommandCreator cmdCre = new MG2CommandCreator();

            // A frame that is too short for its declared length has no header to echo back, so the
            // reply is the undefined-command frame instead of a typed one.
            if (!ExtractDataPart(requestCmd, out byte[] data))
            {
                return ResponseUndefinedCommand();
            }

            // リクエストコマンドからヘッダー部分を引継ぎ
            CommonResponse common = JsonData<CommonResParam>.Deserialize<CommonResponse>(System.Text.Encoding.ASCII.GetString(data));

            // The third argument is true here. The unregister builder below is identical except
            // that it passes false.
            MachineInfoResParam machineInfo = new MachineInfoResParam(result, uploadStatus, true);
            MachineRegisterResponse reqest = new MachineRegisterResponse
                (common.HEADER
                , machineInfo);

            // JSONオブジェクト作成
            string json = reqest.SerializeJsonObject(false);
            // Encoding.ASCII replaces each non-ASCII character with '?'. The same holds for every
            // payload built in this class.
            byte[] cmd = System.Text.Encoding.ASCII.GetBytes(json);

            // コマンド生成
            return cmdCre.ResponseOperationCommand(cmd);
        }

        /// <summary>
        /// プリンター追加／削除の結果応答コマンドを生成します。
        /// </summary>
        /// <param name="requestCmd">受信したリクエストコマンド</param>
        /// <param name="result">処理結果</param>
        /// <param name="uploadStatus">アップロード状態</param>
        /// <returns>応答用コマンドのバイナリ配列</returns>
        public static byte[] ResponseMachineUnregisterResultCommand(byte[] requestCmd
            , Result result, JsonStatusData uploadStatus)
        {
            // コマンド生成クラスを初期化
            MG2CommandCreator cmdCre = new MG2CommandCreator();

            if (!ExtractDataPart(requestCmd, out byte[] data))
            {
                return ResponseUndefinedCommand();
            }

            // リクエストコマンドからヘッダー部分を引継ぎ
            CommonResponse common = JsonData<CommonResParam>.Deserialize<CommonResponse>(System.Text.Encoding.ASCII.GetString(data));

            // This is the register reply with false as the third MachineInfoResParam argument.
            // Both replies use MachineRegisterResponse.
            MachineInfoResParam machineInfo = new MachineInfoResParam(result, uploadStatus, false);
            MachineRegisterResponse reqest = new MachineRegisterResponse
                (common.HEADER
                , machineInfo);

            // JSONオブジェクト作成
            string json = reqest.SerializeJsonObject(false);
            byte[] cmd = System.Text.Encoding.ASCII.GetBytes(json);

            // コマンド生成
            return cmdCre.ResponseOperationCommand(cmd);
        }

        /// <summary>
        /// プリンター情報取得の結果応答コマンドを生成します。
        /// </summary>
        /// <param name="requestCmd">受信したリクエストコマンド</param>
        /// <param name="result">処理結果</param>
        /// <param name="uploadStatus">アップロード状態</param>
        /// <returns>応答用コマンドのバイナリ配列</returns>
        public static byte[] ResponseMachineInfoResultCommand(byte[] requestCmd
            , Result result, JsonStatusData uploadStatus)
        {
            // コマンド生成クラスを初期化
            MG2CommandCreator cmdCre = new MG2CommandCreator();

            if (!ExtractDataPart(requestCmd, out byte[] data))
            {
                return ResponseUndefinedCommand();
            }

            // リクエストコマンドからヘッダー部分を引継ぎ
            CommonResponse common = JsonData<CommonResParam>.Deserialize<CommonResponse>(System.Text.Encoding.ASCII.GetString(data));

            // The info reply passes the same MachineInfoResParam arguments as registration but
            // wraps them in MachineInfoResponse.
            MachineInfoResParam machineInfo = new MachineInfoResParam(result, uploadStatus, true);
            MachineInfoResponse reqest = new MachineInfoResponse
                (common.HEADER
                , machineInfo);

            // JSONオブジェクト作成
            string json = reqest.SerializeJsonObject(false);
            byte[] cmd = System.Text.Encoding.ASCII.GetBytes(json);

            // コマンド生成
            return cmdCre.ResponseOperationCommand(cmd);
        }

        /// <summary>
        /// プリンター情報取得の結果応答コマンドを生成します。
        /// </summary>
        /// <param name="requestCmd">受信したリクエストコマンド</param>
        /// <param name="result">処理結果</param>
        /// <param name="deviceRegisterList">プリンター登録情報リスト</param>
        /// <returns>応答用コマンドのバイナリ配列</returns>
        public static byte[] ResponseMachineInfoListResultCommand(byte[] requestCmd
            , Result result, DeviceRegisterList deviceRegisterList)
        {
            // コマンド生成クラスを初期化
            MG2CommandCreator cmdCre = new MG2CommandCreator();

            if (!ExtractDataPart(requestCmd, out byte[] data))
            {
                return ResponseUndefinedCommand();
            }

            // リクエストコマンドからヘッダー部分を引継ぎ
            CommonResponse common = JsonData<CommonResParam>.Deserialize<CommonResponse>(System.Text.Encoding.ASCII.GetString(data));

            // Each Device becomes one MachineConfig, kept in list order. Model, ModelFullName,
            // Serial and Address map to Name, FullName, Serial and Ip_address.
            List<MachineConfig> machineConfigList = new List<MachineConfig>();
            // The failure and duplicate replies pass no list: they carry an empty one.
            foreach (var device in deviceRegisterList?.Devices ?? new List<Device>())
            {
                // 要素を作成
                MachineConfig machineConfig = new MachineConfig
                {
                    Name = device.Model,
                    FullName = device.ModelFullName,
                    Serial= device.Serial,
                    Ip_address = device.Address
                };
                machineConfigList.Add(machineConfig);
            }
            // 応答用のデータ　リストを作成
            MachineInfoListResParam machineInfoResParam = new MachineInfoListResParam(result, machineConfigList, true);
            MachineInfoListResponse reqest = new MachineInfoListResponse
                (common.HEADER
                , machineInfoResParam);

            // JSONオブジェクト作成
            string json = reqest.SerializeJsonObject(false);
            byte[] cmd = System.Text.Encoding.ASCII.GetBytes(json);

            // コマンド生成
            return cmdCre.ResponseOperationCommand(cmd);
        }

        /// <summary>
        /// ポート接続の成功／失敗を通知する応答コマンドを生成します。
        /// </summary>
        /// <param name="requestCmd">受信したリクエストコマンド</param>
        /// <param name="result">処理結果</param>
        /// <returns>応答用コマンドのバイナリ配列</returns>
        public static byte[] ResponseNotifyPortStartResultCommand(byte[] requestCmd
            , Result result)
        {
            // コマンド生成クラスを初期化
            MG2CommandCreator cmdCre = new MG2CommandCreator();

            if (!ExtractDataPart(requestCmd, out byte[] data))
            {
                return ResponseUndefinedCommand();
            }

            // リクエストコマンドからヘッダー部分を引継ぎ
            CommonResponse common = JsonData<CommonResParam>.Deserialize<CommonResponse>(System.Text.Encoding.ASCII.GetString(data));

            // The port-start and auth-status replies are finished with ResponceStatusCommand. The
            // other typed replies use ResponseOperationCommand.
            StartPortResParam start = new StartPortResParam(result);
            StartPortResponse reqest = new StartPortResponse
                (common.HEADER
                , start);

            // JSONオブジェクト作成
            string json = reqest.SerializeJsonObject(false);
            byte[] cmd = System.Text.Encoding.ASCII.GetBytes(json);

            // コマンド生成
            return cmdCre.ResponceStatusCommand(cmd);
        }

        /// <summary>
        /// 状態通知の応答コマンドを生成します。
        /// </summary>
        /// <param name="requestCmd">受信したリクエストコマンド</param>
        /// <param name="status">状態情報</param>
        /// <returns>応答用コマンドのバイナリ配列</returns>
        public static byte[] ResponseProcessingCommand(byte[] requestCmd, Status status)
        {
            // コマンド生成クラスを初期化
            MG2CommandCreator cmdCre = new MG2CommandCreator();

            if (!ExtractDataPart(requestCmd, out byte[] data))
            {
                return ResponseUndefinedCommand();
            }

            // リクエストコマンドからヘッダー部分を引継ぎ
            CommonResponse common = JsonData<CommonResParam>.Deserialize<CommonResponse>(System.Text.Encoding.ASCII.GetString(data));

            // This reply carries a Status instead of a Result; otherwise it copies the request
            // header like the other replies.
            ProcessingResParam processing = new ProcessingResParam(status);
            ProcessingResponse reqest = new ProcessingResponse
                (common.HEADER
                , processing);

            // JSONオブジェクト作成
            string json = reqest.SerializeJsonObject(false);
            byte[] cmd = System.Text.Encoding.ASCII.GetBytes(json);

            // コマンド生成
            return cmdCre.ResponseOperationCommand(cmd);
        }

        /// <summary>
        /// 認証ステータス変更の結果応答コマンドを作成します。
        /// </summary>
        public static byte[] ResponseChangeAuthStatusResultCommand(byte[] requestCmd, Result result)
        {
            // コマンド生成クラスを初期化
            MG2CommandCreator cmdCre = new MG2CommandCreator();

            if (!ExtractDataPart(requestCmd, out byte[] data))
            {
                return ResponseUndefinedCommand();
            }

            // リクエストコマンドからヘッダー部分を引継ぎ
            CommonResponse common = JsonData<CommonResParam>.Deserialize<CommonResponse>(System.Text.Encoding.ASCII.GetString(data));

            // ResultResParam is also used by the show-screen reply. Here it is wrapped in
            // ResultResponse and sent as a status command.
            ResultResParam resParam = new ResultResParam(result);
            ResultResponse reqest = new ResultResponse
                (common.HEADER
                , resParam);

            // JSONオブジェクト作成
            string json = reqest.SerializeJsonObject(false);
            byte[] cmd = System.Text.Encoding.ASCII.GetBytes(json);

            // コマンド生成
            return cmdCre.ResponceStatusCommand(cmd);
        }

        /// <summary>
        /// 不正なデータ受信時の応答コマンドを作成します。
        /// </summary>
        public static byte[] ResponseUndefinedCommand()
        {
            // コマンド生成クラスを初期化
            MG2CommandCreator cmdCre = new MG2CommandCreator();

            // JSONオブジェクト作成
            NotCommandResponse notCommandRes = new NotCommandResponse();
            // No request is needed to build this frame. It is the fallback used by every builder
            // here and by both event factories when a frame or its JSON cannot be handled.
            string json = notCommandRes.SerializeJsonObject(false);
            byte[] cmd = System.Text.Encoding.ASCII.GetBytes(json);

            // コマンド生成
            return cmdCre.ResponseOperationCommand(cmd);
        }

        /// <summary>
        /// 画面表示リクエストの結果応答コマンドを生成します。
        /// </summary>
        /// <param name="requestCommand">受信したリクエストコマンド</param>
        /// <param name="result">処理結果</param>
        /// <returns>応答用コマンドのバイナリ配列</returns>
        public static byte[] ResponseShowScreenResultCommand(byte[] requestCommand,
            prtPHCommandCreator.Result result)
        {
            // Unlike the other builders, this one parses the full ShowScreenRequest and serializes
            // with Newtonsoft directly. It also catches any exception, logs it and answers with
            // the undefined-command frame instead of throwing to the caller.
            try
            {
                if (!ExtractDataPart(requestCommand, out byte[] data))
                    return ResponseUndefinedCommand();

                // The strict Deserialize overload reports failure through its bool result.
                // Malformed JSON therefore gets the undefined reply before HEADER is read.
                if (!JsonData<ShowScreenReqParam>.Deserialize<ShowScreenRequest>(System.Text.Encoding.ASCII.GetString(data), out ShowScreenRequest showScreenRequest))
                    return ResponseUndefinedCommand();

                ResultResParam resultParam = new ResultResParam(result);
                // The header is copied from the parsed request so that the reply matches the
                // request it answers. JsonConvert is used here instead of SerializeJsonObject.
                string jsonResponse = Newtonsoft.Json.JsonConvert.SerializeObject(
                    new ShowScreenResponse(showScreenRequest.HEADER, resultParam));

                // OperationEventFactory calls this with an E/1 result when the screen type or the
                // target machine is missing.
                return new MG2CommandCreator().ResponseOperationCommand(System.Text.Encoding.ASCII.GetBytes(jsonResponse));
            }
            catch (Exception ex)
            {
                Log.InfoLog(ex.ToString());
                return ResponseUndefinedCommand();
            }
        }


        /// <summary>
        /// OpenMCSデータからMG2データ部を抜き出します
        /// </summary>
        /// <param name="srcData">受信した受信コマンド全体</param>
        /// <param name="dataPart">抽出したMG2データ部</param>
        /// <returns>true:抜き出し成功 / false:抜き出し失敗</returns>
        public static bool ExtractDataPart(byte[] srcData, out byte[] dataPart)
        {
            // The out value stays null on every failure path.
            dataPart = null;

            // Five bytes are enough to read the length field. Whether the full header is present
            // is checked by the next comparison, which needs at least HeaderSize bytes.
            if (srcData == null || srcData.Length < 5)
                return false;

            // Bytes 1 to 4 hold the payload length, big-endian. For example, 00 00 01 2C gives
            // 0x12C = 300. A first length byte of 0x80 or more sets the sign bit, and the next
            // check rejects the negative result.
            int dataSize = (srcData[1] << 24) | (srcData[2] << 16) | (srcData[3] << 8) | srcData[4];

            // The long cast keeps HeaderSize + dataSize from overflowing int near int.MaxValue.
            // For a length of 300, the frame must hold at least HeaderSize + 300 bytes, and bytes
            // beyond that are ignored. A length of zero passes and gives an empty payload.
            if (dataSize < 0 || srcData.Length < MG2CommandFormat.HeaderSize + (long)dataSize)   // +16バイトはヘッダ部サイズ分
                return false;

            dataPart = new byte[dataSize];
            // The payload starts right after the fixed header, so copying begins at HeaderSize and
            // not right after the length field.
            Array.Copy(srcData, MG2CommandFormat.HeaderSize, dataPart, 0, dataSize);
            return true;
        }

        /// <summary>
        /// OpenMCSデータからMG2コマンドを判別する為タイプを返却します
        /// </summary>
        /// <param name="data">受信した受信コマンド全体</param>
        /// <returns>MG2コマンドタイプ</returns>
        public static MG2CommandFormat.DataType GetDataType(byte[] data)
        {
            // 0xFF cast to the enum is the sentinel for a null frame, a frame shorter than the
            // header, or a type byte the enum does not define. Callers detect failure by comparing
            // with it.
            if (data == null)
                return (MG2CommandFormat.DataType)0xFF;

            if (data.Length < MG2CommandFormat.HeaderSize)
                return (MG2CommandFormat.DataType)0xFF;

            if (!Enum.IsDefined(typeof(MG2CommandFormat.DataType), data[5]))
                return (MG2CommandFormat.DataType)0xFF;

            // Byte 5 is the type byte. Both factories' request checks test this same byte for 0.
            return (MG2CommandFormat.DataType)data[5];
        }

        /// <summary>
        /// OpenMCSデータがMG2コマンドかを判別する為Trueの場合MG2コマンドです
        /// </summary>
        /// <param name="data">受信した受信コマンド全体</param>
        /// <returns>true:MG2コマンド / false:他MCSコマンド</returns>
        public static bool IsMg2Command(byte[] data)
        {
            if (data == null)
                return false;

            if (data.Length < MG2CommandFormat.HeaderSize)
                return false;

            // Byte 0 is compared with the character 'S' (0x53). Frames shorter than the header
            // have already been rejected, even if they start with 'S'.
            return ((data[0] == 'S'));
        }
    }
}
