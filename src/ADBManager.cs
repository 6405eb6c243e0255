/*
 * Checks a user-entered path to adb.exe, shows a found or not-found indicator, and keeps an
 * accepted path in the static pathToAdb and in PlayerPrefs under "adbPath". The check runs once on
 * the first frame and then every frame while the ADB dialogue is open. While the export window is
 * open, a coroutine runs "devices -l" through ProjectManager.ExecuteAdbCommand about once per
 * second. From that result and the path check, it sets the connection dots, the status text and
 * whether the export button can be clicked. Most flags are static, so every instance of this
 * component shares them.
 */
using System;
using System.Collections;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using FileBrowser = Crosstales.FB.FileBrowser;
using File = System.IO.File;

public class ADBManager : MonoBehaviour
{
    public GameObject adbDialogue;
    public GameObject adbFound;
    public GameObject adbNotFound;
    /// <summary>
    /// Start location handed to the file browser in OpenAdbSearchField.
    /// </summary>
    private const string androidStudioFolderPath = "C:\\Program Files (x86)\\Minimal ADB and Fastboot\\adb.exe";
    
    public GameObject connectedPointGreen;
    public GameObject connectedPointRed;
    public TextMeshProUGUI connectedDeviceText;
    public Button vrExportButton;
    public TMP_InputField pathInputField;
    /// <summary>
    /// Empty whenever the last check failed; otherwise the checked path from the input field.
    /// </summary>
    public static string pathToAdb = "";

    private static bool isAdbFound = false;
    /// <summary>
    /// True while DeviceStatusRoutine is running; it keeps SetExportWindowOpen from starting a
    /// second routine.
    /// </summary>
    private static bool isConnectedToQuest = false;
    private bool isOk = false;
    /// <summary>
    /// Written by CheckDeviceConnection: true only when the last poll's output mentioned a Quest.
    /// </summary>
    private static bool readyToExportClicked = false;
    /// <summary>
    /// A stop request that the routine reads only after it refreshes the UI, so stopping can take
    /// up to one polling interval.
    /// </summary>
    private static bool closeCoroutine = false;
    private static bool isPathChecked = false;

    bool showDebug = false;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // isPathChecked starts false, which forces one check on the first frame. Because it is
        // static, later instances skip that first check.
        if (isOk || !isPathChecked)
        {
            isPathChecked = true;
            // The trimmed text is written back into the field, so stray spaces from pasting do not
            // make File.Exists fail.
            pathInputField.text = pathInputField.text.Trim();

            try
            {
                if (File.Exists(pathInputField.text)){

                    string fileName = "";

                    try {
                        fileName = Path.GetFileName (pathInputField.text);
                    } catch (Exception ex) {
                        if (showDebug == true && showDebug)
                            Debug.Log ("Error Thrown in ADBManager/ pathInputField.text: " + ex.Message);
                        // Returning here leaves both indicators as they were.
                        return;
                    }

                    // Only a file named adb.exe passes, in any letter case: "C:\tools\ADB.EXE"
                    // passes, but "C:\tools\adb" does not.
                    if (fileName.Equals ("adb.exe", StringComparison.OrdinalIgnoreCase)) {
                        SetState (true);
                        return;
                    }
                }else
                {
                    if (showDebug)
                        Debug.Log ("File pathInputField.text doesn't Exists: " + pathInputField.text);
                }
            }
            catch (UnauthorizedAccessException) {
                if (showDebug)
                    Debug.LogError("Access denied. The application does not have permission to access this file.");
            }
            catch (Exception ex) {
                if (showDebug)
                    Debug.LogError("An error occurred: " + ex.Message);
            }
            
            // Reached when the file is missing, has another name, or an exception was caught.
            SetState(false);
        }
    }

    private void SetState(bool success)
    {
        adbFound.SetActive(success);
        adbNotFound.SetActive(!success);

        isAdbFound = success;
        if (success)
        {
            pathToAdb = pathInputField.text;
            PlayerPrefs.SetString("adbPath", pathToAdb);
        }
        else
        {
            // A failed check clears only the static path; the value saved under "adbPath" stays.
            pathToAdb = "";
        }
    }

    private void CheckDeviceConnection()
    {
        string res = ProjectManager.ExecuteAdbCommand ("devices -l");

        // A null result counts as no device connected.
        if (res == null) {
            readyToExportClicked = false;
            return;
        }

        // The test searches the whole output for "quest" in any letter case, so a match on any
        // line counts.
        if (res.Contains ("Quest", StringComparison.OrdinalIgnoreCase)) {
            if (showDebug)
                Debug.Log ("Device is connected.");
            readyToExportClicked = true;
            return;
        } else {
            if (showDebug)
                Debug.Log ("No device connected.");

            readyToExportClicked = false;
            return;
        }
    }

    IEnumerator DeviceStatusRoutine (float seconds)
    {
        while (true) {
            CheckDeviceConnection ();

            // Of the four combinations of device seen and adb found, only both together turn the
            // dot green and enable export.
            if (readyToExportClicked) {
                if (isAdbFound == true) {
                    connectedPointRed.SetActive(false);
                    connectedPointGreen.SetActive (true);
                    vrExportButton.interactable = true;
                    connectedDeviceText.text = "Meta Quest connected";
                } else {
                    connectedPointRed.SetActive(true);
                    connectedPointGreen.SetActive (false);
                    vrExportButton.interactable = false;
                    connectedDeviceText.text = "Meta Quest connected, but no adb.exe found (check in \"Tools -> ADB\")";
                }
            } else {
                if (isAdbFound == true) {
                    connectedPointRed.SetActive(true);
                    connectedPointGreen.SetActive (false);
                    vrExportButton.interactable = false;
                    connectedDeviceText.text = "Meta Quest not connected";
                } else {
                    connectedPointRed.SetActive(true);
                    connectedPointGreen.SetActive (false);
                    vrExportButton.interactable = false;
                    connectedDeviceText.text = "adb.exe required to connect to Meta Quest (check in \"Tools -> ADB\")";
                }
            }

            // The UI has already been updated on this pass, so the last status stays on screen
            // after the routine stops.
            if (closeCoroutine) {
                closeCoroutine = false;
                isConnectedToQuest = false;
                break;
            }
            yield return new WaitForSeconds(seconds);
        }
    }

    public void OpenAdbSearchField()
    {
        pathInputField.text = FileBrowser.Instance.OpenSingleFile("Search adb.exe file", androidStudioFolderPath, "adb.exe", "exe");
    }

    public void SetExportWindowOpen(bool isEnable)
    {
        if (isEnable)
        {
            closeCoroutine = false;
            if (!isConnectedToQuest) {
                StartCoroutine (DeviceStatusRoutine (1f));
                isConnectedToQuest = true;
            }
        } else {
            // This only sets the flag; the routine ends after its next poll.
            closeCoroutine = true;
        }
    }

    public void OpenADBDialogue()
    {
        adbDialogue.SetActive(true);
        isOk = true;
    }

    public void CloseADBDialogue()
    {
        adbDialogue.SetActive(false);
        isOk = false;
    }
}
