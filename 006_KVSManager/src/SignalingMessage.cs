using System.Text.Json.Serialization;

namespace KVSManager
{
    /// <summary>
    /// A message received on the KVS signalling channel (messageType SDP_OFFER, SDP_ANSWER, ICE_CANDIDATE, ...).
    /// The payload is the Base64 of the JSON the sender gave.
    /// </summary>
    public class SignalingMessage
    {
        [JsonPropertyName("messageType")]
        public string MessageType { get; set; }

        [JsonPropertyName("messagePayload")]
        public string MessagePayload { get; set; }

        [JsonPropertyName("senderClientId")]
        public string SenderClientId { get; set; }

        public string GetAction() => MessageType ?? "";
    }
}
