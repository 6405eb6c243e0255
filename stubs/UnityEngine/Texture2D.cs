// Stand-in for Unity's Texture, Texture2D, TextureFormat, TextureWrapMode, FilterMode and Sprite.
// Texture2D keeps real pixels: one Color32 per pixel, bottom row first (Unity's order), mip level 0 only.
// LoadImage decodes with ImageSharp 2.1 (JPEG gives RGB24, others RGBA32); EncodeToJPG encodes with it.
// Raw data (SetPixelData) is read in the texture's format for Alpha8, R8, RGB24, RGBA32, ARGB32 and BGRA32; other
// formats are treated as RGBA32. Nothing is uploaded: Apply only marks the texture unreadable when asked (the pixels
// stay available to this stand-in).
using System;
using System.IO;
using System.Runtime.InteropServices;
using SixLabors.ImageSharp.Formats;
using SixLabors.ImageSharp.Formats.Jpeg;
using SixLabors.ImageSharp.PixelFormats;
using ISImage = SixLabors.ImageSharp.Image;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12,
        RGBA4444 = 13, BGRA32 = 14, RHalf = 15, RGHalf = 16, RGBAHalf = 17, RFloat = 18, RGFloat = 19, RGBAFloat = 20,
        RGB48 = 72, RGBA64 = 73, R8 = 63, RG16 = 62
    }

    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

    public class Texture : Object
    {
        protected int w, h;
        public virtual int width { get => w; set => throw new NotSupportedException("Texture.width is read-only here"); }
        public virtual int height { get => h; set => throw new NotSupportedException("Texture.height is read-only here"); }
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public virtual bool isReadable => false;
    }

    public class Texture2D : Texture
    {
        private Color32[] pixels;
        private bool readable = true;
        private bool mipChain;

        public TextureFormat format { get; private set; }
        public override bool isReadable => readable;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }
        /// <summary>
        /// The linear flag is ignored here; Unity uses it to store the data as linear rather than
        /// sRGB.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            Reinitialize(width, height, textureFormat, mipChain);
        }

        private static Texture2D black;
        // Made again if someone destroyed the shared one (a destroyed Object == null).
        public static Texture2D blackTexture => black != null ? black : black = Filled("UnityBlack", new Color32(0, 0, 0, 0));
        private static Texture2D Filled(string name, Color32 c)
        {
            var t = new Texture2D(4, 4, TextureFormat.RGBA32, false) { name = name };
            Array.Fill(t.pixels, c);
            return t;
        }

        // ---- size ----
        public bool Reinitialize(int width, int height) => Reinitialize(width, height, format, mipChain);
        public bool Reinitialize(int width, int height, TextureFormat format, bool hasMipMap)
        {
            if (width < 0 || height < 0) throw new ArgumentException("Texture has out of range width / height");
            w = width;
            h = height;
            this.format = format;
            mipChain = hasMipMap;
            pixels = new Color32[width * height];
            if (!HasAlpha(format)) Array.Fill(pixels, new Color32(0, 0, 0, 255));
            readable = true;
            return true;
        }
        public bool Resize(int width, int height) => Reinitialize(width, height);

        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { if (makeNoLongerReadable) readable = false; }

        // ---- pixels ----
        private static int Wrap(int c, int n, TextureWrapMode mode)
        {
            if (n <= 0) return 0;
            switch (mode)
            {
                case TextureWrapMode.Repeat: return ((c % n) + n) % n;
                case TextureWrapMode.Mirror:
                    int p = ((c % (2 * n)) + 2 * n) % (2 * n);
                    return p < n ? p : 2 * n - 1 - p;
                default: return c < 0 ? 0 : c >= n ? n - 1 : c;
            }
        }
        private int Index(int x, int y) => Wrap(y, h, wrapMode) * w + Wrap(x, w, wrapMode);

        private Color32 Fix(Color32 c)
        {
            switch (format)
            {
                case TextureFormat.RGB24: c.a = 255; break;
                case TextureFormat.Alpha8: c.r = c.g = c.b = 255; break;
                case TextureFormat.R8: c.g = c.b = 0; c.a = 255; break;
            }
            return c;
        }

        public Color GetPixel(int x, int y) => w == 0 || h == 0 ? new Color(0, 0, 0, 0) : (Color)pixels[Index(x, y)];
        public void SetPixel(int x, int y, Color color) { if (w > 0 && h > 0) pixels[Index(x, y)] = Fix(color); }

        public Color[] GetPixels() => GetPixels(0, 0, w, h);
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            var result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    result[j * blockWidth + i] = pixels[(y + j) * w + x + i];
            return result;
        }

        public void SetPixels(Color[] colors) => SetPixels(0, 0, w, h, colors);
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            if (colors == null || colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    pixels[(y + j) * w + x + i] = Fix(colors[j * blockWidth + i]);
        }

        public void SetPixels32(Color32[] colors) => SetPixels32(0, 0, w, h, colors);
        public void SetPixels32(int x, int y, int blockWidth, int blockHeight, Color32[] colors)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            if (colors == null || colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    pixels[(y + j) * w + x + i] = Fix(colors[j * blockWidth + i]);
        }

        private void CheckBlock(int x, int y, int bw, int bh)
        {
            if (x < 0 || y < 0 || bw < 0 || bh < 0 || x + bw > w || y + bh > h)
                throw new ArgumentException("Texture2D block out of range: " + x + "," + y + " " + bw + "x" + bh + " in " + w + "x" + h);
        }

        // ---- raw data in the texture's format ----
        private static bool HasAlpha(TextureFormat f) => f != TextureFormat.RGB24 && f != TextureFormat.R8 && f != TextureFormat.RGB565 && f != TextureFormat.DXT1;
        private static int BytesPerPixel(TextureFormat f) => f switch
        {
            TextureFormat.Alpha8 => 1, TextureFormat.R8 => 1, TextureFormat.RGB24 => 3, _ => 4
        };

        public void SetPixelData<T>(T[] data, int mipLevel, int sourceDataStartIndex = 0) where T : struct
        {
            // Mip levels other than 0 are skipped silently here, while Unity writes the data into
            // that mip level.
            if (mipLevel != 0) return;
            SetRaw(MemoryMarshal.AsBytes(data.AsSpan(sourceDataStartIndex)));
        }

        private void SetRaw(ReadOnlySpan<byte> src)
        {
            int bpp = BytesPerPixel(format), n = w * h;
            if (src.Length < n * bpp) throw new ArgumentException("LoadRawTextureData: not enough data provided (will result in overread).");
            for (int i = 0; i < n; i++)
            {
                ReadOnlySpan<byte> p = src.Slice(i * bpp, bpp);
                pixels[i] = format switch
                {
                    TextureFormat.Alpha8 => new Color32(255, 255, 255, p[0]),
                    TextureFormat.R8 => new Color32(p[0], 0, 0, 255),
                    TextureFormat.RGB24 => new Color32(p[0], p[1], p[2], 255),
                    TextureFormat.ARGB32 => new Color32(p[1], p[2], p[3], p[0]),
                    TextureFormat.BGRA32 => new Color32(p[2], p[1], p[0], p[3]),
                    _ => new Color32(p[0], p[1], p[2], p[3])
                };
            }
        }

        // ---- image files ----
        public bool LoadImage(byte[] data) => LoadImage(data, false);
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data == null || data.Length == 0) return false;
            try
            {
                using var image = ISImage.Load<Rgba32>(data, out IImageFormat fmt);
                var rgba = new Rgba32[image.Width * image.Height];
                image.CopyPixelDataTo(rgba);
                // Images other than JPEG become RGBA32 here, whereas Unity loads PNG data as
                // ARGB32.
                Reinitialize(image.Width, image.Height, fmt is JpegFormat ? TextureFormat.RGB24 : TextureFormat.RGBA32, mipChain);
                Color32[] src = MemoryMarshal.Cast<Rgba32, Color32>(rgba.AsSpan()).ToArray();
                for (int y = 0; y < h; y++)  // image rows run top-down, texture rows bottom-up
                    Array.Copy(src, (h - 1 - y) * w, pixels, y * w, w);
                readable = !markNonReadable;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private ISImage ToImage()
        {
            var flipped = new Color32[pixels.Length];
            for (int y = 0; y < h; y++)
                Array.Copy(pixels, (h - 1 - y) * w, flipped, y * w, w);
            var img = ISImage.LoadPixelData<Rgba32>(MemoryMarshal.Cast<Color32, Rgba32>(flipped.AsSpan()), w, h);
            if (HasAlpha(format)) return img;
            var rgb = img.CloneAs<Rgb24>();
            img.Dispose();
            return rgb;
        }

        public byte[] EncodeToJPG(int quality)
        {
            using ISImage img = ToImage();
            using var ms = new MemoryStream();
            img.Save(ms, new JpegEncoder { Quality = Math.Clamp(quality, 1, 100) });
            return ms.ToArray();
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (texture == null) throw new ArgumentNullException(nameof(texture));
            // The rect and pivot are ignored here; Unity's sprite takes its area and pivot point
            // from them.
            return new Sprite { texture = texture };
        }
    }
}
