// Stand-in for the package SIPSorcery (SIPSorcery.Net, not served): the WebRTC peer connection with the members
// 006 KVSManager calls. It negotiates for real at the SDP level: it takes an offer, answers each of its media lines
// (video with the added track's formats, the others rejected), gathers host candidates from this machine's IPv4
// addresses after setLocalDescription and adds them to the local description. There is no ICE connectivity check,
// DTLS or SRTP: after the answer the connection stays "connecting", frames given to SendVideo go nowhere, and close()
// ends it.
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using SIPSorceryMedia.Abstractions;

namespace SIPSorcery.Net;

public enum RTCPeerConnectionState { closed, failed, disconnected, @new, connecting, connected }
public enum RTCIceConnectionState { closed, failed, disconnected, @new, checking, connected }
public enum RTCIceGatheringState { @new, gathering, complete }
public enum RTCIceTransportPolicy { all, relay }
public enum RTCIceCredentialType { password, oauth }
public enum RTCIceCandidateType { host, prflx, srflx, relay }
public enum RTCIceProtocol { udp, tcp }
public enum RTCSdpType { answer, offer, pranswer, rollback }
public enum SetDescriptionResultEnum { OK, Error, NoMatchingMediaType }
public enum MediaStreamStatusEnum { SendRecv, SendOnly, RecvOnly, Inactive }
public enum SDPMediaTypesEnum { audio, video, application }
public enum PSFBFeedbackTypesEnum { unassigned, PLI, SLI, RPSI, FIR }

public class RTCIceServer
{
    public string urls;
    public string username;
    public string credential;
    public RTCIceCredentialType credentialType;
}

public class RTCConfiguration
{
    public List<RTCIceServer> iceServers;
    public RTCIceTransportPolicy iceTransportPolicy;
}

public class RTCIceCandidateInit
{
    public string candidate;
    public string sdpMid;
    public ushort sdpMLineIndex;
}

public class RTCIceCandidate
{
    public string candidate;
    public string sdpMid;
    public ushort sdpMLineIndex;
    public RTCIceCandidateType type;
    public RTCIceProtocol protocol;
    public string address;
    public ushort port;
}

public class RTCSessionDescriptionInit
{
    public RTCSdpType type;
    public string sdp;
}

/// <summary>Parsed session description; ToString gives the text.</summary>
public class SDP
{
    readonly string _text;
    public SDP(string text) => _text = text;
    public override string ToString() => _text;
}

public class RTCSessionDescription
{
    public RTCSdpType type;
    public SDP sdp;
}

public class MediaStreamTrack
{
    public List<VideoFormat> Formats { get; }
    public MediaStreamStatusEnum StreamStatus { get; }

    public MediaStreamTrack(List<VideoFormat> formats, MediaStreamStatusEnum streamStatus)
    {
        Formats = formats;
        StreamStatus = streamStatus;
    }
}

public class RTCPHeader { public PSFBFeedbackTypesEnum PayloadFeedbackMessageType; }
public class RTCPFeedback { public RTCPHeader Header = new(); }
public class RTCPCompoundPacket { public RTCPFeedback Feedback; }

public class RTPSession : IDisposable
{
    public virtual void SendVideo(uint durationRtpUnits, byte[] sample) { }

    public virtual void Dispose() { }
}

public class RTCPeerConnection : RTPSession
{
    readonly RTCConfiguration _config;
    readonly List<MediaStreamTrack> _tracks = new();
    readonly string _iceUfrag = RandomText(4), _icePwd = RandomText(24);

    public RTCPeerConnectionState connectionState { get; private set; } = RTCPeerConnectionState.@new;
    public RTCIceGatheringState iceGatheringState { get; private set; } = RTCIceGatheringState.@new;
    public RTCSessionDescription localDescription { get; private set; }
    public RTCSessionDescription remoteDescription { get; private set; }

    public event Action<RTCIceCandidate> onicecandidate;
    public event Action<RTCPeerConnectionState> onconnectionstatechange;
    public event Action<RTCIceConnectionState> oniceconnectionstatechange;
    public event Action<RTCIceGatheringState> onicegatheringstatechange;
    public event Action<IPEndPoint, SDPMediaTypesEnum, RTCPCompoundPacket> OnReceiveReport;

    public RTCPeerConnection(RTCConfiguration config) => _config = config ?? new RTCConfiguration();

    public void addTrack(MediaStreamTrack track) => _tracks.Add(track);

    public SetDescriptionResultEnum setRemoteDescription(RTCSessionDescriptionInit init)
    {
        if (init?.sdp == null || !init.sdp.TrimStart().StartsWith("v=0") || !init.sdp.Contains("m="))
            return SetDescriptionResultEnum.Error;
        if (!init.sdp.Contains("m=video") && _tracks.Count > 0)
            return SetDescriptionResultEnum.NoMatchingMediaType;
        remoteDescription = new RTCSessionDescription { type = init.type, sdp = new SDP(init.sdp) };
        return SetDescriptionResultEnum.OK;
    }

