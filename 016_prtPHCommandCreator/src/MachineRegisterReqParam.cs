/*
 * Parameter block of the terminal registration request, holding a Register switch and a
 * Machine_config.
 */
using Newtonsoft.Json;

namespace prtPHCommandCreator
{
    /// <summary>
    /// 端末登録起動要求Parameterクラス
    /// </summary>
    [JsonObject]
    public class MachineRegisterReqParam : IParameter
    {
        /// <summary>登録情報</summary>
        [JsonProperty(Order = 0)]
        public Register Register { get; set; }

        /// <summary>プリンタ機器情報</summary>
        [JsonProperty(Order = 1)]
        public MachineConfig Machine_config { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MachineRegisterReqParam()
        {
            // Both members start non-null, so a new instance serializes
            // {"Register":{"On":false},...}. JSON without these keys still leaves usable objects.
            Register = new Register();
            Machine_config = new MachineConfig();
        }
    }

    /// <summary>
    /// 登録情報クラス
    /// </summary>
    [JsonObject]
    public class Register
    {
        /// <summary>登録指令</summary>
        [JsonProperty(Order = 0)]
        public bool On { get; set; }
    }

}
