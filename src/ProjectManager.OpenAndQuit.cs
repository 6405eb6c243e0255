using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Crosstales.FB;
using Brabefen.UI.MenuStripUI;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Path = System.IO.Path;
public partial class ProjectManager : MonoBehaviour
{
    public void ShowClosingDialogThenQuit()
    {
        // The handler is removed before quitting so WantsToQuit cannot cancel this quit.
        Application.wantsToQuit -= WantsToQuit;

        saveBeforeClosingDialogue.SetActive(true);
        
        Application.Quit();
    }
    
    public void RequestOpenProject()
    {
        if (unsavedChangesExist)
        {
            saveBeforeOpenOtherProjectDialogue.SetActive(true);
        }
        else
        {
            OpenProject(); 
        }
    }

    /// <summary>
    /// this here sets the company and version infos
    /// </summary>
    public void SetAboutText()
    {
        aboutIxvatixGeneratorText.text = "Product: " + Application.productName + " Version " + Application.version +
                                       "\n" + "Company: " + Application.companyName + " GmbH";
    }

    public void OpenProject(string fileNameAndPath)
    {
        Debug.Log("Open project: Now we open file: " + fileNameAndPath);
        string fileContent = string.Empty;

        ResetMenuBarWithoutSavingDots(false);

        // Handle long paths
        string path = fileNameAndPath;
        // Paths of 260 characters or more get the "\\?\" prefix so Windows file APIs accept them;
        // a path that already has the prefix is left as it is.
        if (path.Length >= 260 && !(path.StartsWith("\\\\?\\"))) //For Windows long paths are defined - creating this file path so that long file and folder names are not a problem in windows
        {
            var originalFileNameAndPathLength = path.Length;
            
            path = "\\\\?\\" + path;
            
            Debug.Log("CreateTimelineThumbnail. Changed fileNameAndPath to: " + path + " because of original length: " + originalFileNameAndPathLength);
        }

        try
        {
            #region Load File
            // FileShare.ReadWrite lets the file open even while another process holds it open for
            // writing.
            using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (StreamReader reader = new StreamReader(fileStream))
                {
                    fileContent = reader.ReadToEnd();
                }
            }
            #endregion Load File
        }
        catch (Exception e)
        {
            Debug.Log("Open Project. Exception for " + fileNameAndPath + " " + e.Message);
            return;
        }

        // An empty or unreadable file returns before the project path is stored, so it never
        // becomes the last project.
        if (string.IsNullOrEmpty(fileContent))
        {
            return;
        }
        
        projectFileNameAndPath = fileNameAndPath;
        PlayerPrefs.SetString("lastProjectFilenameAndPath", fileNameAndPath);

        // Normalize newline characters
        fileContent = fileContent.Replace("\r\n", "\n");
        fileContent = fileContent.Replace("\r", "\n");

        // Split the lines by the newline character
        string[] lines = fileContent.Split('\n');

        // Process the lines
        List<string> filteredLines = new List<string>();
        
        Debug.Log("Lines in OpenProject " + fileNameAndPath);
        
        foreach (string line in lines)
        {
            // Lines shorter than 5 characters and lines starting with "//" are skipped before
            // trimming, so an indented "//" line is kept.
            if (line.Length < 5 || line.StartsWith("//"))
            {
                continue;
            }
            
            // Trim any leading or trailing whitespace
            string trimmedLine = line.Trim();
            
            Debug.Log("trimmedLine: " + trimmedLine);
            
            filteredLines.Add(trimmedLine);
        }

