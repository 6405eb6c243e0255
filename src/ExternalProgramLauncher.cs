/*
 * Opens web pages in the default browser through Application.OpenURL: one method builds a map
 * search from the GPS position of the current image, held in LocalGallery's static
 * currentImageBlueCat, and the rest open fixed pages.
 */
using UnityEngine;

public class ExternalProgramLauncher : MonoBehaviour
{
    public LocalGallery localGallery;

    public void OpenGpsInBrowser()
    {
        // An x and y of exactly zero counts as no GPS position, so no browser is opened.
        if (LocalGallery.currentImageBlueCat.gpsLongLatAltitude.x == 0 && LocalGallery.currentImageBlueCat.gpsLongLatAltitude.y == 0) {
            return;
        }
        // x is used as longitude and y as latitude; F6 with the invariant culture gives six
        // decimals and a dot separator on every locale.
        string urlToLaunch = "https://www.google.com/maps?q=N";
        // Example: x = -0.1276, y = 51.5072 builds q=N51.507200,W0.127600; an x of zero takes the
        // W branch.
        if (LocalGallery.currentImageBlueCat.gpsLongLatAltitude.x > 0) {
            urlToLaunch = urlToLaunch + LocalGallery.currentImageBlueCat.gpsLongLatAltitude.y.ToString("F6", System.Globalization.CultureInfo.InvariantCulture) + ",E";
            urlToLaunch = urlToLaunch + LocalGallery.currentImageBlueCat.gpsLongLatAltitude.x.ToString("F6", System.Globalization.CultureInfo.InvariantCulture);
        } else {
            urlToLaunch = urlToLaunch + LocalGallery.currentImageBlueCat.gpsLongLatAltitude.y.ToString("F6", System.Globalization.CultureInfo.InvariantCulture) + ",W";
            urlToLaunch = urlToLaunch + Mathf.Abs(LocalGallery.currentImageBlueCat.gpsLongLatAltitude.x).ToString("F6", System.Globalization.CultureInfo.InvariantCulture);
        }
        Debug.Log("OpenGpsInBrowser. Generated URL: " + urlToLaunch);
        Application.OpenURL(urlToLaunch);
    }

    /// <summary>
    /// These methods take no input and read no state.
    /// </summary>
    public void OpenStereoAutoAlignWebsiteBrowser()
    {
        Application.OpenURL("https://stereo.jpn.org/stereoautoalign/index_wine.html");
    }

    public void OpenNallicWebsiteInBrowser()
    {
        Application.OpenURL("https://github.com/nallic/convert_VR180");
    }

    public void OpenWebsiteInBrowser()
    {
        Application.OpenURL("https://www.vendor.example");
    }

    public void OpenGeneratorDownloadPageInBrowser()
    {
        Application.OpenURL("https://www.vendor.example/generator.html");
    }

    public void OpenADBWebsiteBrowser()
    {
        Application.OpenURL("https://androidmtk.com/download-minimal-adb-and-fastboot-tool");
    }
}
