/*
 * On start, a coroutine downloads a web page, takes the version text between two fixed markers,
 * and compares it part by part with Application.version. If the page's version is higher, the
 * pop-up shows both versions and the page address, and a second coroutine hides it after ten
 * seconds and disables the component. Otherwise the pop-up is hidden and the component disabled at
 * once. A failed request only logs its error.
 */
using System;
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.Networking;

public class VersionChecker : MonoBehaviour
{
    private string url = "https://downloads.example/ixvatixGenerator.html";
    public TextMeshProUGUI versionText;
    public GameObject newVersionPopUp;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(DownloadVersionRoutine());
    }

    IEnumerator DownloadVersionRoutine()
    {
        UnityWebRequest request = UnityWebRequest.Get(url);
        yield return request.SendWebRequest();

        if (request.result != UnityWebRequest.Result.Success)
        {
            Debug.Log(request.error);
        }
        else
        {
            var HIGHERVERSION = request.downloadHandler.text;

            string TempVersion = ExtractVersion(HIGHERVERSION);
            CheckVersion(TempVersion);
        }
    }

    private string ExtractVersion(string page)
    {
        string startMarker = "Download ixvatixGenerator ";
        string endMarker = " for Microsoft Windows";
        int start = page.IndexOf(startMarker) + startMarker.Length;
        int end = page.IndexOf(endMarker);
        // Takes the text from just after the first start marker up to the first end marker, then
        // trims the surrounding whitespace.
        var version = page.Substring(start, end - start);
        return version.Trim();
    }

    private void CheckVersion(string latestVersion)
    {
        if (!IsNewerVersion(latestVersion, Application.version))
        {
            newVersionPopUp.SetActive(false);
            enabled = false;
            return;
        }

        newVersionPopUp.SetActive(true);
        versionText.text = "There is a new version " + latestVersion + " of ixvatixGenerator available. Your version is: " + Application.version + ". Download it at " + url;
        StartCoroutine(HidePopupRoutine());
    }

    /// <summary>
    /// Compares the dot-separated numeric parts from the left and pads the shorter list with zeros.
    /// For example, 1.10 against 1.9 gives 10 &gt; 9, so true, while 1.2 against 1.2.0 ties and
    /// returns false.
    /// </summary>
    static bool IsNewerVersion(string version, string otherVersion)
    {
        var versionParts = version.Split('.');
        var otherParts = otherVersion.Split('.');

        for (var i = 0; i < Math.Max(versionParts.Length, otherParts.Length); i++)
        {
            var part = (i < versionParts.Length) ? Convert.ToInt32(versionParts[i]) : 0;
            var otherPart = (i < otherParts.Length) ? Convert.ToInt32(otherParts[i]) : 0;
            if (part > otherPart)
            {
                return true;
            }

            if (part < otherPart)
            {
                return false;
            }
        }

        return false;
    }

    IEnumerator HidePopupRoutine()
    {
        yield return new WaitForSeconds(10);
        newVersionPopUp.SetActive(false);
        enabled = false;
    }
}
