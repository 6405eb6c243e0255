/*
 * Turns File-menu clicks into project, import, export and dialog actions by matching each item's
 * exact label text. It also checks a project's media paths one index at a time. When a path is
 * missing, it pauses on the not-found screen and resumes from that screen's Ignore, Browse,
 * Remove, Ignore All and Cancel buttons. The counter and the two path lists carry the position and
 * the removals between those separate button calls. FinishedFileCheck drops the removed paths,
 * passes the rest to projectManager.ContinueOpeningProject, and then resets that state.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Crosstales.Common.Util;
using Crosstales.FB;
using Brabefen.UI.MenuStripUI;
using MetadataExtractor;
using TMPro;
using UnityEngine;
using Debug = UnityEngine.Debug;
using File = System.IO.File;

public class MenuHandler: MonoBehaviour
{
    // handle the control panel overlay that comes up when clicking on the top left menu
    // It's hidden 90% of the time, unless it's in open window configuration
    
    public ProjectManager projectManager;
    public FileDialogAsync fileDialog;
    public GameObject exportScreen;
    public GrayOutButtons grayOutButtons;
    public ADBManager adbManager;
    public GameObject dualFisheyeScreen;
    public GameObject reportBugScreen;
    public GameObject aboutScreen;
    public GameObject fileNotFoundScreen;
    
    /// <summary>
    /// Assigned the caller's list itself rather than a copy, so Browse replacements and final
    /// removals also change the list the caller passed in.
    /// </summary>
    private List<string> filenames = new List<string>();
    /// <summary>
    /// Paths the user chose to remove; they are only taken out of filenames in FinishedFileCheck,
    /// so indexes stay stable during the walk.
    /// </summary>
    private List<string> filenamesNotFound = new List<string>();
    public TextMeshProUGUI fileNotFoundText;
    
    /// <summary>
    /// Index of the path currently being checked, kept between calls because the walk pauses while
    /// the not-found screen waits for a click.
    /// </summary>
    private int counter = 0;

    /// <summary>
    /// Set to true by Browse and Remove so other code can tell the opened project's media list was
    /// altered; nothing in this class resets it.
    /// </summary>
    public static bool somethingChangeDuringOpeningProject;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // The menu's "Export..." and the export button: the screen shows the project's export state and polls the headset.
    public void OpenExportScreen()
    {
        exportScreen.SetActive(true);
        grayOutButtons.HandleExportScreen();
        adbManager.SetExportWindowOpen(true);
    }

    // ReSharper disable Unity.PerformanceAnalysis
    public void GetMenuClickInfoFile(MenuStripItemData menuItem)
    {
        Debug.Log($"GetMenuClickInfoFile: {menuItem.name}");
        
        // Labels must match exactly, tabs and shortcut text included; an item whose text differs
        // in any character does nothing.
        if (menuItem.name == "New project...\t\tCtrl+N")
        {
            projectManager.RequestNewProject();
        }
        
        if (menuItem.name == "Open project...\t\tCtrl+O")
        {
            projectManager.RequestOpenProject();
        }
        
        if (menuItem.name == "Open last project")
        {
            projectManager.RequestOpenLastProject();
        }
        
        if (menuItem.name == "Save project...\t\tCtrl+S")
        {
            projectManager.SaveProject();
        }
        
        // A second Save label differing only in spacing leads to the same save call.
        if (menuItem.name == "Save project \t\tCtrl+S")
        {
            projectManager.SaveProject();
        }

        if (menuItem.name == "Save project as...")
        {
            projectManager.SaveProjectAs();
        }
        
        if (menuItem.name == "Import media...")
        {
            fileDialog.OpenFiles();
        }

        if (menuItem.name == "Import media after selection...")
        {
            // this will get changed to false once we collect the files
            FileDialogAsync.insertMediaAfterSelection = true;
            fileDialog.OpenFiles();
            
        }
        
        if (menuItem.name == "Export...")
        {
            OpenExportScreen();
        }

        if (menuItem.name == "Close project")
        {
            projectManager.RequestCloseProject();
        }
        
        if (menuItem.name == "Exit")
        {
            projectManager.RequestQuitConfirmation();
        }
        
        if (menuItem.name == "Android Debug Bridge (ADB)...")
        {
            adbManager.OpenADBDialogue();
        }
        
        if (menuItem.name == "ixvatixConverter for 3D Canon...")
        {
            dualFisheyeScreen.SetActive(true);
        }
        
        if (menuItem.name == "Report a bug...")
        {
            reportBugScreen.SetActive(true);
        }

        if (menuItem.name == "About ixvatixGenerator...")
        {
            aboutScreen.SetActive(true);
        }
    }
    
    /// <summary>
    /// Checks the entry at index; an existing file advances to the next one, a missing one
    /// stops and waits for a button on the not-found screen. An empty list finishes at once.
    /// </summary>
    public void CheckForMissingFiles(List<string> filenamesToCheck, int index)
    {
        // When the list is not empty, index must be below filenames.Count, or the indexer below
        // throws.
        counter = index;
        filenames = filenamesToCheck;
        
        if (filenames.Count == 0) { FinishedFileCheck(); return; }
        // For example, with three paths starting at 0 where only path 1 is missing: path 0 passes
        // and recurses to 1, which shows the screen. Remove then recurses to 2, which passes and
        // finishes with two paths.
        if (!File.Exists(filenames[counter]))
        {
            fileNotFoundText.text = "File: \n" + filenames[counter] + "\n not found";
            fileNotFoundScreen.SetActive(true);
            return;
        }

        FileNotFoundIgnore();

    }

	public void FileNotFoundIgnore()
    {
        // The last index ends the walk; any other index recurses into CheckForMissingFiles, so a
        // run of existing files is checked in one call chain.
        if (counter == filenames.Count - 1)
        {
            FinishedFileCheck();
            return;
        }

        CheckForMissingFiles(filenames, counter + 1);
    }

    
    private void FinishedFileCheck()
    {
        // remove filenames not found before continuing
        foreach (var fileNotFound in filenamesNotFound)
        {
            filenames.Remove(fileNotFound);
        }

        fileNotFoundScreen.SetActive(false);
        projectManager.ContinueOpeningProject(filenames);
        
        filenamesNotFound.Clear();
        filenames.Clear();
        
        counter = 0;
    }

	public void FileNotFoundBrowse()
    {
        FileBrowser fileBrowser = Singleton<FileBrowser>.Instance;
        // Opens a single-file picker filtered to the jpg extension and blocks until the user picks
        // or cancels.
        string selectedPath = fileBrowser.OpenSingleFile("Open file", "", "", new string[] {"jpg"});
        // Cancelling returns early, so the not-found screen stays open on the same index.
        if (string.IsNullOrEmpty(selectedPath))
            return;
        filenames[counter] = selectedPath;
        
        somethingChangeDuringOpeningProject = true;
        FileNotFoundIgnore();
    }
    
    public void FileNotFoundCancel()
    {
        // Clears the just-opened flag and closes the project; the path lists and counter stay as
        // they are until the next CheckForMissingFiles call reassigns them.
        ProjectManager.justOpenedAProject = false;
        projectManager.CloseProject();
        fileNotFoundScreen.SetActive(false);
    }
    public void FileNotFoundRemove()
    {
        filenamesNotFound.Add(filenames[counter]);
        
        somethingChangeDuringOpeningProject = true;
        FileNotFoundIgnore();
    }
    
    public void FileNotFoundIgnoreAll()
    {
	    // Ends the walk at once: the current missing path and any unchecked later paths are kept,
	    // and only paths already chosen for removal are dropped.
	    FinishedFileCheck();
    }
}
