// Stands in for ExifLibrary (ExifLibNet): reads an image's EXIF through ImageSharp's ExifProfile and writes it back.
// Save puts the new EXIF into a JPEG losslessly (the APP1 "Exif" segment is replaced, the image data is copied
// byte for byte); any other format is re-encoded by ImageSharp with the new profile.
// Values: ASCII -> string (DateTime for the date tags), SHORT[1] -> ushort, RATIONAL -> MathEx.UFraction32(/[]),
// GPS refs -> the GPS*Ref enums; other types keep ImageSharp's value. ImageSharp does not say which IFD a tag came
// from, so the IFD is taken from the tag number (GPS below 0x20, EXIF for the Exif sub-IFD ranges, else IFD0).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Metadata.Profiles.Exif;
using IsTag = SixLabors.ImageSharp.Metadata.Profiles.Exif.ExifTag;

namespace ExifLibrary
{
    public enum IFD { Unknown = 0, Zero = 100000, EXIF = 200000, GPS = 300000 }

    // Value = IFD + tag number.
    public enum ExifTag
    {
        Make = 100000 + 0x010F, Model = 100000 + 0x0110, Software = 100000 + 0x0131, DateTime = 100000 + 0x0132,
        ExposureTime = 200000 + 0x829A, FNumber = 200000 + 0x829D, ExposureProgram = 200000 + 0x8822,
        ISOSpeedRatings = 200000 + 0x8827, ExifVersion = 200000 + 0x9000, DateTimeOriginal = 200000 + 0x9003,
        DateTimeDigitized = 200000 + 0x9004, ShutterSpeedValue = 200000 + 0x9201, ApertureValue = 200000 + 0x9202,
        BrightnessValue = 200000 + 0x9203, ExposureBiasValue = 200000 + 0x9204, MeteringMode = 200000 + 0x9207,
        Flash = 200000 + 0x9209, FocalLength = 200000 + 0x920A, ExposureMode = 200000 + 0xA402,
        WhiteBalance = 200000 + 0xA403, BodySerialNumber = 200000 + 0xA431, LensModel = 200000 + 0xA434,
        LensSerialNumber = 200000 + 0xA435,
        GPSLatitudeRef = 300000 + 1, GPSLongitudeRef = 300000 + 3, GPSAltitudeRef = 300000 + 5, GPSDateStamp = 300000 + 0x1D,
    }

    public enum GPSLatitudeRef { North = 'N', South = 'S' }
    public enum GPSLongitudeRef { East = 'E', West = 'W' }
    public enum GPSAltitudeRef { AboveSeaLevel = 0, BelowSeaLevel = 1 }

    public static class MathEx
    {
        public struct UFraction32
        {
            public uint Numerator, Denominator;
            public UFraction32(uint numerator, uint denominator) { Numerator = numerator; Denominator = denominator; }
            public override string ToString() => Numerator + "/" + Denominator;
        }
    }

    public class ExifProperty
    {
        internal ExifProperty(ExifTag tag, object value) { Tag = tag; Value = value; }
        public ExifTag Tag { get; }
        public IFD IFD => (IFD)((int)Tag / 100000 * 100000);
        public object Value { get; }
        public override string ToString() => Tag + " = " + Value;
    }

    public class ExifURational : ExifProperty
    {
        public ExifURational(ExifTag tag, MathEx.UFraction32 value) : base(tag, value) { }
    }

    public class ExifURationalArray : ExifProperty
    {
        public ExifURationalArray(ExifTag tag, MathEx.UFraction32[] value) : base(tag, value) { }
    }

    public class ExifPropertyCollection<T> : IEnumerable<T> where T : ExifProperty
    {
        internal readonly List<T> items = new List<T>();
        internal readonly List<T> changed = new List<T>();

        public void Set(ExifTag key, object value) => Set((T)new ExifProperty(key, value));

