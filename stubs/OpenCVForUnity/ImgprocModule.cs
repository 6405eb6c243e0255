// Stands in for OpenCVForUnity's ImgprocModule (Imgproc): resize (area averaging when shrinking, else bilinear),
// cvtColor BGR<->RGB, threshold THRESH_BINARY, rectangular erode, and remap with a constant border
// (INTER_LANCZOS4 as a real 8x8 Lanczos kernel, INTER_LINEAR bilinear, INTER_NEAREST).
using System;
using System.Threading.Tasks;
using OpenCVForUnity.CoreModule;

namespace OpenCVForUnity.ImgprocModule
{
    public static class Imgproc
    {
        public const int INTER_NEAREST = 0, INTER_LINEAR = 1, INTER_AREA = 3, INTER_LANCZOS4 = 4;
        public const int COLOR_BGR2RGB = 4, COLOR_RGB2BGR = 4;
        public const int THRESH_BINARY = 0;
        public const int MORPH_RECT = 0;

        public static double threshold(Mat src, Mat dst, double thresh, double maxval, int type)
        {
            // Only THRESH_BINARY is handled. THRESH_BINARY_INV, TRUNC, TOZERO and the Otsu or
            // triangle flags throw NotSupportedException here, though OpenCV supports them.
            if (type != THRESH_BINARY) throw new NotSupportedException("threshold stand-in: THRESH_BINARY only");
            var r = new Mat(src.rows(), src.cols(), src.type());
            for (int i = 0; i < r.length; i++) r[i] = src[i] > thresh ? maxval : 0;
            dst.take(r);
            return thresh;
        }

        public static Mat getStructuringElement(int shape, Size ksize)
        {
            // Only MORPH_RECT is made. OpenCV's MORPH_CROSS and MORPH_ELLIPSE throw
            // NotSupportedException here.
            if (shape != MORPH_RECT) throw new NotSupportedException("getStructuringElement stand-in: MORPH_RECT only");
            var k = new Mat((int)ksize.height, (int)ksize.width, CvType.CV_8UC1);
            for (int i = 0; i < k.length; i++) k[i] = 1;
            return k;
        }

        // Rectangular kernel (the only one getStructuringElement makes), anchor at its centre; pixels outside the
        // image do not take part (OpenCV's default border for erode). Done as a row pass then a column pass.
        public static void erode(Mat src, Mat dst, Mat kernel)
        {
            int h = src.rows(), w = src.cols(), cn = src.channels(), kw = kernel.cols(), kh = kernel.rows();
            var tmp = new double[src.length];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                    for (int c = 0; c < cn; c++)
                    {
                        double m = double.MaxValue;
                        for (int xx = Math.Max(0, x - kw / 2); xx <= Math.Min(w - 1, x - kw / 2 + kw - 1); xx++) m = Math.Min(m, src[(y * w + xx) * cn + c]);
                        tmp[(y * w + x) * cn + c] = m;
                    }
            var r = new Mat(h, w, src.type());
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                    for (int c = 0; c < cn; c++)
                    {
                        double m = double.MaxValue;
                        for (int yy = Math.Max(0, y - kh / 2); yy <= Math.Min(h - 1, y - kh / 2 + kh - 1); yy++) m = Math.Min(m, tmp[(yy * w + x) * cn + c]);
                        r[(y * w + x) * cn + c] = m;
                    }
            dst.take(r);
        }

        public static void cvtColor(Mat src, Mat dst, int code)
        {
            // Only the BGR/RGB channel swap is done. Every other conversion code, such as to grey
            // or HSV, throws NotSupportedException, unlike OpenCV.
            if (code != COLOR_BGR2RGB || src.channels() < 3) throw new NotSupportedException("cvtColor stand-in: BGR<->RGB of a 3 or 4 channel Mat only");
            int cn = src.channels(), n = src.rows() * src.cols();
            var r = new Mat(src.rows(), src.cols(), CvType.make(src.depth(), 3));
            for (int i = 0; i < n; i++)
            {
                r[i * 3] = src[i * cn + 2];
                r[i * 3 + 1] = src[i * cn + 1];
                r[i * 3 + 2] = src[i * cn];
            }
            dst.take(r);
        }

        public static void resize(Mat src, Mat dst, Size dsize, double fx, double fy, int interpolation)
        {
            int sw = src.cols(), sh = src.rows(), cn = src.channels();
            int dw = (int)dsize.width, dh = (int)dsize.height;
            if (dw <= 0 || dh <= 0) { dw = (int)Math.Round(sw * fx); dh = (int)Math.Round(sh * fy); }
            // Only INTER_AREA is treated apart. INTER_NEAREST, INTER_LANCZOS4 and every other mode
            // resize bilinearly here, where OpenCV would pick nearest pixels or use a Lanczos
            // kernel.
            var wx = weights(sw, dw, interpolation == INTER_AREA);
            var wy = weights(sh, dh, interpolation == INTER_AREA);
            var tmp = new double[sh * dw * cn];
            for (int y = 0; y < sh; y++)
                for (int x = 0; x < dw; x++)
                    foreach (var (i, wt) in wx[x])
                        for (int c = 0; c < cn; c++) tmp[(y * dw + x) * cn + c] += wt * src[(y * sw + i) * cn + c];
            var r = new Mat(dh, dw, src.type());
            var acc = new double[cn];
            for (int y = 0; y < dh; y++)
                for (int x = 0; x < dw; x++)
                {
                    Array.Clear(acc);
                    foreach (var (i, wt) in wy[y])
                        for (int c = 0; c < cn; c++) acc[c] += wt * tmp[(i * dw + x) * cn + c];
                    for (int c = 0; c < cn; c++) r[(y * dw + x) * cn + c] = acc[c];
                }
            dst.take(r);
        }

