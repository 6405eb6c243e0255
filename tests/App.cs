using System;
using System.IO;
using SixLabors.ImageSharp.Metadata.Profiles.Exif;
using SixLabors.ImageSharp.PixelFormats;
using UnityEngine;
using Rational = SixLabors.ImageSharp.Rational;
using Xunit;

// The engine and the project's statics are process-wide: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the program as its Main does (the project's scene under a fresh PLAYER_ROOT) and runs typed commands
// through the player, returning what they printed.
public sealed class App : IDisposable
{
    public readonly string Root = Directory.CreateTempSubdirectory("app").FullName;

    // scene: the scene to load instead of the project's (Widgets.Load for the example scene).
    public App(Action scene = null)
    {
        Environment.SetEnvironmentVariable("PLAYER_ROOT", Root);
        // .NET's LocalApplicationData and ApplicationData on Linux (where DropboxManager looks), kept off the real home.
        foreach (string xdg in new[] { "XDG_DATA_HOME", "XDG_CONFIG_HOME" })
            Environment.SetEnvironmentVariable(xdg, Directory.CreateDirectory(Path.Combine(Root, xdg)).FullName);
        Engine.Reset();
        Input.Reset();
        // The project's static state as a fresh start of the program has it.
        (LocalGallery.numLoadingImages, ProjectManager.justOpenedAProject, ProjectManager.justExportedAProject, ProjectManager.savingDotsAreOn) = (0, false, false, true);
        (FileDialogAsync.insertMediaAfterSelection, MenuHandler.somethingChangeDuringOpeningProject, ThumbnailButtons.closeProjectShouldBeEnabled) = (false, false, true);
        ImageSelector.currentlySelected.Clear();
        ImageSelector.allMySelectables.Clear();
        (scene ?? Scene.Load)();
    }

    // Runs the commands (and dialog answers), one a line, and returns the output.
    public string Run(params string[] lines)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { Player.Commands(new StringReader(string.Join("\n", lines))); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    public string File(string name, byte[] content = null)
    {
        string path = Path.Combine(Root, name);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        System.IO.File.WriteAllBytes(path, content ?? new byte[0]);
        return path;
    }

    // A small one-colour picture; with exif, a Canon camera, a capture time and a GPS position south of the equator.
    public static byte[] Picture(int width, int height, bool png = false, bool exif = false)
    {
        using var image = new SixLabors.ImageSharp.Image<Rgb24>(width, height, new Rgb24(200, 30, 30));
        if (exif)
        {
            var profile = new ExifProfile();
            profile.SetValue(ExifTag.Make, "Canon");
            profile.SetValue(ExifTag.Model, "EOS R5");
            profile.SetValue(ExifTag.DateTimeOriginal, "2021:07:14 09:05:33");
            profile.SetValue(ExifTag.GPSLatitudeRef, "S");
            profile.SetValue(ExifTag.GPSLatitude, new[] { new Rational(33, 1), new Rational(52, 1), new Rational(41, 10) });
            profile.SetValue(ExifTag.GPSLongitudeRef, "E");
            profile.SetValue(ExifTag.GPSLongitude, new[] { new Rational(151, 1), new Rational(12, 1), new Rational(30, 1) });
            image.Metadata.ExifProfile = profile;
        }
        using var stream = new MemoryStream();
        if (png) SixLabors.ImageSharp.ImageExtensions.SaveAsPng(image, stream);
        else SixLabors.ImageSharp.ImageExtensions.SaveAsJpeg(image, stream);
        return stream.ToArray();
    }

    // A mono 16-bit PCM WAV of silence at 8 kHz.
    public static byte[] Wav(float seconds)
    {
        const int rate = 8000;
        int data = (int)(rate * seconds) * 2;
        var stream = new MemoryStream();
        using (var writer = new BinaryWriter(stream))
        {
            writer.Write("RIFF"u8.ToArray()); writer.Write(36 + data); writer.Write("WAVEfmt "u8.ToArray());
            writer.Write(16); writer.Write((short)1); writer.Write((short)1); writer.Write(rate); writer.Write(rate * 2); writer.Write((short)2); writer.Write((short)16);
            writer.Write("data"u8.ToArray()); writer.Write(data); writer.Write(new byte[data]);
        }
        return stream.ToArray();
    }

    public T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>(true);

    public void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(Root, true); } catch (IOException) { }
    }
}