    /// <summary>Answers each media line of the remote offer: video with the track's formats, others with port 0.</summary>
    public RTCSessionDescriptionInit createAnswer()
    {
        if (remoteDescription == null) throw new InvalidOperationException("No remote offer to answer.");
        var sdp = new StringBuilder("v=0\r\no=- " + Random.Shared.NextInt64(1, long.MaxValue) + " 0 IN IP4 127.0.0.1\r\ns=-\r\nt=0 0\r\n");
        var offerLines = remoteDescription.sdp.ToString().Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
        var bundle = offerLines.FirstOrDefault(l => l.StartsWith("a=group:BUNDLE"));
        if (bundle != null) sdp.Append(bundle).Append("\r\n");
        string fingerprint = string.Join(":", SHA256.HashData(RandomNumberGenerator.GetBytes(32)).Select(b => b.ToString("X2")));
        for (int i = 0; i < offerLines.Length; i++)
        {
            if (!offerLines[i].StartsWith("m=")) continue;
            string kind = offerLines[i].Substring(2).Split(' ')[0];
            string mid = offerLines.Skip(i + 1).TakeWhile(l => !l.StartsWith("m=")).FirstOrDefault(l => l.StartsWith("a=mid:"))?.Substring(6) ?? i.ToString();
            var track = kind == "video" ? _tracks.FirstOrDefault() : null;
            if (track == null)
            {
                sdp.Append($"m={kind} 0 UDP/TLS/RTP/SAVPF 0\r\nc=IN IP4 0.0.0.0\r\na=mid:{mid}\r\na=inactive\r\n");
                continue;
            }
            sdp.Append($"m=video 9 UDP/TLS/RTP/SAVPF {string.Join(" ", track.Formats.Select(f => f.FormatID))}\r\nc=IN IP4 0.0.0.0\r\n");
            sdp.Append($"a=ice-ufrag:{_iceUfrag}\r\na=ice-pwd:{_icePwd}\r\na=fingerprint:sha-256 {fingerprint}\r\na=setup:active\r\n");
            sdp.Append($"a=mid:{mid}\r\na={(track.StreamStatus == MediaStreamStatusEnum.SendOnly ? "sendonly" : "sendrecv")}\r\na=rtcp-mux\r\n");
            foreach (var f in track.Formats) sdp.Append($"a=rtpmap:{f.FormatID} {f.Codec}/{f.ClockRate}\r\n");
        }
        return new RTCSessionDescriptionInit { type = RTCSdpType.answer, sdp = sdp.ToString() };
    }

    /// <summary>Sets the local description and gathers host candidates on another thread (relay only: none).</summary>
    public Task setLocalDescription(RTCSessionDescriptionInit init)
    {
        localDescription = new RTCSessionDescription { type = init.type, sdp = new SDP(init.sdp) };
        SetConnectionState(RTCPeerConnectionState.connecting, RTCIceConnectionState.checking);
        Task.Run(Gather);
        return Task.CompletedTask;
    }

    void Gather()
    {
        iceGatheringState = RTCIceGatheringState.gathering;
        onicegatheringstatechange?.Invoke(iceGatheringState);
        var addresses = _config.iceTransportPolicy == RTCIceTransportPolicy.relay ? new List<IPAddress>() :
            NetworkInterface.GetAllNetworkInterfaces().Where(n => n.OperationalStatus == OperationalStatus.Up)
                .SelectMany(n => n.GetIPProperties().UnicastAddresses).Select(a => a.Address)
                .Where(a => a.AddressFamily == AddressFamily.InterNetwork).ToList();
        var sdp = new StringBuilder(localDescription.sdp.ToString());
        ushort foundation = 1;
        foreach (var address in addresses)
        {
            using var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socket.Bind(new IPEndPoint(address, 0));
            var port = (ushort)((IPEndPoint)socket.LocalEndPoint).Port;
            var candidate = new RTCIceCandidate
            {
                candidate = $"candidate:{foundation++} 1 udp 2130706431 {address} {port} typ host generation 0",
                sdpMid = "0", sdpMLineIndex = 0, type = RTCIceCandidateType.host, protocol = RTCIceProtocol.udp,
                address = address.ToString(), port = port
            };
            sdp.Append("a=").Append(candidate.candidate).Append("\r\n");
            onicecandidate?.Invoke(candidate);
        }
        localDescription = new RTCSessionDescription { type = localDescription.type, sdp = new SDP(sdp.ToString()) };
        iceGatheringState = RTCIceGatheringState.complete;
        onicegatheringstatechange?.Invoke(iceGatheringState);
    }

    public void addIceCandidate(RTCIceCandidateInit candidate)
    {
        if (string.IsNullOrEmpty(candidate?.candidate)) throw new ArgumentException("Empty ICE candidate.");
    }

    public void close()
    {
        if (connectionState == RTCPeerConnectionState.closed) return;
        SetConnectionState(RTCPeerConnectionState.closed, RTCIceConnectionState.closed);
    }

    void SetConnectionState(RTCPeerConnectionState state, RTCIceConnectionState iceState)
    {
        connectionState = state;
        oniceconnectionstatechange?.Invoke(iceState);
        onconnectionstatechange?.Invoke(state);
    }

    static string RandomText(int length) => Convert.ToHexString(RandomNumberGenerator.GetBytes(length)).Substring(0, length).ToLowerInvariant();
}
