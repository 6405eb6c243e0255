// Stands in for OpenCVForUnity's ImgcodecsModule (Imgcodecs) and UnityUtils (Utils.matToTexture2D).
// imread decodes with ImageSharp into an 8-bit BGR Mat (EXIF orientation applied, alpha dropped, grey given as
// 3 channels; the reduced flags average k x k blocks to ceil(w/k) x ceil(h/k)); Portable Float Maps (.pfm) are read
// and written by own code as CV_32FC3/C1 in BGR order. imread never throws: an unreadable file gives an empty Mat.
using System;
using System.Buffers.Binary;
using System.Globalization;
using System.IO;
using System.Text;
using OpenCVForUnity.CoreModule;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Jpeg;
using SixLabors.ImageSharp.PixelFormats;
using SixLabors.ImageSharp.Processing;
using UnityEngine;

namespace OpenCVForUnity.ImgcodecsModule
{
    public static class Imgcodecs
    {
        public const int IMREAD_COLOR = 1, IMREAD_ANYDEPTH = 2, IMREAD_ANYCOLOR = 4;
        public const int IMREAD_REDUCED_COLOR_2 = 17, IMREAD_REDUCED_COLOR_4 = 33, IMREAD_REDUCED_COLOR_8 = 65;

        public static Mat imread(string filename) => imread(filename, IMREAD_COLOR);

        public static Mat imread(string filename, int flags)
        {
            try
            {
                if (string.IsNullOrEmpty(filename) || !File.Exists(filename)) return new Mat();
                byte[] data = File.ReadAllBytes(filename);
                // A PFM file comes back as float with its own channel count, whatever the flags.
                // OpenCV's imread converts it to 8-bit without IMREAD_ANYDEPTH, and with
                // IMREAD_COLOR gives 3 channels even for a grey "Pf" map.
                if (data.Length > 2 && data[0] == 'P' && (data[1] == 'F' || data[1] == 'f')) return readPfm(data);
                using var img = SixLabors.ImageSharp.Image.Load<Bgr24>(data);
                img.Mutate(x => x.AutoOrient());
                int w = img.Width, h = img.Height;
                var bgr = new byte[w * h * 3];
                img.CopyPixelDataTo(bgr);
                // Apart from the three reduced modes, every flag is ignored, so IMREAD_ANYDEPTH
                // and IMREAD_ANYCOLOR still give 8-bit BGR. With IMREAD_ANYDEPTH, OpenCV would
                // keep a 16-bit PNG at 16 bits.
                int k = flags == IMREAD_REDUCED_COLOR_2 ? 2 : flags == IMREAD_REDUCED_COLOR_4 ? 4 : flags == IMREAD_REDUCED_COLOR_8 ? 8 : 1;
                int rw = (w + k - 1) / k, rh = (h + k - 1) / k;
                var m = new Mat(rh, rw, CvType.CV_8UC3);
                if (k == 1) { m.b = bgr; return m; }
                for (int y = 0; y < rh; y++)
                    for (int x = 0; x < rw; x++)
                        for (int c = 0; c < 3; c++)
                        {
                            int sum = 0, n = 0;
                            for (int yy = y * k; yy < Math.Min(h, y * k + k); yy++)
                                for (int xx = x * k; xx < Math.Min(w, x * k + k); xx++) { sum += bgr[(yy * w + xx) * 3 + c]; n++; }
                            m.b[(y * rw + x) * 3 + c] = (byte)((sum + n / 2) / n);
                        }
                return m;
            }
            catch (Exception)
            {
                return new Mat();
            }
        }

