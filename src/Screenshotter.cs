using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

// Uploads a support report (a title and a text body) to the vendor's support backend (the domain of
// GallerySubmitter's support address) as a form POST, with the project's TrustAllCertificateHandler. The gallery
// submission goes this way; SupportEmailChecker reads the outcome to show the sent or error message. The SMTP route
// (SmtpMailer, GallerySubmitter.OnSendCompleted) has no caller and is left as it is.
public class Screenshotter : MonoBehaviour
{
    const string uploadUrl = "https://gallery-vendor.example/upload";

    public bool uploadFinished = true;
    public bool uploadSucceeded;

    public IEnumerator UploadLogCoroutine(string body, string title)
    {
        uploadFinished = false;
        uploadSucceeded = false;
        WWWForm form = new WWWForm();
        form.AddField("title", title);
        form.AddField("body", body);
        using (UnityWebRequest request = UnityWebRequest.Post(uploadUrl, form))
        {
            request.certificateHandler = new TrustAllCertificateHandler();
            yield return request.SendWebRequest();
            uploadSucceeded = request.result == UnityWebRequest.Result.Success;
            if (uploadSucceeded)
                Debug.Log(Time.frameCount + " Feedback successfully sent.");
            else
                Debug.Log(Time.frameCount + "Feedback not sent: " + request.error);
        }
        uploadFinished = true;
    }
}
