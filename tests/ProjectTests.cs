/*
 * Drives the application through scripted command strings, then checks the resulting timeline,
 * fields and printed output. Each test builds its own App in a using block and passes commands to
 * app.Run. A dialog-opening command is followed by its answer, an empty string to cancel. "wait"
 * lets queued work such as imports finish before the next "show". The helpers create picture and
 * project files under app.Root and read the timeline back from Player.Timeline's children.
 * Player.Timeline, PlayerPrefs and Engine.QuitRequested are static, so tests read that shared
 * state directly after each run.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Project and timeline jobs: import, drop, save, new, open, close, the unsaved marker and the thumbnails.
public class ProjectTests
{
    /// <summary>
    /// First line of every project file. Project writes it before the image paths, and the save
    /// test compares a saved file against it byte for byte, trailing newline included.
    /// </summary>
    const string Header = "// ixvatixGenerator Project File. Company: ixvatix Product: ixvatixGenerator Version: 1.0.0 10 2025-06-06\n";

    /// <summary>
    /// Makes one 40 by 30 picture per name. The third argument is true only for names ending in
    /// .png. The paths come back in the order the names were given.
    /// </summary>
    static string[] Images(App app, params string[] names) => names.Select(n => app.File(n, App.Picture(40, 30, n.EndsWith(".png")))).ToArray();

    /// <summary>
    /// Indexes follow sibling order under Player.Timeline, so index 0 is the leftmost thumbnail.
    /// </summary>
    static ImageBlueCat Thumb(int index) => Player.Timeline.GetChild(index).GetComponent<ImageBlueCat>();

    /// <summary>
    /// Only file names are kept, so assertions do not depend on the temporary root folder.
    /// </summary>
    static string[] TimelineNames() =>
        Enumerable.Range(0, Player.Timeline.childCount).Select(i => Path.GetFileName(Thumb(i).imageURL)).ToArray();

    /// <summary>
    /// Writes the header, then one path per line, each ending in a newline. Two images give three
    /// lines; no images give the header alone.
    /// </summary>
    static string Project(App app, string name, params string[] images) =>
        app.File(name, System.Text.Encoding.UTF8.GetBytes(Header + string.Concat(images.Select(i => i + "\n"))));

    [Fact]
    public void ImportMediaMakesThumbnailsWithPicturesMetadataAndSideSettings()
    {
        using var app = new App();
        // The settings file shares the PNG's base name, so importing b.png also reads it. The
        // video is 16 zero bytes, which gives no picture to decode.
        string jpg = app.File("a.jpg", App.Picture(64, 48, exif: true));
        string png = app.File("b.png", App.Picture(32, 32, png: true));
        app.File("b.caldeVel", System.Text.Encoding.UTF8.GetBytes("copyright \"Jane Doe\"\n"));
        string video = app.File("v.mp4", new byte[16]);

        // Several paths answer one file dialog when joined with "|". The "wait" lets the import
        // finish before the title is printed.
        string output = app.Run("menu Import media", jpg + "|" + png + "|" + video, "wait", "show title");

        Assert.Equal(new[] { "a.jpg", "b.png", "v.mp4" }, TimelineNames());
        ImageBlueCat a = Thumb(0), b = Thumb(1);
        Assert.Equal(jpg, a.imageURL);
        Assert.Equal((64, 48), (a.image.width, a.image.height));
        Assert.Equal((32, 32), (b.image.width, b.image.height));
        // A file with no picture gets the clapper placeholder image instead of a decoded one.
        Assert.Equal("clapper2", Thumb(2).image.name);
        Assert.Equal(("Canon", "EOS R5", 64), (a.jpegCameraMake, a.jpegCameraModel, a.jpegWidth));
        // The third argument compares to three decimal places, so small rounding in the GPS
        // conversion is tolerated.
        Assert.Equal(-33.8678, a.jpegGPSLatitude, 3);
        Assert.Equal(151.2083, a.jpegGPSLongitude, 3);
        Assert.Equal((2021, 7, 14, 9, 5, 33), (a.captureTimeYear, a.captureTimeMonth, a.captureTimeDay, a.captureTimeHour, a.captureTimeMinute, a.captureTimeSecond));
        Assert.Equal("Jane Doe", b.copyright);
        // The leading asterisk in the title marks unsaved changes.
        Assert.Contains("title: *ixvatixGenerator", output);
    }

    [Fact]
    public void ImportWarningCountsFilesAlreadyOnTheTimelineAndMissingOnes()
    {
        using var app = new App();
        string[] files = Images(app, "a.jpg", "b.jpg");

        // The second import repeats a.jpg and adds a path that never existed. Each reason gets its
        // own message, each counting one file.
        string output = app.Run("menu Import media", files[0], "wait",
            "menu Import media", files[0] + "|" + files[1] + "|" + Path.Combine(app.Root, "gone.jpg"), "wait",
            "show LocalGallery.importWarningMessage", "show LocalGallery.importWarningScreen");

        Assert.Equal(new[] { "a.jpg", "b.jpg" }, TimelineNames());
        Assert.Contains("1 file was skipped during Import.\n\nBecause the file does not exist.", output);
        Assert.Contains("1 file was skipped during Import.\n\nBecause the file is already imported.", output);
        Assert.Contains("LocalGallery.importWarningScreen: shown", output);
    }

    [Fact]
    public void CancelledImportLeavesTheTimelineAndALaterImportWorks()
    {
        using var app = new App();
        string[] files = Images(app, "a.jpg", "b.jpg");

        // The empty answer cancels the second import's dialog.
        app.Run("menu Import media", files[0], "wait", "menu Import media", "", "wait");
        Assert.Equal(new[] { "a.jpg" }, TimelineNames());

        app.Run("menu Import media", files[1], "wait");
        Assert.Equal(new[] { "a.jpg", "b.jpg" }, TimelineNames());
    }

    [Fact]
    public void ImportAfterSelectionInsertsBehindTheSelectedThumbnail()
    {
        using var app = new App();
        string[] files = Images(app, "a.jpg", "b.jpg", "c.jpg", "d.jpg", "e.jpg");

        // With index 0 selected, the new files go directly after it in the order given, pushing b
        // and c behind them.
        app.Run("menu Import media", string.Join("|", files.Take(3)), "wait", "select 0",
            "menu Import media after selection", files[3] + "|" + files[4], "wait");

        Assert.Equal(new[] { "a.jpg", "d.jpg", "e.jpg", "b.jpg", "c.jpg" }, TimelineNames());
    }

    [Fact]
    public void DropImportsMediaAndOpensADroppedProjectAfterAskingToSave()
    {
        using var app = new App();
        string[] files = Images(app, "a.jpg", "b.jpg");
        string project = Project(app, "dropped.ixvatixGallery", files[0], files[1]);

        // Dropping an image marks the project changed. Dropping a project file then only shows the
        // save prompt and leaves the timeline alone.
        string output = app.Run("drop " + files[0], "wait", "show title", "drop " + project,
            "show ProjectManager.saveBeforeDragOpenOtherProjectDialogue");
        Assert.Contains("title: *ixvatixGenerator", output);
        Assert.Contains("saveBeforeDragOpenOtherProjectDialogue: shown", output);
        Assert.Equal(new[] { "a.jpg" }, TimelineNames());

        // Confirming the prompt replaces the timeline with the dropped project's two images and
        // takes its file name as the title.
        output = app.Run("click ProjectManager.OpenDraggedProject", "wait", "show ProjectManager.titleTextMesh");
        Assert.Equal(new[] { "a.jpg", "b.jpg" }, TimelineNames());
        Assert.Contains("titleTextMesh: dropped.ixvatixGallery", output);
    }

    [Fact]
    public void DropOrdersNumbersInNamesByValueAlsoPastTenDigits()
    {
        using var app = new App();
        // 3000000000 is beyond the 32-bit int range, and the expected order still puts 2 first by
        // numeric value.
        string[] files = Images(app, "p3000000000.jpg", "p2.jpg");
        // One drop command carries several paths separated by spaces.
        app.Run("drop " + files[0] + " " + files[1], "wait");
        Assert.Equal(new[] { "p2.jpg", "p3000000000.jpg" }, TimelineNames());
    }

    [Fact]
    public void SaveWritesTheProjectFileAndOneSettingsFilePerImageAndSaveAsAsksForANewPath()
    {
        using var app = new App();
        string[] files = Images(app, "a.jpg", "b.png");
        // Settings files go into a folder named after the project without its extension, next to
        // the project file.
        string first = Path.Combine(app.Root, "trip.ixvatixGallery"), second = Path.Combine(app.Root, "copy.ixvatixGallery");

        string output = app.Run("menu Import media", string.Join("|", files), "wait", "menu Save project", first, "show title",
            "menu Save project as", second);

        // The project file is the header followed by the image paths in timeline order.
        Assert.Equal(Header + files[0] + "\n" + files[1] + "\n", File.ReadAllText(first));
        foreach (string file in files)
            Assert.Contains("imageURL " + file, File.ReadAllText(Path.Combine(app.Root, "trip", file.Replace('/', '_') + ".caldeVel")));
        // Carriage returns are stripped so the newline check also holds with Windows line endings.
        Assert.Contains("title: ixvatixGenerator 1.0.0\n", output.Replace("\r", ""));
        // Searching only after "Save project as" makes sure this dialog comes from Save as, not
        // from the first save.
        Assert.Contains("Dialog: Save file", output.Substring(output.IndexOf("Save project as")));
        Assert.Equal(File.ReadAllText(first), File.ReadAllText(second));
        Assert.True(File.Exists(Path.Combine(app.Root, "copy", files[1].Replace('/', '_') + ".caldeVel")));
        // Save as also updates the remembered last-project path that Open last project reads.
        Assert.Equal(second, PlayerPrefs.GetString("lastProjectFilenameAndPath"));
    }

    [Fact]
    public void CancelledSaveWritesNothingAndKeepsThePathOfASavedProject()
    {
        using var app = new App();
        string[] files = Images(app, "a.jpg");
        string project = Path.Combine(app.Root, "p.ixvatixGallery");

        // Cancelling the first save's dialog must leave no project or settings file anywhere under
        // the root.
        app.Run("menu Import media", files[0], "wait", "menu Save project", "");
        Assert.Empty(Directory.GetFiles(app.Root, "*.ixvatixGallery", SearchOption.AllDirectories));
        Assert.Empty(Directory.GetFiles(app.Root, "*.caldeVel", SearchOption.AllDirectories));

        // The first save asks for a path. The cancelled Save as keeps it. The third save writes to
        // it without asking again.
        string output = app.Run("menu Save project", project, "menu Save project as", "", "menu Save project");

        Assert.Equal(project, app.Find<ProjectManager>().projectFileNameAndPath);
        // Splitting and subtracting one counts occurrences: two dialogs (first save and Save as)
        // and two writes (first and third save).
        Assert.Equal(2, output.Split("Dialog: Save file").Length - 1);
        Assert.Equal(2, output.Split("Now we save to file: " + project).Length - 1);
    }

    [Fact]
    public void SaveThatCannotWriteTheProjectFileLeavesTheProjectUnsaved()
    {
        using var app = new App();
        // The folder "nodir" does not exist, so the project file cannot be written.
        string output = app.Run("menu Import media", Images(app, "a.jpg")[0], "wait", "menu Save project", Path.Combine(app.Root, "nodir/p"),
            "show title", "show ProjectManager.openLastProjectButton");

        Assert.Contains("title: *ixvatixGenerator", output);
        // After the failed save the last-project button stays disabled.
        Assert.Contains("openLastProjectButton: disabled", output);
    }

    // A line with an opening quote only is skipped and the lines after it are read; GPS on the equator is saved back.
    [Fact]
    public void SettingsFileLinesAfterAnUnclosedQuoteAreReadAndGpsOnTheEquatorIsSavedBack()
    {
        using var app = new App();
        string[] files = Images(app, "a.png", "b.png");
        // Two lines open a quote that is never closed. The name and GPS lines after them must
        // still be read, and the GPS line has latitude 0.
        app.File("b.caldeVel", System.Text.Encoding.UTF8.GetBytes("description   \"no end\ncopyright   \"no end\nimageName \"Sea\"\ngpsLongLatAltitude 13.4 0 0\n"));

        app.Run("menu Import media", string.Join("|", files), "wait", "menu Save project", Path.Combine(app.Root, "trip.ixvatixGallery"));

        Assert.Equal("Sea", Thumb(1).imageName);
        // Longitude and latitude are written with six decimals and altitude as a whole number; the
        // zero latitude is still written.
        Assert.Contains("gpsLongLatAltitude 13.400000 0.000000 0\n", File.ReadAllText(Path.Combine(app.Root, "trip", files[1].Replace('/', '_') + ".caldeVel")));
    }

    [Fact]
    public void NewProjectAsksToSaveUnsavedChangesThenGivesAnEmptyUntitledTimeline()
    {
        using var app = new App();
        string[] files = Images(app, "a.jpg");

        string output = app.Run("menu Import media", files[0], "wait", "menu New project", "show ProjectManager.saveBeforeNewProjectDialogue");
        Assert.Contains("saveBeforeNewProjectDialogue: shown", output);
        // Showing the prompt alone leaves the imported image in place.
        Assert.Single(TimelineNames());

        output = app.Run("click ProjectManager.NewProject", "", "wait", "show ProjectManager.titleTextMesh", "show title",
            "show ProjectManager.saveBeforeNewProjectDialogue");
        // Confirming leaves no thumbnails, an untitled name and a title without the unsaved
        // asterisk.
        Assert.Equal(0, Player.Timeline.childCount);
        Assert.Contains("titleTextMesh: Untitled.ixvatixGallery", output);
        Assert.Contains("title: ixvatixGenerator 1.0.0", output);
        Assert.Contains("saveBeforeNewProjectDialogue: hidden", output);
    }

    [Fact]
    public void OpenProjectBringsBackEveryImageWithItsSettingsAndItsInactiveState()
    {
        using var app = new App();
        string[] files = Images(app, "a.jpg", "b.jpg", "c.jpg");
        string project = Path.Combine(app.Root, "trip.ixvatixGallery");
        app.Run("menu Import media", string.Join("|", files), "wait", "select 1", "type GrayOutButtons.copyrightInputField Jane",
            "click ThumbnailButtons.statusButton", "wait", "menu Save project", project, "menu Close project", "wait");
        Assert.Equal(0, Player.Timeline.childCount);

        string output = app.Run("menu Open project", project, "wait", "show timeline", "show ProjectManager.titleTextMesh", "show GrayOutButtons.copyrightInputField");

        Assert.Equal(new[] { "a.jpg", "b.jpg", "c.jpg" }, TimelineNames());
        Assert.Equal("Jane", Thumb(1).copyright);
        // The first image is inactive: the first active one is selected and shown in the panel.
        Assert.Contains("timeline 0: " + files[0] + " [inactive]\n", output.Replace("\r", ""));
        Assert.Contains("timeline 1: " + files[1] + " [selected]\n", output.Replace("\r", ""));
        Assert.Contains("GrayOutButtons.copyrightInputField: Jane", output);
        Assert.False(Thumb(0).imageTimelineActive);
        // The third thumbnail's button must stay clickable after opening.
        Assert.True(Thumb(2).GetComponent<Button>().interactable);
        Assert.Contains("titleTextMesh: trip.ixvatixGallery", output);
    }

    [Fact]
    public void FileNotFoundScreenBrowsesRemovesIgnoresAndCancels()
    {
        using var app = new App();
        string[] files = Images(app, "a.jpg", "b.jpg");
        // Paths of images that are never created, so opening hits the not-found screen for each.
        string Missing(int i) => Path.Combine(app.Root, "m" + i + ".jpg");
        string project = Project(app, "p.ixvatixGallery", files[0], Missing(1), Missing(2), Missing(3), Missing(4));

        // Opening stops at the first missing image, m1. Cancel abandons the whole opening, leaving
        // an empty untitled project.
        string output = app.Run("menu Open project", project, "show MenuHandler.fileNotFoundText", "click MenuHandler.FileNotFoundCancel",
            "wait", "show ProjectManager.titleTextMesh");
        Assert.Contains("File: \n" + Missing(1) + "\n not found", output);
        Assert.Equal(0, Player.Timeline.childCount);
        Assert.Contains("titleTextMesh: Untitled.ixvatixGallery", output);
        // After Cancel, an import is a new one again: a missing file is skipped and the project is changed.
        output = app.Run("drop " + files[0] + " " + Missing(1), "wait", "show title");
        Assert.Equal(new[] { "a.jpg" }, TimelineNames());
        Assert.Contains("title: *ixvatixGenerator", output);

        // Steps: the menu's save prompt is passed with OpenProject; an empty Browse answer keeps
        // m1 pending; browsing to b.jpg replaces m1; Remove drops m2 so the text names m3; Ignore
        // keeps m3; Ignore all keeps m4 without asking.
        output = app.Run("menu Open project", "click ProjectManager.OpenProject", project, "click MenuHandler.FileNotFoundBrowse", "",
            "click MenuHandler.FileNotFoundBrowse", files[1],
            "click MenuHandler.FileNotFoundRemove", "show MenuHandler.fileNotFoundText", "click MenuHandler.FileNotFoundIgnore",
            "click MenuHandler.FileNotFoundIgnoreAll", "wait", "show MenuHandler.fileNotFoundScreen");
        Assert.Contains("File: \n" + Missing(3) + "\n not found", output);
        Assert.Equal(new[] { "a.jpg", "b.jpg", "m3.jpg", "m4.jpg" }, TimelineNames());
        Assert.Contains("fileNotFoundScreen: hidden", output);
    }

    [Fact]
    public void OpeningAProjectThatListsNoImageFinishesOpeningAndTheNextImportIsNew()
    {
        using var app = new App();
        // The empty project holds only the header line.
        string project = Project(app, "empty.ixvatixGallery"), full = Project(app, "full.ixvatixGallery", Images(app, "b.jpg"));

        // The full project is opened first so the empty one replaces a filled timeline. The import
        // after it includes a missing path, which must be skipped.
        string output = app.Run("menu Open project", full, "wait", "menu Open project", project, "wait", "show ProjectManager.titleTextMesh",
            "menu Import media", Images(app, "a.jpg")[0] + "|" + Path.Combine(app.Root, "gone.jpg"), "wait", "show title");

        Assert.DoesNotContain("Command failed", output);
        Assert.Contains("OpenProject ProjectFileNameAndPath: " + project, output);
        Assert.Contains("titleTextMesh: empty.ixvatixGallery", output);
        Assert.Equal(new[] { "a.jpg" }, TimelineNames());
        Assert.Contains("title: *ixvatixGenerator", output);
    }

    [Fact]
    public void OpenLastProjectReopensTheRememberedProjectAndIsOffWhenNoneIsRemembered()
    {
        using var app = new App();
        string[] files = Images(app, "a.jpg");

        // The button is checked once before anything is remembered and once after a saved project
        // is closed.
        string output = app.Run("show ProjectManager.openLastProjectButton", "menu Import media", files[0], "wait",
            "menu Save project", Path.Combine(app.Root, "last.ixvatixGallery"), "menu Close project", "wait",
            "show ProjectManager.openLastProjectButton", "menu Open last project", "wait");

        Assert.Contains("openLastProjectButton: disabled", output);
        Assert.Contains("openLastProjectButton: enabled", output);
        Assert.Equal(new[] { "a.jpg" }, TimelineNames());
    }

    [Fact]
    public void StartingWithAProjectPathOpensIt()
    {
        using var app = new App();
        string[] files = Images(app, "a.jpg");
        string project = Project(app, "with.ixvatixGallery", files[0]);
        // Starts the player assembly in a separate process, passing the project path as its
        // argument and the test root through PLAYER_ROOT.
        var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
        start.ArgumentList.Add(typeof(Player).Assembly.Location);
        start.ArgumentList.Add(project);
        start.Environment["PLAYER_ROOT"] = app.Root;

        using Process program = Process.Start(start);
        // Closing standard input ends the command list so the process can finish.
        program.StandardInput.Write("wait\nshow timeline\nshow ProjectManager.titleTextMesh\n");
        program.StandardInput.Close();
        // Reading all output before WaitForExit keeps a full output pipe from blocking both
        // processes.
        string output = program.StandardOutput.ReadToEnd();
        program.WaitForExit();

        Assert.Contains("timeline 0: " + files[0], output);
        Assert.Contains("titleTextMesh: with.ixvatixGallery", output);
    }

    [Fact]
    public void CloseProjectAsksToSaveThenEmptiesTimelineAndFields()
    {
        using var app = new App();
        string[] files = Images(app, "a.jpg", "b.jpg");

        // Saving, then importing and typing an author, leaves unsaved changes, so Close must ask
        // first.
        string output = app.Run("menu Import media", files[0], "wait", "menu Save project", Path.Combine(app.Root, "p.ixvatixGallery"),
            "menu Import media", files[1], "wait", "type CsvManager.authorInputField Jane", "menu Close project",
            "show ProjectManager.saveBeforeClosingProjectDialogue");
        Assert.Contains("saveBeforeClosingProjectDialogue: shown", output);
        Assert.Equal(2, Player.Timeline.childCount);

        output = app.Run("click ProjectManager.CloseProject", "wait", "show CsvManager.authorInputField",
            "show ProjectManager.titleTextMesh", "show ProjectManager.smallImportScreen", "menu Close project");
        Assert.Equal(0, Player.Timeline.childCount);
        Assert.DoesNotContain("GetMenuClickInfoFile: Close project", output);
        // The author field is emptied along with the timeline.
        Assert.Contains("CsvManager.authorInputField: \n", output.Replace("\r", ""));
        Assert.Contains("titleTextMesh: Untitled.ixvatixGallery", output);
        Assert.Contains("smallImportScreen: shown", output);
    }

    [Fact]
    public void PanelEditAfterSaveAsksBeforeCloseAndKeysSpareTheTimelineWhileAFieldHasFocus()
    {
        using var app = new App();
        string[] files = Images(app, "a.jpg", "b.jpg");

        string output = app.Run("menu Import media", string.Join("|", files), "wait", "menu Save project", Path.Combine(app.Root, "p.ixvatixGallery"),
            "select 1", "type GrayOutButtons.descriptionInputField Edited after save", "show title",
            "click GrayOutButtons.copyrightInputField", "key Delete", "menu Close project", "show ProjectManager.saveBeforeClosingProjectDialogue",
            "click ProjectManager.saveBeforeClosingProjectDialogue/Cancel", "show ProjectManager.saveBeforeClosingProjectDialogue");

        Assert.Contains("title: *ixvatixGenerator", output);
        Assert.Equal(new[] { "a.jpg", "b.jpg" }, TimelineNames());
        // The dialog is shown, then hidden by Cancel, with both timeline images still in place.
        Assert.Contains("saveBeforeClosingProjectDialogue: shown\nProjectManager.saveBeforeClosingProjectDialogue: hidden", output.Replace("\r", ""));
    }

    [Fact]
    public void UnsavedMarkerComesWithEditsAlsoAfterAnExportAndMakesQuitAsk()
    {
        using var app = new App();
        string[] files = Images(app, "a.jpg", "b.jpg");

        // Titles are read after the import, after the save, and after a drop that follows an
        // export. The export alone does not clear or set the marker.
        string output = app.Run("menu Import media", files[0], "wait", "show title", "menu Save project",
            Path.Combine(app.Root, "p.ixvatixGallery"), "show title", "click ExportButton.thisButton", "click ProjectManager.exportToProjectButton", "wait",
            "drop " + files[1], "wait", "show title");
        Assert.Equal(new[] { "title: *ixvatixGenerator 1.0.0", "title: ixvatixGenerator 1.0.0", "title: *ixvatixGenerator 1.0.0" },
            output.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("title: ")).ToArray());
        // The export writes into an Export folder inside the project's settings folder.
        Assert.True(Directory.Exists(Path.Combine(app.Root, "p", "Export")));

        // Quitting with unsaved changes must not go through; the save prompt appears instead.
        Application.Quit();
        output = app.Run("show ProjectManager.saveBeforeClosingDialogue");
        Assert.False(Engine.QuitRequested);
        Assert.Contains("saveBeforeClosingDialogue: shown", output);
    }

    [Fact]
    public void ThumbnailsSelectWithClickCtrlShiftAndArrowsAndDeleteRemovesTheSelection()
    {
        using var app = new App();
        string[] files = Images(app, "a.jpg", "b.jpg", "c.jpg", "d.jpg");
        app.Run("menu Import media", string.Join("|", files), "wait");

        // Reads each thumbnail's selected flag in timeline order.
        bool[] Selected() => Enumerable.Range(0, Player.Timeline.childCount).Select(i => Thumb(i).GetComponent<ImageSelector>().selected).ToArray();
        // Shift-select from index 1 to 3 selects the whole range between them.
        app.Run("select 1", "select 3 shift");
        Assert.Equal(new[] { false, true, true, true }, Selected());
        // Ctrl toggles single thumbnails: index 0 turns on and index 2 turns off.
        app.Run("select 0 ctrl", "select 2 ctrl");
        Assert.Equal(new[] { true, true, false, true }, Selected());
        // A plain select clears the rest; RightArrow then moves the single selection from 0 to 1.
        app.Run("select 0", "key RightArrow");
        Assert.Equal(new[] { false, true, false, false }, Selected());

        // Deleting b leaves c as the next image, and the panel shows its path.
        string output = app.Run("key Delete", "wait", "show LocalGallery.displayImageName");
        Assert.Equal(new[] { "a.jpg", "c.jpg", "d.jpg" }, TimelineNames());
        Assert.Contains("displayImageName: " + files[2], output);
    }

    [Fact]
    public void SortByDateAndByNamePlaceEveryThumbnailAlsoWithEqualDates()
    {
        using var app = new App();
        string[] files = Images(app, "d.jpg", "c.jpg", "b.jpg", "a.jpg");
        // Day offsets per file; c and a share offset 0 so the sort must handle equal dates.
        int[] days = { 1, 0, 2, 0 };
        // Each file's last-write time is one base day plus its offset.
        for (int i = 0; i < files.Length; i++) File.SetLastWriteTime(files[i], new DateTime(2020, 1, 1).AddDays(days[i]));
        app.Run("menu Import media", string.Join("|", files), "wait");

        app.Run("click ThumbnailSorter.SortByDate true");
        // Maps every timeline name back to its day offset. The result must be ascending, with both
        // equal-date files kept.
        Assert.Equal(new[] { 0, 0, 1, 2 }, TimelineNames().Select(n => days[Array.FindIndex(files, f => f.EndsWith(n))]).ToArray());

        app.Run("click ThumbnailSorter.SortName false");
        // With false, names come out in descending order.
        Assert.Equal(new[] { "d.jpg", "c.jpg", "b.jpg", "a.jpg" }, TimelineNames());
    }

    [Fact]
    public void ApplyToAllCopiesGpsCopyrightAndAudioAndNextImageShowsTheNextOne()
    {
        using var app = new App();
        string[] files = Images(app, "a.jpg", "b.jpg", "c.jpg");
        string audio = app.File("sea.wav", App.Wav(1f));

        // Values are entered on the first image and each apply-to-all button copies one of them to
        // the others; RightArrow then moves to b.
        string output = app.Run("menu Import media", string.Join("|", files), "wait", "select 0",
            "type GrayOutButtons.LatitudeInputField 48.5", "type GrayOutButtons.LongitudeInputField 11.25",
            "type GrayOutButtons.copyrightInputField Jane", "type GrayOutButtons.backgroundAudioPath " + audio,
            "click GrayOutButtons.applyGPSToAllButton", "click GrayOutButtons.applyCopyrightToAllButton", "click GrayOutButtons.applyBackgroundAudioToAll", "wait",
            "key RightArrow", "show LocalGallery.displayImageName");

        foreach (int i in new[] { 1, 2 })
        {
            // The cast to Vector2 keeps only the first two components, so altitude is not
            // compared.
            Assert.Equal(new Vector2(48.5f, 11.25f), (Vector2)Thumb(i).gpsLatLongAltitude);
            Assert.Equal("Jane", Thumb(i).copyright);
            Assert.Equal(audio, Thumb(i).audioBackgroundFile);
        }
        Assert.Contains("displayImageName: " + files[1], output);
    }
}