        public void Set(T item)
        {
            items.RemoveAll(p => p.Tag == item.Tag);
            changed.RemoveAll(p => p.Tag == item.Tag);
            items.Add(item);
            changed.Add(item);
        }

        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ImageFile
    {
        byte[] data;
        ExifProfile profile;
        public ExifPropertyCollection<ExifProperty> Properties { get; } = new ExifPropertyCollection<ExifProperty>();

        const string DateFormat = "yyyy:MM:dd HH:mm:ss", GpsDateFormat = "yyyy:MM:dd";

        public static ImageFile FromFile(string filename)
        {
            var f = new ImageFile { data = File.ReadAllBytes(filename) };
            var info = SixLabors.ImageSharp.Image.Identify(new MemoryStream(f.data));
            if (info == null) throw new InvalidDataException("Not a valid image file: " + filename);
            f.profile = info.Metadata.ExifProfile;
            if (f.profile != null)
                foreach (var v in f.profile.Values)
                {
                    int id = (ushort)v.Tag;
                    var tag = (ExifTag)((int)ifdOf(id) + id);
                    // Every property read here is a plain ExifProperty holding the converted
                    // value. ExifLibNet instead builds typed subclasses such as ExifURational or
                    // ExifAscii, so a type test on a read property fails in this stub.
                    f.Properties.items.Add(new ExifProperty(tag, fromImageSharp(tag, v.GetValue())));
                }
            return f;
        }

        static IFD ifdOf(int id)
        {
            if (id < 0x20) return IFD.GPS;
            bool exif = (id >= 0x829A && id <= 0x829D) || (id >= 0x8822 && id <= 0x8835 && id != 0x8825)
                || (id >= 0x9000 && id < 0x9C9B) || (id >= 0xA000 && id < 0xA500);
            return exif ? IFD.EXIF : IFD.Zero;
        }

        static object fromImageSharp(ExifTag tag, object v)
        {
            switch (v)
            {
                case string s:
                    s = s.TrimEnd('\0');
                    if ((tag == ExifTag.DateTime || tag == ExifTag.DateTimeOriginal || tag == ExifTag.DateTimeDigitized || tag == ExifTag.GPSDateStamp)
                        && System.DateTime.TryParseExact(s, tag == ExifTag.GPSDateStamp ? GpsDateFormat : DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d))
                        return d;
                    if (tag == ExifTag.GPSLatitudeRef && s.Length > 0) return (GPSLatitudeRef)char.ToUpperInvariant(s[0]);
                    if (tag == ExifTag.GPSLongitudeRef && s.Length > 0) return (GPSLongitudeRef)char.ToUpperInvariant(s[0]);
                    return s;
                case byte b when tag == ExifTag.GPSAltitudeRef: return (GPSAltitudeRef)b;
                case ushort[] u when u.Length == 1: return u[0];
                case Rational r: return new MathEx.UFraction32(r.Numerator, r.Denominator);
                case Rational[] ra: return ra.Select(r => new MathEx.UFraction32(r.Numerator, r.Denominator)).ToArray();
                default: return v;
            }
        }

        // The value in the type ImageSharp's tag holds.
        static object toImageSharp(ExifTag tag, object v, Type t)
        {
            if (t.IsInstanceOfType(v)) return v;
            if (v is GPSLatitudeRef || v is GPSLongitudeRef) v = ((char)Convert.ToInt32(v)).ToString();
            else if (v is Enum) v = Convert.ToInt32(v);
            if (t == typeof(string))
                return v is DateTime d ? d.ToString(tag == ExifTag.GPSDateStamp ? GpsDateFormat : DateFormat, CultureInfo.InvariantCulture)
                    : Convert.ToString(v, CultureInfo.InvariantCulture);
            if (t == typeof(Rational))
                return v is MathEx.UFraction32 f ? new Rational(f.Numerator, f.Denominator) : new Rational(Convert.ToDouble(v, CultureInfo.InvariantCulture));
            if (t == typeof(Rational[]))
                return v is MathEx.UFraction32[] fa ? fa.Select(f => new Rational(f.Numerator, f.Denominator)).ToArray()
                    : new[] { (Rational)toImageSharp(tag, v, typeof(Rational)) };
            if (t == typeof(SignedRational)) return new SignedRational(Convert.ToDouble(v, CultureInfo.InvariantCulture));
            if (t == typeof(byte[]) && v is string s) return System.Text.Encoding.ASCII.GetBytes(s);
            if (t.IsArray) { var a = Array.CreateInstance(t.GetElementType(), 1); a.SetValue(Convert.ChangeType(v, t.GetElementType(), CultureInfo.InvariantCulture), 0); return a; }
            if (t == typeof(Number)) return (Number)Convert.ToUInt32(v, CultureInfo.InvariantCulture);
            return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
        }

        static Dictionary<int, IsTag> isTags;

        static IsTag findTag(int id)
        {
            if (isTags == null)
            {
                var d = new Dictionary<int, IsTag>();
                foreach (var p in typeof(IsTag).GetProperties(BindingFlags.Public | BindingFlags.Static))
                    if (p.GetValue(null) is IsTag t)
                    {
                        int n = (ushort)t;
                        if (n < 0x20 && !p.Name.StartsWith("GPS")) continue;
                        d.TryAdd(n, t);
                    }
                isTags = d;
            }
            return isTags.TryGetValue(id, out var r) ? r : null;
        }

        static readonly MethodInfo setValue = typeof(ExifProfile).GetMethods().First(m => m.Name == "SetValue" && m.IsGenericMethodDefinition);

        public void Save(string filename)
        {
            var p = profile ?? new ExifProfile();
            foreach (var prop in Properties.changed)
            {
                var t = findTag((int)prop.Tag % 100000);
                // Some changed properties are skipped without error and never reach the saved
                // file: a tag ImageSharp does not define, a null value, or (below) a value that
                // does not convert to the tag's type. ExifLibNet writes whatever properties are
                // set.
                if (t == null || prop.Value == null) continue;
                var vt = t.GetType().GetGenericArguments().FirstOrDefault();
                if (vt == null) continue;
                object v;
                try { v = toImageSharp(prop.Tag, prop.Value, vt); }
                catch (Exception) { continue; } // a value that does not fit the tag's type is left out
                setValue.MakeGenericMethod(vt).Invoke(p, new[] { t, v });
            }
            profile = p;
            if (data.Length > 3 && data[0] == 0xFF && data[1] == 0xD8)
            {
                File.WriteAllBytes(filename, replaceJpegExif(data, p.ToByteArray()));
                return;
            }
            using var img = SixLabors.ImageSharp.Image.Load(data);
            img.Metadata.ExifProfile = p;
            img.Save(filename);
        }

        // Drops every APP1 "Exif" segment and writes the new one after SOI and any APP0 (JFIF) segments.
        static byte[] replaceJpegExif(byte[] jpg, byte[] exif)
        {
            byte[] head = { (byte)'E', (byte)'x', (byte)'i', (byte)'f', 0, 0 };
            bool hasHead = exif.Length >= 6 && exif.AsSpan(0, 6).SequenceEqual(head);
            int len = 2 + (hasHead ? 0 : 6) + exif.Length;
            if (len > 0xFFFF) throw new InvalidOperationException("EXIF data too large for one JPEG segment");
            var o = new MemoryStream();
            o.Write(jpg, 0, 2);
            bool done = false;
            void app1()
            {
                o.WriteByte(0xFF); o.WriteByte(0xE1); o.WriteByte((byte)(len >> 8)); o.WriteByte((byte)len);
                if (!hasHead) o.Write(head);
                o.Write(exif);
                done = true;
            }
            int p = 2;
            while (p + 4 <= jpg.Length && jpg[p] == 0xFF)
            {
                byte m = jpg[p + 1];
                if (m == 0xFF) { p++; continue; }
                if (m == 0xDA || m == 0xD9) break;
                int n = (jpg[p + 2] << 8) | jpg[p + 3];
                if (!done && m != 0xE0) app1();
                bool isExif = m == 0xE1 && n >= 8 && p + 10 <= jpg.Length && jpg.AsSpan(p + 4, 6).SequenceEqual(head);
                if (!isExif) o.Write(jpg, p, Math.Min(2 + n, jpg.Length - p));
                p += 2 + n;
            }
            if (!done) app1();
            if (p < jpg.Length) o.Write(jpg, p, jpg.Length - p);
            return o.ToArray();
        }
    }
}
