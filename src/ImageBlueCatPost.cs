/*
 * Reads a plain-text settings file for one image and copies recognised key and value lines into
 * this component's fields, and offers two checks that sort the current imageFormat into groups.
 * Each line is split on spaces and goes through two passes: first a branch chosen by the token
 * count (2, 3, 4, 6, 12 or 13) for fixed-shape keys, then a chain keyed only on the first token
 * for file names, quoted strings, date text and phobia lists, which may take any number of tokens.
 * Unknown keys, wrong token counts and out-of-range numbers are ignored and leave the field as it
 * was, so a later line with the same key overwrites an earlier one, while phobia and icon lines
 * append to their lists. The two format checks read imageFormat alone, so they reflect the file
 * only after it has been parsed into that field.
 */
using System.Diagnostics;
using System.Linq;
using ExifLibrary;
using MetadataExtractor;
using MetadataExtractor.Formats.Exif;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using System;
using UnityEngine.Rendering;

public partial class ImageBlueCat : MonoBehaviour
{
    /// <summary>
    /// Parses the whole file text in one call. Every scalar field is set only when its key appears
    /// with the right shape, so fields keep whatever values they held before the call when the file
    /// is silent about them. The log messages name imageURL, not the url argument.
    /// </summary>
    public void     fillInformationFromBlueCatFile(string file, string url)
    {
        // Replacing CRLF before lone CR turns each CRLF into a single break. Old Mac line endings
        // are then handled by the second replace, so all three styles split the same way below.
        file                        = file.Replace("\r\n", "\n");
        file                        = file.Replace("\r", "\n");
        // Blank lines and trailing breaks give empty entries, which the length check below drops.
        string[] lines              = file.Split('\n');

        foreach (var line in lines)
        {
            // The length test runs on the untrimmed line, so indentation counts. A line such as "a
            // b" (3 characters) is skipped. No key in use is short enough for this to drop a real
            // setting.
            if (line.Length < 5)
                continue;

            string trimmedLine = line.Trim();
            // Only the space character separates tokens, and runs of spaces give no empty tokens.
            // A tab stays inside a token, so a tab-separated line becomes one token and is skipped
            // by the next check.
            string[] tokens = trimmedLine.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);

            // Single-word lines carry no value and are dropped here. Because of this, every line
            // that reaches the second pass below has at least two tokens.
            if (tokens.Length <= 1)
                continue;

            // two token
            if (tokens.Length == 2)
            {
                // In this branch each key must have exactly one value. A line like "imageFormat
                // VR_360_mono extra" has three tokens and matches nothing in the count-based pass.
                if (tokens[0].Equals("imageEnvironment", System.StringComparison.OrdinalIgnoreCase))
                {
                    SetImageEnvironment(tokens[1]);
                }
                else if (tokens[0].Equals("imageFormat", System.StringComparison.OrdinalIgnoreCase))
                {
                    // Format names match case-insensitively, so "vr_360_mono" selects VR_360_mono.
                    // A name not in this chain leaves imageFormat unchanged rather than resetting
                    // it.
                    if (tokens[1].Equals("Regular_mono", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.Regular_mono;
                    }
                    else if (tokens[1].Equals("VR_180_mono", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.VR_180_mono;
                    }
                    else if (tokens[1].Equals("VR_180_mono_fisheye", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.VR_180_mono_fisheye;
                    }
                    else if (tokens[1].Equals("VR_180_stereo_left_right", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.VR_180_stereo_left_right;
                    }
                    else if (tokens[1].Equals("VR_180_stereo_top_down", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.VR_180_stereo_top_down;
                    }
                    else if (tokens[1].Equals("VR_180_stereo_fisheye_left_right", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.VR_180_stereo_fisheye_left_right;
                    }
                    else if (tokens[1].Equals("VR_180_stereo_fisheye_top_down", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.VR_180_stereo_fisheye_top_down;
                    }
                    else if (tokens[1].Equals("VR_180_stereo_fisheye_INSP_left_right", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.VR_180_stereo_fisheye_INSP_left_right;
                    }
                    else if (tokens[1].Equals("VR_180_stereo_VR_DOT_JPG_left_right", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.VR_180_stereo_VR_DOT_JPG_left_right;
                    }
                    else if (tokens[1].Equals("VR_180_stereo_fisheye_two_files", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.VR_180_stereo_fisheye_two_files;
                    }
                    else if (tokens[1].Equals("VR_360_mono", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.VR_360_mono;
                    }
                    else if (tokens[1].Equals("VR_360_mono_cubemap", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.VR_360_mono_cubemap;
                    }
                    else if (tokens[1].Equals("VR_360_mono_fisheye_left_right", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.VR_360_mono_fisheye_left_right;
                    }
                    else if (tokens[1].Equals("VR_360_mono_fisheye_top_down", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.VR_360_mono_fisheye_top_down;
                    }
                    else if (tokens[1].Equals("VR_360_mono_INSP_left_right", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.VR_360_mono_INSP_left_right;
                    }
                    else if (tokens[1].Equals("VR_360_stereo_VR_DOT_JPG_left_right", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.VR_360_stereo_VR_DOT_JPG_left_right;
                    }
                    else if (tokens[1].Equals("VR_360_mono_fisheye_two_files", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.VR_360_mono_fisheye_two_files;
                    }
                    else if (tokens[1].Equals("VR_360_stereo_left_right", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.VR_360_stereo_left_right;
                    }
                    else if (tokens[1].Equals("VR_360_stereo_top_down", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.VR_360_stereo_top_down;
                    }
                    else if (tokens[1].Equals("VR_360_stereo_cubemap", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.VR_360_stereo_cubemap;
                    }
                    else if (tokens[1].Equals("VR_180_stereo_left_right_canon52", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.VR_180_stereo_left_right_canon52;
                    }
                    else if (tokens[1].Equals("Regular_3D", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.Regular_3D;
                    }
                    else if (tokens[1].Equals("Regular_3D_half", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.Regular_3D_half;
                    }
                    else if (tokens[1].Equals("Regular_3D_top_down", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.Regular_3D_top_down;
                    }
                    else if (tokens[1].Equals("Regular_3D_top_down_half", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.Regular_3D_top_down_half;
                    }
                    else if (tokens[1].Equals("Cylinder_mono", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.Cylinder_mono;
                    }
                    else if (tokens[1].Equals("Cylinder_stereo_left_right", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.Cylinder_stereo_left_right;
                    }
                    else if (tokens[1].Equals("Cylinder_stereo_left_right_half", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.Cylinder_stereo_left_right_half;
                    }
                    else if (tokens[1].Equals("Cylinder_stereo_top_down", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.Cylinder_stereo_top_down;
                    }
                    else if (tokens[1].Equals("Cylinder_stereo_top_down_half", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.Cylinder_stereo_top_down_half;
                    } else if (tokens[1].Equals("Regular_3D_anaglyph", System.StringComparison.OrdinalIgnoreCase))
                    {
                        imageFormat = ImageFormat.Regular_3D_anaglyph;
                    }
                }
                else if (tokens[0].Equals("aesPassword", System.StringComparison.OrdinalIgnoreCase))
                {
                    // Only a value of exactly 16 characters is taken. Any other length is ignored
                    // and the previous value stays, so a shorter or longer value never partly
                    // replaces it.
                    if (tokens[1].Length == 16)
                    {
                        aesPassword = tokens[1];
                    }
                }
                else if (tokens[0].Equals("aesInitVector", System.StringComparison.OrdinalIgnoreCase))
                {
                    // Same rule as the password: exactly 16 characters, otherwise the old value is
                    // kept.
                    if (tokens[1].Length == 16)
                    {
                        aesInitVector = tokens[1];
                    }
                }
                else if (tokens[0].Equals("startRotationOffsetFor360", System.StringComparison.OrdinalIgnoreCase))
                {
                        // The parsed value goes straight into the field with no range check,
                        // unlike cinemaWallOffset below.
                        Parsers.     parseFloat(tokens[1], ref startRotationOffsetFor360, "fillInformationFromBlueCatFile startRotationOffsetFor360");
                }
                else if (tokens[0].Equals("scaleAudioBackgroundVolume", System.StringComparison.OrdinalIgnoreCase))
                {
                        Parsers.     parseFloat(tokens[1], ref scaleAudioBackgroundVolume, "fillInformationFromBlueCatFile scaleAudioBackgroundVolume");
                }
                else if (tokens[0].Equals("scaleAudioVoiceOverVolume", System.StringComparison.OrdinalIgnoreCase))
                {
                        Parsers.     parseFloat(tokens[1], ref scaleAudioVoiceOverVolume, "fillInformationFromBlueCatFile scaleAudioVoiceOverVolume");
                }
                else if (tokens[0].Equals("delayAudioBackgroundPlaybackMs", System.StringComparison.OrdinalIgnoreCase))
                {
                        // Both playback delays are parsed straight into their fields without
                        // bounds.
                        Parsers.     parseInt(tokens[1], ref delayAudioBackgroundPlaybackMs, true);
                }
                else if (tokens[0].Equals("delayAudioVoiceOverPlaybackMs", System.StringComparison.OrdinalIgnoreCase))
                {
                        Parsers.     parseInt(tokens[1], ref delayAudioVoiceOverPlaybackMs, true);
                }
                else if (tokens[0].Equals("cinemaWallOffset", System.StringComparison.OrdinalIgnoreCase))
                {
                    // The local shares the field's name, so the write below needs this. to reach
                    // the field. Parsing into the local first lets the range check reject a value
                    // without touching the field.
                    float cinemaWallOffset         = 0f;
                        Parsers.     parseFloat(tokens[1], ref cinemaWallOffset, "fillInformationFromBlueCatFile cinemaWallOffset");
                    
                    // Inclusive bounds: "cinemaWallOffset 4.5" is taken, "cinemaWallOffset 5" is
                    // dropped and the old offset stays.
                    if (cinemaWallOffset >= -3.5f && cinemaWallOffset <= 4.5f)
                    {
                        this.cinemaWallOffset = cinemaWallOffset;
                    }
                }
                else if (tokens[0].Equals("autoSwitchToNextImageSeconds", System.StringComparison.OrdinalIgnoreCase))
                {
                    float new_val         = 0f;
                        Parsers.     parseFloat(tokens[1], ref new_val, "fillInformationFromBlueCatFile autoSwitchToNextImageSeconds");
                    
                    // Values below minTimeAutoSwitchSeconds are ignored, so a too-short interval
                    // cannot replace a valid one.
                    if (new_val >= minTimeAutoSwitchSeconds)
                    {
                        this.autoSwitchToNextImageSeconds = new_val;
                    }
                }
                else if (tokens[0].Equals("minimumAgeRequiredToWatch", System.StringComparison.OrdinalIgnoreCase))
                {
                    // The local starts at -1, which the range check rejects, so the field changes
                    // only when the parsed value lands in 0..99.
                    int newMin         = -1;
                        Parsers.     parseInt(tokens[1], ref newMin, true);
                    
                    if (newMin >= 0 && newMin <= 99)
                    {
                        this.minimumAgeRequiredToWatch = newMin;
                    }
                }
                else if (tokens[0].Equals("captureTimeSecond", System.StringComparison.OrdinalIgnoreCase))
                {
                    int newVal         = -1;
                        Parsers.     parseInt(tokens[1], ref newVal, true);
                    
                    // Each capture-time part below starts from -1 and is kept only inside its
                    // calendar range: seconds and minutes 0..59, hours 0..23.
                    if (newVal >= 0 && newVal <= 59)
                    {
                        this.captureTimeSecond = newVal;
                    }
                }
                else if (tokens[0].Equals("captureTimeMinute", System.StringComparison.OrdinalIgnoreCase))
                {
                    int newVal         = -1;
                        Parsers.     parseInt(tokens[1], ref newVal, true);

                    if (newVal >= 0 && newVal <= 59)
                    {
                        this.captureTimeMinute = newVal;
                    }
                }
                else if (tokens[0].Equals("captureTimeHour", System.StringComparison.OrdinalIgnoreCase))
                {
                    int newVal         = -1;
                        Parsers.     parseInt(tokens[1], ref newVal, true);

                    if (newVal >= 0 && newVal <= 23)
                    {
                        this.captureTimeHour = newVal;
                    }
                }
                else if (tokens[0].Equals("captureTimeDay", System.StringComparison.OrdinalIgnoreCase))
                {
                    int newVal         = -1;
                        Parsers.     parseInt(tokens[1], ref newVal, true);
                    
                    // Day is checked against 1..31 alone, not against the month, so day 31 is
                    // accepted with month 2.
                    if (newVal >= 1 && newVal <= 31)
                    {
                        this.captureTimeDay = newVal;
                    }
                }
                else if (tokens[0].Equals("captureTimeMonth", System.StringComparison.OrdinalIgnoreCase))
                {
                    int newVal         = -1;
                        Parsers.     parseInt(tokens[1], ref newVal, true);
                    
                    // Months count from 1, so "captureTimeMonth 0" is rejected.
                    if (newVal >= 1 && newVal <= 12)
                    {
                        this.captureTimeMonth = newVal;
                    }
                }
                else if (tokens[0].Equals("captureTimeYear", System.StringComparison.OrdinalIgnoreCase))
                {
                        // The year has no range check and is parsed straight into the field.
                        Parsers.     parseInt(tokens[1], ref captureTimeYear, true);
                }
                else if (tokens[0].Equals("loopAudioBackground", System.StringComparison.OrdinalIgnoreCase))
                {
                    // Each boolean key below is true only for the word "true" in any case; any
                    // other value such as "yes" or "1" sets false. A present key therefore always
                    // overwrites the flag.
                    loopAudioBackground = tokens[1].Equals("true", System.StringComparison.OrdinalIgnoreCase);
                }
                else if (tokens[0].Equals("loopAudioVoiceOver", System.StringComparison.OrdinalIgnoreCase))
                {
                    loopAudioVoiceOver = tokens[1].Equals("true", System.StringComparison.OrdinalIgnoreCase);
                }
                else if (tokens[0].Equals("mapProvided", System.StringComparison.OrdinalIgnoreCase))
                {
                    mapProvided = tokens[1].Equals("true", System.StringComparison.OrdinalIgnoreCase);
                }
                else if (tokens[0].Equals("imageTimelineActive", System.StringComparison.OrdinalIgnoreCase))
                {
                    imageTimelineActive = tokens[1].Equals("true", System.StringComparison.OrdinalIgnoreCase);
                }
                else if (tokens[0].Equals("trimFilenameStart", System.StringComparison.OrdinalIgnoreCase))
                {
                    trimFilenameStart = tokens[1].Equals("true", System.StringComparison.OrdinalIgnoreCase);
                }
                else if (tokens[0].Equals("showCopyright", System.StringComparison.OrdinalIgnoreCase))
                {
                    showCopyright = tokens[1].Equals("true", System.StringComparison.OrdinalIgnoreCase);
                }
                else if (tokens[0].Equals("showGPS", System.StringComparison.OrdinalIgnoreCase))
                {
                    showGPS = tokens[1].Equals("true", System.StringComparison.OrdinalIgnoreCase);
                }
                else if (tokens[0].Equals("showDate", System.StringComparison.OrdinalIgnoreCase))
                {
                    showDate = tokens[1].Equals("true", System.StringComparison.OrdinalIgnoreCase);
                }
                else if (tokens[0].Equals("showExif", System.StringComparison.OrdinalIgnoreCase))
                {
                    showExif = tokens[1].Equals("true", System.StringComparison.OrdinalIgnoreCase);
                }
                else if (tokens[0].Equals("showTime", System.StringComparison.OrdinalIgnoreCase))
                {
                    showTime = tokens[1].Equals("true", System.StringComparison.OrdinalIgnoreCase);
                }
                else if (tokens[0].Equals("showOnlyYear", System.StringComparison.OrdinalIgnoreCase))
                {
                    showOnlyYear = tokens[1].Equals("true", System.StringComparison.OrdinalIgnoreCase);
                }
                else if (tokens[0].Equals("forceKeepRotationOff", System.StringComparison.OrdinalIgnoreCase))
                {
                    forceKeepRotationOff = tokens[1].Equals("true", System.StringComparison.OrdinalIgnoreCase);
                }
                else if (tokens[0].Equals("forceHighestResolution", System.StringComparison.OrdinalIgnoreCase))
                {
                    forceHighestResolution = tokens[1].Equals("true", System.StringComparison.OrdinalIgnoreCase);
                }
                else if (tokens[0].Equals("disableImageSwitchSound", System.StringComparison.OrdinalIgnoreCase))
                {
                    disableImageSwitchSound = tokens[1].Equals("true", System.StringComparison.OrdinalIgnoreCase);
                }
                else if (tokens[0].Equals("disabledBackgroundForLowFov", System.StringComparison.OrdinalIgnoreCase))
                {
                    disabledBackgroundForLowFov = tokens[1].Equals("true", System.StringComparison.OrdinalIgnoreCase);
                }
                else if (tokens[0].Equals("allowMoreAliasing", System.StringComparison.OrdinalIgnoreCase))
                {
                    allowMoreAliasing = tokens[1].Equals("true", System.StringComparison.OrdinalIgnoreCase);
                }
                else if (tokens[0].Equals("lowerMusicDuringVoiceover", System.StringComparison.OrdinalIgnoreCase))
                {
                    lowerMusicDuringVoiceover = tokens[1].Equals("true", System.StringComparison.OrdinalIgnoreCase);
                }
                else if (tokens[0].Equals("swapLeftRight", System.StringComparison.OrdinalIgnoreCase))
                {
                    swapLeftRight = tokens[1].Equals("true", System.StringComparison.OrdinalIgnoreCase);
                }
                else if (tokens[0].Equals("cylinderPanoramaHorizontalDegrees", System.StringComparison.OrdinalIgnoreCase))
                {
                    float newParam         = 0f;
                        Parsers.     parseFloat(tokens[1], ref newParam, "fillInformationFromBlueCatFile cylinderPanoramaHorizontalDegrees");
                    // Both bounds are inclusive and come from minCylinderPanormaDegrees and
                    // maxCylinderPanormaDegrees; values outside keep the previous degree count.
                    if (newParam >= minCylinderPanormaDegrees && newParam <= maxCylinderPanormaDegrees)
                    {
                        cylinderPanoramaHorizontalDegrees = newParam;
                    }
                }
                else if (tokens[0].Equals("phobia", System.StringComparison.OrdinalIgnoreCase))
                {
                    // success without intensity
                    // The name is stored lowercased with no intensity and no masked area. Repeated
                    // lines add repeated entries.
                    phobiaElements.Add(new PhobiaElement(tokens[1].ToLower(), false));
                    // This is the two-token phobia form; the three-token and six-token forms
                    // further down build the element with an intensity or a masked area instead.
                    Debug.Log ("New phobia " + tokens[1].ToLower () + " was added to image " + imageURL);
                }
            } 
            else if (tokens.Length == 3)
            {
                // Width and height start at 0, so "imageResolution 4096 2048" gives (4096, 2048)
                // and the vector is replaced even if a value fails to parse.
                if (tokens[0].Equals("imageResolution", System.StringComparison.OrdinalIgnoreCase))
                {
                    int val1           = 0;
                    int val2           = 0;
                        Parsers.         parseInt(tokens[1], ref val1, true);
                        Parsers.         parseInt(tokens[2], ref val2, true);
                        imageResolution = new Vector2(val1, val2);
                }
                else if (tokens[0].Equals("gpsLongLatAltitude", System.StringComparison.OrdinalIgnoreCase))
                {
                        // The three-token form has no altitude, so "0.0" is passed as the third
                        // component. Here x is longitude and y latitude.
                        Parsers.         parseVector3(tokens[1], tokens[2], "0.0", ref gpsLongLatAltitude);
                    
                    // The latitude-first copy and the two jpeg fields follow only when both
                    // coordinates are non-zero. Example: "gpsLongLatAltitude 13.4 52.5" gives
                    // gpsLatLongAltitude (52.5, 13.4, 0), jpegGPSLatitude 52.5 and
                    // jpegGPSLongitude 13.4. A point with a zero coordinate updates only
                    // gpsLongLatAltitude. jpegGPSAltitude is not touched in this form.
                    if (gpsLongLatAltitude.x != 0f && gpsLongLatAltitude.y != 0f)
                    {
                        gpsLatLongAltitude = new Vector3(gpsLongLatAltitude.y, gpsLongLatAltitude.x, gpsLongLatAltitude.z);
                        
                        jpegGPSLatitude = gpsLongLatAltitude.y;
                    }
                    // Same condition as above, so latitude and longitude are written together or
                    // not at all.
                    if (gpsLongLatAltitude.x != 0f && gpsLongLatAltitude.y != 0f)
                    {
                        jpegGPSLongitude = gpsLongLatAltitude.x;
                    }
                }
                else if (tokens[0].Equals("gpsLatLongAltitude", System.StringComparison.OrdinalIgnoreCase))
                {
                        // Latitude-first order: x is latitude and y longitude, so the mirror
                        // vector gets them swapped and jpegGPSLatitude takes x.
                        Parsers.         parseVector3(tokens[1], tokens[2], "0.0", ref gpsLatLongAltitude);
                    
                    if (gpsLatLongAltitude.x != 0f && gpsLatLongAltitude.y != 0f)
                    {
                        gpsLongLatAltitude = new Vector3(gpsLatLongAltitude.y, gpsLatLongAltitude.x, gpsLongLatAltitude.z);

                        jpegGPSLatitude = gpsLatLongAltitude.x;
                    }
                    if(gpsLatLongAltitude.x != 0f && gpsLatLongAltitude.y != 0f)
                    {
                        jpegGPSLongitude = gpsLatLongAltitude.y;
                    }
                }
                else if (tokens[0].Equals("phobia", System.StringComparison.OrdinalIgnoreCase))
                {
                    // success with intensity
                    PhobiaElement.IntensityLevel intensity    = PhobiaElement.IntensityLevel.unknown;
                    // Intensity defaults to unknown; a word other than low, medium or high, such
                    // as "extreme", still adds the phobia with unknown intensity.
                    if (tokens[2].Equals("low", System.StringComparison.OrdinalIgnoreCase))
                    {
                        intensity = PhobiaElement.IntensityLevel.low;
                    }
                    else if (tokens[2].Equals("medium", System.StringComparison.OrdinalIgnoreCase))
                    {
                        intensity = PhobiaElement.IntensityLevel.medium;
                    }
                    else if (tokens[2].Equals("high", System.StringComparison.OrdinalIgnoreCase))
                    {
                        intensity = PhobiaElement.IntensityLevel.high;
                    }

                    // The name is lowercased so later lookups need not care about case; duplicates
                    // are not checked, so repeated lines add repeated entries.
                    phobiaElements.Add(new PhobiaElement(tokens[1].ToLower(), intensity));
                    Debug.Log ("New phobia " + tokens[1].ToLower() + " with intensity " + intensity +" was added to image " + imageURL);
                }
            }
            else if (tokens.Length == 4)
            {
                // The four-token form carries an explicit altitude token in the same
                // longitude-first order as the three-token case.
                if (tokens[0].Equals("gpsLongLatAltitude", System.StringComparison.OrdinalIgnoreCase))
                {
                        Parsers.         parseVector3(tokens[1], tokens[2], tokens[3], ref gpsLongLatAltitude);
                    
                    // Unlike the three-token form, a non-zero altitude alone is enough.
                    // "gpsLongLatAltitude 0 0 350" copies the mirror and sets jpeg latitude and
                    // longitude to 0 and altitude to 350, while "gpsLongLatAltitude 10 0 0"
                    // updates only gpsLongLatAltitude.
                    if ((gpsLongLatAltitude.x != 0f && gpsLongLatAltitude.y != 0f) || gpsLongLatAltitude.z != 0f)
                    {
                        gpsLatLongAltitude = new Vector3(gpsLongLatAltitude.y, gpsLongLatAltitude.x, gpsLongLatAltitude.z);

                        jpegGPSLatitude = gpsLongLatAltitude.y;
                    }
                    if ((gpsLongLatAltitude.x != 0f && gpsLongLatAltitude.y != 0f) || gpsLongLatAltitude.z != 0f)
                    {
                        jpegGPSLongitude = gpsLongLatAltitude.x;
                    }
                    // Only the four-token forms write jpegGPSAltitude, under the same condition as
                    // the coordinates.
                    if ((gpsLongLatAltitude.x != 0f && gpsLongLatAltitude.y != 0f) || gpsLongLatAltitude.z != 0f)
                    {
                        jpegGPSAltitude = gpsLongLatAltitude.z;
                    }
                }
                // token.Length == 4
                else if (tokens[0].Equals("imageEnvironmentEffectColor", System.StringComparison.OrdinalIgnoreCase))
                {
                    // Components are read as 0..255 integers and scaled by 1/255: 255 gives 1.0
                    // and 51 gives 0.2. There is no clamping, so 510 gives 2.0. Only r, g and b
                    // change; the color's alpha keeps its previous value.
                    int val3           = 0;
                    int val1           = 0;
                    int val2           = 0;
                        Parsers.         parseInt(tokens[1], ref val1, true);
                        Parsers.         parseInt(tokens[2], ref val2, true);
                        Parsers.         parseInt(tokens[3], ref val3, true);
                        imageEnvironmentEffectColor.r = val1 / 255f;
                        imageEnvironmentEffectColor.g = val2 / 255f;
                        imageEnvironmentEffectColor.b = val3 / 255f;
                }
                else if (tokens[0].Equals("gpsLatLongAltitude", System.StringComparison.OrdinalIgnoreCase))
                {
                        // Latitude-first four-token form: the same combined condition as above
                        // guards the mirror and all three jpeg fields.
                        Parsers.         parseVector3(tokens[1], tokens[2], tokens[3], ref gpsLatLongAltitude);
                    
                    if ((gpsLatLongAltitude.x != 0f && gpsLatLongAltitude.y != 0f) || gpsLatLongAltitude.z != 0f)
                    {
                        gpsLongLatAltitude = new Vector3(gpsLatLongAltitude.y, gpsLatLongAltitude.x, gpsLatLongAltitude.z);

                        jpegGPSLatitude = gpsLatLongAltitude.x;
                    }
                    if ((gpsLatLongAltitude.x != 0f && gpsLatLongAltitude.y != 0f) || gpsLatLongAltitude.z != 0f)
                    {
                        jpegGPSLongitude = gpsLatLongAltitude.y;
                    }
                    if ((gpsLatLongAltitude.x != 0f && gpsLatLongAltitude.y != 0f) || gpsLatLongAltitude.z != 0f)
                    {
                        jpegGPSAltitude = gpsLatLongAltitude.z;
                    }
                }
            }
            else if (tokens.Length == 6)
            {
                // The layout is name, then x, y, width and height of the masked area. A five-token
                // phobia line matches no branch in this pass and is ignored.
                if (tokens[0].Equals("phobia", System.StringComparison.OrdinalIgnoreCase))
                {
                    // success with mitigated
                    float x                       = 0f;
                    float y                       = 0f;
                    float width                   = 0f;
                    float height                  = 0f;
                        Parsers.                     parseFloat(tokens[2], ref x, "fillInformationFromBlueCatFile phobia");
                        Parsers.                     parseFloat(tokens[3], ref y, "fillInformationFromBlueCatFile phobia");
                        Parsers.                     parseFloat(tokens[4], ref width, "fillInformationFromBlueCatFile phobia");
                        Parsers.                     parseFloat(tokens[5], ref height, "fillInformationFromBlueCatFile phobia");
                    
                    // Rect takes the values in file order: position first, then size.
                    Rect mitigationArea           = new Rect(x, y, width, height);
                    // The true argument marks this element as carrying a masked area; the name is
                    // lowercased like the other phobia forms.
                    phobiaElements.Add(new PhobiaElement(tokens[1].ToLower(), mitigationArea, true));
                    Debug.Log("New phobia " + tokens[1].ToLower() + " was added with mitigated true and rect: " + x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + y.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + width.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + height.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + imageURL);
                }
            }
            else if (tokens.Length == 12 || tokens.Length == 13)
            {
                // Token layout: text, label, start time, duration, position x y z, scale, tint r g
                // b, and an optional opacity as the thirteenth token. Since tokens split on
                // spaces, the text and label cannot contain spaces.
                if (tokens[0].Equals("icon", System.StringComparison.OrdinalIgnoreCase))
                {
                    ImageIcon     item       = new ImageIcon();
                    item.Text                 = tokens[1];
                    item.Label                = tokens[2];
                        // Each number is parsed straight into the new item's field through a ref,
                        // with no range checks.
                        Parsers.             parseFloat(tokens[3], ref item.StartTime, "fillInformationFromBlueCatFile icon");

                        Parsers.             parseFloat(tokens[4], ref item.Duration, "fillInformationFromBlueCatFile icon");

                        // Three tokens (indexes 5, 6 and 7) form the position vector.
                        Parsers.             parseVector3(tokens[5], tokens[6], tokens[7], ref item.Position);

                        Parsers.             parseFloat(tokens[8], ref item.Scale, "fillInformationFromBlueCatFile icon");

                    int     val1           = 0;
                    int     val2           = 0;
                    int     val3           = 0;
                    Parsers.parseInt(tokens[9], ref val1, true);
                    Parsers.parseInt(tokens[10], ref val2, true);
                    Parsers.parseInt(tokens[11], ref val3, true);
                    // Tint uses 0..255 integers like the environment color; the three-argument
                    // Color constructor sets alpha to 1.
                    item.Tint                 = new Color(val1 / 255f, val2 / 255f, val3 / 255f);

                    // Without the thirteenth token, Opacity keeps whatever value the new ImageIcon
                    // started with.
                    if (tokens.Length == 13)
                    {
                            Parsers.         parseFloat(tokens[12], ref item.Opacity, "fillInformationFromBlueCatFile icon");
                    }
                    
                    // An Opacity of 0 after parsing, whether from an explicit 0 or left unset, is
                    // replaced by 490. Inside this branch the token count is always 12 or 13.
                    if (tokens.Length == 2 || item.Opacity == 0)
                    {
                        item.Opacity          = 490f;
                    }

                    Debug.Log("Item: " + item.Text + " target: " + item.Label + " azi: " + item.StartTime + " elev: " + item.Duration + " rot: " + item.Position + " Depth: " + item.Opacity);
                    // Every icon line appends a new item; nothing removes or merges earlier ones.
                    icons.Add(item);
                }
            }
            
            // The second pass runs for every line after the count-based one and depends only on
            // the first token. This condition always holds because single-token lines were already
            // skipped. No key here also appears in the first pass, so a line is handled at most
            // once.
            if (tokens.Length >= 2)
            {
                // A file name may contain spaces, so all remaining tokens are joined back
                // together.
                if (tokens[0].Equals("audioBackgroundFile", System.StringComparison.OrdinalIgnoreCase))
                {
                    string      foundFilename = tokens[1];

                    // Rejoining uses one space, so "audioBackgroundFile my  song.mp3" becomes "my
                    // song.mp3": runs of spaces inside the name collapse to one.
                    for (int i = 2; i < tokens.Length; ++i)
                    {
                        foundFilename = foundFilename + " " + tokens[i];
                    }

                    if (!string.IsNullOrEmpty(foundFilename))
                    {
                        if (!FileHelper.isResourceFile(foundFilename))
                        {
                            audioBackgroundFile = foundFilename;
                        }
                        else
                        {
                            audioBackgroundFile = foundFilename;
                        }
                        // audioBackgroundFileOriginal is set only here, to the same name, so both
                        // fields agree right after parsing.
                        audioBackgroundFileOriginal = audioBackgroundFile;
                    }
                }
                else if (tokens[0].Equals("audioVoiceOverFile", System.StringComparison.OrdinalIgnoreCase))
                {
                    // The voice-over name is rejoined the same way but has no separate copy of the
                    // original value.
                    audioVoiceOverFile = tokens[1];

                    for (int i = 2; i < tokens.Length; ++i)
                    {
                        audioVoiceOverFile = audioVoiceOverFile + " " + tokens[i];
                    }
                }
                else if (tokens[0].Equals("description", System.StringComparison.OrdinalIgnoreCase))
                {
                    // Quotes are searched in the raw line, not the trimmed one, so indentation
                    // shifts both indexes. Text runs from the first to the last quote, so quotes
                    // inside the text are kept.
                    int startQuoteIndex         = line.IndexOf("\"");
                    int lastQuoteIndex          = line.LastIndexOf("\"");

                    // On either warning the previous description stays unchanged.
                    if(startQuoteIndex == -1)
                    {
                        Debug.Log ("Warning. Item description found for " + imageURL + ", but no first quote");
                    }
                    else if (lastQuoteIndex == startQuoteIndex)
                    {
                        Debug.Log ("Warning. Item description found for " + imageURL + ". Found first quote, but no closing second quote. Newlines are not allowed.");
                    }
                    // found the quotes 
                    else if(startQuoteIndex > "description".Length && lastQuoteIndex > ("description".Length + 2))
                    {
                        // The stored text is capped at maxDescriptionLength characters. A pair of empty
                        // quotes gives an empty string.
                        int foundSize = Mathf.Min(maxDescriptionLength, lastQuoteIndex - startQuoteIndex - 1);
                        // For description "Hello", the opening quote is at index 12 and the
                        // closing one at 18, giving 18 - 12 - 1 = 5 characters, so the text is
                        // Hello. The index tests above require the opening quote to come after the
                        // key.
                        description = line.Substring(startQuoteIndex+ 1, foundSize);
                        // Only the description turns the two characters backslash and n into a
                        // real line break, since the file format does not allow raw newlines
                        // inside quotes.
                        description = description.Replace("\\n", "\n");
                    }
                }
                else if (tokens[0].Equals("copyright", System.StringComparison.OrdinalIgnoreCase))
                {
                    int startQuoteIndex           = line.IndexOf("\"");
                    int lastQuoteIndex            = line.LastIndexOf("\"");
                    
                    if(startQuoteIndex == -1)
                    {
                        Debug.Log ("Warning. Item copyright found for " + imageURL + ", but no first quote");
                    }
                    else if (lastQuoteIndex == startQuoteIndex)
                    {
                        Debug.Log ("Warning. Item copyright found for " + imageURL + ". Found first quote, but no closing second quote. Newlines are not allowed.");
                    }
                    // found the quotes 
                    else if(startQuoteIndex > "copyright".Length && lastQuoteIndex > ("copyright".Length + 2))
                    {
                        int foundSizeCr       = Mathf.Min(maxCopyrightLength, lastQuoteIndex - startQuoteIndex - 1);
                        copyright= line.Substring(startQuoteIndex+ 1, foundSizeCr);
                    }
                }
                else if (tokens[0].Equals("imageName", System.StringComparison.OrdinalIgnoreCase))
                {
                    // Image names use the same first-to-last quote rule; a missing or unclosed
                    // quote only logs a warning and keeps the old name.
                    int startQuoteIndex           = line.IndexOf("\"");
                    int lastQuoteIndex            = line.LastIndexOf("\"");

                    if (startQuoteIndex == -1)
                    {
                        Debug.Log("Warning. Item imageName found for " + imageURL + ", but no first quote");
                    }
                    else if (lastQuoteIndex == startQuoteIndex)
                    {
                        Debug.Log("Warning. Item imageName found for " + imageURL + ". Found first quote, but no closing second quote. Newlines are not allowed.");
                    }
                    // found the quotes 
                    else if (startQuoteIndex > "imageName".Length && lastQuoteIndex > ("imageName".Length + 2))
                    {
                        // The image name is capped at maxImageNameLength characters.
                        int foundSize         = Mathf.Min(maxImageNameLength, lastQuoteIndex - startQuoteIndex - 1);
                        // For imageName "Lake", the quotes sit at 10 and 15, giving 15 - 10 - 1 =
                        // 4 characters.
                        imageName             = line.Substring(startQuoteIndex + 1, foundSize);
                    }
                }
                else if (tokens[0].Equals("phobiaBackgroundAudio"))
                {
                    // This key is matched case-sensitively, unlike most keys above. Every
                    // following token is one phobia name, lowercased and appended; repeated names
                    // are added again.
                    for (int i = 1; i < tokens.Length; ++i)
                    {
                        Debug.Log(tokens[i].ToLower() + " phobia was added to the background audio. " + imageURL);
                        backgroundPhobiaElements.Add(tokens[i].ToLower());
                    }
                }
                else if (tokens[0].Equals("phobiaVoiceOverAudio"))
                {
                    // Same rules as the background list: a case-sensitive key, and each token
                    // lowercased and appended without a duplicate check.
                    for (int i = 1; i < tokens.Length; ++i)
                    {
                        Debug.Log(tokens[i].ToLower() + " phobia was added to the voice over audio. " + imageURL);
                        voiceOverPhobiaElements.Add(tokens[i].ToLower());
                    }
                }
                else if (tokens[0].Equals("jpegDateTime"))
                {
                    // The date text is kept as a plain string, with its tokens rejoined by single
                    // spaces; the key is matched case-sensitively and no format check is done.
                    jpegDateTime = tokens[1];

                    for (int i = 2; i < tokens.Length; i = i+1)
                    {
                        jpegDateTime = jpegDateTime + " " + tokens[i];
                    }
                }
                else if (tokens[0].Equals("jpegDateTimeOriginal"))
                {
                    // Same handling as jpegDateTime: the tokens are rejoined with single spaces
                    // and no parsing or validation is done.
                    jpegDateTimeOriginal = tokens[1];

                    for (int i = 2; i < tokens.Length; i = i + 1)
                    {
                        jpegDateTimeOriginal = jpegDateTimeOriginal + " " + tokens[i];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true for exactly eight formats: Regular_mono, Regular_3D, Regular_3D_half,
    /// VR_180_stereo_left_right, Cylinder_stereo_left_right, VR_180_stereo_left_right_canon52,
    /// Cylinder_mono and VR_360_mono_cubemap. Every other format gives false, including
    /// VR_180_mono, VR_360_mono, the top-down layouts and Regular_3D_anaglyph.
    /// </summary>
    public bool IsStereoFormat2()
    {
        if (imageFormat == ImageFormat.Regular_mono)
        {
            return true;
        }
        else if (imageFormat == ImageFormat.Regular_3D)
        {
            return true;
        }
        else if (imageFormat == ImageFormat.Regular_3D_half)
        {
            return true;
        }
        else if (imageFormat == ImageFormat.VR_180_mono)
        {
            return false;
        }
        else if (imageFormat == ImageFormat.VR_180_stereo_left_right)
        {
            return true;
        }
        else if (imageFormat == ImageFormat.Cylinder_stereo_left_right)
        {
            return true;
        }
        else if (imageFormat == ImageFormat.VR_180_stereo_left_right_canon52)
        {
            return true;
        }
        else if (imageFormat == ImageFormat.Cylinder_mono)
        {
            return true;
        }
        else if (imageFormat == ImageFormat.VR_360_mono)
        {
            return false;
        }
        else if (imageFormat == ImageFormat.VR_360_mono_cubemap)
        {
            return true;
        }
        else
        {
            // Any format not named above, including enum values added later, falls through to
            // false.
            return false;
        }
    }

    /// <summary>
    /// Returns true for exactly ten formats, all named in the checks below. Regular_mono,
    /// Cylinder_mono and VR_360_mono_cubemap give true from both this method and IsStereoFormat2,
    /// so callers cannot treat the two results as opposites.
    /// </summary>
    public bool isMonoFormat()
    {
        if (imageFormat == ImageFormat.VR_360_mono)
        {
            return true;
        }
        else if (imageFormat == ImageFormat.VR_360_mono_cubemap)
        {
            return true;
        }
        else if (imageFormat == ImageFormat.VR_180_mono)
        {
            return true;
        }
        else if (imageFormat == ImageFormat.VR_180_mono_fisheye)
        {
            return true;
        }
        else if (imageFormat == ImageFormat.VR_360_mono_fisheye_left_right)
        {
            return true;
        }
        else if (imageFormat == ImageFormat.VR_360_mono_fisheye_top_down)
        {
            return true;
        }
        else if (imageFormat == ImageFormat.VR_360_mono_INSP_left_right)
        {
            return true;
        }
        else if (imageFormat == ImageFormat.VR_360_mono_fisheye_two_files)
        {
            return true;
        }
        else if (imageFormat == ImageFormat.Regular_mono)
        {
            return true;
        }
        else if (imageFormat == ImageFormat.Cylinder_mono)
        {
            return true;
        }
        else
        {
            // Every stereo, 3D and anaglyph format, and any format not listed above, gives false.
            return false;
        }
    }
}
