/*
 * Lets the user pick media files through the Crosstales file browser. When an asynchronous
 * multi-file pick completes, it lists the chosen paths in a text field, builds timeline thumbnails
 * in the local gallery, marks the project as having unsaved changes and switches from the import
 * screen to the second screen. A busy flag blocks another asynchronous pick until the completion
 * callback clears it. Start performs the same screen switch when the project manager reports it
 * was opened with open-with.
 */
using System;
using System.Diagnostics;
using Crosstales;
using Crosstales.FB;
using Crosstales.Common.Util;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using FileBrowser = Crosstales.FB.FileBrowser;

public class FileDialogAsync : MonoBehaviour
{
    #region Variables
	public TextMeshProUGUI result;
	public LocalGallery localGallery;
	public GameObject importScreen;
	public GameObject secondScreen;
	public GameObject browseImageSection;
	public GameObject welcomeImportScreen;
	public GameObject timelineContent;
	public ProjectManager projectManager;

	private bool busy = false;
	/// <summary>
	/// Read and reset to false by each completion callback, so a set value applies to one selection
	/// only.
	/// </summary>
	public static bool insertMediaAfterSelection = false;
    #endregion
    #region Variables new scene
    /// <summary>
    /// Used only by the synchronous OpenFile; the asynchronous pick uses the ExtensionFilter array
    /// below.
    /// </summary>
    private string[] imageExtensions = new string[] { "jpg", "png" };
	private ExtensionFilter[] imageExtension = new ExtensionFilter[] {
		new ExtensionFilter ("All media (*.jpg, *.jpeg, *.png, *.mp4, *.mkv)", "png", "jpg", "jpeg", "mp4", "mkv")
		,new ExtensionFilter ("jpeg (*.jpg, *.jpeg)", "jpg", "jpeg" )
		,new ExtensionFilter ("png (*.png)", "png")
		,new ExtensionFilter ("mp4 (*.mp4)", "mp4" )
		,new ExtensionFilter ("mkv (*.mkv)", "mkv" ) };
    #endregion
    private void Start()
    {
        result.text = "No file selected!";
        if (projectManager.openedWithOpenWith)
            PrepareDisplayScreen();
    }

    public void OpenFile()
    {
        FileBrowser.Instance.OpenSingleFile("Open file", "", "", imageExtensions);
    }
    public void OpenFiles()  
    {
        if (busy)
            return;

        busy = true;

        // Subscribes before the pick starts so the completion event is not missed; the handler
        // unsubscribes itself.
        FileBrowser.Instance.OnOpenFilesComplete += OnOpenFilesComplete;

        FileBrowser.Instance.OpenFilesAsync("Open files", "", "", true, imageExtension);
    }

    private void OnEnable()
    {
		
    }

    private void OnDisable()
    {
        if (FileBrowser.Instance != null)
            FileBrowser.Instance.OnOpenFilesComplete -= OnOpenFilesComplete;
    }

    private void OnOpenFilesComplete(bool selected, string text, string[] filenames)
    {
	    // Copied before clearing so this selection still sees the value that was set.
	    bool insertAfterSelection = insertMediaAfterSelection;
		insertMediaAfterSelection = false;

	    // audio files are not handled here
	    if (!String.IsNullOrEmpty(text))
		    if (text.EndsWith(".mp3", StringComparison.InvariantCultureIgnoreCase) || text.EndsWith(".wav", StringComparison.InvariantCultureIgnoreCase)) 
		    {
			    return;
		    }
			
	    busy = false;
	    FileBrowser.Instance.OnOpenFilesComplete -= OnOpenFilesComplete;

		// A null array ends the handler after busy and the subscription are reset, leaving the UI
		// unchanged.
		if (filenames == null) {
			return;
		}

        if (filenames.Length > 0)
        {
			result.text = "";
	        foreach (var filename in filenames)
            {
			    result.text += filename + "\n";
	        }
	        localGallery.CreateTimelineThumbnails(filenames, insertAfterSelection);
	        projectManager.SetUnsavedChangesTrue();
        }
        else
        {
        	// With an empty array, a successful selection shows the browser's text; otherwise a
        	// red message is shown.
        	result.text = selected ? text : "<color=red>No file selected!</color>";
        	FileBrowser.Instance.OnOpenFilesComplete -= OnOpenFilesComplete;
            return;
        }
        PrepareDisplayScreen();
    }

	#region Public Methods called by ProjectManager
    
    /// <summary>
    /// The first RawImage under the second screen, searched with inactive objects included, is
    /// enabled only when browseImageSection is assigned.
    /// </summary>
    public void PrepareDisplayScreen() {
	    importScreen.SetActive(false);
	    secondScreen.SetActive(true);
	    if (browseImageSection) {
		    RawImage b = secondScreen.GetComponentInChildren<RawImage>(true);
		    if (b != null) {
			    b.enabled = true;
		    }
		    browseImageSection.SetActive(false);
		    welcomeImportScreen.SetActive(false);
	    }
    }
	#endregion
}
