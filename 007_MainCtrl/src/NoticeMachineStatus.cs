/*
 * Json.NET shape of a machine status notice: a header, then a PARA object that groups the
 * machine's identity, an upload status and a print lock state whose expiration is kept as text. No
 * property is initialized, so each one stays null until it is assigned or deserialized, and
 * Json.NET writes such properties as null unless its settings say otherwise.
 */
using Newtonsoft.Json;

namespace MainCtrl
{
    public class NoticeMachineStatus
    {
        [JsonProperty("HEADER")]
        public InfHeader Header { get; set; }

       [JsonProperty("PARA")]
        public MachineStatusPara Para { get; set; }
    }

    public class MachineStatusPara
    {
        [JsonProperty("Machine_config")]
        public MachineConfig MachineConfig { get; set; }

        [JsonProperty("RALTENIA_upload_status")]
        public MinimalRalteniaStatus RalteniaStatus { get; set; }

       [JsonProperty("Print_lock_V2")]
        public PrintLockStatus PrintLockStatus { get; set; }
    }

    public class MachineConfig
    {
        [JsonProperty("Serial")]
        public string Serial { get; set; }

       [JsonProperty("Ip_address")]
        public string IpAddress { get; set; }

        [JsonProperty("Name")]
        public string Name { get; set; }
    }

    public class PrintLockStatus
    {
        [JsonProperty("Is_enable")]
        public bool IsEnable { get; set; }

        [JsonProperty("Expiration")]
        public string Expiration { get; set; }
    }
}
