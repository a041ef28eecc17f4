// Stand-in for the package SIPSorceryMedia.Abstractions (not served): the media types and the video source interface
// that 006 KVSManager names, with only the members it uses.
namespace SIPSorceryMedia.Abstractions;

public enum VideoCodecsEnum { VP8, H264 }
public enum VideoPixelFormatsEnum { Rgb, Bgr }

public struct VideoFormat
{
    public VideoCodecsEnum Codec;
    public int FormatID;
    public int ClockRate;
    public string Parameters;

    public VideoFormat(VideoCodecsEnum codec, int formatID, int clockRate = 90000, string parameters = null)
    {
        Codec = codec; FormatID = formatID; ClockRate = clockRate; Parameters = parameters;
    }
}

public struct RawImage
{
    public int Width, Height, Stride;
    public IntPtr Sample;
    public VideoPixelFormatsEnum PixelFormat;
}

public delegate void EncodedSampleDelegate(uint durationRtpUnits, byte[] sample);
public delegate void RawVideoSampleDelegate(uint durationMilliseconds, int width, int height, byte[] sample, VideoPixelFormatsEnum pixelFormat);
public delegate void RawVideoSampleFasterDelegate(uint durationMilliseconds, RawImage rawImage);
public delegate void SourceErrorDelegate(string errorMessage);

/// <summary>A source of video frames that a peer connection can take.</summary>
public interface IVideoSource
{
    event EncodedSampleDelegate OnVideoSourceEncodedSample;
    event RawVideoSampleDelegate OnVideoSourceRawSample;
    event RawVideoSampleFasterDelegate OnVideoSourceRawSampleFaster;
    event SourceErrorDelegate OnVideoSourceError;
    Task StartVideo();
    Task CloseVideo();
}
