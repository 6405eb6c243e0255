// The project's scene, built in code: the objects of the main window with the real components, joined as the
// Unity scene joins them (shared widgets, templates, listeners). Everything lies under an inactive "Canvas" root;
// SceneFiller supplies plain widgets for the fields nothing here sets, then the root is activated so Awake,
// OnEnable and Start run with every field set. Start order follows creation order.
using System;
using System.Linq;
using Brabefen.UI.MenuStripUI;
using ColorPickerUtil;
using Paroxe.SuperCalendar.Internal;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scene
{
    public static void Load()
    {
        var camera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        new GameObject("EventSystem", typeof(EventSystem));
        var root = new GameObject("Canvas", typeof(RectTransform));
        root.SetActive(false);
        root.AddComponent<Canvas>().worldCamera = camera.GetComponent<Camera>();
        Transform r = root.transform;
        // Templates live under this inactive object, so the template objects themselves never run
        // Awake or Start, even after the root is activated. Each template keeps its own active
        // flag set.
        var templates = Make("Templates", r);
        templates.SetActive(false);

        // Managers, in the order their Start must run.
        var startup = Add<Startup>("Startup", r);
        var pm = Add<ProjectManager>("ProjectManager", r);
        var config = Add<GlobalConfig>("GlobalConfig", r);
        var menuEvents = Add<MenuStripEventSystem>("MenuStripEventSystem", r);
        var menuHandler = Add<MenuHandler>("MenuHandler", r);
        var gallery = Add<LocalGallery>("LocalGallery", r);
        var selection = Add<SelectionManager>("SelectionManager", r);
        var dialog = Add<FileDialogAsync>("FileDialogAsync", r);
        var drag = Add<FileDragAndDrop>("FileDragAndDrop", r);
        var panel = Add<GrayOutButtons>("SettingsPanel", r);
        var audio = Add<AudioPlaybackManager>("AudioPlaybackManager", r);
        var csv = Add<CsvManager>("CsvManager", r);
        var submitter = Add<GallerySubmitter>("GallerySubmitter", r);
        var adb = Add<ADBManager>("ADBManager", r);
        var converter = Add<IxvatixConverter>("IxvatixConverter", r);
        var srDebug = Add<SRDebugManager>("SRDebugManager", r);
        var version = Add<VersionChecker>("VersionChecker", r);
        var audioBrowser = Add<AudioFileBrowser>("AudioFileBrowser", r);
        var gpsPaste = Add<GPSPasteManager>("GPSPasteManager", r);
        var launcher = Add<ExternalProgramLauncher>("ExternalProgramLauncher", r);
        // Startup gets its drag-and-drop reference here. Nothing further down assigns it.
        startup.fileDragAndDrop = drag;

        // Main view: the image, its letterbox background, the phobia rectangle template on it.
        var background = Make("Background", r).GetComponent<RectTransform>();
        Stretch(background, new Vector2(-420f, -260f));
        var rawImage = Add<RawImage>("RawImage", background);
        // A zero size delta with full anchors makes the image fill the letterbox background
        // exactly.
        Stretch(rawImage.rectTransform, Vector2.zero);
        // The phobia rectangle is a child of the image, so its layout follows the image's
        // rectangle.
        var phobiaRect = Make("PhobiaRect", rawImage.transform, typeof(Image), typeof(PhobiaRect)).GetComponent<PhobiaRect>();
        // The template's Image starts disabled, so nothing is drawn until a rectangle is used.
        phobiaRect.GetComponent<Image>().enabled = false;
        // Each phobia colour has alpha 0.4, so the image stays visible through a drawn rectangle.
        phobiaRect.arachnophobiaColor = new Color(1f, 0f, 0f, 0.4f);
        phobiaRect.carnophobiaColor = new Color(1f, 0.5f, 0f, 0.4f);
        phobiaRect.entomophobiaColor = new Color(1f, 1f, 0f, 0.4f);
        phobiaRect.cynophobiaColor = new Color(0f, 1f, 0f, 0.4f);
        phobiaRect.hematophobiaColor = new Color(0.6f, 0f, 0.6f, 0.4f);
        var displayImageName = Add<TMP_InputField>("DisplayImageName", r);
        // This is a new, unfilled 64x64 texture. Only its name identifies it as the loading
        // circle.
        var loadingCircle = new Texture2D(64, 64) { name = "loadingCircle" };
        var importScreen = Make("ImportScreen", r);
        var welcome = Make("WelcomeImportScreen", r);
        pm.openLastProjectButton = NewButton("OpenLastProject", r, pm.RequestOpenLastProject);
        var smallImport = Make("SmallImportScreen", r);
        var secondScreen = Add<RawImage>("SecondScreen", r);

        // Timeline: the thumbnails' parent, laid out left to right, with its sorter and scrollbar.
        var timeline = Make("TimelineContent", r, typeof(HorizontalLayoutGroup), typeof(ThumbnailSorter));
        var sorter = timeline.GetComponent<ThumbnailSorter>();
        (sorter.dateAscCheck, sorter.dateDescCheck, sorter.nameAscCheck, sorter.nameDescCheck) = (Make("DateAsc", r), Make("DateDesc", r), Make("NameAsc", r), Make("NameDesc", r));
        var timelineScroll = Add<Scrollbar>("TimelineScrollbar", r);
        var closeAll = NewButton("CloseAllImages", r, selection.CloseAllImages);
        var closeInactive = NewButton("CloseInactiveImages", r, selection.CloseInactiveImages);

        // Screens and dialogs.
        var exportScreen = Make("ExportScreen", r);
        // Closing the export screen both hides it and tells the ADB manager that the export window
        // is closed.
        NewButton("Close", exportScreen.transform, () => { exportScreen.SetActive(false); adb.SetExportWindowOpen(false); });
        var aboutScreen = Make("AboutScreen", r);
        pm.aboutIxvatixGeneratorText = Add<TextMeshProUGUI>("AboutText", aboutScreen.transform);
        NewButton("Logo", aboutScreen.transform, srDebug.pressedLogo);
        // The debug-name field sits on the about screen next to the logo that the debug manager
        // watches.
        srDebug.inputFieldName = Add<TMP_InputField>("DebugName", aboutScreen.transform);
        NewButton("Close", aboutScreen.transform, () => aboutScreen.SetActive(false));
        var reportBug = Make("ReportBugScreen", r);
        NewButton("Close", reportBug.transform, () => reportBug.SetActive(false));
        var fisheye = Make("DualFisheyeScreen", r);
        NewButton("Close", fisheye.transform, () => fisheye.SetActive(false));
        var notFound = Make("FileNotFoundScreen", r);
        // The five file-not-found buttons each call a separate MenuHandler method. They are
        // created as children in the order Ignore, Browse, Remove, IgnoreAll, Cancel.
        NewButton("Ignore", notFound.transform, menuHandler.FileNotFoundIgnore);
        NewButton("Browse", notFound.transform, menuHandler.FileNotFoundBrowse);
        NewButton("Remove", notFound.transform, menuHandler.FileNotFoundRemove);
        NewButton("IgnoreAll", notFound.transform, menuHandler.FileNotFoundIgnoreAll);
        NewButton("Cancel", notFound.transform, menuHandler.FileNotFoundCancel);
        var importWarning = Make("ImportWarningScreen", r);
        NewButton("Close", importWarning.transform, () => importWarning.SetActive(false));
        var sendGallery = Make("SendGalleryDialogue", r);
        var adbDialogue = Make("AdbDialogue", r);
        version.newVersionPopUp = Make("NewVersionPopUp", r);
        version.versionText = Add<TextMeshProUGUI>("Text", version.newVersionPopUp.transform);
        NewButton("Browse", adbDialogue.transform, adb.OpenAdbSearchField);
        NewButton("Close", adbDialogue.transform, adb.CloseADBDialogue);

        // Save prompts: Save saves first, Don't save does what was asked, Cancel hides the prompt.
        pm.saveBeforeClosingDialogue = Prompt("SaveBeforeClosing", r, pm.SaveAndClose, pm.CloseWithoutSaving, pm.HideSaveBeforeClosingDialog);
        // A null cancel makes Prompt wire Cancel to hide this dialog. Only the closing prompt
        // above passes its own cancel handler.
        pm.saveBeforeNewProjectDialogue = Prompt("SaveBeforeNewProject", r, pm.SaveProject, pm.NewProject, null);
        // The includeInactive flag is required because the whole root is still inactive. Without
        // it the array would be empty and the indexing on the next line would throw. Prompt
        // creates Save, DontSave and Cancel in that order, so indices 0, 1 and 2 map to them.
        var buttons = pm.saveBeforeNewProjectDialogue.GetComponentsInChildren<Button>(true);
        (pm.saveBeforeNewProject, pm.dontSaveBeforeNewProject, pm.cancelNewProject) = (buttons[0], buttons[1], buttons[2]);
        // In the remaining prompts, Save calls SaveProject and Don't save calls the action that
        // was requested. Cancel falls back to Prompt's default of hiding the dialog.
        pm.saveBeforeOpenLastProjectDialogue = Prompt("SaveBeforeOpenLastProject", r, pm.SaveProject, pm.OpenLastProject, null);
        pm.saveBeforeOpenOtherProjectDialogue = Prompt("SaveBeforeOpenOtherProject", r, pm.SaveProject, pm.OpenProject, null);
        pm.saveBeforeDragOpenOtherProjectDialogue = Prompt("SaveBeforeDragOpenOtherProject", r, pm.SaveProject, pm.OpenDraggedProject, null);
        pm.saveBeforeClosingProjectDialogue = Prompt("SaveBeforeClosingProject", r, pm.SaveProject, pm.CloseProject, null);

        // Menu bar: the bar with its labels, the header where the drop-down strips open, and the three templates.
        var header = Make("Header", r);
        var bar = Make("MenuBar", r, typeof(Image), typeof(MenuBarUI)).GetComponent<MenuBarUI>();
        bar.background = bar.GetComponent<Image>();
        bar.content = Make("Content", bar.transform).GetComponent<RectTransform>();
        bar.canvasTransform = header.GetComponent<RectTransform>();
        // A theme created with CreateInstance holds only its default values. The bar, the strip
        // template and the event system all share this one instance.
        bar.theme = ScriptableObject.CreateInstance<MenuStripTheme>();
        var barItem = Make("MenuBarItem", templates.transform, typeof(TextMeshProUGUI), typeof(MenuBarItemUI));
        // Each menu-bar label template is sized 80x20.
        barItem.GetComponent<RectTransform>().sizeDelta = new Vector2(80f, 20f);
        var itemTemplate = Make("MenuItem", templates.transform, typeof(MenuStripItemUI));
        var item = itemTemplate.GetComponent<MenuStripItemUI>();
        item.selector = Add<Image>("Selector", itemTemplate.transform);
        item.icon = Add<Image>("Icon", itemTemplate.transform);
        item.text = Add<TextMeshProUGUI>("Text", itemTemplate.transform);
        item.textShortcut = Add<TextMeshProUGUI>("Shortcut", itemTemplate.transform);
        // Border adds a "Border" object with Top, Bottom, Left and Right images and returns its
        // rectangle.
        item.border = Border(itemTemplate.transform);
        item.split1 = Add<Image>("Split1", itemTemplate.transform).rectTransform;
        item.split2 = Add<Image>("Split2", itemTemplate.transform).rectTransform;
        item.arrow = Add<Image>("Arrow", itemTemplate.transform);
        var stripTemplate = Make("Menu", templates.transform, typeof(CanvasGroup), typeof(MenuStripUI));
        var strip = stripTemplate.GetComponent<MenuStripUI>();
        strip.imageBackground = Add<Image>("Background", stripTemplate.transform);
        // The drop shadow sits on the background image's object, so it follows that image.
        strip.backgroundShadow = strip.imageBackground.gameObject.AddComponent<Shadow>();
        strip.imageIconBar = Add<Image>("IconBar", stripTemplate.transform);
        strip.border = Border(stripTemplate.transform);
        strip.content = Make("Content", stripTemplate.transform).GetComponent<RectTransform>();
        // The strip template starts with empty item text. Menus are filled from the bar's
        // menuBarData.
        strip.itemText = "";
        (strip.theme, strip.menuTemplate, strip.menuItemTemplate, strip.canvasTransform) = (bar.theme, stripTemplate, itemTemplate, bar.canvasTransform);
        (bar.menuTemplate, bar.menuItemTemplate, bar.menuBarItemTemplate) = (stripTemplate, itemTemplate, barItem);
        // The menus' texts as the scene holds them; ProjectManager rebuilds the File menu's as the project changes.
        bar.menuBarData = new[]
        {
            Menu("File", "New project...\t\tCtrl+N,Icons/New_16x16,split\nOpen project...\t\tCtrl+O,Icons/Open_20x20\nOpen last project,split\n"
                + "Save project...\t\tCtrl+S,Icons/icon_disk\nSave project as...,Icons/icon_disk,split\nImport media...,,Icons/upload\n"
                + "Import media after selection...,,Icons/upload,split\nClose project,split\nExit"),
            Menu("Export", "Export..."),
            Menu("Tools", "Android Debug Bridge (ADB)...\nixvatixConverter for 3D Canon..."),
            Menu("Help", "Report a bug...\nAbout ixvatixGenerator...")
        };
        // The pop-up menu event system uses the same header, theme and templates as the bar, so
        // its strips look and open like the bar's drop-downs.
        menuEvents.canvasTransform = bar.canvasTransform;
        (menuEvents.theme, menuEvents.menuTemplate, menuEvents.menuItemTemplate) = (bar.theme, stripTemplate, itemTemplate);

        // The thumbnail template (LocalGallery.thumbnailPrefab); child order as the code indexes it.
        var thumb = Make("Thumbnail", templates.transform, typeof(Image), typeof(Button), typeof(ImageBlueCat), typeof(ImageSelector),
            typeof(ThumbnailButtons), typeof(RightSideHoverButtons));
        thumb.GetComponent<RectTransform>().sizeDelta = new Vector2(160f, 90f);
        // The thumbnail's children end up indexed as Image 0, Normal 1, Highlighted 2, Selected 3,
        // Disabled 4, Light icon 5, Status 6, ActivateText 7, HoverPanel 8, leftIndicator 9,
        // rightIndicator 10 and HitArea 11. Inserting a child earlier shifts every later index.
        Add<RawImage>("Image", thumb.transform).rectTransform.sizeDelta = new Vector2(160f, 90f);
        // Of the five state images, only Normal and Light icon start enabled.
        foreach (string state in new[] { "Normal", "Highlighted", "Selected", "Disabled", "Light icon" })
            Add<Image>(state, thumb.transform).enabled = state == "Normal" || state == "Light icon";
        var buttonsOfThumb = thumb.GetComponent<ThumbnailButtons>();
        buttonsOfThumb.statusButton = Make("Status", thumb.transform, typeof(Image), typeof(Button)).GetComponent<Button>();
        buttonsOfThumb.activateAndDeactivateButton = Add<TextMeshProUGUI>("ActivateText", thumb.transform);
        // The activate/deactivate label starts with the text "Deactivate image".
        buttonsOfThumb.activateAndDeactivateButton.text = "Deactivate image";
        var hover = thumb.GetComponent<RightSideHoverButtons>();
        hover.hoverPanel = Make("HoverPanel", thumb.transform);
        // The hover panel's children, in order, are Resolution (with Number), Status (Light and
        // Text), Effects and Format.
        Add<TextMeshProUGUI>("Number", Make("Resolution", hover.hoverPanel.transform).transform);
        var status = Make("Status", hover.hoverPanel.transform).transform;
        Add<Image>("Light", status);
        Add<TextMeshProUGUI>("Text", status);
        var effects = Make("Effects", hover.hoverPanel.transform).transform;
        // Every effect gets its own named child, and each of those holds a single child called
        // "Icon".
        foreach (string effect in new[] { "GPS", "Special effect", "Audio Background", "Audio Voiceover", "Time and date" })
            Add<Image>("Icon", Make(effect, effects).transform);
        var format = Make("Format", hover.hoverPanel.transform).transform;
        (hover.imageFileIcon, hover.videoFileIcon, hover.automaticFormat, hover.vr360Format, hover.vr3603DFormat) =
            (Add<Image>("Image file", format), Add<Image>("Video file", format), Add<Image>("Automatic", format), Add<Image>("VR360", format), Add<Image>("VR360 3D", format));
        (hover.vr180Format, hover.vr1803DFormat, hover.regular2DFormat, hover.regular3DFormat, hover.cylindricalFormat) =
            (Add<Image>("VR180", format), Add<Image>("VR180 3D", format), Add<Image>("Regular 2D", format), Add<Image>("Regular 3D", format), Add<Image>("Cylindrical", format));
        // The hover panel is hidden on the template, so each cloned thumbnail also starts with it
        // hidden.
        hover.hoverPanel.SetActive(false);
        // Both drop indicators start disabled on the template.
        Add<RawImage>("leftIndicator", thumb.transform).enabled = false;
        Add<RawImage>("rightIndicator", thumb.transform).enabled = false;
        // The hit area is a transparent child the same size as the thumbnail, since it has no
        // Image.
        Make("HitArea", thumb.transform).GetComponent<RectTransform>().sizeDelta = new Vector2(160f, 90f);
        (buttonsOfThumb.timelineContent, buttonsOfThumb.displayImageName, buttonsOfThumb.rawImage, buttonsOfThumb.importScreen) = (timeline, displayImageName, rawImage, importScreen);
        (buttonsOfThumb.closeAllImages, buttonsOfThumb.closeInactiveImages, buttonsOfThumb.selectionManager) = (closeAll, closeInactive, selection);
        // The selector is given the timeline, its scrollbar, the gallery and the project manager.
        var selector = thumb.GetComponent<ImageSelector>();
        (selector.timelineContent, selector.timelineScroll, selector.localGallery, selector.projectManager) = (timeline, timelineScroll, gallery, pm);

        // Shared references.
        (pm.localGallery, pm.fileDialogAsync, pm.menuHandler, pm.timelineContent, pm.uiStrip, pm.header) = (gallery, dialog, menuHandler, timeline, bar, header);
        (pm.menuBarContent, pm.smallImportScreen, pm.welcomeImportScreen, pm.secondScreen, pm.rawImage, pm.exportScreen) = (bar.content.gameObject, smallImport, welcome, secondScreen, rawImage, exportScreen);
        (pm.selectionManager, pm.csvManager, pm.gallerySubmitter) = (selection, csv, submitter);
        (menuHandler.projectManager, menuHandler.fileDialog, menuHandler.exportScreen, menuHandler.adbManager, menuHandler.grayOutButtons) = (pm, dialog, exportScreen, adb, panel);
        (menuHandler.dualFisheyeScreen, menuHandler.reportBugScreen, menuHandler.aboutScreen, menuHandler.fileNotFoundScreen) = (fisheye, reportBug, aboutScreen, notFound);
        (gallery.projectManager, gallery.rawImageFull, gallery.timelineContent, gallery.thumbnailPrefab, gallery.importWarningScreen) = (pm, rawImage, timeline, thumb, importWarning);
        (gallery.mainCanvasRectTransform, gallery.displayImageName, gallery.grayOutButtons, gallery.loadingCircle, gallery.selectionManager) = (root.GetComponent<RectTransform>(), displayImageName, panel, loadingCircle, selection);
        (gallery.backgroundOfRawImage, gallery.thumbnailSorter) = (background, timeline.GetComponent<ThumbnailSorter>());
        (selection.timelineContent, selection.displayImageName, selection.rawImage, selection.textureBlack, selection.importScreen, selection.projectManager) = (timeline, displayImageName, rawImage, Texture2D.blackTexture, importScreen, pm);
        (dialog.localGallery, dialog.importScreen, dialog.secondScreen, dialog.welcomeImportScreen, dialog.timelineContent, dialog.projectManager) = (gallery, importScreen, secondScreen.gameObject, welcome, timeline, pm);
        (drag.localGallery, drag.fileDialogAsync, drag.projectManager) = (gallery, dialog, pm);
        (panel.timelineContent, panel.projectManager) = (timeline, pm);

        // Export screen: settings toggles (persisted by GlobalConfig), export buttons, status shared with the settings panel.
        Transform ex = exportScreen.transform;
        // Each export toggle is stored on the project manager, and its value-changed event calls
        // the matching GlobalConfig setter with the new bool.
        pm.zipToggle = NewToggle("IncludeZipFiles", ex, config.setIncludeZipFiles);
        pm.deletionToggle = NewToggle("DeletePreviousExports", ex, config.setDelPrevExports);
        pm.dropboxZipToggle = NewToggle("OnlyExportZipToDropbox", ex, config.setExportZipOnlyForDropbox);
        pm.renameToggle = NewToggle("RenameImages", ex, config.setRenameImagePref);
        pm.hidePrefixToggle = NewToggle("HidePrefix", ex, config.setHidePrefixPref);
        pm.openFolderToggle = NewToggle("OpenFolderAfterExport", ex, config.setOpenFolderToggle);
        pm.sendGalleryToggle = NewToggle("OpenSendGalleryDialogue", ex, config.setOpenSendGalleryDialogue);
        pm.trimOriginalPrefixToggle = NewToggle("TrimOriginalPrefix", ex, config.setTrimOriginalPrefix);
        pm.exportToProjectButton = panel.exportToProjectButton = NewButton("ExportToProject", ex, pm.ExportOrSaveProject);
        panel.exportToDropbox = NewButton("ExportToDropbox", ex, pm.ExportToDropboxOrSaveProject);
        adb.vrExportButton = NewButton("ExportToQuest", ex, pm.ExportToQuestOrSaveProject);
        NewButton("ExportToPC", ex, pm.ExportProjectToPC);
        pm.exportCsvButton = panel.exportCsvButton = NewButton("ExportCsv", ex, csv.ExportCsv);
        NewButton("ImportCsv", ex, csv.ImportCSV);
        NewButton("AppendToCsv", ex, csv.setExistingCSVFileToAppend);
        pm.exportStatusImage = panel.exportStatusImage = Add<Image>("ExportStatusImage", ex);
        pm.exportStatusText = panel.exportStatusText = Add<TextMeshProUGUI>("ExportStatusText", ex);
        pm.noteForSavingTheProject = panel.noteForSavingTheProject = Make("NoteForSavingTheProject", ex);
        // The Dropbox export status is a child of the root, not of the export screen, so it stays
        // visible when that screen is hidden.
        panel.exportToDropboxStatus = Make("ExportToDropboxStatus", r, typeof(Image));
        Add<TextMeshProUGUI>("Text", panel.exportToDropboxStatus.transform);
        // The ExportButton component sits on a parent object. The clickable Button is its child
        // and opens the export screen through the menu handler.
        var export = Make("ExportButton", r, typeof(ExportButton)).GetComponent<ExportButton>();
        NewButton("Button", export.transform, menuHandler.OpenExportScreen);
        (export.projectManager, export.timelineContent) = (pm, timeline);

        // Send-gallery dialog: its name, e-mail and author fields are the ones GlobalConfig fills.
        submitter.sendGalleryDialogue = sendGallery;
        // Each send-gallery field is one object referenced by both the submitter and GlobalConfig,
        // so a value GlobalConfig writes is the one the submitter reads.
        submitter.senderName = config.sendGalleryNameInputField = Add<TMP_InputField>("SenderName", sendGallery.transform);
        submitter.senderEmail = config.sendGalleryEmailInputField = Add<TMP_InputField>("SenderEmail", sendGallery.transform);
        submitter.galleryAuthor = config.sendGalleryAuthorInputField = Add<TMP_InputField>("GalleryAuthor", sendGallery.transform);
        submitter.screenshotter = Add<Screenshotter>("Screenshotter", r);
        // The support-email checker is attached to the submitter's own object and is given no
        // references here.
        submitter.gameObject.AddComponent<SupportEmailChecker>();
        NewButton("Send", sendGallery.transform, submitter.SendEmail);
        NewButton("Close", sendGallery.transform, () => sendGallery.SetActive(false));
        (adb.adbDialogue, adb.pathInputField) = (adbDialogue, config.adbInputPath = Add<TMP_InputField>("AdbPath", adbDialogue.transform));

        // Converter buttons are its own fields.
        converter.downloadDataButton = NewButton("DownloadData", fisheye.transform, converter.downloadData);
        // Of the converter's five buttons, only the download button gets a text child.
        Add<TextMeshProUGUI>("Text", converter.downloadDataButton.transform);
        converter.deleteDownloadedDataButton = NewButton("DeleteDownloadedData", fisheye.transform, converter.deleteDownloadedData);
        converter.browseButton = NewButton("Browse", fisheye.transform, converter.browse);
        converter.openFolderButton = NewButton("OpenFolder", fisheye.transform, converter.openFolder);
        converter.executeButton = NewButton("Execute", fisheye.transform, converter.execute);

        // Settings panel widgets the jobs need as they are.
        panel.imageFormatDropdown = NewDropdown("ImageFormat", r, "Automatic", "Regular 2D", "VR180 Stereo L/R equirect.", "VR360 mono equirect.",
            "VR180 mono equirect.", "VR180 mono fisheye", "VR180 stereo T/B equirect.", "VR180 stereo L/R fisheye", "VR180 stereo T/B  fisheye",
            "VR180 stereo from .vr.jpg", "VR180 stereo L/R Canon 5.2mm lens", "VR360 mono L/R fisheye", "VR360 mono T/B fisheye",
            "VR360 stereo L/R equirect.", "VR360 stereo T/B equirect.", "VR360 stereo from .vr.jpg", "Regular 3D L/R", "Regular 3D half L/R",
            "Regular 3D T/B", "Regular 3D half T/B", "Regular 3D red/blue anaglyph", "Cylindrical 2D Panorama", "Cylindrical 3D Panorama L/R",
            "Cylindrical 3D Panorama half L/R", "Cylindrical 3D Panorama T/B", "Cylindrical 3D Panorama half T/B");
        // The special-effect dropdown reports its new index to SpecialEffectsDisableButton. "None"
        // is index 0.
        panel.sfxDropdown = NewDropdown("SpecialEffect", r, "None", "Meadow", "Meadow no Butterflies", "Snow", "Rain", "Thunderstorm", "Underwater",
            "Underwater no Animals", "Halloween", "Leaves", "Xmas", "Easter", "Egypt", "Birds", "St. Patrick's Day", "Hot Air Balloons",
            "Hot Air Balloons & Birds", "Hot Air Balloons & Ego", "Hot Air Balloons & Birds & Ego", "Hot Air Balloons only Ego");
        panel.sfxDropdown.onValueChanged.AddListener(panel.SpecialEffectsDisableButton);
        // The panel and the audio manager share one built-in sounds dropdown, and index changes go
        // to BuiltInAudioSelection.
        panel.builtInSounds = audio.builtInSounds = NewDropdown("BuiltInSounds", r, "None", "Rain", "Birds", "Meadow", "Thunderstorm", "Underwater");
        panel.builtInSounds.onValueChanged.AddListener(panel.BuiltInAudioSelection);
        // Acrophobia has three levels (0 Off, 1 Medium, 2 High). The other phobias have two (0
        // Off, 1 High).
        panel.acrophobiaDropdown = NewDropdown("Acrophobia", r, "Off", "Medium", "High");
        panel.arachnophobiaDropdown = NewDropdown("Arachnophobia", r, "Off", "High");
        panel.carnophobiaDropdown = NewDropdown("Carnophobia", r, "Off", "High");
        panel.entomophobiaDropdown = NewDropdown("Entomophobia", r, "Off", "High");
        panel.cynophobiaDropdown = NewDropdown("Cynophobia", r, "Off", "High");
        panel.claustrophobiaDropdown = NewDropdown("Claustrophobia", r, "Off", "High");
        panel.hematophobiaDropdown = NewDropdown("Hematophobia", r, "Off", "High");
        // The three CSV icon dropdowns share the options None 0, Audio 1 and Video 2.
        csv.icon1Dropdown = NewDropdown("Icon1", r, "None", "Audio", "Video");
        csv.icon2Dropdown = NewDropdown("Icon2", r, "None", "Audio", "Video");
        csv.icon3Dropdown = NewDropdown("Icon3", r, "None", "Audio", "Video");
        panel.environmentEffectColor = Make("EnvironmentEffectColor", r, typeof(Image), typeof(ColorPickingButton)).GetComponent<Image>();
        // The colour-picking button's target graphic is the same Image that is the panel's effect
        // colour, so a picked colour shows on the panel's swatch.
        panel.environmentEffectColor.GetComponent<ColorPickingButton>().targetGraphic = panel.environmentEffectColor;
        var picker = Make("ColorPicker", r, typeof(ColorPicker)).GetComponent<ColorPicker>();
        // The pick area is 200x200 around the picker's centre, spanning −100 to 100 on each axis.
        picker.pickArea = Make("PickArea", picker.transform, typeof(RawImage), typeof(PickArea)).GetComponent<PickArea>();
        picker.pickArea.GetComponent<RectTransform>().sizeDelta = new Vector2(200f, 200f);
        var indicator = Add<Image>("Indicator", picker.pickArea.transform);
        (indicator.rectTransform.anchorMin, indicator.rectTransform.anchorMax, indicator.rectTransform.sizeDelta) = (Vector2.zero, Vector2.zero, new Vector2(10f, 10f));
        // SetPrivate sets non-public fields by name through reflection. It does not check that the
        // name exists.
        SetPrivate(picker.pickArea, "indicator", indicator.rectTransform);
        SetPrivate(picker.pickArea, "indicatorImage", indicator);
        (picker.pickBar, picker.hexInput) = (Add<Slider>("PickBar", picker.transform), Add<TMP_InputField>("Hex", picker.transform));
        (picker.currentColorImage, picker.newColorImage) = (Add<Image>("CurrentColor", picker.transform), Add<Image>("NewColor", picker.transform));
        // The swatch row under the pick area, its add and remove buttons at either end.
        picker.colorSwatch = Add<ColorSwatch>("Swatch", picker.transform);
        // A swatch is added from the picker's new colour, and a picked one shows there.
        (picker.colorSwatch.sourceGraphic, picker.colorSwatch.targetGraphic) = (picker.newColorImage, picker.newColorImage);
        // With the default centre anchors, the swatch row is centred 150 below the picker's centre
        // and is 160x20. It spans −160 to −140, which is 40 below the pick area's bottom edge at
        // −100.
        var swatchRect = picker.colorSwatch.GetComponent<RectTransform>();
        (swatchRect.anchoredPosition, swatchRect.sizeDelta) = (new Vector2(0f, -150f), new Vector2(160f, 20f));
        // The holder stretches over the 160x20 row. With 20x20 cells, exactly eight cells fit in
        // one line, matching the eight swatch buttons created below.
        var holder = Make("Buttons", picker.colorSwatch.transform, typeof(GridLayoutGroup));
        Stretch(holder.GetComponent<RectTransform>(), Vector2.zero);
        holder.GetComponent<GridLayoutGroup>().cellSize = new Vector2(20f, 20f);
        // The cast on the first tuple makes the third element's type UnityAction, so RemoveColor
        // converts to it too. The row spans −80 to 80, so the 40-wide buttons centred at −110 and
        // 110 cover −130 to −90 and 90 to 130, just outside either end.
        foreach (var (name, x, onClick) in new[] { ("AddSwatch", -110f, (UnityAction)picker.colorSwatch.AddColor), ("RemoveSwatch", 110f, picker.colorSwatch.RemoveColor) })
        {
            var rect = NewButton(name, picker.colorSwatch.transform, onClick).GetComponent<RectTransform>();
            (rect.anchoredPosition, rect.sizeDelta) = (new Vector2(x, 0f), new Vector2(40f, 20f));
        }
        for (int i = 0; i < 8; i++)
        {
            var swatch = Make("Swatch " + i, holder.transform, typeof(Image), typeof(Button), typeof(ColorSwatchButton));
            // Each swatch button tints its own Image. The ColorSwatchButton on it gets no fields
            // here.
            swatch.GetComponent<Button>().targetGraphic = swatch.GetComponent<Image>();
        }
        // The swatch's private button holder and indicator are assigned by name. The holder is the
        // grid, so the swatch buttons are the holder's children.
        SetPrivate(picker.colorSwatch, "buttonHolder", holder.transform);
        SetPrivate(picker.colorSwatch, "indicator", Make("Indicator", picker.colorSwatch.transform).GetComponent<RectTransform>());
        NewButton("OK", picker.transform, picker.Confirm);
        NewButton("Cancel", picker.transform, picker.Cancel);
        // Whether a colour is confirmed or the pick is cancelled, the picker hides itself. The
        // picked colour argument is ignored here.
        picker.onEndPick.AddListener(_ => picker.gameObject.SetActive(false));
        picker.onCancel.AddListener(() => picker.gameObject.SetActive(false));
        var pickingButton = panel.environmentEffectColor.GetComponent<ColorPickingButton>();
        pickingButton.colorPicker = picker;
        // The panel's colour button first activates the picker and then notifies the picking
        // button that it has opened, in that order.
        panel.colorPicker = NewButton("ColorPickerButton", r, () => { picker.gameObject.SetActive(true); pickingButton.OnColorPickerOpen(); });
        // The windows manager is added with no fields set.
        Add<WindowsManager>("WindowsManager", r);
        var eyedropper = Add<Eyedropper>("Eyedropper", r);
        eyedropper.targetGraphic = panel.environmentEffectColor;
        // When eyedropper sampling ends, the panel applies its selected effect colour. The sampled
        // value passed to the listener is ignored.
        eyedropper.onEndSampling.AddListener(_ => panel.ChangeSelectedSFXColor());
        panel.eyeDropper = NewButton("EyedropperButton", r, eyedropper.StartSampling);
        panel.descriptionInputField = Add<TMP_InputField>("Description", r);
        // With MultiLineNewline, Enter inserts a new line in the description instead of ending the
        // edit.
        panel.descriptionInputField.lineType = TMP_InputField.LineType.MultiLineNewline;
        panel.cinemaWallSlider = Add<Slider>("CinemaWallSlider", r);
        (panel.cinemaWallSlider.minValue, panel.cinemaWallSlider.maxValue) = (-3.5f, 4.5f);
        panel.startRotationSlider = Make("StartRotationSlider", r, typeof(Slider), typeof(StartRotationLine)).GetComponent<Slider>();
        (panel.startRotationSlider.minValue, panel.startRotationSlider.maxValue) = (-180f, 180f);
        panel.startRotationSlider.fillRect = Add<Image>("Fill", panel.startRotationSlider.transform).rectTransform;
        var line = panel.startRotationSlider.GetComponent<StartRotationLine>();
        (line.rawImage, line.lineMarker) = (rawImage, Make("LineMarker", rawImage.transform));
        // One text object is both the line's degree readout and the panel's start rotation value.
        line.degreesText = panel.startRotationValue = Add<TextMeshProUGUI>("StartRotationValue", panel.startRotationSlider.transform);
        panel.startRotationLine = line.lineMarker;
        // Triple chains share one field among the panel, the audio manager and the audio browser.
        // A path entered or browsed is seen by all three.
        panel.backgroundAudioPath = audio.backgroundAudioInputField = audioBrowser.backgroundAudioInputField = Add<TMP_InputField>("BackgroundAudioPath", r);
        panel.voiceoverAudioPath = audio.voiceoverAudioInputField = audioBrowser.voiceoverInputField = Add<TMP_InputField>("VoiceoverAudioPath", r);
        panel.backgroundBrowseButton = NewButton("BackgroundBrowse", r, audioBrowser.OpenBackgroundAudioFile);
        panel.voiceoverBrowseButton = NewButton("VoiceoverBrowse", r, audioBrowser.OpenVoiceOverAudioFile);
        panel.backgroundPlayButton = audio.backgroundPlayButton = NewButton("BackgroundPlay", r, audio.BackgroundAudioPlay);
        panel.backgroundStopButton = audio.backgroundStopButton = NewButton("BackgroundStop", r, audio.BackgroundAudioStop);
        panel.backgroundCloseButton = NewButton("BackgroundClear", r, audio.ClearBackgroundAudio);
        panel.voiceoverPlayButton = audio.voiceoverPlayButton = NewButton("VoiceoverPlay", r, audio.VoiceoverAudioPlay);
        panel.voiceoverStopButton = audio.voiceoverStopButton = NewButton("VoiceoverStop", r, audio.VoiceoverAudioStop);
        panel.voiceoverCloseButton = NewButton("VoiceoverClear", r, audio.ClearVoiceoverdAudio);
        panel.backgroundVolumeSlider = audio.backgroundVolumeSlider = gallery.backgroundVolume = Add<Slider>("BackgroundVolume", r);
        panel.voiceoverVolumeSlider = audio.voiceoverVolumeSlider = Add<Slider>("VoiceoverVolume", r);
        // Both volume listeners ignore the new slider value and call the audio manager's adjust
        // methods.
        panel.backgroundVolumeSlider.onValueChanged.AddListener(_ => audio.AdjustBackgroundVolume());
        panel.voiceoverVolumeSlider.onValueChanged.AddListener(_ => audio.AdjustVoiceoverVolume());
        panel.backgroundTimelineSlider = audio.backgroundTimelineSlider = gallery.backgroundAudioTimeline = Add<Slider>("BackgroundTimeline", r);
        panel.voiceoverTimelineSlider = audio.voiceoverTimelineSlider = Add<Slider>("VoiceoverTimeline", r);
        panel.backgroundLoopButton = audio.backgroundLoopButton = Add<Toggle>("BackgroundLoop", r);
        panel.voiceoverLoopButton = audio.voiceoverLoopButton = Add<Toggle>("VoiceoverLoop", r);
        panel.backgroundTotalLengthText = audio.backgroundTotalLengthText = Add<TextMeshProUGUI>("BackgroundTotalLength", r);
        panel.voiceoverTotalLengthText = audio.voiceoverTotalLengthText = Add<TextMeshProUGUI>("VoiceoverTotalLength", r);
        panel.backgroundVolumeIcon = audio.backgroundVolumeIcon = Add<Image>("BackgroundVolumeIcon", r);
        panel.voiceoverVolumeIcon = audio.voiceoverVolumeIcon = Add<Image>("VoiceoverVolumeIcon", r);
        panel.LatitudeInputField = gpsPaste.latitudeInputField = Add<TMP_InputField>("Latitude", r);
        panel.LongitudeInputField = gpsPaste.longitudeInputField = Add<TMP_InputField>("Longitude", r);
        panel.openInBrowser = NewButton("OpenInBrowser", r, launcher.OpenGpsInBrowser);
        panel.applyGPSToAllButton = NewButton("ApplyGpsToAll", r, gallery.SetGPSToAll);
        panel.applyCopyrightToAllButton = NewButton("ApplyCopyrightToAll", r, gallery.SetCopyrightToAll);
        panel.applyBackgroundAudioToAll = NewButton("ApplyBackgroundAudioToAll", r, gallery.SetBackgroundAudioToAll);
        panel.resetGpsToImageMetadata = NewButton("ResetGps", r, panel.ResetGpsToImageMetadata);
        gpsPaste.copyButton = NewButton("CopyGps", r, gpsPaste.OnCopyButtonClicked);
        gpsPaste.pasteButton = NewButton("PasteGps", r, gpsPaste.OnPasteButtonClicked);
        // The calendar, beside the image: its clock's second, minute and hour hands (the shorter on top, so the mouse
        // reaches each nearer the centre), the bottom panels with the day grid, and the date field in the grid's place.
        panel.calendar = Add<Paroxe.SuperCalendar.Calendar>("Calendar", r);
        ((RectTransform)panel.calendar.transform).anchoredPosition = new Vector2(800f, -350f);
        var calendarBottom = Make("Bottom", panel.calendar.transform, typeof(CalendarBottomTransform));
        // The Months panel is index 0 and the Days panel index 1. The next line gives the Days
        // panel its grid.
        panel.calendar.m_Panels = new[] { "Months", "Days" }.Select(n => Make(n, calendarBottom.transform, typeof(CanvasGroup), typeof(CalendarBottomContent)).GetComponent<CalendarBottomContent>()).ToArray();
        panel.calendar.m_Panels[1].m_CalendarLayoutGroup = Add<CalendarLayoutGroup>("Grid", panel.calendar.m_Panels[1].transform);
        foreach (var (kind, reach) in new[] { (CalendarNeedle.NeedleKind.Second, 70f), (CalendarNeedle.NeedleKind.Minute, 50f), (CalendarNeedle.NeedleKind.Hour, 30f) })
        {
            // Each needle is a square whose side is twice its reach: 140 for seconds, 100 for
            // minutes and 60 for hours. It is created in that order, so the hour needle is the
            // last sibling.
            var needle = Make(kind + "Needle", panel.calendar.transform, typeof(Image), typeof(CalendarNeedle));
            needle.GetComponent<RectTransform>().sizeDelta = new Vector2(reach, reach) * 2f;
            needle.GetComponent<CalendarNeedle>().m_NeedleType = kind;
        }
        // The calendar's date-time field is created as its child here.
        panel.calendar.m_DateTimeInput = Add<TMP_InputField>("DateTime", panel.calendar.transform);
        panel.calendarApplyButton = NewButton("CalendarApply", r, panel.ApplyCalendarTimeAndDate);
        panel.calendarClearButton = NewButton("CalendarClear", r, panel.ClearTimeAndDate);
        panel.calendarDefaultTimeAndDateButton = NewButton("CalendarDefault", r, panel.DefaultTimeAndDate);

        // Phobia buttons: one to draw and one to delete a rectangle per type.
        foreach (PhobiaRect.PhobiaType type in Enum.GetValues(typeof(PhobiaRect.PhobiaType)))
            if (type != PhobiaRect.PhobiaType.None)
                foreach (bool isX in new[] { false, true })
                {
                    var phobia = Make(type + (isX ? " X" : ""), r, typeof(Button), typeof(PhobiaButtonColorChanger)).GetComponent<PhobiaButtonColorChanger>();
                    (phobia.phobiaType, phobia.phobiaRectManager, phobia.isXButton) = (type, phobiaRect, isX);
                    // Each button's click calls its own ButtonPressed, which has its type, its X
                    // flag and the shared phobia rectangle.
                    phobia.GetComponent<Button>().onClick.AddListener(phobia.ButtonPressed);
                }
        panel.phobiaRectManager = phobiaRect;

        // A collapsible section of the panel (its header button) and an info button with a delayed tooltip.
        var section = Make("PhobiaSection", r, typeof(Image), typeof(Button), typeof(RightSideToggleButtons)).GetComponent<RightSideToggleButtons>();
        (section.content, section.arrowImage) = (Make("Content", section.transform), Add<Image>("Arrow", section.transform));
        // Clicking the section header toggles its content. The arrow image is passed so the
        // component can show the state.
        section.GetComponent<Button>().onClick.AddListener(section.ToggleMenu);
        var info = Make("PhobiaInfo", r, typeof(Image), typeof(InfoHoverButtons)).GetComponent<InfoHoverButtons>();
        // The info button's hover panel is its own child.
        info.hoverPanel = Make("InfoPanel", info.transform);

        SceneFiller.Fill(root);
        selection.currentSelectedGameObject = null;
        // The window's input fields, dropdowns and sliders (the settings panel's and the CSV form's); a slider holds the
        // keys off the timeline from its pointer down to its pointer up.
        var navigation = pm.inputFieldNavigation;
        // This collects the values of every public field of the panel and the CSV manager.
        // Distinct removes widgets that two fields share, and OfType below skips nulls and
        // non-widget values.
        var widgets = new object[] { panel, csv }.SelectMany(o => o.GetType().GetFields().Select(f => f.GetValue(o))).Distinct().ToArray();
        navigation.inputFields = widgets.OfType<TMP_InputField>().ToArray();
        navigation.dropdowns = widgets.OfType<TMP_Dropdown>().ToArray();
        navigation.sliders = widgets.OfType<Slider>().ToArray();
        // Each slider gets an EventTrigger first, because Trigger looks it up with GetComponent.
        // The foreach variable is captured per iteration, so every pointer-down handler selects
        // its own slider.
        foreach (Slider slider in navigation.sliders)
        {
            slider.gameObject.AddComponent<EventTrigger>();
            Trigger(slider.gameObject, EventTriggerType.PointerDown, () => navigation.SelectSlider(slider));
            Trigger(slider.gameObject, EventTriggerType.PointerUp, navigation.DisableSlider);
        }
        // Clicks on the pop-up menus of the menu event system go to the menu handler.
        menuEvents.OnMenuClick.AddListener(menuHandler.GetMenuClickInfoFile);

        // Helpers: idle detection on the root, the on-screen log, the panel's input helpers and slider label.
        root.AddComponent<IdleDetection>();
        // Raycast targeting is turned off so the on-screen log never swallows clicks on the
        // widgets beneath it.
        Make("DebugLog", r, typeof(TextMeshProUGUI), typeof(DebugLogToScreen)).GetComponent<TextMeshProUGUI>().raycastTarget = false;
        // The corrector's maximum is set to 360, and it corrects the panorama field each time an
        // edit ends.
        var corrector = panel.panoramaHorizontalDegreesInputField.gameObject.AddComponent<InputFieldCorrector>();
        corrector.maximumValue = 360f;
        panel.panoramaHorizontalDegreesInputField.onEndEdit.AddListener(_ => corrector.CorrectField());
        panel.nameInputField.gameObject.AddComponent<SetupInputFieldValidator>().inputField = panel.nameInputField;
        // The slider value text shows the cinema-wall slider's value.
        panel.sliderValue.gameObject.AddComponent<ShowSliderValue>().slider = panel.cinemaWallSlider;
        // The password shows as stars; showButton is up while it shows in the clear (a click hides it), hideButton the reverse.
        var password = Make("PasswordToggle", csv.passwordInputField.transform.parent, typeof(PasswordToggle)).GetComponent<PasswordToggle>();
        password.inputField = csv.passwordInputField;
        // A new text child becomes the field's text component before the content type is switched
        // to Password.
        password.inputField.textComponent = Add<TextMeshProUGUI>("Text", password.inputField.transform);
        password.inputField.contentType = TMP_InputField.ContentType.Password;
        password.showButton = NewButton("ShowButton", password.transform, password.HidePassword).gameObject;
        password.hideButton = NewButton("HideButton", password.transform, password.ShowPassword).gameObject;
        // With showButton hidden at the start, the field starts with the password masked and only
        // hideButton visible.
        password.showButton.SetActive(false);

        // The timeline's scroll view along the bottom: its content is the thumbnails' parent, its scrollbar below, an
        // arrow at each end that steps the bar and, while thumbnails are dragged onto it, scrolls the timeline.
        var view = Make("TimelineScrollView", r, typeof(Image), typeof(ScrollRect), typeof(AutoScroll), typeof(ScrollbarController),
            typeof(ScrollableListController)).GetComponent<ScrollRect>();
        // The view's lower-left corner is at (210, 25) on the screen and it is 1500x100. On a
        // 1920-wide screen that leaves the same 210-pixel margins as the background.
        At(view, 210f, 25f, 1500f, 100f);
        // Passing false keeps the timeline's local layout values instead of preserving its world
        // position when it moves into the view.
        timeline.transform.SetParent(view.transform, false);
        // The content starts 0 wide and 100 high. The ContentSizeFitter then widens it to the
        // layout group's preferred width, the row of thumbnails.
        At(timeline.transform, 0f, 0f, 0f, 100f);
        timeline.AddComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        (view.content, view.horizontalScrollbar, view.vertical) = ((RectTransform)timeline.transform, timelineScroll, false);
        // The scrollbar is 20 high at y 5, so it spans 5 to 25 and meets the view's bottom edge.
        At(timelineScroll.transform, 210f, 5f, 1500f, 20f);
        view.GetComponent<ScrollbarController>().timelineContent = timeline.transform;
        var list = view.GetComponent<ScrollableListController>();
        (list.slider, list.scrollrect, list.incrementValue) = (timelineScroll, view, 400f);
        foreach (bool right in new[] { false, true })
        {
            // The left and right arrows share one setup. Only their step direction, hover
            // direction and position differ.
            var arrow = Make(right ? "TimelineRight" : "TimelineLeft", r, typeof(Image), typeof(Button), typeof(SliderArrowButton), typeof(EventTrigger));
            var step = arrow.GetComponent<SliderArrowButton>();
            step.slider = timelineScroll;
            // Clicking steps the shared scrollbar. Hovering starts the list moving in the arrow's
            // direction, and leaving stops it.
            arrow.GetComponent<Button>().onClick.AddListener(right ? step.IncrementSlider : step.DecrementSlider);
            Trigger(arrow, EventTriggerType.PointerEnter, right ? list.MoveRight : list.MoveLeft);
            Trigger(arrow, EventTriggerType.PointerExit, list.StopMoving);
            // The 25-wide arrows span 185 to 210 and 1710 to 1735, so each sits just outside one
            // end of the view.
            At(step, right ? 1710f : 185f, 25f, 25f, 100f);
        }
        // Each thumbnail's drag triggers: the dragged selection draws on top, its scroll rect off until the drag ends.
        thumb.AddComponent<ScrollRect>();
        // The toggler's on-top material is a new material on the default UI shader.
        var toggler = thumb.AddComponent<ScrollRectToggler>();
        toggler.onTopMaterial = new Material(Shader.Find("UI/Default")) { name = "OnTop" };
        thumb.AddComponent<EventTrigger>();
        // When a drag begins, the toggler runs BeginDragging and then TurnOffScrollRect. When it
        // ends, it runs EndDragging and then TurnOnScrollRect, in that order.
        Trigger(thumb, EventTriggerType.BeginDrag, toggler.BeginDragging, toggler.TurnOffScrollRect);
        Trigger(thumb, EventTriggerType.EndDrag, toggler.EndDragging, toggler.TurnOnScrollRect);

        foreach (GameObject hidden in new[] { exportScreen, aboutScreen, reportBug, fisheye, notFound, importWarning, sendGallery, adbDialogue,
            pm.saveBeforeClosingDialogue, pm.saveBeforeNewProjectDialogue, pm.saveBeforeOpenLastProjectDialogue, pm.saveBeforeOpenOtherProjectDialogue,
            pm.saveBeforeDragOpenOtherProjectDialogue, pm.saveBeforeClosingProjectDialogue, pm.noteForSavingTheProject, picker.gameObject,
            version.newVersionPopUp })
            hidden.SetActive(false);
        // The pop-up picker draws over the window, its pick area over its other parts (the mouse reaches it).
        picker.transform.SetAsLastSibling();
        // Sibling order is drawing order in the UI. Making the picker last among the root's
        // children, and the pick area last among the picker's, puts each over its siblings.
        picker.pickArea.transform.SetAsLastSibling();
        // Activating the root wakes every active descendant. Start then runs in creation order, as
        // the header describes.
        root.SetActive(true);
    }

    // Places a UI object in its parent (the screen for the root's children): its bottom-left corner at (x, y), with the given size.
    static void At(Component part, float x, float y, float width, float height)
    {
        // The cast requires a RectTransform. Every object built with Make has one.
        var rect = (RectTransform)part.transform;
        (rect.anchorMin, rect.anchorMax, rect.pivot) = (Vector2.zero, Vector2.zero, Vector2.zero);
        (rect.anchoredPosition, rect.sizeDelta) = (new Vector2(x, y), new Vector2(width, height));
    }

    // An EventTrigger entry of the object's trigger that calls the actions.
    static void Trigger(GameObject owner, EventTriggerType type, params UnityAction[] actions)
    {
        // Every call adds a new entry, so repeated calls for the same event type each run their
        // own actions.
        var entry = new EventTrigger.Entry { eventID = type };
        // The event data is ignored, and the actions run in the order they were passed.
        entry.callback.AddListener(_ => Array.ForEach(actions, action => action()));
        // The owner must already have an EventTrigger. Otherwise GetComponent returns null and the
        // access throws.
        owner.GetComponent<EventTrigger>().triggers.Add(entry);
    }

    /// <summary>
    /// A menu's key equals its name, and its single item data entry carries the same name.
    /// </summary>
    static MenuBarData Menu(string name, string itemText) =>
        new MenuBarData { name = name, key = name, itemText = itemText, itemData = { new MenuStripItemData { name = name } } };

    /// <summary>
    /// GetField with NonPublic and Instance finds private fields declared on the runtime type, but
    /// not private fields of its base classes. A name it cannot find returns null, and SetValue
    /// then throws.
    /// </summary>
    internal static void SetPrivate(object owner, string field, object value) =>
        owner.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(owner, value);

    /// <summary>
    /// Giving the RectTransform at construction makes every object a UI object from the start.
    /// </summary>
    internal static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, typeof(RectTransform));
        // Passing false keeps the new object's default local position and size under the parent.
        go.transform.SetParent(parent, false);
        // Components are added in the order listed.
        foreach (Type type in components) go.AddComponent(type);
        return go;
    }

    /// <summary>
    /// This builds a child named name with one component of type T and returns that component.
    /// </summary>
    internal static T Add<T>(string name, Transform parent) where T : Component => Make(name, parent, typeof(T)).GetComponent<T>();

    /// <summary>
    /// With anchors spanning the parent, sizeDelta becomes the difference from the parent's size.
    /// Zero fills the parent, and negative values inset it evenly around the centre.
    /// </summary>
    static void Stretch(RectTransform rect, Vector2 sizeDelta)
    {
        (rect.anchorMin, rect.anchorMax, rect.sizeDelta) = (Vector2.zero, Vector2.one, sizeDelta);
    }

    static Button NewButton(string name, Transform parent, UnityAction onClick)
    {
        var button = Make(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        // A null action leaves the button without a listener.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static Toggle NewToggle(string name, Transform parent, UnityAction<bool> onValueChanged)
    {
        var toggle = Add<Toggle>(name, parent);
        // The toggle reports each new bool state to the given setter.
        toggle.onValueChanged.AddListener(onValueChanged);
        return toggle;
    }

    static TMP_Dropdown NewDropdown(string name, Transform parent, params string[] options)
    {
        var dropdown = Add<TMP_Dropdown>(name, parent);
        // Options are appended in the order given, so each option's index is its position in the
        // list.
        dropdown.AddOptions(options.ToList());
        return dropdown;
    }

    static RectTransform Border(Transform parent)
    {
        var border = Make("Border", parent).GetComponent<RectTransform>();
        // The four side images are created in the order Top, Bottom, Left, Right.
        foreach (string side in new[] { "Top", "Bottom", "Left", "Right" }) Add<Image>(side, border);
        return border;
    }

    static GameObject Prompt(string name, Transform parent, UnityAction save, UnityAction dontSave, UnityAction cancel)
    {
        var dialog = Make(name, parent);
        NewButton("Save", dialog.transform, save);
        NewButton("DontSave", dialog.transform, dontSave);
        // The fallback cancel hides only this prompt's own dialog, which the lambda captures.
        NewButton("Cancel", dialog.transform, cancel ?? (() => dialog.SetActive(false)));
        return dialog;
    }
}
