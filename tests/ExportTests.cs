/*
 * Drives the export features end to end through App: each test builds a fresh App, feeds typed
 * commands to Run, then checks the files written under the App's temporary Root, the persisted
 * settings and the printed "show" lines. A command that opens a file dialog takes the next line as
 * its answer, and several paths in one answer are joined with "|". Tests that use ADBManager reset
 * its static fields first with FreshAdbState, because App's constructor leaves them alone.
 * ADB_NO_DEVICE is set only around the runs that need the headset absent, and cleared in a finally
 * so later tests run without it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The export screen's jobs: exports to the project folder, the headset, Dropbox and a chosen folder, the
// ADB dialog, CSV export/append/import, remembered export settings and the export button state.
public class ExportTests
{
    /// <summary>
    /// The menu command for the media import dialog; the line after it in Run is its answer, the
    /// paths to load.
    /// </summary>
    const string Import = "menu Import media...";

    // Two images on the timeline, named with a number prefix.
    static string TwoImages(App app) => app.File("media/01_beach.jpg", App.Picture(64, 32)) + "|" + app.File("media/02_hill.jpg", App.Picture(64, 32));

    /// <summary>
    /// CallerFilePath gives this source file's path at compile time, and two GetDirectoryName calls
    /// climb from tests/ExportTests.cs to the folder above tests. For example,
    /// /src/tests/ExportTests.cs gives /src/stubs/adb/adb.exe. The name matters, since the ADB
    /// dialog refuses a file not named adb.exe, as a test below checks.
    /// </summary>
    static string Adb([CallerFilePath] string self = "") => Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(self)), "stubs", "adb", "adb.exe");

    // The adb state is static, as it is in one run of the app: start each test as a fresh app would.
    static void FreshAdbState()
    {
        // A name that no longer matches a private static field makes GetField return null, and
        // SetValue on null then throws, so the test fails at once instead of running with stale
        // flags.
        foreach (string name in new[] { "isAdbFound", "isConnectedToQuest", "readyToExportClicked", "closeCoroutine", "isPathChecked" })
            typeof(ADBManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        // Public, so it is cleared without reflection.
        ADBManager.pathToAdb = "";
    }

    /// <summary>
    /// File and folder names only, in ordinal order, so the expected arrays can list a fixed order.
    /// Ordinal puts digits before letters and uppercase before lowercase, so "Gallery.zip" comes
    /// before "backgroundAudio", and ".caldeVel" before ".jpg".
    /// </summary>
    static string[] Names(string folder) => Directory.GetFileSystemEntries(folder).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();

    [Fact]
    public void ExportToProjectFolderAppliesTheSettings()
    {
        using var app = new App();
        // Content left over from an earlier export; with the deletion toggle on, the test expects
        // it gone afterwards.
        string stale = app.File("proj/Gallery/Export/old/x.jpg");
        // Each dialog command is followed by its answer: the image paths after Import, the sound
        // after OpenBackgroundAudioFile, and the save path after Save project.... The project is
        // saved before the export so that exportToProjectButton has a project folder to write
        // into.
        string output = app.Run(Import, TwoImages(app), "wait", "click AudioFileBrowser.OpenBackgroundAudioFile", app.File("media/sea.wav", App.Wav(0.1f)), "wait",
            "type GlobalConfig.nameInputField Ann",
            "toggle ProjectManager.renameToggle on", "toggle ProjectManager.trimOriginalPrefixToggle on", "toggle ProjectManager.zipToggle on",
            "toggle ProjectManager.deletionToggle on", "toggle ProjectManager.openFolderToggle on", "toggle ProjectManager.sendGalleryToggle on",
            "menu Save project...", Path.Combine(app.Root, "proj/Gallery"), "click ExportButton.thisButton", "click ProjectManager.exportToProjectButton",
            "show GallerySubmitter.sendGalleryDialogue", "show GallerySubmitter.galleryAuthor");

        // The save writes the project file beside the folder named in the dialog, not inside it.
        Assert.True(File.Exists(Path.Combine(app.Root, "proj/Gallery.ixvatixGallery")));
        Assert.False(File.Exists(stale));
        // Single fails unless exactly one folder is left under Export. That proves the "old"
        // folder was removed, and it finds the new export without knowing its name.
        string export = Directory.GetDirectories(Path.Combine(app.Root, "proj/Gallery/Export")).Single();
        // With the rename and trim toggles on, "01_beach" is exported as "01 beach"; the headset
        // and Dropbox exports below, with those toggles off, keep the underscore. The zip is named
        // after the project.
        Assert.Equal(new[] { "01 beach.caldeVel", "01 beach.jpg", "02 hill.caldeVel", "02 hill.jpg", "Gallery.zip", "backgroundAudio" }, Names(export));
        Assert.True(File.Exists(Path.Combine(export, "backgroundAudio/sea.wav")));
        // The description file refers to the copied sound by its path inside the export folder.
        Assert.Contains("backgroundAudio/sea.wav", File.ReadAllText(Path.Combine(export, "01 beach.caldeVel")));
        // The printed path uses backslashes, so the forward slashes of the expected path are
        // replaced before comparing.
        Assert.Contains("OpenURL: \"" + export.Replace("/", "\\") + "\"", output);
        Assert.Contains("GallerySubmitter.sendGalleryDialogue: shown", output);
        // The gallery dialog's author is filled from the name typed in GlobalConfig.
        Assert.Contains("GallerySubmitter.galleryAuthor: Ann", output);
    }

    [Fact]
    public void AdbDialogRemembersThePathAndTheExportPushesToTheHeadset()
    {
        // This must run before the App is created, so that the scene starts from the reset flags.
        FreshAdbState();
        using var app = new App();
        // The ADB path is typed before any export. The "frames 2" line lets the headset check run
        // before its status is shown.
        string output = app.Run("menu Android Debug Bridge (ADB)...", "type ADBManager.pathInputField " + Adb(), "show ADBManager.adbFound",
            "click ADBManager.CloseADBDialogue", Import, TwoImages(app), "wait", "menu Save project...", Path.Combine(app.Root, "proj/Museum"),
            "click ExportButton.thisButton", "frames 2", "show ADBManager.connectedDeviceText", "click ADBManager.vrExportButton");

        Assert.Contains("ADBManager.adbFound: shown", output);
        // The typed path is persisted under Root, so a later start can restore it, as the settings
        // test below checks.
        Assert.Contains("\"adbPath\": \"" + Adb() + "\"", File.ReadAllText(Path.Combine(app.Root, "persistent/PlayerPrefs.json")));
        Assert.Contains("ADBManager.connectedDeviceText: Meta Quest connected", output);
        string pushed = Directory.GetDirectories(Path.Combine(app.Root, "headset/storage/emulated/0/Pictures")).Single();
        // The pushed folder's name starts with the project name cut to five letters, then a space
        // and "20".
        Assert.StartsWith("Museu 20", Path.GetFileName(pushed));
        Assert.Equal(new[] { "01_beach.caldeVel", "01_beach.jpg", "02_hill.caldeVel", "02_hill.jpg" }, Names(pushed));
        // The headset export leaves no copy in the project's Export folder, though the folder
        // itself exists.
        Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(app.Root, "proj/Museum/Export")));
    }

    [Fact]
    public void AdbRefusesAFileNotNamedAdbExeAndNoHeadsetDisablesTheExportOpenedFromTheMenu()
    {
        FreshAdbState();
        using var app = new App();
        // This is set after the App is built and before Run, so the stub adb finds no headset
        // during this test's commands.
        Environment.SetEnvironmentVariable("ADB_NO_DEVICE", "1");
        try
        {
            // app.File("adb") writes an empty file whose name is not adb.exe, so the dialog shows
            // adbNotFound. The stub's path is then typed so that a device check can run. The
            // export screen is opened from the menu without saving the project, hence the status
            // text.
            string output = app.Run("menu Android Debug Bridge (ADB)...", "type ADBManager.pathInputField " + app.File("adb"), "show ADBManager.adbNotFound",
                "type ADBManager.pathInputField " + Adb(), "click ADBManager.CloseADBDialogue", Import, TwoImages(app), "wait", "menu Export...", "frames 2",
                "show ADBManager.connectedDeviceText", "show ADBManager.vrExportButton", "show GrayOutButtons.exportStatusText");

            Assert.Contains("ADBManager.adbNotFound: shown", output);
            Assert.Contains("GrayOutButtons.exportStatusText: Save the project first", output);
            Assert.Contains("ADBManager.connectedDeviceText: Meta Quest not connected", output);
            Assert.Contains("ADBManager.vrExportButton: disabled", output);
        }
        finally { Environment.SetEnvironmentVariable("ADB_NO_DEVICE", null); }
    }

    [Fact]
    public void ExportScreenReopenedWithinAPollKeepsUpdatingTheHeadsetStatus()
    {
        FreshAdbState();
        using var app = new App();
        // The screen is closed and reopened soon after its first check, and the device is still
        // present at this point.
        app.Run("menu Android Debug Bridge (ADB)...", "type ADBManager.pathInputField " + Adb(), "click ADBManager.CloseADBDialogue", Import, TwoImages(app), "wait",
            "menu Export...", "frames 2", "click MenuHandler.exportScreen/Close", "menu Export...", "frames 70");
        // The headset disappears only after the reopen; the later status must reflect it, so the
        // check is still running on the reopened screen.
        Environment.SetEnvironmentVariable("ADB_NO_DEVICE", "1");
        try { Assert.Contains("ADBManager.connectedDeviceText: Meta Quest not connected", app.Run("frames 70", "show ADBManager.connectedDeviceText")); }
        finally { Environment.SetEnvironmentVariable("ADB_NO_DEVICE", null); }
    }

    [Fact]
    public void ExportToDropboxWritesTheGalleryAndItsZipAndOnlyZipRemovesTheFolder()
    {
        using var app = new App();
        // XDG_DATA_HOME was pointed into Root by App, so DropboxManager reads this info.json,
        // whose personal path names the fake Dropbox folder.
        string dropbox = Directory.CreateDirectory(Path.Combine(app.Root, "Dropbox")).FullName;
        app.File("XDG_DATA_HOME/Dropbox/info.json", System.Text.Encoding.UTF8.GetBytes("{\"personal\": {\"path\": \"" + dropbox + "\", \"is_team\": false}}"));
        // Dropbox exports go under ixvatixGenerator and then a folder named after the project.
        string gallery = Path.Combine(dropbox, "ixvatixGenerator/Trip");
        // The project is unsaved, so the Dropbox export asks for a save path first, and its answer
        // names the project Trip.
        app.Run(Import, TwoImages(app), "wait", "click ExportButton.thisButton", "click GrayOutButtons.exportToDropbox", Path.Combine(app.Root, "proj/Trip"));

        string dated = Directory.GetDirectories(gallery).Single();
        Assert.Equal(new[] { "01_beach.caldeVel", "01_beach.jpg", "02_hill.caldeVel", "02_hill.jpg" }, Names(dated));
        // The zip sits beside the export folder and is named from the project and that folder's
        // name.
        Assert.Equal("Trip_" + Path.GetFileName(dated) + ".zip", Path.GetFileName(Directory.GetFiles(gallery).Single()));

        // Cleared so that the second export's result is checked on its own.
        Directory.Delete(gallery, true);
        string output = app.Run("toggle ProjectManager.dropboxZipToggle on", "toggle ProjectManager.openFolderToggle on", "click GrayOutButtons.exportToDropbox");

        // With dropboxZipToggle on, only the zip remains and the export folder is removed.
        Assert.Empty(Directory.GetDirectories(gallery));
        Assert.Single(Directory.GetFiles(gallery, "Trip_*.zip"));
        Assert.Contains("OpenURL: \"" + gallery.Replace("/", "\\") + "\"", output);
    }

    [Fact]
    public void WithoutDropboxTheButtonIsOffAndTheExportStops()
    {
        using var app = new App();
        // The method is called by name, since the button itself is disabled without Dropbox. The
        // save-path answer still follows it.
        string output = app.Run("show GrayOutButtons.exportToDropbox", "click ProjectManager.ExportToDropboxOrSaveProject", Path.Combine(app.Root, "proj/Trip"));

        Assert.Contains("GrayOutButtons.exportToDropbox: disabled", output);
        Assert.Contains("ExportToDropbox: Dropbox folder could not be found!", output);
        // The export stops before anything is written to the project folder.
        Assert.False(Directory.Exists(Path.Combine(app.Root, "proj/Trip/Export")));
    }

    [Fact]
    public void ExportToChosenFolderWritesTheGalleryAndZip()
    {
        using var app = new App();
        app.Run(Import, TwoImages(app), "wait", "toggle ProjectManager.zipToggle on", "click ExportButton.thisButton", "click MenuHandler.exportScreen/ExportToPC",
            Path.Combine(app.Root, "pc/Show"));

        // The zip is named after the chosen folder, and the underscores stay because no rename
        // toggle is on.
        Assert.Equal(new[] { "01_beach.caldeVel", "01_beach.jpg", "02_hill.caldeVel", "02_hill.jpg", "Show.zip" }, Names(Path.Combine(app.Root, "pc/Show")));
    }

    // A sound deleted after it was chosen is left out, and names that differ only in the trimmed prefix stay apart.
    [Fact]
    public void ExportsGoOnWithoutADeletedSoundAndKeepPrefixTrimmedNamesApart()
    {
        using var app = new App();
        string dropbox = Directory.CreateDirectory(Path.Combine(app.Root, "Dropbox")).FullName;
        app.File("XDG_DATA_HOME/Dropbox/info.json", System.Text.Encoding.UTF8.GetBytes("{\"personal\": {\"path\": \"" + dropbox + "\", \"is_team\": false}}"));
        string wav = app.File("media/sea.wav", App.Wav(0.1f));
        app.Run(Import, app.File("media/01 beach.jpg", App.Picture(64, 32)) + "|" + app.File("media/02 beach.jpg", App.Picture(64, 32)), "wait",
            "click AudioFileBrowser.OpenBackgroundAudioFile", wav, "wait");
        // The sound is removed after it was chosen, so each of the three exports below must cope
        // with a missing source.
        File.Delete(wav);
        string output = app.Run("toggle ProjectManager.trimOriginalPrefixToggle on", "menu Save project...", Path.Combine(app.Root, "proj/Beach"),
            "click ExportButton.thisButton", "click ProjectManager.exportToProjectButton", "click MenuHandler.exportScreen/ExportToPC", Path.Combine(app.Root, "pc/Show"),
            "click GrayOutButtons.exportToDropbox");

        Assert.DoesNotContain("Command failed", output);
        // Both names keep their number, so trimming does not make the two files collide.
        Assert.Equal(new[] { "01 beach.caldeVel", "01 beach.jpg", "02 beach.caldeVel", "02 beach.jpg", "backgroundAudio" }, Names(Path.Combine(app.Root, "pc/Show")));
        // Each export target gets exactly one gallery folder.
        Assert.Single(Directory.GetDirectories(Path.Combine(app.Root, "proj/Beach/Export")));
        Assert.Single(Directory.GetDirectories(Path.Combine(dropbox, "ixvatixGenerator/Beach")));
    }

    [Fact]
    public void CsvExportThenImportGivesTheSameForm()
    {
        using var app = new App();
        // Values containing commas test CSV quoting. Fields are then overwritten with "x" and
        // "None" before ImportCsv, so the values shown afterwards must come from the file.
        string output = app.Run(Import, TwoImages(app), "wait", "menu Save project...", Path.Combine(app.Root, "proj/Alps"),
            "type CsvManager.nameInputField Alps, tour", "type CsvManager.authorInputField Ann", "type CsvManager.descriptionInputField Lakes, peaks, huts",
            "type CsvManager.shortTitleInputField Alps",
            "pick CsvManager.icon2Dropdown Audio", "click ExportButton.thisButton", "click GrayOutButtons.exportCsvButton",
            "type CsvManager.nameInputField x", "type CsvManager.shortTitleInputField x", "pick CsvManager.icon2Dropdown None", "click MenuHandler.exportScreen/ImportCsv",
            "show CsvManager.nameInputField", "show CsvManager.authorInputField", "show CsvManager.descriptionInputField", "show CsvManager.shortTitleInputField",
            "show CsvManager.icon2Dropdown");

        string[] lines = File.ReadAllLines(Path.Combine(app.Root, "proj/Alps/Alps.csv"));
        // Two header lines, then the project's row.
        Assert.Equal(3, lines.Length);
        Assert.StartsWith("name,author,description,", lines[0]);
        // Values containing commas are quoted and plain ones are not.
        Assert.StartsWith("\"Alps, tour\",Ann,\"Lakes, peaks, huts\",", lines[2]);
        Assert.Contains("CsvManager.nameInputField: Alps, tour", output);
        Assert.Contains("CsvManager.authorInputField: Ann", output);
        Assert.Contains("CsvManager.descriptionInputField: Lakes, peaks, huts", output);
        Assert.Contains("CsvManager.shortTitleInputField: Alps", output);
        Assert.Contains("CsvManager.icon2Dropdown: Audio", output);
    }

    [Fact]
    public void CsvAppendPutsTheQuotedRowUnderTheChosenFilesHeader()
    {
        using var app = new App();
        // A chosen CSV with two header lines and one older row.
        string catalog = app.File("catalog.csv", System.Text.Encoding.UTF8.GetBytes("h1,h2\nt1,t2\nold,row,\n"));
        app.Run(Import, TwoImages(app), "wait", "menu Save project...", Path.Combine(app.Root, "proj/Alps"), "type CsvManager.nameInputField Alps, tour",
            "click ExportButton.thisButton", "click MenuHandler.exportScreen/AppendToCsv", catalog, "click GrayOutButtons.exportCsvButton");

        string[] lines = File.ReadAllLines(Path.Combine(app.Root, "proj/Alps/Alps.csv"));
        // The chosen file's header lines are copied to the project's CSV.
        Assert.Equal(new[] { "h1,h2", "t1,t2" }, lines.Take(2));
        // The new row is inserted under the header, and the author, never typed, is left empty.
        Assert.StartsWith("\"Alps, tour\",,", lines[2]);
        // The chosen file's existing rows follow the new one.
        Assert.Equal("old,row,", lines[3]);
    }

    [Fact]
    public void ExportSettingsNameEmailAndAdbPathAreRestoredOnTheNextStart()
    {
        FreshAdbState();
        using var app = new App();
        string[] toggles = { "zipToggle", "deletionToggle", "dropboxZipToggle", "renameToggle", "hidePrefixToggle", "openFolderToggle", "sendGalleryToggle", "trimOriginalPrefixToggle" };
        app.Run(toggles.Select(t => "toggle ProjectManager." + t + " on").Concat(new[] { "type GlobalConfig.nameInputField Ann", "type GlobalConfig.emailInputField ann@example.org",
            "menu Android Debug Bridge (ADB)...", "type ADBManager.pathInputField " + Adb() }).ToArray());

        // The scene is reloaded under the same Root instead of creating a new App, whose
        // constructor would point PLAYER_ROOT at a new empty folder. Whatever comes back here must
        // have been persisted under this Root.
        Engine.Reset();
        Scene.Load();
        string output = app.Run(toggles.Select(t => "show ProjectManager." + t).Concat(new[] { "show GlobalConfig.nameInputField",
            "show GlobalConfig.emailInputField", "show GlobalConfig.sendGalleryAuthorInputField", "show GlobalConfig.adbInputPath" }).ToArray());

        foreach (string toggle in toggles) Assert.Contains("ProjectManager." + toggle + ": on", output);
        Assert.Contains("GlobalConfig.nameInputField: Ann", output);
        Assert.Contains("GlobalConfig.emailInputField: ann@example.org", output);
        // The gallery author field is filled from the saved name.
        Assert.Contains("GlobalConfig.sendGalleryAuthorInputField: Ann", output);
        Assert.Contains("GlobalConfig.adbInputPath: " + Adb(), output);
    }

    [Fact]
    public void ExportButtonFollowsTheNumberOfActiveImages()
    {
        using var app = new App();
        // The project starts with no images, so both buttons are disabled. The "frames 2" line
        // lets the count refresh after one image is deactivated.
        string output = app.Run("show ExportButton.thisButton", "show PhobiaButtonColorChanger._button", Import, TwoImages(app), "wait",
            "show ExportButton.numberOfImagesText", "show ExportButton.imagesText", "show ExportButton.thisButton",
            "click ThumbnailButtons.ActivateAndDeactivateImage", "frames 2", "show ExportButton.numberOfImagesText", "show ExportButton.imagesText",
            "show PhobiaButtonColorChanger._button");

        // Only these buttons' lines are kept, in order and trimmed of surrounding whitespace, so
        // the whole sequence can be compared, including the singular "ITEM" for one image.
        string[] shown = output.Split('\n').Where(l => l.StartsWith("ExportButton.") || l.StartsWith("PhobiaButtonColorChanger.")).Select(l => l.Trim()).ToArray();
        Assert.Equal(new[] { "ExportButton.thisButton: disabled", "PhobiaButtonColorChanger._button: disabled",
            "ExportButton.numberOfImagesText: 2", "ExportButton.imagesText: ITEMS", "ExportButton.thisButton: enabled",
            "ExportButton.numberOfImagesText: 1", "ExportButton.imagesText: ITEM", "PhobiaButtonColorChanger._button: enabled" }, shown);
    }
}
