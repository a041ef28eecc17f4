/*
 * Maps a JSON status payload onto a machine state and an error history list with Newtonsoft.Json,
 * where each JsonProperty name sets the key to read.
 */
using Newtonsoft.Json;

namespace MainCtrl;

public class MinimalRalteniaStatus
{
    [JsonProperty("MachineState")]
    public string MachineState { get; set; }

    [JsonProperty("ErrorHistoryInfo")]
    public ErrorHistoryInfo ErrorHistoryInfo { get; set; }
}

public class ErrorHistoryInfo
{
    [JsonProperty("ErrorHistoryItemCount")]
    public int ErrorHistoryItemCount { get; set; }

    [JsonProperty("ErrorHistories")]
    public List<ErrorHistoryItem> ErrorHistories { get; set; }
}

public class ErrorHistoryItem
{
    /// <summary>
    /// These members carry no JsonProperty attribute, so their JSON keys bind by property name.
    /// </summary>
    public string ErrorLevel { get; set; }
    public string ErrorCode { get; set; }
    public string ErrorDetail { get; set; }
    public string ErrorDate { get; set; }
}
