/*
 * Plain Json.NET data classes for a device register list response: a header, then a PARA object
 * with a result value and code and a list of machine entries. JsonProperty attributes map the wire
 * names, such as "Ip_address", onto the C# names. No property has an initializer, so anything
 * absent from the JSON stays null after deserializing.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MainCtrl
{
    public class InfCmdDeviceRegisterListResponse
    {
        [JsonProperty("HEADER")]
        public InfHeader Header { get; set; }

        [JsonProperty("PARA")]
        public InfPara Para { get; set; }
    }

    public class InfHeader
    {
        [JsonProperty("Id")]
        public string Id { get; set; }

       [JsonProperty("Cmd")]
        public string Cmd { get; set; }

       [JsonProperty("Seq")]
        public string Seq { get; set; }

        [JsonProperty("Res")]
        public  string Res { get; set; }
    }

    public class InfPara
    {
        [JsonProperty("Result")]
        public InfResult Result { get; set; }

       /// <summary>
       /// Null, not an empty list, when the JSON has no MachineConfig entry.
       /// </summary>
       [JsonProperty("MachineConfig")]
        public List<InfMachineConfig> MachineConfig { get; set; }
    }

    public class InfResult
    {
        [JsonProperty("Value")]
        public string Value { get; set; }

       [JsonProperty("Code")]
        public string Code { get; set; }
    }

    public class InfMachineConfig
    {
        [JsonProperty("Serial")]
        public string Serial { get; set; }

       [JsonProperty("Ip_address")]
        public string IpAddress { get; set; }

       [JsonProperty("Name")]
        public string Name { get; set; }

       [JsonProperty("FullName")]
        public string FullName { get; set; }
    }
}