        // Per output index along one axis: the source indices and their weights. Shrinking with area=true
        // averages the covered source pixels by their overlap; otherwise bilinear with pixel centres aligned.
        static (int, double)[][] weights(int n, int m, bool area)
        {
            var res = new (int, double)[m][];
            double s = (double)n / m;
            for (int o = 0; o < m; o++)
            {
                if (area && s > 1)
                {
                    double a = o * s, e = Math.Min(n, (o + 1) * s);
                    var l = new System.Collections.Generic.List<(int, double)>();
                    for (int i = (int)a; i < e; i++) l.Add((i, (Math.Min(e, i + 1) - Math.Max(a, i)) / (e - a)));
                    res[o] = l.ToArray();
                }
                else
                {
                    double p = Math.Clamp((o + 0.5) * s - 0.5, 0, n - 1);
                    int i0 = (int)p, i1 = Math.Min(i0 + 1, n - 1);
                    res[o] = new[] { (i0, 1 - (p - i0)), (i1, p - i0) };
                }
            }
            return res;
        }

        // map1/map2: CV_32FC1 source x and y per output pixel. Taps outside src take borderValue (BORDER_CONSTANT only).
        public static void remap(Mat src, Mat dst, Mat map1, Mat map2, int interpolation, int borderMode, Scalar borderValue)
        {
            // Other border modes throw here, while OpenCV also offers replicate, reflect, wrap and
            // transparent borders.
            if (borderMode != Core.BORDER_CONSTANT) throw new NotSupportedException("remap stand-in: BORDER_CONSTANT only");
            int rows = map1.rows(), cols = map1.cols(), sw = src.cols(), sh = src.rows(), cn = src.channels();
            int k = interpolation == INTER_LANCZOS4 ? 8 : interpolation == INTER_NEAREST ? 1 : 2;
            var r = new Mat(rows, cols, src.type());
            Parallel.For(0, rows, y =>
            {
                var wx = new double[k]; var wy = new double[k]; var acc = new double[cn];
                for (int x = 0; x < cols; x++)
                {
                    // Both maps are read as single-channel float arrays of source x and y. OpenCV
                    // also accepts one CV_32FC2 map with an empty map2, or fixed-point maps, which
                    // this stub does not handle.
                    double fx = map1[y * cols + x], fy = map2[y * cols + x];
                    int o = (y * cols + x) * cn;
                    if (k == 1) { fx = Math.Round(fx); fy = Math.Round(fy); }
                    if (double.IsNaN(fx) || double.IsNaN(fy) || fx < -k || fy < -k || fx > sw + k || fy > sh + k)
                    {
                        for (int c = 0; c < cn; c++) r[o + c] = borderValue.val[Math.Min(c, 3)];
                        continue;
                    }
                    int x0 = (int)Math.Floor(fx), y0 = (int)Math.Floor(fy);
                    // Weights use the exact fractional position. OpenCV's remap rounds the
                    // fraction to 1/32 of a pixel before looking up its kernel tables, so results
                    // can differ slightly.
                    kernel(fx - x0, wx); kernel(fy - y0, wy);
                    if (k == 8) { x0 -= 3; y0 -= 3; }
                    Array.Clear(acc);
                    for (int j = 0; j < k; j++)
                    {
                        int sy = y0 + j;
                        for (int i = 0; i < k; i++)
                        {
                            int sx = x0 + i;
                            double wt = wx[i] * wy[j];
                            bool inside = sx >= 0 && sy >= 0 && sx < sw && sy < sh;
                            for (int c = 0; c < cn; c++) acc[c] += wt * (inside ? src[(sy * sw + sx) * cn + c] : borderValue.val[Math.Min(c, 3)]);
                        }
                    }
                    for (int c = 0; c < cn; c++) r[o + c] = acc[c];
                }
            });
            dst.take(r);
        }

        // Weights for fraction t of the taps at floor-3..floor+4 (8: Lanczos, normalised), floor..floor+1 (2), floor (1).
        static void kernel(double t, double[] w)
        {
            if (w.Length == 1) { w[0] = 1; return; }
            if (w.Length == 2) { w[0] = 1 - t; w[1] = t; return; }
            double sum = 0;
            for (int i = 0; i < 8; i++)
            {
                double d = t + 3 - i;
                w[i] = Math.Abs(d) < 1e-9 ? 1 : Math.Sin(Math.PI * d) * Math.Sin(Math.PI * d / 4) / (Math.PI * Math.PI * d * d / 4);
                sum += w[i];
            }
            for (int i = 0; i < 8; i++) w[i] /= sum;
        }
    }
}
