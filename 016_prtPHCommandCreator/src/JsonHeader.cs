/*
 * Four-field message header, written in the order Id, Cmd, Seq, Res, with every field defaulting
 * to an empty string. IsHeaderValid accepts a header only when all four field checks pass.
 */
using Newtonsoft.Json;

namespace prtPHCommandCreator
{
    /// <summary>
    /// Jsonメッセージのヘッダークラス
    /// </summary>
    [JsonObject]
    public class JsonHeader
    {
        [JsonProperty(Order = 0)]
        public string Id { get; set; } = string.Empty;

        [JsonProperty(Order = 1)]
        public string Cmd { get; set; } = string.Empty;

        [JsonProperty(Order = 2)]
        public string Seq { get; set; } = string.Empty;

        [JsonProperty(Order = 3)]
        public string Res { get; set; } = string.Empty;

        public JsonHeader()
        {

        }

        public JsonHeader(string id, string cmd, string seq, string res)
        {
            Id = id;
            Cmd = cmd;
            Seq = seq;
            Res = res;
        }

        /// <summary>
        /// Copies field by field. Since the fields are strings, later changes to either header do
        /// not affect the other. A null argument throws.
        /// </summary>
        public JsonHeader(JsonHeader jsonHeader)
        {
            Id = jsonHeader.Id;
            Cmd = jsonHeader.Cmd;
            Seq = jsonHeader.Seq;
            Res = jsonHeader.Res;
        }

        /// <summary>
        /// ヘッダー内容の有効性テストを行う。
        /// </summary>
        /// <returns>有効性テスト結果</returns>
        public bool IsHeaderValid()
        {
            return IsIdValid() && IsCmdValid() && IsSeqValid() && IsResValid();
        }

        private bool IsIdValid()
        {
            return Id == "FC" || Id == "FR" || Id == "FN" || Id == "FE";
        }

        private bool IsCmdValid()
        {
            // Only the ACT, SET, INF and TES prefixes pass, so a Cmd such as STS_machine fails
            // this check.
            return Cmd.StartsWith("ACT") || Cmd.StartsWith("SET") || Cmd.StartsWith("INF") || Cmd.StartsWith("TES");
        }

        private bool IsSeqValid()
        {
            // Seq must parse as an integer from 1 to 999. "001" gives 1 and passes, while "000",
            // "1000" and empty text fail.
            return int.TryParse(Seq, out int seq) && seq >= 1 && seq <= 999;
        }

        private bool IsResValid()
        {
            return Res == "N" || Res == "C" || Res == "M";
        }
    }
}
