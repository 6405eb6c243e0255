/*
 * Keeps user settings in PlayerPrefs. Start loads the saved name, email, author and adb path into
 * the input fields, then caches the trimmed name and email. Each frame, Update compares those two
 * fields with the cache and saves any change. The public boolean setters each store one option
 * under its own key, as 1 for true and 0 for false.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class GlobalConfig : MonoBehaviour
{
    //Name
    public TMP_InputField nameInputField;
    public TMP_InputField sendGalleryNameInputField;

    //Email
    public TMP_InputField emailInputField;
    public TMP_InputField sendGalleryEmailInputField;
    public TMP_InputField sendGalleryAuthorInputField;
    public TMP_InputField adbInputPath;

    /// <summary>
    /// Last saved trimmed values; Update writes to PlayerPrefs only when a field differs from
    /// these, so unchanged text is not rewritten every frame.
    /// </summary>
    private string userName = string.Empty;
    private string email = string.Empty;

    private void Update()
    {
        // Trimming before comparing means typing only extra spaces, for example "Ann " against a
        // cached "Ann", does not trigger a save.
        if (!nameInputField.text.Trim().Equals(userName))
        {
            userName = nameInputField.text.Trim();
            PlayerPrefs.SetString("name", userName);
        }

        if (!emailInputField.text.Trim().Equals(email))
        {
            email = emailInputField.text.Trim();
            PlayerPrefs.SetString("email", email);
        }
    }

    public void setIncludeZipFiles(bool include)
	{
        PlayerPrefs.SetInt("IncludeZipFiles", include ? 1 : 0);
	}

    public void setExportZipOnlyForDropbox(bool include)
	{
        PlayerPrefs.SetInt("OnlyExportZipToDropbox", include ? 1 : 0);
    }

    void readInputFields()
    {
        userName = nameInputField.text.Trim();
        email = emailInputField.text.Trim();
    }

	public void setOpenSendGalleryDialogue(bool open)
	{
		PlayerPrefs.SetInt("OpenSendGalleryDialogue", open ? 1 : 0);
	}

	public void setRenameImagePref(bool altState)
	{
        PlayerPrefs.SetInt("RenameImages", altState ? 1 : 0);
    }

    public void setHidePrefixPref(bool altState)
    {
        PlayerPrefs.SetInt("HidePrefix", altState ? 1 : 0);
    }

    void loadData()
    {
        // The "empty" default marks a missing key, so a stored value that is literally "empty" is
        // also treated as unset and is not copied into the fields.
        if (!PlayerPrefs.GetString("email", "empty").Equals("empty"))
        {
            emailInputField.text = PlayerPrefs.GetString("email");
            sendGalleryEmailInputField.text = PlayerPrefs.GetString("email");
        }

        if (!PlayerPrefs.GetString("name", "empty").Equals("empty"))
        {
            nameInputField.text = PlayerPrefs.GetString("name");
            sendGalleryNameInputField.text = PlayerPrefs.GetString("name");
            // The saved name also fills the author field; a saved author in the next block
            // overrides it.
            sendGalleryAuthorInputField.text = PlayerPrefs.GetString("name");
        }

        if (!PlayerPrefs.GetString("author", "empty").Equals("empty"))
        {
            sendGalleryAuthorInputField.text = PlayerPrefs.GetString("author");
        }

	    if (!PlayerPrefs.GetString("adbPath", "empty").Equals("empty"))
	    {
		    adbInputPath.text = PlayerPrefs.GetString("adbPath");
	    }
    }

	public void setDelPrevExports(bool altState)
	{
        PlayerPrefs.SetInt("DeletePreviousExports", altState ? 1 : 0);
    }

    void Start()
    {
        // Loading must come first so readInputFields caches the restored text; otherwise the first
        // Update would see a difference and save the same values again.
        loadData();
        readInputFields();
    }

	public void setOpenFolderToggle(bool open)
	{
        PlayerPrefs.SetInt("OpenFolderAfterExport", open ? 1 : 0);
    }

	public void setTrimOriginalPrefix(bool altState)
	{
        PlayerPrefs.SetInt("TrimOriginalPrefix", altState ? 1 : 0);
    }
}
