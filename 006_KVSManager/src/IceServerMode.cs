namespace KVSManager
{
    /// <summary>
    /// Which ICE servers the master gives its peer connection.
    /// </summary>
    public enum IceServerMode
    {
        /// <summary>The KVS STUN server only; no GetIceServerConfig call.</summary>
        StunOnly,
        /// <summary>The KVS TURN servers only, relay candidates only.</summary>
        TurnOnly,
        /// <summary>The KVS STUN server, then the TURN servers.</summary>
        StunAndTurn
    }
}
