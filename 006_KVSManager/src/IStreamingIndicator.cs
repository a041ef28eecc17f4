namespace KVSManager
{
    /// <summary>
    /// Shows the user that the camera is being streamed (set once with KvsStreamingService.SetIndicator).
    /// </summary>
    public interface IStreamingIndicator
    {
        /// <summary>Shows the LIVE indicator for the streaming ID.</summary>
        void ShowLiveIndicator(string streamingId);

        /// <summary>Shows that the streaming ID has stopped, then closes the indicator by itself.</summary>
        void ShowStoppedAndAutoClose(string streamingId);
    }
}
