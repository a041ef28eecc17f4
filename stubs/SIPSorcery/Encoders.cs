// Stand-in for the package SIPSorceryMedia.Encoders (not served; libvpx): VpxVideoEncoder with the members 006 calls.
// It does not compress: a frame is a VP8 frame header (key frame on the first frame and after ForceKeyFrame, with the
// VP8 start code and the size) followed by the raw pixels, so that the frame flow, key-frame handling and sending run.
using SIPSorceryMedia.Abstractions;

namespace SIPSorceryMedia.Encoders;

public class VpxVideoEncoder : IDisposable
{
    bool _keyFrame = true, _disposed;

    public byte[] EncodeVideo(int width, int height, byte[] sample, VideoPixelFormatsEnum pixelFormat, VideoCodecsEnum codec)
    {
        ObjectDisposedException.ThrowIf(_disposed, this);
        if (codec != VideoCodecsEnum.VP8) throw new NotSupportedException($"Codec {codec} is not supported.");
        if (sample.Length < width * height * 3) throw new ArgumentException("The sample is smaller than the frame size.");
        bool key = _keyFrame;
        _keyFrame = false;
        var header = key
            ? new byte[] { 0x10, 0, 0, 0x9D, 0x01, 0x2A, (byte)width, (byte)(width >> 8), (byte)height, (byte)(height >> 8) }
            : new byte[] { 0x11, 0, 0 };
        return [.. header, .. sample];
    }

    public void ForceKeyFrame() => _keyFrame = true;

    public void Dispose() => _disposed = true;
}
