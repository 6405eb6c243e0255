using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using System.IO;
using UnityEngine.UI;
using UnityEngine.Networking;
using Crosstales;
using System;
using System.Runtime.InteropServices;
using Crosstales.FB;
using Brabefen.UI.MenuStripUI;
using Newtonsoft.Json;
using UnityEngine.EventSystems;

public partial class ProjectManager : MonoBehaviour
{
	#region variables and connections

	public LocalGallery localGallery;
	public FileDialogAsync fileDialogAsync;
	public MenuHandler menuHandler;
	public GameObject timelineContent;
	private const string ProjectFileExtension = "ixvatixGallery";
	private const string DefaultProjectName = "Untitled";
	public Button openLastProjectButton;
	public MenuBarUI uiStrip;
	public GameObject header;
	public GameObject menuBarContent;
	public TextMeshProUGUI titleTextMesh;
	public GameObject smallImportScreen;
	public GameObject welcomeImportScreen;
	public RawImage secondScreen;
	public TextMeshProUGUI saveProjectText;
	public SoundLoader soundLoader;
	public TMP_InputField imageURLdisplay;
	public SelectionManager selectionManager;

	public const string exportPathBackgroundAudio = "backgroundAudio";
	public const string exportPathVoiceOverAudio = "voiceOver";

	//export settings:
	public ZipManager zipManager;
	public Toggle zipToggle;
	public CsvManager csvManager;
	public Toggle deletionToggle;
	public Toggle dropboxZipToggle;
	public Toggle renameToggle;
	public Toggle hidePrefixToggle;
	public Toggle openFolderToggle;
	public Toggle sendGalleryToggle;
	public Toggle trimOriginalPrefixToggle;

	//save prompts

	public GameObject saveBeforeClosingDialogue;
	public GameObject saveBeforeNewProjectDialogue;
	public GameObject saveBeforeOpenLastProjectDialogue;
	public GameObject saveBeforeOpenOtherProjectDialogue;
	public GameObject saveBeforeDragOpenOtherProjectDialogue;
	public GameObject saveBeforeClosingProjectDialogue;

	public Button saveBeforeNewProject;
	public Button dontSaveBeforeNewProject;
	public Button cancelNewProject;

	//info

	public TextMeshProUGUI aboutIxvatixGeneratorText;

	public RawImage rawImage;

	//export to project properties

	public GameObject exportToProjectIcon;
	public GameObject exportToDropboxIcon;

	public InputFieldNavigation inputFieldNavigation;

	public GameObject exportScreen;
	public GameObject exportSummaryIcon;
	public TextMeshProUGUI exportSummaryFiles;
	public GallerySubmitter gallerySubmitter;
	public Image exportStatusImage;
	public Button exportToProjectButton;
	public TextMeshProUGUI exportStatusText;
	public Button exportCsvButton;

	//save the project reminder

	public GameObject noteForSavingTheProject;


	//check for unsaved changes and if changes exist always show a prompt 'ask to save, and clear scene' when clicking the new project button
	public bool unsavedChangesExist;

	nint windowHandle;

	//show pop up asking to save project before closing the application
	public bool quitConfirmation = false;

	//check if a project was opened by opening the .ixvatixGallery file in the Project Folder
	public bool openedWithOpenWith;

	//export files
	private bool hasBackgroundAudio = false;
	private bool hasVoiceOverAudio = false;

	private bool isFileDialogOpen;
	private bool SaveDialogPending;

	//The title of the windowed application can't be set from Unity; it has to be done by speaking to the operating system. The following code will set the window title:
	// SetWindowText. Operating system method to set the title of windowed application
	[DllImport("user32.dll", EntryPoint = "SetWindowText")]
	public static extern bool SetWindowText(nint windowPointer, string newTitle);
	// Find window handle 
	[DllImport("user32.dll", EntryPoint = "FindWindow")]
	public static extern nint FindWindow(string className, string windowName);

	#endregion

