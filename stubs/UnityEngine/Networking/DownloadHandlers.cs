// Stands in for Unity's download handlers (DownloadHandler, DownloadHandlerBuffer, DownloadHandlerScript,
// DownloadHandlerTexture, DownloadHandlerAudioClip), UnityWebRequestTexture, UnityWebRequestMultimedia and
// CertificateHandler. UnityWebRequest calls the handler on the main thread: ReceiveContentLengthHeader, then
// ReceiveData per chunk (false aborts), then CompleteContent. The texture handler decodes with Texture2D.LoadImage;
// the audio clip handler reads the real length of WAV (RIFF header), Ogg Vorbis (identification header and last
// page's granule position) and MP3 (frame headers, a Xing/Info frame is not counted) and creates the clip with it.
using System;
using System.IO;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal UnityWebRequest owner;
        readonly MemoryStream body = new MemoryStream();

        public bool isDone { get; private set; }
        public byte[] data => GetData();
        public string text => GetText();

        protected virtual byte[] GetData() => body.ToArray();
        protected virtual string GetText() { byte[] bytes = GetData(); return bytes == null ? null : System.Text.Encoding.UTF8.GetString(bytes); }
        protected virtual bool ReceiveData(byte[] data, int dataLength) { body.Write(data, 0, dataLength); return true; }
        protected virtual void ReceiveContentLengthHeader(ulong contentLength) { ReceiveContentLength((int)contentLength); }
        [Obsolete("Use ReceiveContentLengthHeader")]
        protected virtual void ReceiveContentLength(int contentLength) { }
        protected virtual void CompleteContent() { }
        // Returns an error text when the received body cannot be used (texture or audio that does not decode).
        internal virtual string Finish() => null;
        public virtual void Dispose() { }

        internal bool Receive(byte[] chunk) => ReceiveData(chunk, chunk.Length);
        internal void ContentLength(ulong length) => ReceiveContentLengthHeader(length);
        internal string Complete() { CompleteContent(); isDone = true; return Finish(); }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public abstract class DownloadHandlerScript : DownloadHandler
    {
        protected override byte[] GetData() => null;
        protected override bool ReceiveData(byte[] data, int dataLength) => true;
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D decoded;
        public Texture2D texture { get { if (!isDone) owner?.WaitDone(); return decoded; } }

        internal override string Finish()
        {
            var candidate = new Texture2D(2, 2);
            if (!candidate.LoadImage(data)) return "Failed to decode texture data";
            decoded = candidate;
            return null;
        }
    }

    public sealed class DownloadHandlerAudioClip : DownloadHandler
    {
        readonly string url;
        AudioClip clip;
        bool decodedOk;
        public bool streamAudio { get; set; }
        public AudioClip audioClip { get { if (!isDone) owner?.WaitDone(); return clip; } }

        /// <summary>
        /// The audioType argument is ignored: Finish tries WAV, then Ogg, then MP3 on the bytes
        /// themselves, where Unity uses the given type to choose how to decode.
        /// </summary>
        public DownloadHandlerAudioClip(string uri, AudioType audioType) { url = uri; }

        internal override string Finish()
        {
            byte[] bytes = data;
            if (!(AudioLength.Wav(bytes, out int samples, out int channels, out int rate) || AudioLength.Ogg(bytes, out samples, out channels, out rate)
                  || AudioLength.Mp3(bytes, out samples, out channels, out rate)) || samples <= 0 || channels <= 0)
                return "Failed to decode audio clip: " + url;
            // The clip gets only the measured sample count, channels and rate; unlike Unity, none
            // of the decoded audio is loaded into it.
            clip = AudioClip.Create("", samples, channels, rate, streamAudio);
            return null;
        }
    }

    static class AudioLength
    {
        static int U16(byte[] d, int i) => d[i] | d[i + 1] << 8;
        static uint U32(byte[] d, int i) => (uint)(d[i] | d[i + 1] << 8 | d[i + 2] << 16 | d[i + 3] << 24);
        static bool Tag(byte[] d, int i, string tag)
        {
            if (i < 0 || i + tag.Length > d.Length) return false;
            for (int k = 0; k < tag.Length; k++) if (d[i + k] != tag[k]) return false;
            return true;
        }

        public static bool Wav(byte[] d, out int samples, out int channels, out int rate)
        {
            samples = channels = rate = 0;
            int blockAlign = 0;
            if (!Tag(d, 0, "RIFF") || !Tag(d, 8, "WAVE")) return false;
            for (int pos = 12; pos + 8 <= d.Length; )
            {
                long size = U32(d, pos + 4);
                if (Tag(d, pos, "fmt ") && pos + 24 <= d.Length)
                {
                    channels = U16(d, pos + 10);
                    rate = (int)U32(d, pos + 12);
                    blockAlign = U16(d, pos + 20);
                }
                else if (Tag(d, pos, "data") && blockAlign > 0)
                {
                    samples = (int)(Math.Min(size, d.Length - pos - 8) / blockAlign);
                    return rate > 0;
                }
                pos += 8 + (int)Math.Min(size + (size & 1), int.MaxValue - pos - 8);
            }
            return false;
        }

        public static bool Ogg(byte[] d, out int samples, out int channels, out int rate)
        {
            samples = channels = rate = 0;
            if (!Tag(d, 0, "OggS") || d.Length < 28) return false;
            int packet = 27 + d[26];
            if (!Tag(d, packet, "\u0001vorbis") || packet + 16 > d.Length) return false;
            channels = d[packet + 11];
            rate = (int)U32(d, packet + 12);
            for (int i = d.Length - 27; i >= 0; i--)
                if (Tag(d, i, "OggS"))
                {
                    samples = (int)BitConverter.ToInt64(d, i + 6);
                    return rate > 0;
                }
            return false;
        }

        static readonly int[][] Kbps = {
            new[] { 0, 32, 64, 96, 128, 160, 192, 224, 256, 288, 320, 352, 384, 416, 448 },   // MPEG-1 layer I
            new[] { 0, 32, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320, 384 },      // MPEG-1 layer II
            new[] { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 },       // MPEG-1 layer III
            new[] { 0, 32, 48, 56, 64, 80, 96, 112, 128, 144, 160, 176, 192, 224, 256 },      // MPEG-2/2.5 layer I
            new[] { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 } };         // MPEG-2/2.5 layer II, III

        // Reads the frame header at i: its length in bytes, samples per frame, rate and channels; false if none is there.
        static bool Frame(byte[] d, int i, out int length, out int perFrame, out int rate, out int channels)
        {
            length = perFrame = rate = channels = 0;
            if (i + 4 > d.Length || d[i] != 0xFF || (d[i + 1] & 0xE0) != 0xE0) return false;
            int version = d[i + 1] >> 3 & 3, layer = d[i + 1] >> 1 & 3, bitrate = d[i + 2] >> 4, rateIndex = d[i + 2] >> 2 & 3;
            if (version == 1 || layer == 0 || bitrate == 0 || bitrate == 15 || rateIndex == 3) return false;
            bool mpeg1 = version == 3;
            rate = new[] { 44100, 48000, 32000 }[rateIndex] >> (mpeg1 ? 0 : version == 2 ? 1 : 2);
            int kbps = Kbps[mpeg1 ? 3 - layer : layer == 3 ? 3 : 4][bitrate];
            int padding = d[i + 2] >> 1 & 1;
            channels = (d[i + 3] >> 6) == 3 ? 1 : 2;
            perFrame = layer == 3 ? 384 : layer == 2 || mpeg1 ? 1152 : 576;
            length = layer == 3 ? (12 * kbps * 1000 / rate + padding) * 4 : perFrame / 8 * kbps * 1000 / rate + padding;
            return true;
        }

        public static bool Mp3(byte[] d, out int samples, out int channels, out int rate)
        {
            samples = channels = rate = 0;
            int pos = 0;
            if (Tag(d, 0, "ID3") && d.Length >= 10)
                pos = 10 + (d[6] << 21 | d[7] << 14 | d[8] << 7 | d[9]) + ((d[5] & 0x10) != 0 ? 10 : 0);
            // The first frame must be followed by another one (or the end), so stray 0xFF bytes are not taken for a frame.
            for (; pos + 4 <= d.Length; pos++)
                if (Frame(d, pos, out int len, out _, out _, out _) && (pos + len >= d.Length || Frame(d, pos + len, out _, out _, out _, out _))) break;
            bool first = true;
            while (Frame(d, pos, out int length, out int perFrame, out int frameRate, out int frameChannels) && pos + length <= d.Length)
            {
                bool info = first && (Tag(d, pos + 36, "Xing") || Tag(d, pos + 36, "Info") || Tag(d, pos + 21, "Xing") || Tag(d, pos + 21, "Info")
                    || Tag(d, pos + 13, "Xing") || Tag(d, pos + 13, "Info") || Tag(d, pos + 36, "VBRI"));
                if (!info) samples += perFrame;
                rate = frameRate;
                channels = frameChannels;
                first = false;
                pos += length;
            }
            return rate > 0;
        }
    }

    public static class UnityWebRequestTexture
    {
        /// <summary>
        /// nonReadable is ignored here; in Unity, true makes the downloaded texture's pixel data
        /// unreadable from scripts.
        /// </summary>
        public static UnityWebRequest GetTexture(string uri, bool nonReadable) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerTexture() };
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerAudioClip(uri, audioType) };
    }

    public class CertificateHandler : IDisposable
    {
        protected virtual bool ValidateCertificate(byte[] certificateData) => false;
        internal bool Validate(byte[] certificateData) => ValidateCertificate(certificateData);
        public void Dispose() { }
    }
}
