/*
 * Holds one image's settings as public fields on a Unity component: textures, audio clips and
 * their delays, display, blend, rotation and filter options, and JPEG size and GPS values. Load
 * reads a whole text file and hands its contents, with the file's folder, to
 * fillInformationFromBlueCatFile. Errors while opening, reading or parsing the file are logged,
 * and Load returns without throwing.
 */
using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;
using System.Diagnostics;
using System;
using UnityEngine.UI;
using System.Runtime.CompilerServices;
using ExifLibrary;
using TMPro;
using UnityEngine.Networking;
using Newtonsoft.Json;

public partial class ImageBlueCat : MonoBehaviour
{
    #region members

    public Texture2D image;
    public Texture2D image2;
    public Texture2D imageThumbnail;
    public Texture2D imageThumbnailMedium;
    public Texture2D depthImage;
    public Sprite mapSprite;
    public AudioClip audioBackgroundClip;
    public AudioClip audioVoiceOverClip;
    public bool loopAudioVoiceOver;
    public int delayAudioBackgroundPlaybackMs;
    public int delayAudioVoiceOverPlaybackMs;
    public float autoSwitchToNextImageSeconds;
    public const float minTimeAutoSwitchSeconds = 3.0f;
    public bool mapProvided;
    public ImageFormat imageFormat;
    public ImageFilter imageFilter;
    public ImageEnvironment imageEnvironment;
    private const int MaxThumbnailWidth = 300;
    private const int DefaultFormatCode2 = 60;
    private const int DefaultFormatCode = 100;
    // Upper bounds for the description, copyright and image name texts read by fillInformationFromBlueCatFile.
    private const int maxDescriptionLength = 10000;
    private const int maxCopyrightLength = 10000;
    private const int maxImageNameLength = 10000;
    public bool showCopyright;
    public bool showOnlyYear;
    public bool blueCatInfoHasBeenLoaded;
    public float compassDirection;
    public float startRotationOffsetFor360;
    public BlendMode blendMode;
    public float blendTime;
    public float blendOffset;
    public bool swapLeftRight;
    public bool trimFilenameStart;
    public bool forceKeepRotationOff;
    public bool disableImageSwitchSound;
    public int minimumAgeRequiredToWatch;
    public int internalInt0;
    public int jpegWidth;
    public int jpegHeight;
    public int jpegOriginalWidth;
    public int jpegOriginalHeight;
    public float jpegGPSLatitude;
    public float jpegGPSLongitude;
    public float jpegGPSAltitude;
    public bool jpegFoundXMP;
    public bool jpegHasGAudio;
    public float cinemaWallOffset;
    public bool disabledBackgroundForLowFov;
    public bool forceHighestResolution;
    public bool autoSwitchNextCountdownSet;
    public bool internalIsMPO;
    public float cylinderPanoramaHorizontalDegrees;
    public const float minCylinderPanormaDegrees = 50.0f;
    public const float maxCylinderPanormaDegrees = 360.0f;
    public ImageRotation imageRotation;
    public bool allowMoreAliasing;
    public bool lowerMusicDuringVoiceover;
    #endregion

    /// <summary>
    /// Reads the file specified and fills in the image information from its contents.
    /// </summary>
    /// <param name="aFileName">A file name with a full path.</param>
    /// <returns></returns>
    public void Load(string aFileName)
    {

        // The folder is taken before any prefix is added, so the parser always gets the plain
        // folder path even when the file name is rewritten below.
        string directory = Path.GetDirectoryName(aFileName);
        // Windows paths of 260 characters or more need the extended-length prefix. For example, a
        // 300-character path becomes 304 characters starting with \\?\. A name that already has
        // the prefix is left as it is, so it is never doubled.
        if (aFileName.Length >= 260 && (!aFileName.StartsWith(@"\\?\")))
        {

            UnityEngine.Debug.Log("Load. fileName Length: " + aFileName.Length);
            aFileName = @"\\?\" + aFileName;
            UnityEngine.Debug.Log("Load. Changed fileName to: " + aFileName);
        }
        try
        {
            // FileShare.ReadWrite lets the file open even while another process has it open for
            // reading or writing.
            using (var fs = new FileStream(aFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (var sr = new StreamReader(fs))
                {
                    // The whole file is read into one string before parsing, so the stream is
                    // closed only after the parser has run.
                    var contents = sr.ReadToEnd();
                    // The file's folder is passed as the second argument to the parser that fills in
                    // the fields.
                    fillInformationFromBlueCatFile(contents, directory);
                }
            }
        }
        catch (IOException e)
        {
            // The catches run from most to least specific: IOException first, then
            // UnauthorizedAccessException, then any other Exception. The last one also catches
            // exceptions thrown inside fillInformationFromBlueCatFile, so the fields may be left
            // partly filled in.
            UnityEngine.Debug.Log("Load. IOException for " + aFileName + " " + e.Message);
        }
        catch (UnauthorizedAccessException f)
        {
            UnityEngine.Debug.Log("Load. UnauthorizedAccessException for " + aFileName + " " + f.Message);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("Load. Exception for " + aFileName + " " + e.Message);
        }
    }
}
