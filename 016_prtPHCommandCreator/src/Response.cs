/*
 * Defines the reply messages and their parameter bodies. Each response class other than
 * NotCommandResponse passes the given header to JsonHeader's constructor and rebuilds the
 * parameter through its copy constructor. It then overwrites Id with "FR" and Res with "C" and
 * leaves Cmd and Seq untouched; ShowScreenResponse also sets Cmd. IsHeaderValid checks the result:
 * a set header, Id "FR", a Cmd prefix or exact Cmd, a non-empty Seq, and Res "M" or "C". Optional
 * members are left out of the Newtonsoft JSON through ShouldSerialize methods backed by flags
 * computed at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using prtDBDataCreator;
using prtPHCommandCreator;

namespace prtPHCommandCreator
{
    /// <summary>
    /// 処理中レスポンスのパラメータクラス
    /// </summary>
    [JsonObject]
    public class ProcessingResParam : IParameter
    {
        /// <summary>
        /// Serialized as the only member of the in-progress body; both constructors store a new
        /// Status, never the caller's instance.
        /// </summary>
        [JsonProperty(Order = 0)]
        public Status Status { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="processingResParam"></param>
        public ProcessingResParam(ProcessingResParam processingResParam)
        {
            // Reads the source's Status fields, so a source whose Status is null throws
            // NullReferenceException here.
            this.Status = new Status(processingResParam.Status);
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="status"></param>
        public ProcessingResParam(Status status)
        {
            this.Status = new Status(status);
        }
    }

    /// <summary>
    /// ステータスクラス
    /// </summary>
    [JsonObject]
    public class Status
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Status() { }

        /// <summary>
        /// 全体進捗割合
        /// </summary>
        [JsonProperty(Order = 0)]
        public string Overall { get; set; } = string.Empty;

        /// <summary>
        /// 処理中割合
        /// </summary>
        [JsonProperty(Order = 1)]
        public string Value { get; set; } = string.Empty;

        /// <summary>
        /// 処理内容
        /// </summary>
        [JsonProperty(Order = 2)]
        public string Contents { get; set; } = string.Empty;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="status"></param>
        public Status(Status status)
        {
            // A field-by-field copy; strings are immutable, so the copy does not change when the
            // source's properties are reassigned.
            this.Overall = status.Overall;
            this.Value = status.Value;
            this.Contents = status.Contents;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="overall"></param>
        /// <param name="value"></param>
        /// <param name="contents"></param>
        public Status(int overall, int value, string contents)
        {
            // Numbers become their decimal strings. Example: Status(40, 75, "copy") gives Overall
            // "40", Value "75" and Contents "copy".
            this.Overall = overall.ToString();
            this.Value = value.ToString();
            this.Contents = contents;
        }
    }

    /// <summary>
    /// 未対応レスポンスのクラス
    /// </summary>
    public class NotCommandResponse : JsonData<IParameter>
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public NotCommandResponse()
        {
            // A fixed header: Id "FE", Cmd "NOTCMD", a third argument of 1 formatted with D3 as
            // "001", and Res "R"; nothing comes from any request.
            HEADER = new JsonHeader(HeaderDefine.Id.Error, HeaderDefine.Cmd.NotCommand, (1).ToString("D3"), HeaderDefine.Res.Undefined);
            this.SetShouldSerializeParameter(false);
        }

        /// <inheritdoc />
        public override bool IsHeaderValid()
        {
            return (HEADER is not null);
        }
    }

    /// <summary>
    /// 処理結果クラス
    /// </summary>
    [JsonObject]
    public class Result
    {
        /// <summary>
        /// 処理結果値
        /// </summary>
        [JsonProperty(Order = 0)]
        public string Value { get; set; } = string.Empty;

        /// <summary>
        /// 処理結果エラーコード
        /// </summary>
        [JsonProperty(Order = 1)]
        public string Code { get; set; } = string.Empty;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="result"></param>
        public Result(Result result)
        {
            // The parameter classes use this copy constructor so that each response owns its own
            // Result.
            this.Value = result.Value;
            this.Code = result.Code;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="value"></param>
        /// <param name="code"></param>
        public Result(string value, string code)
        {
            this.Value = value;
            this.Code = code;
        }
    }

    /// <summary>
    /// 処理結果レスポンスクラス
    /// </summary>
    [JsonObject]
    public class ResultResponse : JsonData<ResultResParam>, IParameter
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="jsonHeader"></param>
        /// <param name="resultResParam"></param>
        public ResultResponse(JsonHeader jsonHeader, ResultResParam resultResParam)
        {
            HEADER = new JsonHeader(jsonHeader);
            PARA = new ResultResParam(resultResParam);
            HEADER.Id = HeaderDefine.Id.Response;
            // Res is forced to "C", so the M-or-C check in IsHeaderValid passes unless Res is
            // changed later; Cmd and Seq are not set here and must already be valid.
            HEADER.Res = HeaderDefine.Res.Completed;
        }

        /// <inheritdoc />
        public override bool IsHeaderValid()
        {
            // The checks run in order and stop at the first failure. Example: Cmd
            // "ACT_status_init" with Seq "005" and Res "C" returns true; Cmd "INF_machine" fails
            // the prefix test; Seq "" fails the sequence test.
            if (this.HEADER is null) { return false; }

            //レスポンスになっているか
            if (this.HEADER.Id != HeaderDefine.Id.Response) { return false; }

            //「ACT」で始まるコマンドか
            if (!this.HEADER.Cmd.StartsWith(HeaderDefine.CmdPrefix.Action)) { return false; }

            //シーケンスが存在するか
            if (this.HEADER.Seq is null || this.HEADER.Seq == string.Empty) { return false; }

            //resが「M」か「C」であること
            if (this.HEADER.Res != HeaderDefine.Res.InProgress && this.HEADER.Res != HeaderDefine.Res.Completed) { return false; }

            return true;
        }
    }

    /// <summary>
    /// 処理結果レスポンスのパラメータクラス
    /// </summary>
    [JsonObject]
    public class ResultResParam : IParameter
    {
        [JsonProperty(Order = 0)]
        public Result Result { get; set; }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="resultResParam"></param>
        public ResultResParam(ResultResParam resultResParam)
        {
            // Creates a new Result, unlike the Result-taking constructor below.
            this.Result = new Result(resultResParam.Result);
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="result"></param>
        public ResultResParam(Result result)
        {
            // Stores the caller's Result instance itself, so later changes to it appear in this
            // parameter; the response constructors pass the parameter through the copy
            // constructor, which makes its own Result.
            this.Result = result;
        }
    }

    /// <summary>
    /// 機器情報送信レスポンスパラメータクラス
    /// </summary>
    [JsonObject]
    public class MachineInfoResParam : IParameter
    {
        /// <summary>
        /// 処理結果
        /// </summary>
        [JsonProperty(Order = 0)]
        public Result Result { get; set; }

        /// <summary>
        /// PICTアップロードステータス
        /// </summary>
        [JsonProperty(Order = 1)]
        public JsonStatusData? RALTENIA_upload_status { get; set; }
        /// <summary>
        /// Name matches the property, so Newtonsoft calls this before writing RALTENIA_upload_status.
        /// </summary>
        public bool ShouldSerializeRALTENIA_upload_status() { return shouldSerializeRALTENIAUploadStatus; }
        /// <summary>
        /// Private, so Newtonsoft does not write it; through ShouldSerializeRALTENIA_upload_status
        /// it only decides whether the status member appears.
        /// </summary>
        private bool shouldSerializeRALTENIAUploadStatus = true;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="machineInfoResParam"></param>
        /// <param name="shouldSerializeRALTENIAUploadStatus"></param>
        public MachineInfoResParam(MachineInfoResParam machineInfoResParam, bool shouldSerializeRALTENIAUploadStatus = true)
        {
            // The flag is recomputed from the cloned status rather than taken from the source's
            // own flag, so copying with the default true turns a hidden status back on when the
            // status is non-null.
            this.Result = new Result(machineInfoResParam.Result);
            this.RALTENIA_upload_status = JsonDataFile.JsonSerializerClone<JsonStatusData>(machineInfoResParam.RALTENIA_upload_status!);
            // Example: when the cloned status is null the flag is false even if true was passed,
            // and the JSON holds only Result; a non-null status with true writes both members.
            this.shouldSerializeRALTENIAUploadStatus = ((this.RALTENIA_upload_status is not null) && (shouldSerializeRALTENIAUploadStatus));
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="result"></param>
        /// <param name="jsonStatusData"></param>
        /// <param name="shouldSerializeRALTENIAUploadStatus"></param>
        public MachineInfoResParam(Result result, JsonStatusData jsonStatusData, bool shouldSerializeRALTENIAUploadStatus = true)
        {
            // Unlike ResultResParam(Result), this copies the Result, so the caller's object is not
            // shared.
            this.Result = new Result(result);
            this.RALTENIA_upload_status = JsonDataFile.JsonSerializerClone<JsonStatusData>(jsonStatusData);
            this.shouldSerializeRALTENIAUploadStatus = ((this.RALTENIA_upload_status is not null) && (shouldSerializeRALTENIAUploadStatus));
        }
    }

    /// <summary>
    /// 機器情報一覧レスポンスクラス
    /// </summary>
    [JsonObject]
    public class MachineInfoListResponse : JsonData<MachineInfoListResParam>, IParameter
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="jsonHeader"></param>
        /// <param name="MachineInfoListResParama"></param>
        public MachineInfoListResponse(JsonHeader jsonHeader, MachineInfoListResParam MachineInfoListResParama)
        {
            HEADER = new JsonHeader(jsonHeader);
            // Passing true means MachineConfig appears exactly when the copied list is non-empty,
            // whatever flag the caller's parameter had.
            PARA = new MachineInfoListResParam(MachineInfoListResParama, true);
            HEADER.Id = HeaderDefine.Id.Response;
            HEADER.Res = HeaderDefine.Res.Completed;
        }

        /// <inheritdoc />
        public override bool IsHeaderValid()
        {
            // The same checks as ResultResponse, except Cmd must start with "INF":
            // "INF_machine_list" passes and "STS_machine" fails.
            if (this.HEADER is null) { return false; }

            //レスポンスになっているか
            if (this.HEADER.Id != HeaderDefine.Id.Response) { return false; }

            //「INF」で始まるコマンドか
            if (!this.HEADER.Cmd.StartsWith(HeaderDefine.CmdPrefix.Information)) { return false; }

            //シーケンスが存在するか
            if (this.HEADER.Seq is null || this.HEADER.Seq == string.Empty) { return false; }

            //resが「M」か「C」であること
            if (this.HEADER.Res != HeaderDefine.Res.InProgress && this.HEADER.Res != HeaderDefine.Res.Completed) { return false; }

            return true;
        }
    }

    /// <summary>
    /// 機器情報一覧レスポンスパラメータクラス
    /// </summary>
    [JsonObject]
    public class MachineInfoListResParam : IParameter
    {
        /// <summary>
        /// 処理結果
        /// </summary>
        [JsonProperty(Order = 0)]
        public Result Result { get; set; }

        /// <summary>
        /// 機器設定一覧
        /// </summary>
        [JsonProperty(Order = 1)]
        public List<MachineConfig> MachineConfig { get; set; }
        /// <summary>
        /// Newtonsoft finds this by naming convention and calls it before writing MachineConfig.
        /// </summary>
        public bool ShouldSerializeMachineConfig() { return this.shouldSerializeMachineConfig; }
        private bool shouldSerializeMachineConfig = true;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="machineInfoListResParam"></param>
        /// <param name="shouldSerializeMachineConfig"></param>
        public MachineInfoListResParam(MachineInfoListResParam machineInfoListResParam, bool shouldSerializeMachineConfig = true)
        {
            this.Result = new Result(machineInfoListResParam.Result);
            // The new List copies the element references, not the MachineConfig objects; a null
            // source list makes the List constructor throw ArgumentNullException.
            this.MachineConfig = new List<MachineConfig>(machineInfoListResParam.MachineConfig);
            // Written only when the list has at least one entry and the caller asked for it.
            // Example: zero configs with true gives false and the JSON holds only Result; two
            // configs with true write both members.
            this.shouldSerializeMachineConfig = ((this.MachineConfig is not null) && (this.MachineConfig.Any()) && (shouldSerializeMachineConfig));
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="result"></param>
        /// <param name="machineConfigs"></param>
        /// <param name="shouldSerializeMachineConfig"></param>
        public MachineInfoListResParam(Result result, List<MachineConfig> machineConfigs, bool shouldSerializeMachineConfig = true)
        {
            this.Result = new Result(result);
            this.MachineConfig = new List<MachineConfig>(machineConfigs);
            // The same rule as the copy constructor: the list's content and the argument decide,
            // not any flag held elsewhere.
            this.shouldSerializeMachineConfig = ((this.MachineConfig is not null) && (this.MachineConfig.Any()) && (shouldSerializeMachineConfig));
        }
    }

    /// <summary>
    /// 機器情報レスポンスクラス
    /// </summary>
    [JsonObject]
    public class MachineInfoResponse : JsonData<MachineInfoResParam>, IParameter
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="jsonHeader"></param>
        /// <param name="MachineInfoResParama"></param>
        public MachineInfoResponse(JsonHeader jsonHeader, MachineInfoResParam MachineInfoResParama)
        {
            HEADER = new JsonHeader(jsonHeader);
            // Passing true means the upload status appears whenever the cloned value is non-null.
            PARA = new MachineInfoResParam(MachineInfoResParama, true);
            HEADER.Id = HeaderDefine.Id.Response;
            HEADER.Res = HeaderDefine.Res.Completed;
        }

        /// <inheritdoc />
        public override bool IsHeaderValid()
        {
            // Requires an "INF" Cmd such as "INF_machine"; MachineRegisterResponse uses the same
            // parameter type but requires "ACT".
            if (this.HEADER is null) { return false; }

            //レスポンスになっているか
            if (this.HEADER.Id != HeaderDefine.Id.Response) { return false; }

            //「INF」で始まるコマンドか
            if (!this.HEADER.Cmd.StartsWith(HeaderDefine.CmdPrefix.Information)) { return false; }

            //シーケンスが存在するか
            if (this.HEADER.Seq is null || this.HEADER.Seq == string.Empty) { return false; }

            //resが「M」か「C」であること
            if (this.HEADER.Res != HeaderDefine.Res.InProgress && this.HEADER.Res != HeaderDefine.Res.Completed) { return false; }

            return true;
        }
    }

    /// <summary>
    /// 機器情報送信レスポンスクラス
    /// </summary>
    [JsonObject]
    public class MachineRegisterResponse : JsonData<MachineInfoResParam>, IParameter
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="jsonHeader"></param>
        /// <param name="machineInfoResParam"></param>
        public MachineRegisterResponse(JsonHeader jsonHeader, MachineInfoResParam machineInfoResParam)
        {
            HEADER = new JsonHeader(jsonHeader);
            // Shares MachineInfoResParam with MachineInfoResponse; only the Cmd prefix check
            // differs.
            PARA = new MachineInfoResParam(machineInfoResParam, true);
            HEADER.Id = HeaderDefine.Id.Response;
            HEADER.Res = HeaderDefine.Res.Completed;
        }

        /// <inheritdoc />
        public override bool IsHeaderValid()
        {
            // An "ACT" Cmd is required, so "ACT_machine_register" passes here but would fail
            // MachineInfoResponse's "INF" check.
            if (this.HEADER is null) { return false; }

            //レスポンスになっているか
            if (this.HEADER.Id != HeaderDefine.Id.Response) { return false; }

            //「ACT」で始まるコマンドか
            if (!this.HEADER.Cmd.StartsWith(HeaderDefine.CmdPrefix.Action)) { return false; }

            //シーケンスが存在するか
            if (this.HEADER.Seq is null || this.HEADER.Seq == string.Empty) { return false; }

            //resが「M」か「C」であること
            if (this.HEADER.Res != HeaderDefine.Res.InProgress && this.HEADER.Res != HeaderDefine.Res.Completed) { return false; }

            return true;
        }
    }

    /// <summary>
    /// 操作画面起動結果レスポンスクラス
    /// </summary>
    [JsonObject]
    public class ShowScreenResponse : JsonData<ResultResParam>, IParameter
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="jsonHeader"></param>
        /// <param name="resultResParam"></param>
        public ShowScreenResponse(JsonHeader jsonHeader, ResultResParam resultResParam)
        {
            HEADER = new JsonHeader(jsonHeader);
            PARA = new ResultResParam(resultResParam);
            HEADER.Id = HeaderDefine.Id.Response;
            // Cmd is overwritten, so any command in the passed header is replaced by
            // "ACT_show_screen" and the exact match in IsHeaderValid holds for objects built here.
            HEADER.Cmd = HeaderDefine.Cmd.ShowScreen;
            HEADER.Res = HeaderDefine.Res.Completed;
        }

        /// <inheritdoc />
        public override bool IsHeaderValid()
        {
            // Cmd must equal "ACT_show_screen" exactly; merely starting with "ACT" is not enough.
            if (this.HEADER is null) { return false; }

            //レスポンスになっているか
            if (this.HEADER.Id != HeaderDefine.Id.Response) { return false; }

            //コマンドが"ACT_show_screen"になっているか
            if (this.HEADER.Cmd != HeaderDefine.Cmd.ShowScreen) { return false; }

            //シーケンスが存在するか
            if (this.HEADER.Seq is null || this.HEADER.Seq == string.Empty) { return false; }

            //resが「M」か「C」であること
            if (this.HEADER.Res != HeaderDefine.Res.InProgress && this.HEADER.Res != HeaderDefine.Res.Completed) { return false; }

            return true;
        }
    }

    /// <summary>
    /// 動作完了複写コマンドレスポンスクラス
    /// </summary>
    [JsonObject]
    public class StartPortResponse : JsonData<StartPortResParam>, IParameter
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="jsonHeader"></param>
        /// <param name="StartPortResParama"></param>
        public StartPortResponse(JsonHeader jsonHeader, StartPortResParam StartPortResParama)
        {
            HEADER = new JsonHeader(jsonHeader);
            // Rebuilt through the copy constructor, which creates a new Result.
            PARA = new StartPortResParam(StartPortResParama);
            HEADER.Id = HeaderDefine.Id.Response;
            HEADER.Res = HeaderDefine.Res.Completed;
        }

        /// <inheritdoc />
        public override bool IsHeaderValid()
        {
            // The same rules as ResultResponse: Id "FR", an "ACT" Cmd, a non-empty Seq and Res "M"
            // or "C".
            if (this.HEADER is null) { return false; }

            //レスポンスになっているか
            if (this.HEADER.Id != HeaderDefine.Id.Response) { return false; }

            //「ACT」で始まるコマンドか
            if (!this.HEADER.Cmd.StartsWith(HeaderDefine.CmdPrefix.Action)) { return false; }

            //シーケンスが存在するか
            if (this.HEADER.Seq is null || this.HEADER.Seq == string.Empty) { return false; }

            //resが「M」か「C」であること
            if (this.HEADER.Res != HeaderDefine.Res.InProgress && this.HEADER.Res != HeaderDefine.Res.Completed) { return false; }

            return true;
        }
    }

    /// <summary>
    /// 動作完了複写コマンドレスポンスのパラメータクラス
    /// </summary>
    [JsonObject]
    public class StartPortResParam : IParameter
    {
        //処理結果
        [JsonProperty(Order = 0)]
        public Result Result { get; set; }
 
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="StartPortResParam"></param>
        public StartPortResParam(StartPortResParam StartPortResParam)
        {
            // A source whose Result is null throws NullReferenceException inside the Result copy
            // constructor.
            this.Result = new Result(StartPortResParam.Result);
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="result"></param>
        public StartPortResParam(Result result)
        {
            // Keeps the caller's Result instance, like ResultResParam(Result); the copy
            // constructor above makes a new one.
            this.Result = result;
        }
    }
}
