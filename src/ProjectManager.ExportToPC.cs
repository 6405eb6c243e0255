/*
 * Exports the timeline's interactable image thumbnails into a folder named after the file chosen
 * in the save dialog. For every interactable thumbnail that has an ImageBlueCat, it copies the
 * image and its background and voice-over audio, then writes a ".caldeVel" record through Save. It
 * can then zip the folder, open it and switch to the send-gallery screen. CheckForDuplicateNames
 * runs first and decides whether numbered names must be forced. The rest of the file rebuilds the
 * menu bar when the save-indicator state changes, saves and quits, and reopens the last project
 * stored in PlayerPrefs.
 */
using UnityEngine;
using TMPro;
using System;
using System.IO;
using Brabefen.UI.MenuStripUI;
using UnityEngine.UI;
using Newtonsoft.Json;
using SRDebugger;

public partial class ProjectManager : MonoBehaviour {

	public static bool justOpenedAProject = false;
	public static bool errorWhileImportingFiles = false;
	public static bool justExportedAProject = false;

	/// <summary>
	/// Set by BuildFileMenuText and read by ResetMenuBarWithoutSavingDots, so it always matches the
	/// Save entry currently shown.
	/// </summary>
	public static bool savingDotsAreOn = true;

	void OnSaveFileCompleteExportProjectToPC(bool selected, string pathToFile) {
		// Unsubscribing here makes the handler fire once per subscription, so later save dialogs
		// do not trigger another export.
		Crosstales.Common.Util.Singleton<Crosstales.FB.FileBrowser>.Instance.OnSaveFileComplete -= OnSaveFileCompleteExportProjectToPC;
		isFileDialogOpen = false;
		string saveToFile = pathToFile;
		//if they don't choose a file or hit cancel, saveToFile will be empty
		if (string.IsNullOrEmpty(saveToFile)) { return; }
		UnityEngine.Debug.Log("onSaveFileCompleteExportProjectToPC: Now we save to file: " + saveToFile);
		string projectFile = "// ixvatixGenerator Project File. Company: " + Application.companyName + " Product: " + Application.productName + " Version: " + Application.version + " " + "10" + " 2025-06-06\n";
		string projectFilesDir = Path.GetDirectoryName(saveToFile);
		string projectFileNameWithoutExtension = Path.GetFileNameWithoutExtension(saveToFile);
		// Example: choosing C:\Exports\Trip.xyz gives the folder C:\Exports/Trip, which the next
		// line normalizes to C:/Exports/Trip.
		string exportFolderPath = projectFilesDir + "/" + projectFileNameWithoutExtension ;
		exportFolderPath = exportFolderPath.Replace("\\", "/");
		// If the folder cannot be created, the method returns before anything is copied or saved.
		if(!FileHelper.createFolderIfItDoesNotExist(exportFolderPath)){
            Debug.Log("ExportCsv: was not able to create the folder: " + exportFolderPath);
            return;
        }

		// True when two interactable images share a base name. Numbered names are then forced, so
		// copies into the one flat folder cannot overwrite each other.
		bool appendImageOrder = CheckForDuplicateNames();
		// Runs before the loop, which copies audio into audioBackgroundFolder and voiceOverFolder
		// and skips either one while it is an empty string.
		CreateAudioFolderPaths(exportFolderPath);
		int numErrors = 0;
		int numImages = 0;
		int numAudioFiles = 0;
		string errorMessage = string.Empty;

		// Pre-incremented per processed image, so the first image gets 1 and skipped children do
		// not consume numbers.
		int imageOrderIndex = 0;
		for (int i = 0; i < timelineContent.transform.childCount; i++) {
			GameObject o = timelineContent.transform.GetChild(i).gameObject;
			if (selectionManager.isThumbInteractable(o)) {
				ImageBlueCat ibc = o.GetComponent<ImageBlueCat>();
				if (ibc) { 
					imageOrderIndex++;

					// A missing image is counted and logged but does not stop the export; only its
					// copy is skipped, and its record is still saved.
					bool imageExists = File.Exists(ibc.imageURL);
					if (!imageExists) {
						numErrors++;
						string oneError = "ImageURL file not found: " + ibc.imageURL;
						UnityEngine.Debug.Log(oneError);
						errorMessage = errorMessage + oneError + "\n"; 
					}
					string newFilename = Path.GetFileName(ibc.imageURL);
					string sceneName = Path.GetFileNameWithoutExtension(ibc.imageURL);
					// Example: imageURL "/p/01 Beach.jpg" with imageName "Sunset" gives
					// newFilename "Sunset.jpg" and sceneName "Sunset"; the original extension is
					// kept.
					if (ibc.imageName != string.Empty) {
						sceneName = ibc.imageName;
						newFilename = ibc.imageName + Path.GetExtension(newFilename);
					}

					string imageURLInProject = "";
					if (trimOriginalPrefixToggle.isOn) {
						newFilename = TrimLeadingNumberPrefix(newFilename);
						// If stripping the prefix leaves nothing, a numbered label built from
						// imageOrderIndex is used instead, so the file still gets a name.
						if(String.IsNullOrEmpty(newFilename)){
							newFilename = FormatNumberedLabelWithSpace(newFilename, imageOrderIndex, timelineContent.transform.childCount + 1);
						}
						sceneName = TrimLeadingNumberPrefix(sceneName);
						if(String.IsNullOrEmpty(sceneName)){
							sceneName = FormatNumberedLabelWithSpace(sceneName, imageOrderIndex, timelineContent.transform.childCount + 1);
						}
						imageURLInProject = exportFolderPath + "/" + sceneName + ".caldeVel";
					}
                    // Numbering applies when the user asked to rename or when duplicates were
                    // found. The record path is derived from the same numbered sceneName.
                    if ((renameToggle.isOn || appendImageOrder)) {
                        newFilename = FormatNumberedLabelWithSpace(newFilename, imageOrderIndex, timelineContent.transform.childCount + 1);
                        imageURLInProject = exportFolderPath + "/" + FormatNumberedLabelWithSpace(sceneName, imageOrderIndex, timelineContent.transform.childCount + 1) + ".caldeVel";
                    }
                    else {
                        imageURLInProject = exportFolderPath + "/" + sceneName + ".caldeVel";
                    }

                    ibc.trimFilenameStart = hidePrefixToggle.isOn;
					if (imageExists) {
						// Overwrite is on, so exporting again into the same folder replaces
						// earlier copies.
						File.Copy(ibc.imageURL, exportFolderPath + "/" + newFilename, overwrite: true);
					}
					// Counted even when the image file was missing.
					numImages++;

					// Background audio is skipped when it is unset, holds the literal "empty"
					// marker, or is a resource file. The voice-over check below has no resource
					// test.
					if ((audioBackgroundFolder != string.Empty) && (!string.IsNullOrEmpty(ibc.audioBackgroundFile)) && (!ibc.audioBackgroundFile.Equals("empty")) && (!FileHelper.isResourceFile(ibc.audioBackgroundFile))) {
						string filename = Path.GetFileName(ibc.audioBackgroundFile);
						string destPath = audioBackgroundFolder + "/" + filename;
						if (!File.Exists(ibc.audioBackgroundFile)) {
							numErrors++;
							string oneError = "Audio file not found: " + ibc.audioBackgroundFile;
							UnityEngine.Debug.Log(oneError);
							errorMessage = errorMessage + oneError + "\n";
						}
						else if (!File.Exists(destPath)) {
							File.Copy(ibc.audioBackgroundFile, destPath, true);
							numAudioFiles++;
						}
					}
					if ((voiceOverFolder != string.Empty) && (!string.IsNullOrEmpty(ibc.audioVoiceOverFile)) && (!ibc.audioVoiceOverFile.Equals("empty"))) {
						string filename = Path.GetFileName(ibc.audioVoiceOverFile);
						string destPath = voiceOverFolder + "/" + filename;
						if (!File.Exists(ibc.audioVoiceOverFile)) {
							numErrors++;
							string oneError = "Audio file not found: " + ibc.audioVoiceOverFile;
							UnityEngine.Debug.Log(oneError);
							errorMessage = errorMessage + oneError + "\n";
						}
						else if (!File.Exists(destPath)) {
							File.Copy(ibc.audioVoiceOverFile, destPath, true);
							numAudioFiles++;
						}
					}
					// Called for every processed image, including those whose source image was
					// missing.
					ibc.Save(imageURLInProject, true);
				}
			}
		}
		string msgForCompression = string.Empty;
		if (zipToggle.isOn) {
            string zipFilePath = zipManager.CompressDirectory(exportFolderPath, projectFileNameWithoutExtension);
            FileInfo fi = new FileInfo(zipFilePath);
            // Integer division truncates: a 1.5 MB zip reports 1 MB, and anything under 1 MB
            // reports 0.
            long mb = fi.Length / 1024L / 1024L;
            msgForCompression = "Created zip file " + zipFilePath + " with " + mb + " MB.";
		}
		UnityEngine.Debug.Log("onSaveFileCompleteExportProjectToPC. Exported " + numImages + " images, " + numAudioFiles + " audio files with numErrors: " + numErrors + ". " + msgForCompression);

		if (openFolderToggle.isOn) {
			// The path is converted to backslashes and wrapped in quotes before OpenURL. A failure
			// is only logged.
			exportFolderPath = exportFolderPath.Replace("/", "\\");
			try { UnityEngine.Debug.Log("onSaveFileCompleteExportProjectToPC. Calling Application.OpenURL to: " + exportFolderPath); Application.OpenURL("\"" + exportFolderPath + "\""); }
			catch (System.Exception exception) { UnityEngine.Debug.Log("onSaveFileCompleteExportProjectToPC. Error starting OpenURL at " + exportFolderPath + ": " + exception.Message); }
		}

		// Runs regardless of numErrors.
		ActivateSendGalleryScreen();
	}
	public void HandleRenaming() {
	}
	/// <summary>
	/// Rebuilds the menu only when the indicator must change. Example: dots already on and canSave
	/// true returns at once, as does dots off with canSave false.
	/// </summary>
	void ResetMenuBarWithoutSavingDots(bool canSave) {
		if (savingDotsAreOn && canSave) {
			return;
		}
		if (!savingDotsAreOn && !canSave) {
			return;
		}
		// Rewrites the first menu's text, which also updates savingDotsAreOn, before the old menu
		// objects are destroyed and the strip is restarted from menuBarData.
		uiStrip.menuBarData[0].itemText = BuildFileMenuText(canSave);

		for (int i = header.transform.childCount - 1; i >= 0; --i) {
			GameObject.Destroy(header.transform.GetChild(i).gameObject);
		}
		for (int i = menuBarContent.transform.childCount - 1; i >= 0; --i) {
			GameObject.Destroy(menuBarContent.transform.GetChild(i).gameObject);
		}

		//initiate the menu bar system by recreating it
		uiStrip.Start();
		uiStrip.isOrderBarItem = false;
	}

