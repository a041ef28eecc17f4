/*
 * Host-to-printer machine information request. IsHeaderValid requires Id FC, a Cmd starting with
 * INF, a non-empty Seq and Res N. The parameter class carries Machine_config plus a Kind token of
 * any JSON type, which KindAsString reads as text.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace prtPHCommandCreator
{
    /// <summary>
    /// 機器情報取得要求クラス
    /// </summary>
    [JsonObject]
    public class MachineInfoRequest : JsonData<MachineInfoReqParam>,  IParameter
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
            if (!HEADER.Cmd.StartsWith("INF"))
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
    }

    /// <summary>
    /// 機器情報取得要求Parameterクラス
    /// </summary>
    [JsonObject]
    public class MachineInfoReqParam : IParameter
    {
        [JsonProperty(Order = 0)]
        public MachineConfig Machine_config { get; set; }

        [JsonProperty(Order = 1)]
        public JToken? Kind { get; set; }

        /// <summary>
        /// A null Kind gives "", a string token gives its raw value, and any other token gives its
        /// compact JSON. Example: {"x":1} yields the text {"x":1}.
        /// </summary>
        public string KindAsString =>
            Kind switch
            {
                null => string.Empty,
                { Type: JTokenType.String } token => token.Value<string>(),
                _ => Kind.ToString(Formatting.None)
            };

        /// <summary>
        /// Under Newtonsoft.Json the argument is normally null, as no JSON key carries the
        /// parameter name. Both properties are then filled afterwards through their setters.
        /// </summary>
        [JsonConstructor]
        public MachineInfoReqParam(MachineInfoReqParam machineInfoReqParam)
        {
            if (machineInfoReqParam is null)
            {
                return;
            }

            // Machine_config is the same object as in the source, while Kind is cloned, so edits
            // to the source's Machine_config show through here.
            Machine_config = machineInfoReqParam.Machine_config;
            Kind = machineInfoReqParam.Kind?.DeepClone();
        }
    }
}
