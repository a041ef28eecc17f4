using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace prtDBDataCreator
{
    /// <summary>
    /// The dashboard status of a printer, as prtDBStatPortMgr's DashBoardStatusCreator reads it from the printer's answer.
    /// </summary>
    public class DashBoardStatus
    {
        /// <summary>Machine state (6 is offline)</summary>
        public int MachineState { get; set; }

        /// <summary>Error history</summary>
        public List<ErrorHistory> ErrorHistories { get; set; } = new List<ErrorHistory>();

        /// <summary>Print lock information (null for models without one)</summary>
        public PrintLock PrintLockInfo { get; set; }

        public class ErrorHistory
        {
            public string Level { get; set; } = string.Empty;
            public string Code { get; set; } = string.Empty;
            public string Detail { get; set; } = string.Empty;
            public DateTimeOffset Date { get; set; }
        }

        public class PrintLock
        {
            /// <summary>-1: no information, 0 or 1: locked, other: not locked</summary>
            public int PrintLockStatus { get; set; } = -1;
            public DateTime Expire { get; set; }
        }
    }

    /// <summary>
    /// Machine status for upload and notifications (RALTENIA_upload_status)
    /// </summary>
    [JsonObject]
    public class JsonStatusData
    {
        [JsonProperty(Order = 0)]
        public string MachineState { get; set; } = string.Empty;

        [JsonProperty(Order = 1)]
        public JsonErrorHistoryInfo ErrorHistoryInfo { get; set; } = new JsonErrorHistoryInfo();

        /// <summary>
        /// Takes the state and error history from a dashboard status. serialNo and modelName name the
        /// printer it came from; they travel in Machine_config, not in this object.
        /// </summary>
        /// <returns>false: no status</returns>
        public bool Import(DashBoardStatus status, string serialNo, string modelName)
        {
            if (status == null)
            {
                return false;
            }

            MachineState = status.MachineState.ToString();
            var histories = (status.ErrorHistories ?? new List<DashBoardStatus.ErrorHistory>())
                .Select(e => new JsonErrorHistory
                {
                    ErrorLevel = e.Level,
                    ErrorCode = e.Code,
                    ErrorDetail = e.Detail,
                    ErrorDate = e.Date.ToString("yyyyMMdd'T'HHmmsszzzz")
                }).ToList();
            ErrorHistoryInfo = new JsonErrorHistoryInfo { ErrorHistoryItemCount = histories.Count, ErrorHistories = histories };
            return true;
        }
    }

    /// <summary>
    /// Error history information
    /// </summary>
    [JsonObject]
    public class JsonErrorHistoryInfo
    {
        [JsonProperty(Order = 0)]
        public int ErrorHistoryItemCount { get; set; }

        [JsonProperty(Order = 1)]
        public List<JsonErrorHistory> ErrorHistories { get; set; } = new List<JsonErrorHistory>();
    }

    /// <summary>
    /// One error history entry (ErrorDate as yyyyMMdd'T'HHmmsszzzz)
    /// </summary>
    [JsonObject]
    public class JsonErrorHistory
    {
        public string ErrorLevel { get; set; } = string.Empty;
        public string ErrorCode { get; set; } = string.Empty;
        public string ErrorDetail { get; set; } = string.Empty;
        public string ErrorDate { get; set; } = string.Empty;
    }
}