        // The flag is set before the line list is passed on for checking missing files, which uses
        // it to carry on opening the project.
        justOpenedAProject = true;
        menuHandler.CheckForMissingFiles(filteredLines, 0);
    }

    /// <summary>
    /// Deletes the Export folder of the current project
    /// </summary>
    private void DeleteExportFolder()
    {
        // Builds "<project folder>/<project name>/Export/" with forward slashes only.
        FileHelper.deleteFolder((Path.GetDirectoryName(projectFileNameAndPath) + "/" + Path.GetFileNameWithoutExtension(projectFileNameAndPath) + "/Export/").Replace("\\", "/"));
    }

    /// <summary>
    /// Returns the part of the path after the last /
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    private string GetFileNameFromPath(string path)
    {
        path = path.Replace("\\", "/");

        int lastSlashIndex = path.LastIndexOf("/");
        // A slash at index 0 also counts as not found, so "/file.png" returns an empty string.
        if (lastSlashIndex < 1)
        {
            Debug.Log(MethodBase.GetCurrentMethod().Name + " error trying to find last / in input: " + path);
            return "";
        }
        else
        {
            return path.Substring(lastSlashIndex + 1);
        }
    }

    public void DismissOpenOtherProjectDialog()
    {
        if (unsavedChangesExist)
        {
            saveBeforeOpenOtherProjectDialogue.SetActive(false);
        }
        else
        {
            OpenProject();
        }
    }
    
    public void ContinueOpeningProject(List<string> lines)
    {
        string projectName = GetProjectName(projectFileNameAndPath);

        Debug.Log("OpenProject ProjectFileNameAndPath: " + projectFileNameAndPath + ", timelineContent children: " +
                  timelineContent.transform.childCount);
        
        int previousChildCount = timelineContent.transform.childCount;
        Debug.Log("previousChildCount is " + previousChildCount);

        titleTextMesh.text = projectName + "." + ProjectFileExtension;

        localGallery.CreateTimelineThumbnails(lines.ToArray(), false);

        // Only thumbnails added by this load are visited: indices from the old child count up to
        // the new count.
        for (int i = previousChildCount; i < timelineContent.transform.childCount; i++)
        {
            ImageBlueCat imageBlueCat =timelineContent.transform.GetChild(i).GetComponent<ImageBlueCat>();
            if (imageBlueCat != null)
            {
                if (!string.IsNullOrEmpty(imageBlueCat.imageURL))
                {
                    // Each image's data file lives in a folder named after the project, next to
                    // the project file.
                    string caldeVelFilename = GetCaldeVelFileName2(projectFileNameAndPath, imageBlueCat.imageURL);
                    imageBlueCat.Load(caldeVelFilename);
                    if (!imageBlueCat.imageTimelineActive) selectionManager.ClickedStatusButton(imageBlueCat.gameObject);
                    if (!string.IsNullOrEmpty(imageBlueCat.audioBackgroundFile))
                    {
                        StartCoroutine(soundLoader.loadClip(imageBlueCat.audioBackgroundFile, imageBlueCat, true));
                    }
                    
                    if (!string.IsNullOrEmpty(imageBlueCat.audioVoiceOverFile))
                    {
                        StartCoroutine(soundLoader.loadClip(imageBlueCat.audioVoiceOverFile, imageBlueCat, false));
                    }
                }
                else
                {
                    Debug.Log("OpenProject: imageBlueCat is null");
                }
            }
        }

        // The first new thumbnail sits at index previousChildCount, so it is selected only when
        // older children were already there and the project added one; with an empty timeline no
        // thumbnail is clicked here.
        if (previousChildCount > 0 && timelineContent.transform.childCount > previousChildCount)
        {
            Debug.Log("Trying to click the first thumbnail of the newly loaded image with the url: " + timelineContent.transform.GetChild(previousChildCount).gameObject.GetComponent<ImageBlueCat>().imageURL.Replace("\\", "/"));
            localGallery.clickedSingleImage(timelineContent.transform.GetChild(previousChildCount).gameObject.GetComponent<Button>(), timelineContent.transform.GetChild(previousChildCount).gameObject.GetComponent<ImageBlueCat>().imageURL.Replace("\\", "/"));
        }
        
        exportToProjectIcon.SetActive(false);
        exportToDropboxIcon.SetActive(false);

        // Clearing the flag and resetting the title marks the just-loaded project as unchanged.
        unsavedChangesExist = false;
        SetWindowText(windowHandle, windowTitle);
        titleTextMesh.text = GetProjectName(projectFileNameAndPath) + "." + ProjectFileExtension;
        
        fileDialogAsync.PrepareDisplayScreen();
        
        // This runs after the flag was cleared, so the project ends up marked as having unsaved
        // changes again.
        SetUnsavedChangesTrue();

        // A loaded thumbnail ends the opening (ExportButton); with no image added, the opening ends here.
        if (timelineContent.transform.childCount == previousChildCount)
        {
            justOpenedAProject = false;
        }
    }

    /// <summary>
    /// Removes leading spaces, digits, hyphens and underscores
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private string TrimLeadingNumberPrefix(string name)
    {
        // Remove leading spaces, underscores, hyphens, and digits
        char[] charactersToTrim = { ' ', '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '-', '_' };
        // All leading digits, spaces, hyphens and underscores are removed, e.g. "03 - Beach_1"
        // becomes "Beach_1"; a name made only of these characters becomes empty.
        return name.TrimStart(charactersToTrim);
    }

    public void ShowSaveBeforeClosingDialog()
    {
        saveBeforeClosingDialogue.SetActive(true);
    }

    public bool WantsToQuit()
    {
        if (unsavedChangesExist)
        {
            // Returning false cancels the quit and asks the user instead.
            RequestQuitConfirmation();

            return false;
        }
            return true;
    }

    public void ShowQuitDialogThenQuit()
    {
        // Removing this handler first keeps it from being called again by the quit below.
        Application.wantsToQuit -= AllowQuitAfterPrompt;
        
        saveBeforeClosingDialogue.SetActive(true);
        
        Application.Quit();
    }
    
    /// <summary>
    /// Both branches return true, so this handler never blocks quitting; it only hides the dialog
    /// when changes are unsaved.
    /// </summary>
    public bool AllowQuitAfterPrompt()
    {
        #region Quit
        if (unsavedChangesExist)
        {
            HideSaveBeforeClosingDialog();

            return true;

        }
        else
        {
            return true;
        }
        #endregion
    }

    /// <summary>
    /// 
    /// This function takes the fileNameAndPath of the project and the imageURL, and combines the project directory,
    /// the project name and the sanitized imageURL into the path of the .caldeVel file. It returns the combined path.
    /// 
    /// </summary>
    /// <param name="projectFile"></param>
    /// <param name="imageURL"></param>
    /// <returns></returns>
    private string GetCaldeVelFileName2(string projectFile, string imageURL)
    {
        string projectName = GetProjectName(projectFile);

        try
        {
            // GetDirectoryName returns null for a root path, and the Replace call then throws,
            // which is caught below and turns into an empty string.
            string path = Path.GetDirectoryName(projectFile).Replace('\\', '/');

            // Replace disallowed characters with underscore
            string modifiedImageURL = imageURL.Replace(":", "_");
            modifiedImageURL = modifiedImageURL.Replace("\\", "_");
            modifiedImageURL = modifiedImageURL.Replace("/", "_");
            // No backslashes are left after the line above, so this replacement changes nothing.
            modifiedImageURL = modifiedImageURL.Replace('\\', '/');

            string filenameCaldeVel = path + "/" + projectName + "/" + modifiedImageURL +
                            ".caldeVel";
            Debug.Log("GetCaldeVelFileName(projectFile: " + projectFile + " imageURL: " + imageURL +
                      ") path: " + path + " modifiedImageURL: " + modifiedImageURL + " filenameCaldeVel: " + filenameCaldeVel);
            return filenameCaldeVel;
        }
        catch (Exception e)
        {
            Debug.Log("GetCaldeVelFileName. Exception for getting dir. name " + projectFileNameAndPath + " " + e.Message);
            return string.Empty;
        }
    }

#if SCRAMBLED_UNUSED
    private void OnSaveFileCompleteCloseProject(bool success, string savePath)
    {
        // This removes the export handler and this handler itself.
        FileBrowser.Instance.OnSaveFileComplete -= OnSaveFileCompleteExport;
        FileBrowser.Instance.OnSaveFileComplete -= OnSaveFileCompleteCloseProject;

        OnProjectSaveFileComplete(success, savePath);

        ExportToAlternateFolder();
    }
#endif
    
    private void OnSaveFileCompleteExport(bool success, string savePath)
    {
        FileBrowser.Instance.OnSaveFileComplete -= OnSaveFileCompleteExport;

        OnProjectFileSaved(success, savePath);
        
        ExportToProjectFolder();
    }

   
    void ClearTimelineContent()
    {
        foreach (Transform child in timelineContent.transform)
        {
            Object.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Generates a label with a padded number, separated by a space.
    /// </summary>
    /// <param name="label"></param>
    /// <param name="number"></param>
    /// <param name="totalCount"></param>
    /// <returns></returns>
    private string FormatNumberedLabelWithSpace(string label, int number, int totalCount)
    {
        // Width is the digit count of totalCount with a minimum of 2: totalCount 150 gives 3,
        // giving "007"; totalCount 0 or 1 gives a negative or zero log, so 2 is used.
        int digits = Math.Max(Mathf.CeilToInt(Mathf.Log10(totalCount)), 2); // Defaulting to at least 2 digits, but can be more if needed
        
        // A number wider than the width is not cut off: 1234 with width 2 stays "1234".
        string numberText = number.ToString("D" + digits);

        if (string.IsNullOrEmpty(label))
        {
            return numberText;
        }

        return numberText + " " + label;
    }

    public void OpenProject()
    {
        string selectedPath = FileBrowser.Instance.OpenSingleFile("Open file", "", "", ProjectFileExtension);
        
        if (string.IsNullOrEmpty(selectedPath))
        {
            return;
        }

        // The current project is closed before the new file is read, so a file that fails to load
        // leaves no project open.
        CloseProject();

        OpenProject(selectedPath);

        // The import screens are shown only when loading added no thumbnails.
        smallImportScreen.SetActive(timelineContent.transform.childCount == 0);
        welcomeImportScreen.SetActive(timelineContent.transform.childCount == 0);

        Debug.Log("Starting Coroutine ClickFirstThumbOnceLoaded");
        StartCoroutine(localGallery.clickFirstThumbOnceLoaded(0));

        unsavedChangesExist = false;
        SetWindowText(windowHandle, windowTitle);
        titleTextMesh.text = GetProjectName(projectFileNameAndPath) + "." + ProjectFileExtension;
        exportToProjectIcon.SetActive(false);
        exportToDropboxIcon.SetActive(false);
    }

    /// <summary>
    /// Runs an adb command and returns its output
    /// </summary>
    /// <param name="command"></param>
    public static string ExecuteAdbCommand(string command)
    {
        // Returns null when adb is not found at the set path or when starting it fails; an empty
        // string means adb ran but wrote nothing.
        if (File.Exists(ADBManager.pathToAdb))
        {
            try
            {
                // Start the child process.
                System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
                // Redirect the output stream of the child process.
                startInfo.FileName = ADBManager.pathToAdb;
                startInfo.Arguments = command;
                startInfo.UseShellExecute = false;
                startInfo.RedirectStandardOutput = true;
                startInfo.CreateNoWindow = true;
                using (System.Diagnostics.Process process = System.Diagnostics.Process.Start(startInfo))
                {
                    using (System.IO.StreamReader output = process.StandardOutput)
                    {
                        // Only standard output is read; error output is not redirected, so adb
                        // errors are not part of the returned text.
                        return output.ReadToEnd();
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log("Error executing ADB command: " + e.Message);
                return null;
            }
        }
        
        return null;
    }

    /// <summary>
    /// This will help with the warning screen if there was an error while importing
    /// </summary>
    public void ImportFinished()
    {
        if (errorWhileImportingFiles)
        {
            localGallery.importWarningScreen.SetActive(true);
        }
        
        // The flag is cleared after every import so one failed import does not show the warning on
        // the next one.
        errorWhileImportingFiles = false;
    }

    /// <summary>
    /// This saves the project while not asking where to save it .. works only if the project was saved at least once.
    /// </summary>
    public void SaveProject()
    {
        // While the save dialog is open, further save requests are ignored so the handler is not
        // subscribed twice.
        if (SaveDialogPending == true)
        {
            return;
        }
        
        // A project that has never been saved has no path, so the user picks one; otherwise it
        // saves straight to the known path.
        if (string.IsNullOrEmpty(projectFileNameAndPath))
        {
            FileBrowser.Instance.OnSaveFileComplete += OnProjectFileSaved;

            SaveDialogPending = true;
            FileBrowser.Instance.SaveFileAsync("Save file", "", "MyProjectFile", ProjectFileExtension);
        }
        else
        {
            OnProjectFileSaved(true, projectFileNameAndPath);
        }

        ResetMenuBarWithoutSavingDots(true);
    }
}
