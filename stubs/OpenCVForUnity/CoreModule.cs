// Stands in for OpenCVForUnity's CoreModule (CvType, Size, Scalar, Mat, Core): a small pure-managed Mat with 8-bit
// (CV_8U) or 32-bit float (CV_32F) elements, 1-4 channels, rows top first, channels interleaved (BGR like OpenCV).
using System;
using System.Collections.Generic;

namespace OpenCVForUnity.CoreModule
{
    public static class CvType
    {
        public const int CV_8U = 0, CV_32F = 5;
        public const int CV_8UC1 = 0, CV_8UC3 = 16, CV_8UC4 = 24, CV_32FC1 = 5, CV_32FC3 = 21;
        internal static int make(int depth, int cn) => (depth & 7) + ((cn - 1) << 3);
    }

    public class Size
    {
        public double width, height;
        public Size() { }
        public Size(double width, double height) { this.width = width; this.height = height; }
    }

    public class Scalar
    {
        public double[] val = new double[4];
        public Scalar(double v0) { val[0] = v0; }
        public Scalar(double v0, double v1, double v2) { val[0] = v0; val[1] = v1; val[2] = v2; }
    }

    public class Mat : IDisposable
    {
        int _rows, _cols, _type;
        internal byte[] b;
        internal float[] f;

        public Mat() { }
        internal Mat(int rows, int cols, int type) { create(rows, cols, type); }

        internal void create(int rows, int cols, int type)
        {
            // Only 8-bit unsigned and 32-bit float depths are allowed here. Any other depth
            // (CV_16U, CV_32S, CV_64F and so on) throws NotSupportedException, whereas OpenCV
            // supports them all.
            if ((type & 7) != CvType.CV_8U && (type & 7) != CvType.CV_32F) throw new NotSupportedException("Mat stand-in: only CV_8U and CV_32F");
            _rows = rows; _cols = cols; _type = type; b = null; f = null;
            int n = rows * cols * channels();
            if (depth() == CvType.CV_32F) f = new float[n]; else b = new byte[n];
        }

        // Takes over another Mat's data: ops compute into a new Mat first, so src and dst may be the same object.
        internal void take(Mat o) { _rows = o._rows; _cols = o._cols; _type = o._type; b = o.b; f = o.f; }

        internal int length => b != null ? b.Length : f != null ? f.Length : 0;
        internal int channels() => (_type >> 3) + 1;
        internal int depth() => _type & 7;

        internal double this[int i]
        {
            get => b != null ? b[i] : f[i];
            set { if (b != null) b[i] = sat(value); else f[i] = (float)value; }
        }

        internal static byte sat(double v)
        {
            if (!(v > 0)) return 0;
            if (v >= 255) return 255;
            return (byte)Math.Round(v, MidpointRounding.ToEven);
        }

        public int rows() => _rows;
        public int cols() => _cols;
        public int width() => _cols;
        public int height() => _rows;
        public int type() => _type;
        public bool empty() => length == 0;
        public Size size() => new Size(_cols, _rows);
        public void release() { _rows = _cols = 0; b = null; f = null; }
        public void Dispose() => release();

        public Mat clone()
        {
            var m = new Mat();
            if (empty()) return m;
            m.create(_rows, _cols, _type);
            if (b != null) Array.Copy(b, m.b, b.Length); else Array.Copy(f, m.f, f.Length);
            return m;
        }

        // rtype gives the depth; the channel count stays (as in OpenCV).
        public void convertTo(Mat m, int rtype)
        {
            int t = rtype < 0 ? _type : CvType.make(rtype & 7, channels());
            var r = new Mat(_rows, _cols, t);
            for (int i = 0; i < length; i++) r[i] = this[i];
            m.take(r);
        }

        public double[] get(int row, int col)
        {
            if (row < 0 || col < 0 || row >= _rows || col >= _cols) return null;
            int cn = channels(), i = (row * _cols + col) * cn;
            var v = new double[cn];
            for (int c = 0; c < cn; c++) v[c] = this[i + c];
            return v;
        }

        public int put(int row, int col, params double[] data)
        {
            int i = (row * _cols + col) * channels(), n = Math.Min(data.Length, length - i);
            for (int k = 0; k < n; k++) this[i + k] = data[k];
            return n;
        }

        // Like OpenCV, only the first channel is set to 1.
        public static Mat ones(Size size, int type)
        {
            var m = new Mat((int)size.height, (int)size.width, type);
            int cn = m.channels();
            for (int i = 0; i < m.length; i += cn) m[i] = 1;
            return m;
        }
    }

    public static class Core
    {
        public const int BORDER_CONSTANT = 0;

        public static void split(Mat m, List<Mat> mv)
        {
            mv.Clear();
            int cn = m.channels(), n = m.rows() * m.cols();
            for (int c = 0; c < cn; c++)
            {
                var r = new Mat(m.rows(), m.cols(), CvType.make(m.depth(), 1));
                for (int i = 0; i < n; i++) r[i] = m[i * cn + c];
                mv.Add(r);
            }
        }

        public static void add(Mat a, Mat b, Mat dst) => binary(a, b, dst, (x, y) => x + y);
        public static void subtract(Mat a, Mat b, Mat dst) => binary(a, b, dst, (x, y) => x - y);
        public static void multiply(Mat a, Scalar s, Mat dst) => withScalar(a, s, dst, (x, y) => x * y);
        public static void divide(Mat a, Scalar s, Mat dst) => withScalar(a, s, dst, (x, y) => y == 0 ? 0 : x / y);

        static void binary(Mat a, Mat b, Mat dst, Func<double, double, double> op)
        {
            if (a.rows() != b.rows() || a.cols() != b.cols() || a.type() != b.type())
                throw new ArgumentException("Core: both Mats must have the same size and type");
            var r = new Mat(a.rows(), a.cols(), a.type());
            for (int i = 0; i < r.length; i++) r[i] = op(a[i], b[i]);
            dst.take(r);
        }

        static void withScalar(Mat a, Scalar s, Mat dst, Func<double, double, double> op)
        {
            int cn = a.channels();
            var r = new Mat(a.rows(), a.cols(), a.type());
            for (int i = 0; i < r.length; i++) r[i] = op(a[i], s.val[i % cn]);
            dst.take(r);
        }
    }
}