        // JPEG (quality 95, as OpenCV), PNG and the other ImageSharp formats by extension; .pfm as a float map.
        public static bool imwrite(string filename, Mat img)
        {
            try
            {
                if (img == null || img.empty()) return false;
                if (Path.GetExtension(filename).Equals(".pfm", StringComparison.OrdinalIgnoreCase)) { writePfm(filename, img); return true; }
                var m = img;
                if (m.depth() != CvType.CV_8U) { m = new Mat(); img.convertTo(m, CvType.CV_8U); }
                int w = m.cols(), h = m.rows(), cn = m.channels();
                using SixLabors.ImageSharp.Image image = cn == 1 ? SixLabors.ImageSharp.Image.LoadPixelData<L8>(m.b, w, h)
                    : cn == 3 ? SixLabors.ImageSharp.Image.LoadPixelData<Bgr24>(m.b, w, h)
                    : cn == 4 ? SixLabors.ImageSharp.Image.LoadPixelData<Bgra32>(m.b, w, h) : null;
                if (image == null) return false;
                string ext = Path.GetExtension(filename).ToLowerInvariant();
                if (ext == ".jpg" || ext == ".jpeg" || ext == ".jpe") image.Save(filename, new JpegEncoder { Quality = 95 });
                else image.Save(filename);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        // PFM: "PF" (RGB) or "Pf" (grey), width height, scale (negative: little endian), rows bottom first.
        static Mat readPfm(byte[] d)
        {
            int pos = 0;
            string tok()
            {
                while (pos < d.Length && char.IsWhiteSpace((char)d[pos])) pos++;
                int s = pos;
                while (pos < d.Length && !char.IsWhiteSpace((char)d[pos])) pos++;
                return Encoding.ASCII.GetString(d, s, pos - s);
            }
            string magic = tok();
            int cn = magic == "PF" ? 3 : magic == "Pf" ? 1 : 0;
            int w = int.Parse(tok(), CultureInfo.InvariantCulture), h = int.Parse(tok(), CultureInfo.InvariantCulture);
            double scale = double.Parse(tok(), CultureInfo.InvariantCulture);
            pos++;
            if (cn == 0 || w <= 0 || h <= 0 || pos + (long)w * h * cn * 4 > d.Length) return new Mat();
            var m = new Mat(h, w, CvType.make(CvType.CV_32F, cn));
            for (int r = 0; r < h; r++)
                for (int x = 0; x < w; x++)
                    for (int c = 0; c < cn; c++, pos += 4)
                    {
                        var s = d.AsSpan(pos, 4);
                        m.f[((h - 1 - r) * w + x) * cn + (cn == 3 ? 2 - c : c)] = scale < 0 ? BinaryPrimitives.ReadSingleLittleEndian(s) : BinaryPrimitives.ReadSingleBigEndian(s);
                    }
            return m;
        }

        static void writePfm(string filename, Mat img)
        {
            int cn = img.channels(), w = img.cols(), h = img.rows();
            if (cn != 1 && cn != 3) throw new NotSupportedException("PFM holds 1 or 3 channels");
            var head = Encoding.ASCII.GetBytes((cn == 3 ? "PF" : "Pf") + "\n" + w + " " + h + "\n-1.0\n");
            var d = new byte[head.Length + w * h * cn * 4];
            head.CopyTo(d, 0);
            int pos = head.Length;
            for (int r = h - 1; r >= 0; r--)
                for (int x = 0; x < w; x++)
                    for (int c = 0; c < cn; c++, pos += 4)
                        BinaryPrimitives.WriteSingleLittleEndian(d.AsSpan(pos, 4), (float)img[(r * w + x) * cn + (cn == 3 ? 2 - c : c)]);
            File.WriteAllBytes(filename, d);
        }
    }
}

namespace OpenCVForUnity.UnityUtils
{
    public static class Utils
    {
        // Copies an RGB/RGBA/grey Mat into a texture of the same size. flip with flipCode 0 turns the rows over, so a
        // Mat (top row first) shows upright in a Unity texture (bottom row first); 1 mirrors columns, -1 both.
        public static void matToTexture2D(Mat mat, Texture2D texture2D, bool flip = true, int flipCode = 0, bool flipAfter = false, bool updateMipmaps = false)
        {
            int w = mat.cols(), h = mat.rows(), cn = mat.channels();
            if (texture2D.width != w || texture2D.height != h) throw new ArgumentException("The Texture2D object has to be of the same size");
            bool flipRows = flip && flipCode <= 0, flipCols = flip && flipCode != 0;
            var px = new Color32[w * h];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int i = (y * w + x) * cn;
                    byte r = Mat.sat(mat[i]), g = cn >= 3 ? Mat.sat(mat[i + 1]) : r, b = cn >= 3 ? Mat.sat(mat[i + 2]) : r;
                    byte a = cn == 4 ? Mat.sat(mat[i + 3]) : (byte)255;
                    px[(flipRows ? h - 1 - y : y) * w + (flipCols ? w - 1 - x : x)] = new Color32(r, g, b, a);
                }
            texture2D.SetPixels32(px);
            texture2D.Apply(updateMipmaps, false);
        }
    }
}
