/*
 * Printer identity block (serial, IP address, name, full name) that the notification and request
 * parameters embed under Machine_config. It serializes its four strings in that order and can be
 * copied field by field.
 */
using Newtonsoft.Json;


namespace prtPHCommandCreator
{
    /// <summary>
    /// ジョブ操作情報要求に追加するプリンタ情報クラス
    /// </summary>
    [JsonObject]
    public class MachineConfig
    {
        /// <summary>シリアル番号</summary>
        [JsonProperty(Order = 0)]
        public string Serial
        {
            get;
            set;
        } = string.Empty;

        /// <summary>IPアドレス</summary>
        [JsonProperty(Order = 1)]
        public string Ip_address
        {
            get;
            set;
        } = string.Empty;

        /// <summary>名称</summary>
        [JsonProperty(Order = 2)]
        public string Name
        {
            get;
            set;
        } = string.Empty;

        /// <summary>正式名称</summary>
        [JsonProperty(Order = 3)]
        public string FullName
        {
            get;
            set;
        } = string.Empty;

        /// <summary>
        /// The fields keep their empty-string defaults, so a new instance serializes "" for each
        /// key rather than null.
        /// </summary>
        public MachineConfig()
        {

        }

        /// <summary>
        /// Strings are immutable, so this gives an independent copy. A null argument throws
        /// NullReferenceException.
        /// </summary>
        public MachineConfig(MachineConfig machineConfig)
        {
            Serial = machineConfig.Serial;
            Ip_address = machineConfig.Ip_address;
            Name       = machineConfig.Name;
            FullName   = machineConfig.FullName;
        }
        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="serial">シリアル番号</param>
        /// <param name="ipAddress">IPアドレス</param>
        /// <param name="name">名称</param>
        /// <param name="fullName">正式名称</param>
        public MachineConfig(string serial, string ipAddress, string name, string fullName)
        {
            // There is no null check, so a null argument is stored and serializes as null.
            Serial = serial;
            Ip_address = ipAddress;
            Name = name;
            FullName = fullName;
        }
    }
}
