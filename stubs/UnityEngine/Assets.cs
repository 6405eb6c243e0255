// Stand-in for Unity's Material, Shader, AudioClip, AudioType, Resources and WWW.
// Material and Shader only hold names and property values (nothing renders). AudioClip holds its sample count,
// channels and frequency; length = samples / frequency.
// Resources: this build ships no Resources folder. Resources.Load of a non-empty path gives a blank placeholder
// for art and sound: a Texture2D/Texture request a blank 2x2 texture, a Sprite a blank sprite over one, an
// AudioClip a silent 1 s clip (44.1 kHz stereo), a ScriptableObject (a package's settings asset) a new instance with
// its defaults; the same object comes back for the same path. Any other type
// (and an empty path) gives null, as a missing asset does in Unity.
// WWW: the old download class, kept plain: file:// (or a plain path) is read at once, http(s) is fetched with
// HttpClient in the background; isDone says when the bytes are there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public void SetFloat(string name, float value) => props[name] = value;
    }

    public enum AudioType
    {
        UNKNOWN = 0, ACC = 1, AIFF = 2, IT = 10, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21, XMA = 22,
        VAG = 23, AUDIOQUEUE = 24
    }

    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples < 0 || channels <= 0 || frequency <= 0) throw new ArgumentException("AudioClip.Create: invalid length, channels or frequency");
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string key = systemTypeInstance.FullName + ":" + path;
            if (placeholders.TryGetValue(key, out Object cached) && cached != null) return cached;
            string name = Path.GetFileName(path);
            Object made = null;
            if (systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(Texture))
                made = new Texture2D(2, 2) { name = name };
            else if (systemTypeInstance == typeof(Sprite))
                made = Sprite.Create(new Texture2D(2, 2) { name = name }, new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
            else if (systemTypeInstance == typeof(AudioClip))
                made = AudioClip.Create(name, 44100, 2, 44100, false);
            else if (typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance) && !systemTypeInstance.IsAbstract)
                made = ScriptableObject.CreateInstance(systemTypeInstance);
            if (made == null) return null;
            made.name = name;
            placeholders[key] = made;
            return made;
        }
    }

    public class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient http = new HttpClient();
        private readonly Task<byte[]> download;

        public WWW(string url)
        {
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                download = http.GetByteArrayAsync(url);
            else
            {
                string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
                try { download = Task.FromResult(File.ReadAllBytes(path)); }
                catch (Exception e) { download = Task.FromException<byte[]>(e); }
            }
        }

        public bool isDone => download.IsCompleted;
        public override bool keepWaiting => !isDone;
        public byte[] bytes => download.IsCompletedSuccessfully ? download.Result : new byte[0];

        public void LoadImageIntoTexture(Texture2D texture)
        {
            if (texture != null) texture.LoadImage(bytes);
        }
    }
}