    public void SaveAndClose() {
		SaveProject();
		// Removing the quit handler first keeps it from intercepting the Application.Quit call
		// below, which could otherwise cancel the quit.
		Application.wantsToQuit -= WantsToQuit;
		saveBeforeClosingDialogue.SetActive(false);
		Application.Quit();

	}

    /// <summary>
    /// Compares every pair of interactable images in timeline order and returns true at the first
    /// matching name. The name is imageName, or the file name without extension when imageName is
    /// empty.
    /// </summary>
    public bool CheckForDuplicateNames() {
        for (int i = 0; i < timelineContent.transform.childCount; i++) {
            GameObject o = timelineContent.transform.GetChild(i).gameObject;
            if (selectionManager.isThumbInteractable(o)) {
                ImageBlueCat ibc = o.GetComponent<ImageBlueCat>();
                if (ibc) {
                    string fileNameWithoutExt = ibc.imageName;
                    if (fileNameWithoutExt == string.Empty) {
                        try { fileNameWithoutExt = Path.GetFileNameWithoutExtension(ibc.imageURL); }
                        catch (System.Exception exception) {
                            UnityEngine.Debug.Log("CheckForDuplicateNames. exception: " + exception.Message);
                        }
                    }
                    fileNameWithoutExt.TrimEnd();
                    for (int j = i + 1; j < timelineContent.transform.childCount; j++) {
                        GameObject o2 = timelineContent.transform.GetChild(j).gameObject;
                        if (selectionManager.isThumbInteractable(o2)) {
                            ImageBlueCat ibc2 = o2.GetComponent<ImageBlueCat>();
                            if (ibc2) {
                                string filenameWithoutExt2 = ibc2.imageName;
                                if (filenameWithoutExt2 == string.Empty) {
                                    try { filenameWithoutExt2 = Path.GetFileNameWithoutExtension(ibc2.imageURL); }
                                    catch (System.Exception exception) { UnityEngine.Debug.Log("CheckForDuplicateNames exception: " + exception.Message); }
                                }
                                filenameWithoutExt2.TrimEnd();
                                // With the toggle on, both names are compared after prefix
                                // trimming, so names that differ only in their leading number
                                // prefix count as duplicates.
                                if (trimOriginalPrefixToggle.isOn) {
                                    fileNameWithoutExt = TrimLeadingNumberPrefix(fileNameWithoutExt);
                                    filenameWithoutExt2 = TrimLeadingNumberPrefix(filenameWithoutExt2);
                                }
                                if (fileNameWithoutExt == filenameWithoutExt2) {
                                    UnityEngine.Debug.Log("string1 was " + fileNameWithoutExt + ", and string2 was " + filenameWithoutExt2 + ", i was " + i + ", j was " + j);
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
        }
        return false;
	}

	public void OpenLastProject() {
		// The "empty" default marks that no last project was stored; then nothing is opened.
		if (!PlayerPrefs.GetString("lastProjectFilenameAndPath", "empty").Equals("empty")) {
			string filepath = PlayerPrefs.GetString("lastProjectFilenameAndPath");
			Debug.Log("OpenLastPrject fileNameAndPath:  " + filepath);
			CloseProject();
			OpenProject(filepath);
			// The import screens are shown only if the reopened project left the timeline without
			// children.
			smallImportScreen.SetActive(timelineContent.transform.childCount == 0);
			welcomeImportScreen.SetActive(timelineContent.transform.childCount == 0);
			StartCoroutine(localGallery.clickFirstThumbOnceLoaded(0));
		}
		// Cleared even when no last project existed.
		unsavedChangesExist = false;
	}

	/// <summary>
	/// Each line is one menu entry with comma-separated parts and a tab before the shortcut. When
	/// doSavingDots is true, the Save entry ends in "...", and the shared flag is set to match.
	/// </summary>
	private string BuildFileMenuText(bool doSavingDots) {
		string fileMenu = "";
		fileMenu += "New project...\t\tCtrl+N,Icons/New_16x16,split\n";
		fileMenu += "Open project...\t\tCtrl+O,Icons/Open_20x20\n";
		fileMenu += "Open last project,split\n";
		if (doSavingDots) {
			fileMenu += "Save project...\t\tCtrl+S,Icons/icon_disk\n";
			savingDotsAreOn = true;
		}
		else {
			fileMenu += "Save project \t\tCtrl+S,Icons/icon_disk\n";
			savingDotsAreOn = false;
		}
		fileMenu += "Save project as...,Icons/icon_disk,split\n";
		fileMenu += "Import media...,,Icons/upload\n";
		fileMenu += "Import media after selection...,,Icons/upload,split\n";
		fileMenu += "Close project,split\n";
		fileMenu += "Exit";
		return fileMenu;
	}
}
