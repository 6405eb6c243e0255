using System.Collections;
using UnityEngine;

// Sits beside GallerySubmitter: waits up to the given seconds for the Screenshotter upload to end,
// then shows the submitter's success message, or its error message when the upload failed or timed out.
public class SupportEmailChecker : MonoBehaviour
{
    public IEnumerator showMessageSentNotification(int seconds)
    {
        GallerySubmitter gallerySubmitter = GetComponent<GallerySubmitter>();
        float giveUpTime = Time.realtimeSinceStartup + seconds;
        yield return null;
        while (!gallerySubmitter.screenshotter.uploadFinished && Time.realtimeSinceStartup < giveUpTime)
        {
            yield return null;
        }
        bool sent = gallerySubmitter.screenshotter.uploadFinished && gallerySubmitter.screenshotter.uploadSucceeded;
        gallerySubmitter.incompleteSubmissionMessage.SetActive(false);
        gallerySubmitter.dropboxFolderWarning.SetActive(false);
        gallerySubmitter.successMessage.SetActive(sent);
        gallerySubmitter.errorMessage.SetActive(!sent);
    }
}
