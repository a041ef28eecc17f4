/*
 * Holds a per-command on/off table for responses, plus a default. Both are read from the JSON keys
 * Default and Overrides, and IsEnabled resolves one command name against them.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace prtPHCommandCreator
{
    /// <summary>
    /// コマンドの応答指定クラス
    /// Default：応答パラメタ
    /// Overrides：固有コマンド応答パラメタ
    /// </summary>
    [JsonObject]
    public class Commands
    {
        /// <summary>通知モード</summary>
        [JsonProperty("Default")]
        public bool Default { get; set; }

        /// <summary>
        /// コマンドの応答指定を設定
        /// キーはコマンド名、値はtrue/false、false は応答抑制。
        /// </summary>
        [JsonProperty("Overrides")]
        public Dictionary<string, bool> Overrides
        {
            get; set;
        }

        /// <summary>
        /// コマンドの応答指定を確認
        /// </summary>
        /// <param name="commandName">コマンド名</param>
        /// <returns>コマンド応答の有無trueは有、falseは無</returns>
        public bool IsEnabled(string commandName)
        {
            // An entry in Overrides wins over Default, even when the entry is false, and a null
            // Overrides falls back to Default. Example: with Default true and Overrides
            // {"STS_job": false}, the result is false for STS_job and true for STS_machine.
            if (Overrides != null && Overrides.TryGetValue(commandName, out bool enable))
            {
                return enable;
            }

            return Default;
        }
    }
}
