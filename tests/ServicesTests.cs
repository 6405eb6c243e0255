/*
 * Drives the app through scripted commands and checks what it shows and stores for four features:
 * the gallery submission form, the version check, the fisheye converter and the debug panel
 * unlock. Each `WebServer` starts a Python server process and points the app's hosts at it through
 * `PLAYER_HOSTS`. Tests use `Serve` to put pages and files where the app fetches them, and
 * `Received` to read back the form it posted. A `WebServer` must be created before the `App` whose
 * requests it should answer. Its `Dispose` clears `PLAYER_HOSTS`, so an `App` made without one has
 * no host to reach. The helpers `Jpeg` and `MapsZip` build the photos and map archives in memory.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Text;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Metadata.Profiles.Exif;
using SixLabors.ImageSharp.PixelFormats;
using UnityEngine;
using Xunit;

// Gallery submission, version check, the dual-fisheye converter and the debug panel unlock, against the
// web server stand-in (stubs/webserver/server.py) reached through PLAYER_HOSTS.
public class ServicesTests
{
    /// <summary>
    /// Camera model and lens written into the test photos' EXIF. The R6 case below pairs this lens
    /// with another model and gets no map, so the converter's map choice depends on both values.
    /// </summary>
    const string R5 = "Canon EOS R5", R5Lens = "RF5.2mm F2.8 L DUAL FISHEYE";

    [Fact]
    public void GallerySubmissionChecksFieldsAndPostsTheBody()
    {
        using var web = new WebServer();
        using var app = new App();
        // Each `SendEmail` is refused until one more check passes: fields missing or the email
        // invalid, then a Dropbox folder link (`/scl/fo/`), then terms not accepted. Only the last
        // click with a file link (`/scl/fi/`) sends.
        string output = app.Run("toggle ProjectManager.sendGalleryToggle on", "click ProjectManager.ActivateSendGalleryScreen",
            "type GallerySubmitter.senderName Ann", "type GallerySubmitter.senderEmail ann@mail", "click GallerySubmitter.SendEmail",
            "show GallerySubmitter.incompleteSubmissionMessage",
            "type GallerySubmitter.senderEmail ann@example.com", "type GallerySubmitter.galleryAuthor Ann B", "type GallerySubmitter.galleryTitle Alps",
            "type GallerySubmitter.galleryURL https://www.dropbox.com/scl/fo/abc?x=1&dl=0", "click GallerySubmitter.SendEmail",
            "show GallerySubmitter.dropboxFolderWarning",
            "type GallerySubmitter.galleryURL https://www.dropbox.com/scl/fi/abc?x=1&dl=0", "click GallerySubmitter.SendEmail",
            "show GallerySubmitter.acceptTermsMessage",
            "toggle GallerySubmitter.acceptTermsAndConditions on", "type GallerySubmitter.desiredCaldevelURL MyAlps",
            "click GallerySubmitter.SendEmail", "wait", "show GallerySubmitter.successMessage");

        Assert.Contains("incompleteSubmissionMessage: shown", output);
        Assert.Contains("dropboxFolderWarning: shown", output);
        Assert.Contains("acceptTermsMessage: shown", output);
        Assert.Contains("successMessage: shown", output);
        // `Received` uses `Assert.Single`, so this also proves the refused clicks posted nothing.
        Assert.Equal("Gallery submission \"Alps\"", web.Received("title"));
        string body = web.Received("body");
        // The posted body differs from what was typed: `dl=0` becomes `dl=1` and `MyAlps` becomes
        // `myalps`.
        Assert.StartsWith("Ann would like to submit their gallery for publishing!\nE-Mail: ann@example.com\n Gallery Author: Ann B\n Gallery Title: Alps\n"
            + " Gallery URL: https://www.dropbox.com/scl/fi/abc?x=1&dl=1\n Preferred caldeVel URL: myalps\n Date and time: ", body);
        Assert.EndsWith("Product: ixvatixGenerator Version: 1.0.0 10 2025-06-06", body);
        // The sender's email is remembered only after a successful send.
        Assert.Equal("ann@example.com", PlayerPrefs.GetString("email"));
    }

    [Fact]
    public void GallerySubmissionShowsErrorWhenUploadFailsAndNothingWhenOffline()
    {
        const string send = "click GallerySubmitter.SendEmail";
        string[] fill = { "toggle ProjectManager.sendGalleryToggle on", "click ProjectManager.ActivateSendGalleryScreen",
            "type GallerySubmitter.senderName Ann", "type GallerySubmitter.senderEmail ann@example.com", "type GallerySubmitter.galleryAuthor Ann",
            "type GallerySubmitter.galleryTitle Alps", "type GallerySubmitter.galleryURL https://x.example/a", "toggle GallerySubmitter.acceptTermsAndConditions on" };
        // Port 1 on the loopback address is expected to refuse connections, so the upload fails
        // and the error message shows.
        using (var web = new WebServer("gallery-vendor.example=http://127.0.0.1:1"))
        using (var app = new App())
        {
            app.Run(fill);
            string output = app.Run(send, "wait", "show GallerySubmitter.errorMessage", "show GallerySubmitter.successMessage");
            Assert.Contains("errorMessage: shown", output);
            Assert.Contains("successMessage: hidden", output);
        }
        // No `WebServer` here, and the previous one's `Dispose` cleared `PLAYER_HOSTS`. Neither
        // message shows and no email is saved.
        using (var app = new App())
        {
            app.Run(fill);
            string output = app.Run(send, "wait", "show GallerySubmitter.errorMessage", "show GallerySubmitter.successMessage");
            Assert.Contains("errorMessage: hidden", output);
            Assert.Contains("successMessage: hidden", output);
            Assert.Equal("", PlayerPrefs.GetString("email"));
        }
    }

    [Fact]
    public void VersionCheckShowsPopupForTenSeconds()
    {
        using var web = new WebServer();
        // The page names 1.0.10 after the product name. The app runs 1.0.0, so a newer version is
        // reported.
        web.Serve("ixvatixGenerator.html", "<p>Download ixvatixGenerator 1.0.10 for Microsoft Windows</p>");
        using var app = new App();
        // At 60 frames a second, 600 frames are the ten seconds the popup stays. The last `show`
        // must then report it hidden.
        string output = app.Run("frames 120", "show VersionChecker.newVersionPopUp", "show VersionChecker.versionText", "frames 600", "show VersionChecker.newVersionPopUp");

        Assert.Contains("VersionChecker.newVersionPopUp: shown", output);
        Assert.Contains("versionText: There is a new version 1.0.10 of ixvatixGenerator available. Your version is: 1.0.0. Download it at https://downloads.example/ixvatixGenerator.html", output);
        Assert.EndsWith("VersionChecker.newVersionPopUp: hidden\n", output);
    }

    /// <summary>
    /// "1.0" counts as no newer version and leaves the text empty. A page with no version after the
    /// name is expected to log an `ArgumentOutOfRangeException` and still show no popup.
    /// </summary>
    [Theory]
    [InlineData("Download ixvatixGenerator 1.0 for Microsoft Windows", "VersionChecker.versionText: \n")]
    [InlineData("Download ixvatixGenerator for Windows", "ArgumentOutOfRangeException")]
    public void VersionCheckShowsNothingForSameVersionOrPageWithoutMarker(string page, string expected)
    {
        using var web = new WebServer();
        web.Serve("ixvatixGenerator.html", page);
        using var app = new App();
        string output = app.Run("wait", "show VersionChecker.newVersionPopUp", "show VersionChecker.versionText");

        Assert.Contains("VersionChecker.newVersionPopUp: hidden", output);
        // Line endings are normalised so the expected `\n` matches on any platform.
        Assert.Contains(expected, output.Replace("\r", ""));
    }

    [Fact]
    public void ConverterDownloadsMapsAndRemapsCanonImagesWithTheirExif()
    {
        using var web = new WebServer();
        byte[] zip = MapsZip();
        // The same archive is served at the downloads host path and at the Dropbox file path,
        // since both hosts resolve to this server.
        web.Serve("files/ixvatixConverter/2025-04-pfm.zip", zip);
        web.Serve("scl/fi/FILE_ID_PLACEHOLDER/2025-04-pfm.zip", zip);
        using var app = new App();
        string photos = Path.GetDirectoryName(app.File("photos/a.jpg", Jpeg(R5, R5Lens)));
        string maps = Path.Combine(app.Root, "cache/ixvatixConverter/exr-maps/2025-04");

        // `executeButton` is checked before the maps exist, when it must be disabled. The line
        // after `browseButton` is the folder path given to the folder dialog.
        string output = app.Run("menu ixvatixConverter", "show IxvatixConverter.executeButton", "click IxvatixConverter.downloadDataButton", "wait",
            "click IxvatixConverter.browseButton", photos, "frames 100", "click IxvatixConverter.executeButton", "wait", "show IxvatixConverter.resultsTextMesh");

        Assert.Contains("IxvatixConverter.executeButton: disabled", output);
        Assert.True(File.Exists(Path.Combine(maps, "R7_7.8mm.pfm")));
        // The archive's temporary download folder is left empty once the maps are extracted.
        Assert.Empty(Directory.GetFiles(Path.Combine(app.Root, "cache/.cache")));
        Assert.Equal(photos, PlayerPrefs.GetString("ConverterStartFolder"));
        Assert.Contains("resultsTextMesh: Status: finished. Processed 1 files.", output);
        string converted = Path.Combine(photos, "output/a.jpg");
        using (var image = SixLabors.ImageSharp.Image.Load<Rgb24>(converted))
        {
            // The map mirrors left and right: the blue right half of the input is now on the left.
            Assert.True(image[4, 8].B > 150 && image[4, 8].R < 100, image[4, 8].ToString());
            // Column 27 lay in the red left half before mirroring.
            Assert.True(image[27, 8].R > 150 && image[27, 8].B < 100, image[27, 8].ToString());
            // The converted file keeps the input's camera and lens EXIF.
            Assert.Equal(R5, image.Metadata.ExifProfile.GetValue(ExifTag.Model).Value);
            Assert.Equal(R5Lens, image.Metadata.ExifProfile.GetValue(ExifTag.LensModel).Value);
        }

        // This model has no map for this lens. The batch stops with a message and writes no output
        // for it.
        app.File("photos/z.jpg", Jpeg("Canon EOS R6", R5Lens));
        output = app.Run("frames 100", "click IxvatixConverter.executeButton", "wait", "show IxvatixConverter.resultsTextMesh",
            "click IxvatixConverter.deleteDownloadedDataButton", "show IxvatixConverter.executeButton");
        Assert.Contains("resultsTextMesh: No exr map for Canon EOS R6, " + R5Lens + " (" + photos + "/z.jpg). Abort.", output);
        Assert.False(File.Exists(Path.Combine(photos, "output/z.jpg")));
        // Deleting the downloaded data removes the extracted maps and disables `executeButton`
        // again.
        Assert.False(Directory.Exists(maps));
        Assert.Contains("IxvatixConverter.executeButton: disabled", output);
    }

    [Fact]
    public void ConverterStopsAtImageWithoutCameraAfterCanonImages()
    {
        using var app = new App();
        // Maps are unpacked straight into the cache folder, so no download and no `WebServer` are
        // needed.
        using (var maps = new ZipArchive(new MemoryStream(MapsZip())))
            foreach (ZipArchiveEntry entry in maps.Entries)
                using (var read = entry.Open()) using (var write = File.Create(app.File("cache/ixvatixConverter/exr-maps/2025-04/" + entry.Name))) read.CopyTo(write);
        foreach (string name in new[] { "6", "7", "8", "9", "0" }) app.File("photos/" + name + ".jpg", Jpeg(R5, R5Lens));
        // No model means no EXIF at all, which triggers the "Did not find camera model" abort.
        string bare = app.File("photos/b.jpg", Jpeg(null, null));
        string photos = Path.GetDirectoryName(bare);

        // The folder is typed into the path field here rather than chosen with the browse button.
        string output = app.Run("menu ixvatixConverter", "type IxvatixConverter.pathInputfield " + photos, "frames 100", "click IxvatixConverter.executeButton",
            "wait", "show IxvatixConverter.resultsTextMesh");

        // The batch goes in the folder's listing order: the Canon images listed before b are converted, b and the rest are not.
        string[] listed = Directory.GetFiles(photos).Select(Path.GetFileName).ToArray();
        Assert.Contains("resultsTextMesh: Did not find camera model for: " + bare + ". Abort.", output);
        // Worked example: if the listing is 0, 6, 7, 8, 9, b, the index of b is 5. The five images
        // before it must have output and b must not.
        Assert.Equal(listed.Select((name, i) => i < Array.IndexOf(listed, "b.jpg")), listed.Select(name => File.Exists(Path.Combine(photos, "output", name))));
    }

    [Fact]
    public void DebugPanelOpensFromTheFourthLogoPressWithSampleUnlock()
    {
        using var app = new App();
        const string press = "click SRDebugManager.pressedLogo";
        // Three presses with the unlock text typed must not open the panel; the fourth does.
        string before = app.Run("menu About", "type SRDebugManager.inputFieldName my SampleUnlock", press, press, press);
        string after = app.Run(press);

        Assert.DoesNotContain("SRDebugger panel shown", before);
        Assert.Contains("SRDebugger panel shown", after);
        Assert.True(SRDebugger.SRDebug.Instance.IsDebugPanelVisible);
    }

    // A 32x16 JPEG, red on the left half and blue on the right, with the camera and lens EXIF given.
    static byte[] Jpeg(string model, string lens)
    {
        using var image = new Image<Rgb24>(32, 16);
        for (int y = 0; y < 16; y++)
            for (int x = 0; x < 32; x++) image[x, y] = x < 16 ? new Rgb24(255, 0, 0) : new Rgb24(0, 0, 255);
        // The EXIF profile is written only when a model is given, so `Jpeg(null, null)` yields a
        // photo with no camera data.
        if (model != null)
        {
            image.Metadata.ExifProfile = new ExifProfile();
            image.Metadata.ExifProfile.SetValue(ExifTag.Make, "Canon");
            image.Metadata.ExifProfile.SetValue(ExifTag.Model, model);
            image.Metadata.ExifProfile.SetValue(ExifTag.LensModel, lens);
        }
        var stream = new MemoryStream();
        image.SaveAsJpeg(stream);
        return stream.ToArray();
    }

    // The four maps, each a 32x16 float PFM that mirrors left and right: R = x from the right, G = y counted from the bottom.
    static byte[] MapsZip()
    {
        const int w = 32, h = 16;
        var pfm = new MemoryStream();
        // In PFM, "PF" means three float channels per pixel, and the negative scale means
        // little-endian values.
        pfm.Write(Encoding.ASCII.GetBytes("PF\n" + w + " " + h + "\n-1.0\n"));
        // PFM rows run bottom to top, so row 0 is the bottom row. G therefore counts from the
        // bottom.
        for (int row = 0; row < h; row++)
            for (int x = 0; x < w; x++)
                foreach (float v in new[] { 1f - x / (w - 1f), row / (h - 1f), 0f }) pfm.Write(BitConverter.GetBytes(v));
        var zip = new MemoryStream();
        // `leaveOpen` keeps `zip` usable after the archive's dispose writes its directory, so
        // `ToArray` returns a complete archive.
        using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            foreach (string name in new[] { "R5_5.2mm.pfm", "R5_7.8mm.pfm", "R7_3.9mm.pfm", "R7_7.8mm.pfm" })
                using (var entry = archive.CreateEntry(name).Open()) entry.Write(pfm.ToArray());
        return zip.ToArray();
    }

    // The web server stand-in on a free port in a temp folder, with PLAYER_HOSTS pointing the code's hosts at it.
    sealed class WebServer : IDisposable
    {
        readonly string root = Directory.CreateTempSubdirectory("www").FullName;
        readonly Process process;

        public WebServer(string moreHosts = null, [CallerFilePath] string testFile = "")
        {
            string server = Path.Combine(Path.GetDirectoryName(testFile), "../stubs/webserver/server.py");
            // Arguments are port 0 (a free port), the folder served to clients, and the folder
            // where posted forms are written.
            process = Process.Start(new ProcessStartInfo("python3") { ArgumentList = { server, "0", root + "/www", root + "/received" }, RedirectStandardOutput = true });
            // The server's first output line announces its address. The text from "http" onward is
            // taken as the base URL.
            string line = process.StandardOutput.ReadLine() ?? "";
            string url = line.Substring(line.IndexOf("http"));
            // All three hosts the app contacts resolve to this one server.
            string hosts = "downloads.example=" + url + ",www.dropbox.com=" + url + ",gallery-vendor.example=" + url;
            // Extra mappings from `moreHosts` go ahead of the defaults.
            Environment.SetEnvironmentVariable("PLAYER_HOSTS", moreHosts == null ? hosts : moreHosts + "," + hosts);
        }

        public void Serve(string path, string text) => Serve(path, Encoding.UTF8.GetBytes(text));

        public void Serve(string path, byte[] content)
        {
            // Creates parent folders for nested paths such as `files/ixvatixConverter/...`.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, "www", path)));
            File.WriteAllBytes(Path.Combine(root, "www", path), content);
        }

        // A field of the one form received.
        public string Received(string field) => File.ReadAllText(Assert.Single(Directory.GetFiles(root + "/received", "*." + field + ".txt")));

        public void Dispose()
        {
            // Cleared first so a later `App` without a `WebServer` finds no hosts.
            Environment.SetEnvironmentVariable("PLAYER_HOSTS", null);
            process.Kill();
            process.WaitForExit();
            Directory.Delete(root, true);
        }
    }
}
