/*
 * Maps each notification type to its Cmd string and a fallback on/off value, so callers look both
 * up through TryGetEntry instead of writing the strings themselves. The same file also has the
 * generic response message, whose header check only requires HEADER to exist and whose PARA is
 * empty.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace prtPHCommandCreator
{
    /// <summary>
    /// MG2 拡張通知コマンド名をハードコードせずに扱うための定義クラス。
    /// </summary>
    public static class NotifyCommandName
    {
        public const string MachineStatus = "STS_machine";
        public const string JobInfo = "STS_job";
        public const string AuthStatus = "STS_notify_auth_status";
        public const string UIInfo = "STS_ui";

        /// <summary>
        /// JobInfo alone has fallbackEnabled false; MachineStatus, AuthStatus and UIInfo have true.
        /// </summary>
        private static readonly Dictionary<NotifyCommandType, (string commandName, bool fallbackEnabled)> Commands =
            new Dictionary<NotifyCommandType, (string commandName, bool fallbackEnabled)>
            {
                { NotifyCommandType.MachineStatus, (MachineStatus, true) },
                { NotifyCommandType.JobInfo, (JobInfo, false) },
                { NotifyCommandType.AuthStatus, (AuthStatus, true) },
                { NotifyCommandType.UIInfo, (UIInfo, true) },
            };

        /// <summary>
        /// 通知種別から MG2 コマンド名と既定値を取得する。
        /// </summary>
        public static bool TryGetEntry(NotifyCommandType type, out string commandName, out bool fallbackEnabled)
        {
            if (Commands.TryGetValue(type, out var entry))
            {
                commandName = entry.commandName;
                fallbackEnabled = entry.fallbackEnabled;
                return true;
            }

            // A type missing from the table returns false with a null name and fallback false, so
            // callers should test the return value before using the name.
            commandName = null;
            fallbackEnabled = false;
            return false;
        }
    }


    /// <summary>
    /// ホストないしプリンタ操作で使用する共通応答データ
    /// </summary>
    public class CommonResponse : JsonData<CommonResParam>
    {
        /// <summary>値の有効性を判断する。</summary>
        public override bool IsHeaderValid()
        {
            // Only presence is checked; Id, Cmd, Seq and Res may hold any text.
            if (HEADER is null)
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// ホストないしプリンタ操作で使用するJsonデータのPARAのうち中身がないクラス
    /// </summary>
    [JsonObject]
    public class CommonResParam : IParameter
    { }
}