	//create the folders for the audio files
	public void CreateAudioFolderPaths(string savePath)
	{

		// Only children that the selection manager reports as interactable and that carry an
		// ImageBlueCat are considered; "empty" is treated the same as no file.
		for (int i = 0; i < timelineContent.transform.childCount; i++)
		{
			GameObject thumb = timelineContent.transform.GetChild(i).gameObject;

			//only use thumbnails that can be interacted with
			bool isInteractable = selectionManager.isThumbInteractable(thumb);

			ImageBlueCat imageBlueCat = thumb.GetComponent<ImageBlueCat>();
			if (isInteractable && imageBlueCat)
			{
				// Background files that are resources were never copied from disk, so they do not
				// need an export folder; voice-over has no such check.
				if (!string.IsNullOrEmpty(imageBlueCat.audioBackgroundFile) && !imageBlueCat.audioBackgroundFile.Equals("empty") && !FileHelper.isResourceFile(imageBlueCat.audioBackgroundFile))
				{
					Debug.Log("BackgroundClip was not empty, file is: " + imageBlueCat.audioBackgroundFile);
					// These flags are only ever set to true in this class, so once a project has
					// had audio the folders keep being created on later exports.
					hasBackgroundAudio = true;
				}

				if (!string.IsNullOrEmpty(imageBlueCat.audioVoiceOverFile) && !imageBlueCat.audioVoiceOverFile.Equals("empty"))
				{
					Debug.Log("BackgroundClip was not empty, file is: " + imageBlueCat.audioVoiceOverFile);
					hasVoiceOverAudio = true;
				}
				
			}
		}

		if (hasBackgroundAudio)
		{
			//create new folder if it does not exist
			audioBackgroundFolder = savePath + "/" + exportPathBackgroundAudio;
			if (!FileHelper.createFolderIfItDoesNotExist(audioBackgroundFolder))
			{
				Debug.Log("ExportToProjectFolder: was not able to create the background audio folder: " + audioBackgroundFolder);
			}
		}

		if (hasVoiceOverAudio)
		{
			//create new folder if it does not exist
			voiceOverFolder = savePath + "/" + exportPathVoiceOverAudio;
			if (!FileHelper.createFolderIfItDoesNotExist(voiceOverFolder))
			{
				Debug.Log("ExportToProjectFolder: was not able to create the voiceover folder: " + voiceOverFolder);
			}
		}

	}

	//project saving and loading
	#region save and load project

	public void CloseWithoutSaving()
	{
		//unsubscribe from the quit request before closing
		Application.wantsToQuit -= WantsToQuit;
		saveBeforeClosingDialogue.SetActive(false);
		Application.Quit();
	}

	/// <summary>
	/// Export the project to a timestamped folder inside the project folder.
	/// </summary>
	public void ExportToProjectFolder()
	{
		Debug.Log("Exporting images to project folder");

		//check if project was saved and if  the project folder exists
		if (string.IsNullOrEmpty(projectFileNameAndPath))
		{
			Debug.Log("ExportToProjectFolder: save project first as otherwise there is no project folder!");
			return;
		}

		string savePath = Path.GetDirectoryName(projectFileNameAndPath);
		string projectName = Path.GetFileNameWithoutExtension(projectFileNameAndPath);
		// Second precision: two exports started within the same second resolve to the same folder,
		// and createFolderIfItDoesNotExist then reuses it instead of failing.
		string timeStamp = DateTime.Now.ToString("yyyy-MM-dd---HH-mm-ss");

		savePath = savePath + "/" + projectName + "/Export/" + timeStamp;

		//delete the existing export folder
		if (deletionToggle.isOn == true)
		{
			DeleteExportFolder();
		}

		// Path.GetDirectoryName returns backslashes on Windows; normalising to forward slashes
		// keeps this path consistent with the "/" joins used here and in CreateAudioFolderPaths.
		savePath = savePath.Replace("\\", "/");

		//save folder to disk
		if (!FileHelper.createFolderIfItDoesNotExist(savePath))
		{
			Debug.Log("ExportToProjectFolder: was not able to create the folder: " + savePath);
			return;
		}

		//export images to local folder
		ExportImagesToFolder(savePath, projectName);
	}

	/// <summary>
	/// Export the project to a temporary folder, push it to the headset and remove the folder again.
	/// </summary>
	public void ExportToQuest()
	{
		Debug.Log("Exporting images to project folder");

		//check if project was saved and if  the project folder exists
		if (string.IsNullOrEmpty(projectFileNameAndPath))
		{
			Debug.Log("ExportToQuest: save project first as otherwise there is no project folder!");
			return;
		}

		string savePath = Path.GetDirectoryName(projectFileNameAndPath);
		string projectName = Path.GetFileNameWithoutExtension(projectFileNameAndPath);
		string timeStamp = DateTime.Now.ToString("yyyy-MM-dd---HH-mm-ss");

		// Keep at most the first five characters of the project name as the folder prefix; shorter
		// names are used whole, so Substring never runs past the end (e.g. "Museum" gives "Museu",
		// "Art" gives "Art").
		int prefixLength = 5;
		// An empty project name gives a prefix length of zero, leaving only the space and
		// timestamp.
		if (projectName.Length < 5)
		{
			prefixLength = projectName.Length;
		}

		// The pushed folder lands directly in the headset's Pictures folder, so the name prefix
		// plus timestamp keeps exports of different projects apart there, e.g. "Museu
		// 2024-05-01---14-30-05".
		savePath = savePath + "/" + projectName + "/Export/" + projectName.Substring(0, prefixLength) + " " + timeStamp;
		savePath = savePath.Replace("\\", "/");

		//save folder to disk
		if (!FileHelper.createFolderIfItDoesNotExist(savePath))
		{
			Debug.Log("ExportToQuest: was not able to create the folder: " + savePath);
			return;
		}

		//export images to local folder
		ExportImagesToFolder(savePath, projectName);

		//copy the exported folder to the pictures folder of the headset
		ExecuteAdbCommand("push \"" + savePath + "\" /storage/emulated/0/Pictures/");
		// The local copy exists only as a staging folder for the push and is deleted right after
		// the adb command returns, whether or not the push worked.
		FileHelper.deleteFolder(savePath);
	}

	#endregion
}
