/*
 * Host-to-printer request for a machine information list. IsHeaderValid accepts only Id FC, an
 * INF-prefixed Cmd, a non-empty Seq and Res N. The parameter class holds an optional Kind token
 * that can be any JSON value, and KindAsString flattens that token to text for callers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace prtPHCommandCreator
{
    /// <summary>
    /// 機器情報一覧取得要求クラス
    /// </summary>
    [JsonObject]
    public class MachineInfoListRequest : JsonData<MachineInfoListReqParam>,  IParameter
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
    /// 機器情報一覧取得要求Parameterクラス
    /// </summary>
    [JsonObject]
    public class MachineInfoListReqParam : IParameter
    {
        [JsonProperty(Order = 0)]
        public JToken? Kind { get; set; }

        /// <summary>
        /// Maps Kind to text: a missing token gives "", a JSON string gives its value without
        /// quotes, and anything else gives compact JSON. Example: 3 gives "3", and ["a","b"] gives
        /// the text ["a","b"].
        /// </summary>
        public string KindAsString =>
            Kind switch
            {
                null => string.Empty,
                { Type: JTokenType.String } token => token.Value<string>(),
                _ => Kind.ToString(Formatting.None)
            };

        /// <summary>
        /// When Newtonsoft.Json uses this constructor, no usual JSON key matches the parameter
        /// name, so the argument is null and the constructor returns. Kind is then set through its
        /// setter.
        /// </summary>
        [JsonConstructor]
        public MachineInfoListReqParam(MachineInfoListReqParam machineInfoListReqParam)
        {
            if (machineInfoListReqParam is null)
            {
                return;
            }

            // DeepClone keeps later edits to the source token from reaching this copy.
            Kind = machineInfoListReqParam.Kind?.DeepClone();
        }
    }
}
