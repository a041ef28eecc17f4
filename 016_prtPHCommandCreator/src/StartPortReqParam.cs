using Newtonsoft.Json;

namespace prtPHCommandCreator
{
    /// <summary>
    /// グラポリループバックポート通信要求Parameterクラス
    /// </summary>
    [JsonObject]
    public class StartPortReqParam : IParameter
    {
        /// <summary>起動情報</summary>
        [JsonProperty(Order = 0)]
        public Start Start { get; set; }
    }

    /// <summary>
    /// 起動情報クラス
    /// </summary>
    [JsonObject]
    public class Start
    {
        /// <summary>起動指令</summary>
        [JsonProperty("On", Order = 0)]
        public bool On { get; set; }

        /// <summary>スキーマバージョン</summary>
		[JsonProperty("SchemaVersion", Order = 1)]
        public int SchemaVersion { get; set; }

        /// <summary>コマンドモード指定パラメタ</summary>
        [JsonProperty("Commands", Order = 2)]
        public Commands Commands { get; set; }
    }
}
