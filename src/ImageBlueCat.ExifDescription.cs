/*
 * Holds one image's metadata on the ImageBlueCat MonoBehaviour (file and thumbnail URLs, audio
 * settings, display flags, EXIF text, capture time, GPS) and the helpers that read it. is180
 * classifies the imageFormat field, and SetImageEnvironment sets imageEnvironment from a name.
 * ShowInExplorerOnClick opens Windows Explorer at the file behind imageURL. ComposeExifDescription
 * joins the jpeg* strings into one display line. The methods share state only through these
 * instance fields, so ComposeExifDescription reflects whatever was stored in the jpeg* fields
 * before it is called.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using SRF;
using UnityEngine;

public partial class ImageBlueCat : MonoBehaviour {
    
    /// <summary>
    /// Returns true for exactly ten VR_180 formats listed below. Every other value of imageFormat,
    /// including any format added later to the enum, returns false until it is added here.
    /// </summary>
    public bool is180() {
        if (this.imageFormat == ImageBlueCat.ImageFormat.VR_180_stereo_left_right) {
            return true;
        }
        if (this.imageFormat == ImageBlueCat.ImageFormat.VR_180_stereo_left_right_canon52) {
            return true;
        }
        if (this.imageFormat == ImageBlueCat.ImageFormat.VR_180_stereo_VR_DOT_JPG_left_right) {
            return true;
        }
        if (this.imageFormat == ImageBlueCat.ImageFormat.VR_180_mono) {
            return true;
        }
        if (this.imageFormat == ImageBlueCat.ImageFormat.VR_180_mono_fisheye) {
            return true;
        }
        if (this.imageFormat == ImageBlueCat.ImageFormat.VR_180_stereo_top_down) {
            return true;
        }
        if (this.imageFormat == ImageBlueCat.ImageFormat.VR_180_stereo_fisheye_left_right) {
            return true;
        }
        if (this.imageFormat == ImageBlueCat.ImageFormat.VR_180_stereo_fisheye_top_down) {
            return true;
        }
        if (this.imageFormat == ImageBlueCat.ImageFormat.VR_180_stereo_fisheye_INSP_left_right) {
            return true;
        }
        if (this.imageFormat == ImageBlueCat.ImageFormat.VR_180_stereo_fisheye_two_files) {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Each test is OrdinalIgnoreCase, so "snow", "Snow" and "SNOW" all select Snow. A name
    /// matching none of the tests leaves imageEnvironment unchanged. environmentName must be
    /// non-null because Equals is called on it.
    /// </summary>
    public void SetImageEnvironment(string environmentName) {
        if (environmentName.Equals("Meadow", StringComparison.OrdinalIgnoreCase)) {
            this.imageEnvironment = ImageBlueCat.ImageEnvironment.Meadow;
            return;
        }
        if (environmentName.Equals("MeadowNoButterflies", StringComparison.OrdinalIgnoreCase)) {
            this.imageEnvironment = ImageBlueCat.ImageEnvironment.MeadowNoButterflies;
            return;
        }
        if (environmentName.Equals("Snow", StringComparison.OrdinalIgnoreCase)) {
            this.imageEnvironment = ImageBlueCat.ImageEnvironment.Snow;
            return;
        }
        if (environmentName.Equals("Rain", StringComparison.OrdinalIgnoreCase)) {
            this.imageEnvironment = ImageBlueCat.ImageEnvironment.Rain;
            return;
        }
        // "Thunderstorm" stores the Rain value, so after this call the two names cannot be told
        // apart from imageEnvironment.
        if (environmentName.Equals("Thunderstorm", StringComparison.OrdinalIgnoreCase)) {
            this.imageEnvironment = ImageBlueCat.ImageEnvironment.Rain;
            return;
        }
        if (environmentName.Equals("Underwater", StringComparison.OrdinalIgnoreCase)) {
            this.imageEnvironment = ImageBlueCat.ImageEnvironment.Underwater;
            return;
        }
        if (environmentName.Equals("Halloween", StringComparison.OrdinalIgnoreCase)) {
            this.imageEnvironment = ImageBlueCat.ImageEnvironment.Halloween;
            return;
        }
        if (environmentName.Equals("Leaves", StringComparison.OrdinalIgnoreCase)) {
            this.imageEnvironment = ImageBlueCat.ImageEnvironment.Leaves;
            return;
        }
        if (environmentName.Equals("Xmas", StringComparison.OrdinalIgnoreCase)) {
            this.imageEnvironment = ImageBlueCat.ImageEnvironment.Xmas;
            return;
        }
        if (environmentName.Equals("StPatricksDay", StringComparison.OrdinalIgnoreCase)) {
            this.imageEnvironment = ImageBlueCat.ImageEnvironment.StPatricksDay;
            return;
        }
        if (environmentName.Equals("HotAirBalloons", StringComparison.OrdinalIgnoreCase)) {
            this.imageEnvironment = ImageBlueCat.ImageEnvironment.HotAirBalloons;
            return;
        }
        if (environmentName.Equals("HotAirBalloonsBirds", StringComparison.OrdinalIgnoreCase)) {
            this.imageEnvironment = ImageBlueCat.ImageEnvironment.HotAirBalloonsBirds;
            return;
        }
        if (environmentName.Equals("HotAirBalloonsEgo", StringComparison.OrdinalIgnoreCase)) {
            this.imageEnvironment = ImageBlueCat.ImageEnvironment.HotAirBalloonsEgo;
            return;
        }
        if (environmentName.Equals("HotAirBalloonsBirdsEgo", StringComparison.OrdinalIgnoreCase)) {
            this.imageEnvironment = ImageBlueCat.ImageEnvironment.HotAirBalloonsBirdsEgo;
            return;
        }
        if (environmentName.Equals("Birds", StringComparison.OrdinalIgnoreCase)) {
            this.imageEnvironment = ImageBlueCat.ImageEnvironment.Birds;
            return;
        }
        if (environmentName.Equals("Easter", StringComparison.OrdinalIgnoreCase)) {
            this.imageEnvironment = ImageBlueCat.ImageEnvironment.Easter;
            return;
        }
        if (environmentName.Equals("Unknown", StringComparison.OrdinalIgnoreCase)) {
            this.imageEnvironment = ImageBlueCat.ImageEnvironment.Unknown;
            return;
        }
        if (environmentName.Equals("Egypt", StringComparison.OrdinalIgnoreCase)) {
            this.imageEnvironment = ImageBlueCat.ImageEnvironment.Egypt;
            return;
        }
        if (environmentName.Equals("UnderwaterNoAnimals", StringComparison.OrdinalIgnoreCase)) {
            this.imageEnvironment = ImageBlueCat.ImageEnvironment.UnderwaterNoAnimals;
            return;
        }
        if (environmentName.Equals("HotAirBalloonsOnlyEgo", StringComparison.OrdinalIgnoreCase)) {
            this.imageEnvironment = ImageBlueCat.ImageEnvironment.HotAirBalloonsOnlyEgo;
            return;
        }
    }

    /// <summary>
    /// The string fields start as string.Empty rather than null, so IsNullOrEmpty checks treat an
    /// unset value as absent.
    /// </summary>
    public string imageName = string.Empty;

    public string originalURL = string.Empty;

    public string imageURL = string.Empty;

    public string depthImageURL = string.Empty;

    public string imageThumbURL = string.Empty;

    public string imageThumbMediumURL = string.Empty;

    public string audioBackgroundFile = string.Empty;

    public string audioBackgroundFileOriginal = string.Empty;

    public bool loopAudioBackground = true;

    public string audioVoiceOverFile = string.Empty;

    public float scaleAudioBackgroundVolume = 0.1f;

    public float scaleAudioVoiceOverVolume = 0.2f;

    /// <summary>
    /// Stays (0, 0) until a resolution is assigned.
    /// </summary>
    public Vector2 imageResolution = new Vector2(0, 0);

    public Color imageEnvironmentEffectColor = new Color(1, 1, 1); // white

    public string description = string.Empty;

    public string metaData = string.Empty;

    public string copyright = string.Empty;

    public bool showGPS = true;

    public bool showExif = true;

    public bool showDate = true;

    public bool showTime = true;

    /// <summary>
    /// Starts as the literal text "empty", not string.Empty, so IsNullOrEmpty does not treat it as
    /// unset; only a comparison with that text detects it.
    /// </summary>
    public string jpegDateTime = "empty"; // eg: "2019:08:14 13:16:09";

    public string jpegDateTimeOriginal = "empty"; // eg: "2019:08:14 13:16:09";

    public string aesPassword = string.Empty;

    public string aesInitVector = string.Empty;

    public Vector3 gpsLongLatAltitude = new Vector3(0, 0, 0);

    public Vector3 gpsLatLongAltitude = new Vector3(0, 0, 0);

    public float blendScale = 1f;

    /// <summary>
    /// The lists start empty rather than null, so callers can add to them or loop over them at
    /// once.
    /// </summary>
    public List<ImageIcon> icons = new List<ImageBlueCat.ImageIcon>();

    /// <summary>
    /// The capture time parts start at -1, which lies outside the valid range of every unit and so
    /// marks a part as not yet known.
    /// </summary>
    public int captureTimeSecond = -1;

    public int captureTimeMinute = -1;

    public int captureTimeHour = -1;

    public int captureTimeDay = -1;

    public int captureTimeMonth = -1;

    public int captureTimeYear = -1;

    public string jpegCameraMake = string.Empty;

    public string jpegCameraModel = string.Empty;

    public string jpegLensModel = string.Empty;

    public string jpegExposureTime = string.Empty;

    public string jpegFNumber = string.Empty;

    public string jpegISO = string.Empty;

    public string jpegFocalLength = string.Empty;

    public string jpegGPSLatitudeRef = string.Empty;

    public string jpegGPSLongitudeRef = string.Empty;

    public string jpegGPSDate = string.Empty;

    public string jpegGPSTime = string.Empty;

    public bool imageTimelineActive = true;

    public List<PhobiaElement> phobiaElements = new List<PhobiaElement>();

    public List<string> backgroundPhobiaElements = new List<string>();

    public List<string> voiceOverPhobiaElements = new List<string>();

    /// <summary>
    /// Does nothing when imageURL is null or empty. Otherwise it splits the path into a folder and
    /// a file name and asks Explorer to open the folder with that file selected. Errors from the
    /// Path calls or from Process.Start are caught and logged, not thrown.
    /// </summary>
    public void ShowInExplorerOnClick() {
        if (!string.IsNullOrEmpty(this.imageURL)) {
            try {
                // The result is written back into imageURL, so the field keeps backslashes after
                // this call. For example, "C:/pics/a.jpg" becomes "C:\pics\a.jpg", giving the
                // folder "C:\pics" and the file "a.jpg".
                this.imageURL = this.imageURL.Replace("/", "\\");

                string path = Path.GetDirectoryName(this.imageURL.Trim());

                string name = Path.GetFileName(this.imageURL.Trim());

                if (Directory.Exists(path)) {
                    // The /select switch makes Explorer highlight the file. The quotes keep a path
                    // containing spaces as one argument.
                    Process.Start("explorer.exe", "/select,\"" + Path.Combine(path, name) + "\"");
                } else {
                    UnityEngine.Debug.Log("ShowInExplorerOnClick. Path does NOT exist.");
                }
            } catch (Exception ex) {
                UnityEngine.Debug.Log("ShowInExplorerOnClick failed getting directoryName: " + ex.ToString() + " for " + this.imageURL);
            }
        }
    }
    
    /// <summary>
    /// Adds the parts in a fixed order: make, model, lens, focal length, exposure, f-number, ISO.
    /// Empty fields are skipped. A ", " is added only when result already has text, so there is
    /// never a leading separator.
    /// </summary>
    private string ComposeExifDescription() {
        string result = string.Empty;

        // The make is left out when the model already contains it, ignoring case. For example,
        // make "Canon" with model "Canon EOS R5" yields just "Canon EOS R5".
        if (!string.IsNullOrEmpty(this.jpegCameraMake) &&
            !this.jpegCameraModel.Contains(this.jpegCameraMake, StringComparison.OrdinalIgnoreCase)) {
            if (result.Length > 0) {
                result += ", ";
            }

            result += this.jpegCameraMake;
        }

        if (!string.IsNullOrEmpty(this.jpegCameraModel)) {
            if (result.Length > 0) {
                result += ", ";
            }

            // A model containing "QG7018" is shown as "QooCam EGO" instead of the raw model
            // string.
            if (this.jpegCameraModel.Contains("QG7018")) {
                result += "QooCam EGO";
            } else {
                result += this.jpegCameraModel;
            }

            // The check is case-sensitive, so only the lowercase spelling triggers it. The longer
            // patterns are replaced first, because the general "insta360" replacement would
            // otherwise change "insta360 one x" into "Insta360 one x", which the specific pattern
            // no longer matches. The replacements act on the whole result, including the make.
            if (result.Contains("insta360")) {
                result = result.Replace("insta360 one x", "Insta360 ONE X");
                result = result.Replace("insta360 evo", "Insta360 EVO");
                result = result.Replace("insta360", "Insta360");
            }
        }

        if (!string.IsNullOrEmpty(this.jpegLensModel)) {
            if (result.Length > 0) {
                result += ", ";
            }

            result += this.jpegLensModel;

            // Removes " DUAL FISHEYE" (case-sensitive) anywhere in the text built so far, not only
            // from the lens part.
            result = result.Replace(" DUAL FISHEYE", "");
        }

        // A focal length of exactly "0 mm" is skipped as uninformative. Any other text is added as
        // stored.
        if (!string.IsNullOrEmpty(this.jpegFocalLength) && !this.jpegFocalLength.Equals("0 mm")) {
            if (result.Length > 0) {
                result += ", ";
            }

            result += this.jpegFocalLength;
        }

        if (!string.IsNullOrEmpty(this.jpegExposureTime)) {
            if (result.Length > 0) {
                result += ", ";
            }

            // Handles exposures written as microseconds, for example "5000/1000000 sec". The text
            // before "/" parses to 5000, durationInSeconds becomes 0.005, and the reciprocal
            // 1000000 / 5000 = 200 gives "1/200 sec". The int cast truncates, so "3000/1000000
            // sec" yields 333.33… and shows as "1/333 sec". Any other format is added unchanged.
            if (this.jpegExposureTime.Contains("/") && this.jpegExposureTime.Contains("1000000 sec", StringComparison.OrdinalIgnoreCase)) {
                int indexOf = this.jpegExposureTime.IndexOf("/");
                string exposureTimeFraction = this.jpegExposureTime.Substring(0, indexOf);

                float exposureTimeFractionParsedFloat = 0.0f;
                Parsers.parseFloat(exposureTimeFraction, ref exposureTimeFractionParsedFloat, "composeStringWithOtherExifData jpegExposureTime");

                float durationInSeconds = (exposureTimeFractionParsedFloat / 1000000.0f);

                float oneOverDurationInSeconds = 0.0f;
                // durationInSeconds is zero exactly when the parsed numerator is zero, so this
                // check guards the division below. In that case the reciprocal stays 0 and the
                // text becomes "1/0 sec".
                if (durationInSeconds != 0.0f) {
                    oneOverDurationInSeconds = 1000000.0f / exposureTimeFractionParsedFloat;
                }

                result += "1/" + ((int)oneOverDurationInSeconds).ToString() + " sec";
            } else {
                result += this.jpegExposureTime;
            }
        }

        if (!string.IsNullOrEmpty(this.jpegFNumber)) {
            if (result.Length > 0) {
                result += ", ";
            }

            // The f-number is added exactly as stored, with no prefix.
            result += this.jpegFNumber;
        }

        if (!string.IsNullOrEmpty(this.jpegISO)) {
            if (result.Length > 0) {
                result += ", ";
            }

            // A prefix labels the bare number, so "100" shows as "ISO 100".
            result += "ISO " + this.jpegISO;
        }

        return result;
    }
}
