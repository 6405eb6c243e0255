/*
 * Checks and submits a gallery-publishing request entered in a form of TextMeshPro input fields,
 * showing one feedback message object per outcome. SendEmail checks connectivity, clears all
 * messages, validates the fields in a fixed order, then saves the sender details to PlayerPrefs
 * and starts coroutines that pass the built body and a title to the Screenshotter and show a sent
 * notification. getEmailBody assembles the text and rewrites the gallery link with
 * ToDirectDownloadLink. OnSendCompleted is an async-completion handler that switches between the
 * success and error messages.
 */
using UnityEngine;
using Crosstales.Common.Util;
using Crosstales.OnlineCheck;
using TMPro;
using System;
using System.Net.Mail;
using System.ComponentModel;
using UnityEngine.UI;


public class GallerySubmitter : MonoBehaviour
{
    public GameObject sendGalleryDialogue;
    public TMP_InputField senderName;
    public TMP_InputField senderEmail;
    public TMP_InputField galleryAuthor;
    public TMP_InputField galleryTitle;
    public TMP_InputField galleryDescription;
    public TMP_InputField galleryURL;
    public TMP_InputField desiredCaldevelURL;
    public TMP_InputField galleryCopyright;
    public GameObject incompleteSubmissionMessage;
    public GameObject dropboxFolderWarning;
    public GameObject successMessage;
    public GameObject errorMessage;
    public GameObject acceptTermsMessage;
    public Toggle acceptTermsAndConditions;

    public Screenshotter screenshotter;

    const string from = "support@gallery-vendor.example";

    public void SendEmail()
    {
        Singleton<OnlineCheck>.Instance.Refresh(false);
        // When offline the method returns without clearing or showing any message.
        if (!Singleton<OnlineCheck>.Instance.isInternetAvailable)
        {
            return;
        }
        // Clearing first means at most one of the check messages below is visible after this call.
        SetSubmissionMessagesInactive();
        if (senderName.text == string.Empty || (senderEmail.text == string.Empty || (!IsValidEmail(senderEmail.text) || (galleryAuthor.text == string.Empty || (galleryURL.text == string.Empty || (senderName.text == string.Empty || galleryTitle.text == string.Empty))))))
        {
            incompleteSubmissionMessage.SetActive(true);
        }
        else if (galleryURL.text.Contains("dropbox", StringComparison.OrdinalIgnoreCase) && galleryURL.text.Contains("/fo/", StringComparison.OrdinalIgnoreCase))
        {
            dropboxFolderWarning.SetActive(true);
        }
        else if (!acceptTermsAndConditions.isOn)
        {
            acceptTermsMessage.SetActive(true);
        }
        else
        {
            // These keys persist the sender details across sessions.
            PlayerPrefs.SetString("email", senderEmail.text);
            PlayerPrefs.SetString("author", galleryAuthor.text);
            PlayerPrefs.SetString("name", senderName.text);
            String screenshotTitle = "Unnamed gallery submission";
            if (galleryTitle.text != string.Empty)
            {
                screenshotTitle = "Gallery submission \"" + galleryTitle.text + "\"";
            }
            StartCoroutine(screenshotter.UploadLogCoroutine(getEmailBody(), screenshotTitle));
            // The 60 is passed to a component that must sit on the same GameObject.
            StartCoroutine(gameObject.GetComponent<SupportEmailChecker>().showMessageSentNotification(60));
        }
    }

    void Start()
    {
    }

    void OnSendCompleted(object sender, AsyncCompletedEventArgs e)
    {
        SmtpMailer.Settings = new SmtpMailer.SmtpSettings {
            Host = "smtp.mail.example",
            UserName = "sender@mail.example",
            Password = "<SMTP_PASSWORD>",
            Port = 587
        }
        ;
        // A cancelled send and a failed one both show the error message; the terms message is not
        // touched here.
        if (e.Cancelled || e.Error != null)
        {
            Debug.Log(Time.frameCount + "Feedback not sent: " + e.Error);
            incompleteSubmissionMessage.SetActive(false);
            dropboxFolderWarning.SetActive(false);
            successMessage.SetActive(false);
            errorMessage.SetActive(true);
        }
        else
        {
            Debug.Log(Time.frameCount + " Feedback successfully sent.");
            incompleteSubmissionMessage.SetActive(false);
            dropboxFolderWarning.SetActive(false);
            successMessage.SetActive(true);
            errorMessage.SetActive(false);
        }
    }

    public void SetSubmissionMessagesInactive()
    {
        incompleteSubmissionMessage.SetActive(false);
        dropboxFolderWarning.SetActive(false);
        successMessage.SetActive(false);
        errorMessage.SetActive(false);
        acceptTermsMessage.SetActive(false);
    }

    public bool IsValidEmail(string email)
    {
        string emailPattern = "^[\\w-\\.]+@([\\w-]+\\.)+[\\w-]{2,4}$";
        return System.Text.RegularExpressions.Regex.IsMatch(email, emailPattern);
    }

    public string getEmailBody()
    {
        // Every line after the first ends with "\n ", so each following line begins with a space.
        String body = "";
        if (senderName.text != string.Empty)
        {
            body = body + senderName.text + " would like to submit their gallery for publishing!\n";
        }
        else
        {
            body += "A user of ixvatixGenerator would like to submit their gallery for publishing!\n";
        }
        body = body + "E-Mail: " + senderEmail.text + "\n ";
        body = body + "Gallery Author: " + galleryAuthor.text + "\n ";
        body = body + "Gallery Title: " + galleryTitle.text + "\n ";
        if (galleryDescription.text != string.Empty)
        {
            body = body + "<b>Gallery Description: " + galleryDescription.text + "\n ";
        }
        body = body + "Gallery URL: " + ToDirectDownloadLink(galleryURL.text) + "\n ";
        if (desiredCaldevelURL.text != string.Empty)
        {
            // Lower-cased, so "MyGallery" is sent as "mygallery".
            body = body + "Preferred caldeVel URL: " + desiredCaldevelURL.text.ToLower() + "\n ";
        }
        if (galleryCopyright.text != string.Empty)
        {
            body = body + "Music copyright: " + galleryCopyright.text + "\n ";
        }
        // Produces, for example, "2024-03-05---14-07-09" in local time.
        body = body + "Date and time: " + DateTime.Now.ToString("yyyy-MM-dd---HH-mm-ss") + "\n ";
        return body + "Product: " + Application.productName + " Version: " + Application.version + " " + 10.ToString() + " 2025-06-06";
    }

    private string ToDirectDownloadLink(string url)
    {
        // Only "&dl=0" at the very end triggers the rewrite; a link ending "?dl=0" is returned
        // unchanged.
        if (url.EndsWith("&dl=0", StringComparison.OrdinalIgnoreCase))
        {
            // Dropping the last four characters keeps the "&", so "…?x=1&dl=0" becomes
            // "…?x=1&dl=1".
            return url.Substring(0, url.Length - 4) + "dl=1";
        }
        return url;
    }

}
