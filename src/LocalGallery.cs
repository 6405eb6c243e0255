/*
 * Builds a timeline of thumbnails for local images and videos and shows the chosen entry in the
 * large raw image. Imports enter through CreateTimelineThumbnails, which drops missing and
 * already-present paths, writes the import warning text, and then calls CreateTimelineThumbnail
 * for each remaining path. Each new thumbnail reads its JPEG metadata and sidecar file where they
 * apply, shows the loading circle, and starts the loadImage coroutine. Clicks go through
 * clickedButton to clickedSingleImage, which sets the static currentImageBlueCat and loads the
 * full image; loadImage stores each finished texture on the ImageBlueCat so later loads reuse it.
 * Update parses the root album once after frame 5 and rescales the main image whenever the window
 * size changes.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

// This script handles the methods for working with thumbnails and the gallery

public class LocalGallery : MonoBehaviour {
 private string path = string.Empty;
 /// <summary>
 /// Root LocalAlbum component, added and flagged as root in Start; ParseRootAlbum parses it once
 /// from Update.
 /// </summary>
 private LocalAlbum rootPath;
 public ProjectManager projectManager;
 /// <summary>
 /// Set just before the one call to ParseRootAlbum so that Update parses the root album only once.
 /// </summary>
 bool albumParsed = false;
 public RawImage rawImageFull; // Full-size raw image
 public GameObject timelineContent;
 public GameObject thumbnailPrefab; // Thumbnail prefab
 public GameObject importWarningScreen;
 public TextMeshProUGUI importWarningMessage;
 public MetadataInspector metadataInspector;
 public DataUpdater dataUpdater;
 /// <summary>
 /// Static, so every LocalGallery shares it; the ImageBlueCat last shown by clickedSingleImage,
 /// used as the source by the Set...ToAll methods and as the comparison in CreateTimelineThumbnail.
 /// </summary>
 public static ImageBlueCat currentImageBlueCat = null;
 public RectTransform mainCanvasRectTransform;
 public RectTransform thumbnailCanvasRectTransform;
 public TMP_InputField displayImageName;
 public TextMeshProUGUI debugText;
 public GrayOutButtons grayOutButtons;
 public Texture2D loadingCircle;
 public SelectionManager selectionManager;
 public AudioPlaybackManager audioPlaybackManager;
 public ThumbnailSorter thumbnailSorter;
 public RectTransform backgroundOfRawImage;
 public Slider backgroundVolume;
 public Slider backgroundAudioTimeline;
 public Button isBackgroundAudioLooping;
 bool hasParsedCorrectAccessibilityAlbum = false;
 bool parseStarted = false;
 public SoundLoader soundLoader;

 /// <summary>
 /// Last screen size seen; CheckIfWindowResized compares Screen.width/height against these each
 /// frame.
 /// </summary>
 private int prevScreenWidth;
 private int prevScreenHeight;
 /// <summary>
 /// Minimum window size, passed to WindowSubclassHelper.SetMinTrackSize on every frame.
 /// </summary>
 const int endResolutionWidth = 1280;
 const int endResolutionHeight = 720;

/// <summary>
/// Number of loadImage coroutines in progress: raised once a target exists and lowered on each
/// later exit path.
/// </summary>
public static int numLoadingImages = 0;
 /// <summary>
 /// loadImage scales down readable textures larger than these limits, keeping the aspect ratio.
 /// </summary>
 public const int maxTextureWidth = 2048;
 public const int maxTextureHeight = 1300;

 /// <summary>
 /// Realtime stamp taken at the start of each import that has at least one path.
 /// </summary>
 public static float timeProjectLoadingStarted = 0;

/// <summary>
/// isVideo matches these against the end of a path, ignoring case.
/// </summary>
public static readonly List<string> supportedVideoExtensions = new List<string>{".mp4", ".mkv"};

 /// <summary>
 /// Copies both GPS vectors and the showGPS flag from currentImageBlueCat to every other timeline
 /// entry whose Button is interactable; GetComponentInChildren checks the entry itself before its
 /// children. Needs currentImageBlueCat set when any entry qualifies.
 /// </summary>
 public void SetGPSToAll()
 {
     foreach (Transform obj in timelineContent.transform)
     {          
          Button button = obj.GetComponentInChildren<Button>();
          ImageBlueCat imgBlueCat = obj.GetComponent<ImageBlueCat>();
          if (imgBlueCat != null && imgBlueCat != currentImageBlueCat && button.interactable)
          {
              imgBlueCat.gpsLatLongAltitude = currentImageBlueCat.gpsLatLongAltitude;
              imgBlueCat.gpsLongLatAltitude = currentImageBlueCat.gpsLongLatAltitude;
              imgBlueCat.showGPS = currentImageBlueCat.showGPS;
          }
     }    
 }

 public void SetCopyrightToAll()
 {
     foreach (Transform obj in timelineContent.transform)
     {          
          Button button = obj.GetComponentInChildren<Button>();
          ImageBlueCat imgBlueCat = obj.GetComponent<ImageBlueCat>();
          if (imgBlueCat != null && imgBlueCat != currentImageBlueCat && button.interactable)
          {
              imgBlueCat.copyright = currentImageBlueCat.copyright;
          }
     }    
 }

 /// <summary>
 /// Same filter as SetGPSToAll; after copying the audio file and volume scale, starts one loadClip
 /// coroutine per target, so the clips load side by side.
 /// </summary>
 public void SetBackgroundAudioToAll()
 {
     foreach (Transform obj in timelineContent.transform)
     {          
          Button button = obj.GetComponentInChildren<Button>();
          ImageBlueCat imgBlueCat = obj.GetComponent<ImageBlueCat>();
          if (imgBlueCat != null && imgBlueCat != currentImageBlueCat && button.interactable)
          {
              imgBlueCat.audioBackgroundFile = currentImageBlueCat.audioBackgroundFile;
              imgBlueCat.scaleAudioBackgroundVolume = currentImageBlueCat.scaleAudioBackgroundVolume;
              StartCoroutine(soundLoader.loadClip(imgBlueCat.audioBackgroundFile, imgBlueCat, true));
          }
     }    
 }

 /// <summary>
 /// count is the running total for this category and includes the current file. Counts 1 to 5 add
 /// the name and a newline, count 6 adds "..." once, and counts from 7 on add nothing.
 /// </summary>
 private void AppendFileNameUpToFive(string fileName, int count, ref string fileNames)
 {
     if (count <= 5)
     {
         fileNames = fileNames + fileName + "\n";
         return;
     }
     if (count == 6)
     {
         fileNames = fileNames + "...";
     }
 }

 /// <summary>
 /// Takes the sibling after the current selection and passes its Button and its URL, with
 /// backslashes turned into forward slashes, to clickedSingleImage. Needs a current selection that
 /// has a following sibling.
 /// </summary>
 public void SelectNextImage()
  {
        int index = selectionManager.currentSelectedGameObject.transform.GetSiblingIndex();
        Button nextButton = selectionManager.currentSelectedGameObject.transform.parent.GetChild(index + 1)
            .GetComponent<Button>();
        String url = selectionManager.currentSelectedGameObject.transform.parent.GetChild(index + 1).GetComponent<ImageBlueCat>().imageURL;
        clickedSingleImage(nextButton, url.Replace("\\", "/"));
  }

void Start()
  {
    // Caches the RectTransform of the prefab's first child.
    thumbnailCanvasRectTransform = thumbnailPrefab.transform.GetChild(0).GetComponent<RectTransform>();
    // Writes the web name of the default text encoding to the on-screen debug text.
    debugText.text += System.Text.Encoding.Default.WebName + "\n";
    
    // rootPath receives its path here, before Update starts parsing after frame 5.
    rootPath = gameObject.AddComponent<LocalAlbum>();
    rootPath.thisIsRootAlbum =  true;
    prevScreenWidth = Screen.width;
    prevScreenHeight = Screen.height;
    path =  "/sdcard/Pictures";
    rootPath.path = path;
  }

 void Update()
 {
   // Parsing waits until more than five frames have run.
   if (Time.frameCount > 5 && !albumParsed)
   {
    albumParsed = true;
    ParseRootAlbum();
   }
    // Runs every frame, not only when parsing.
    CheckIfWindowResized();
 }

 void OnApplicationQuit()
 {
    WindowSubclassHelper.ResetWindowState();
 }

  /// <summary>
  /// Reapplies the minimum window size every frame and rescales rawImageFull only when the screen
  /// size has changed since the previous check.
  /// </summary>
  public void CheckIfWindowResized()
  {
    WindowSubclassHelper.SetMinTrackSize(endResolutionWidth, endResolutionHeight);
    if ((Screen.width != prevScreenWidth) || (Screen.height != prevScreenHeight)) {
        prevScreenWidth = Screen.width;
        prevScreenHeight = Screen.height;
        AdjustMainScreenAspectRatio(rawImageFull);
    } 
  }

/// <summary>
/// Letterboxes the main image by changing its localScale. Acts only when backgroundOfRawImage has
/// negative sizeDelta on both axes, which for stretched anchors means it is inset from its parent.
/// The free area is the canvas size minus the absolute insets of the background and of the raw
/// image. Example: a 1920x1080 texture (aspect 1.778) in a 1000x800 area (aspect 1.25) gives
/// scale.y = 1 / (1.778 / 1.25) ≈ 0.70, with x kept at 1. Needs rawImage.texture set.
/// </summary>
public void AdjustMainScreenAspectRatio( RawImage rawImage)
 {  
        RectTransform aspectRatioParentRectTransform =  backgroundOfRawImage ;
        Debug.Log("Adjusting main screen aspect ratio, parentrecttransform: " + aspectRatioParentRectTransform + ", cond 1: " + (aspectRatioParentRectTransform.sizeDelta.x < 0f) + ", cond 2: " + (aspectRatioParentRectTransform.sizeDelta.y < 0f));
        // if background size RectTransform exists
        if (aspectRatioParentRectTransform &&  aspectRatioParentRectTransform.sizeDelta.x < 0f && aspectRatioParentRectTransform.sizeDelta.y < 0f ) {
            RectTransform rawImageSizeRect = rawImage.gameObject.GetComponent<RectTransform>();
            float defaultWidth = 0f;
            float defaultHeight = 0f;
            if (rawImageSizeRect) {
                defaultWidth =  Mathf.Abs(rawImageSizeRect.sizeDelta.x);
                defaultHeight = Mathf.Abs(rawImageSizeRect.sizeDelta.y);
            } 

            float outerRectWidth = Mathf.Abs( aspectRatioParentRectTransform.sizeDelta.x); // Width of the background size RectTransform
            float outerRectHeight = Mathf.Abs(aspectRatioParentRectTransform.sizeDelta.y);
            float canvasWidth = mainCanvasRectTransform.sizeDelta.x;
            float canvasHeight = mainCanvasRectTransform.sizeDelta.y;
            float availableWidth = canvasWidth - outerRectWidth - defaultWidth ;
            float availableHeight = canvasHeight - outerRectHeight - defaultHeight;
           float textureAspect = (float)rawImage.texture.width / (float)rawImage.texture.height;
            float parentRectAspect = availableWidth / availableHeight;

            Vector3 scale = new Vector3(1f, 1f, 1f);
            // A texture wider than the area keeps full width and shrinks in height; otherwise it
            // keeps full height and shrinks in width.
            if (textureAspect > parentRectAspect)
            {
                scale.y = 1f / (textureAspect / parentRectAspect);
            }
            else
            {
                scale.x = textureAspect / parentRectAspect;
            }

            rawImage.rectTransform.localScale = scale;
        }
 }

  /// <summary>
  /// Fits a thumbnail texture inside its parent by scaling one axis of the raw image. Returns early
  /// while the loading circle is shown, when no parent rect or texture is found, or when the parent
  /// size is zero or negative. Example: an 800x600 texture (aspect 1.333) in a 200x200 parent
  /// (aspect 1) gives scale (1, 0.75).
  /// </summary>
  public void AdjustThumbnailAspectRatio(RawImage rawImage) 
  {
    if (rawImage.texture == loadingCircle) {
        Debug.Log("Texture not assigned");
        return;
    }
    
        // GetComponentInParent starts at the object it is called on, so this returns the
        // RectTransform of the raw image's parent.
        RectTransform aspectRatioParentRectTransform =  rawImage.gameObject.transform.parent.GetComponentInParent<RectTransform>();
        Debug.Log("This is the thumbnail rect transform game object " + aspectRatioParentRectTransform);
        if (aspectRatioParentRectTransform == null)
        {
          Debug.Log("Thumbnail rect transform not found"  );
          return;
        }
        if (rawImage.texture == null)
        {
          Debug.Log("Texture not assigned"  );
          return;
        }

        RectTransform rawImageSizeRect = rawImage.gameObject.GetComponent<RectTransform>();
        float outerRectWidth = aspectRatioParentRectTransform.sizeDelta.x; // Width of the background size RectTransform
        float outerRectHeight = aspectRatioParentRectTransform.sizeDelta.y; // Height of the background size RectTransform

        if ((outerRectWidth <= 0f) || (outerRectHeight <= 0f))
        {
            Debug.Log("Invalid parent rect transform size");
            return;
        }

        // A texture height of zero counts as aspect 1, which avoids dividing by zero.
        float textureAspect = rawImage.texture.height > 0 ? (float)rawImage.texture.width / (float)rawImage.texture.height : 1f;
        float parentRectAspect = outerRectWidth / outerRectHeight;

        Vector2 scale = Vector2.one;
        if (textureAspect > parentRectAspect)
        {
            scale.y = 1f / (textureAspect / parentRectAspect);
        }
        else
        {
            scale.x = textureAspect / parentRectAspect;
        }

        rawImageSizeRect.localScale = new Vector3( scale.x, scale.y, 1f);
  }

/// <summary>
/// Creates one timeline entry for fileName. index is the file's position in the current import
/// batch; it sets both where the entry goes and how long its image load waits.
/// </summary>
private void CreateTimelineThumbnail(string fileName, int index, bool insertMediaAfterSelection)
{

     // Copy captured by the Status button listener below.
     var fileNameC = fileName;
     // New entries start as the last child of timelineContent.
     GameObject thumbObj = Instantiate(thumbnailPrefab, timelineContent.transform);
     if (insertMediaAfterSelection) {
            Debug.Log("CreateTimelineThumbnail. insertMediaAfterSelection: " + insertMediaAfterSelection + " i: " + index);
            if (selectionManager.currentSelectedGameObject != null) {
                // When inserting after the selection, batch item index goes to selection + 1 +
                // index, clamped to the last child. Example: with children 0–5 after instantiation
                // and the selection at 2, item 0 goes to 3 and item 1 goes to 4.
                int currentSelectedIndex = selectionManager.currentSelectedGameObject.transform.GetSiblingIndex();
                if (currentSelectedIndex != selectionManager.currentSelectedGameObject.transform.parent.childCount - 1) {
                    int targetIndex = currentSelectedIndex + 1 + index;
                    int maxIndex = selectionManager.currentSelectedGameObject.transform.parent.childCount -1;
                    targetIndex =  Mathf.Clamp(targetIndex, 0, maxIndex);
                    Debug.Log("CreateTimelineThumbnail. currentSelectedGameObject.SiblingIndex: " + currentSelectedIndex + " targetIndex: " + targetIndex);
                    thumbObj.transform.SetSiblingIndex(targetIndex);
                }
            }
     }

     Button thumbBtn = thumbObj.GetComponent<Button>();
     Button[] buttons = thumbObj.GetComponentsInChildren<Button>(true);
     for (int i = 0; i < buttons.Length; i++)
     {
         // Only the first child Button named "Status" gets the listener, and it receives the
         // entry's own Button.
         if (buttons[i].gameObject.name == "Status")
         {
             buttons[i].onClick.AddListener(() => ClickedStatusButton(thumbBtn, fileNameC));
             break; // Assuming only one Button match
         }
     }
    
        ImageBlueCat imageBlueCat = thumbObj.GetComponent<ImageBlueCat>();           
            // Metadata is read only for .jpg and .jpeg paths, in any letter case.
            if (fileNameC.EndsWith(".jpeg",StringComparison.OrdinalIgnoreCase) || fileNameC.EndsWith(".jpg",StringComparison.OrdinalIgnoreCase))
            {
                Debug.Log("CreateTimelineThumbnail");

                if (imageBlueCat)
                {
                    metadataInspector.LoadMetadataFromPath(fileName, imageBlueCat, false, debugText);
                    debugText.text = debugText.text + "CreateTimelineThumbnail: metadataInspector.LoadMetadataFromPath called for :" + fileName + " Result GPS: " + imageBlueCat.gpsLatLongAltitude + "\n";
                } else
                {
                    Debug.Log("CreateTimelineThumbnail: no imageBlueCat file, so we dont read meta data");
                     debugText.text = debugText.text + "CreateTimelineThumbnail: no imageBlueCat file, so we dont read meta data";
                }
            }            

     // Sidecar path derived from the image path; when it exists, its text is handed to
     // fillInformationFromBlueCatFile together with the path from AlbumCommon.extractPath.
     string caldeVelFileName = AlbumCommon.createStringToCaldeVelFile(fileName);
     if (File.Exists(caldeVelFileName)) {
      // Paths of 260 characters or more get the Windows extended-length prefix "\\?\" unless they
      // already have it.
      if ((caldeVelFileName.Length >= 260) && (!caldeVelFileName.StartsWith("\\\\?\\")))
      {
      int oldLength = caldeVelFileName.Length;
      caldeVelFileName = "\\\\?\\" + caldeVelFileName;
      Debug.Log("CreateTimelineThumbnail. Changed caldeVelFileName to: " + fileName + " because of original length: " + oldLength);
      }
            try
            {
                // FileShare.ReadWrite allows the read while another handle has the file open for
                // writing.
                using (var stream = new FileStream(caldeVelFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        string content = reader.ReadToEnd();
                        if (!string.IsNullOrEmpty(content))
                        {
                            imageBlueCat.fillInformationFromBlueCatFile(content, AlbumCommon.extractPath(caldeVelFileName));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Read errors are only logged; the entry is still created without sidecar data.
                Debug.Log("loadBlueCatFile caldeVel, Exception " + e.Message);
            }
        }

     if(imageBlueCat) {

            // Forward slashes are stored here. The duplicate check in CreateTimelineThumbnails
            // converts the incoming paths to forward slashes before comparing.
            imageBlueCat.imageURL = fileName.Replace("\\", "/");// fileName must be kept clean for file export, do not manipulate it here
            
            // Pushes JPEG GPS to dataUpdater only when this entry is the current one; a latitude
            // of exactly 0 counts as no GPS.
            if (imageBlueCat.jpegGPSLatitude != 0f && imageBlueCat == currentImageBlueCat)
            {
                dataUpdater.UseGpsData( imageBlueCat.jpegGPSLatitude, imageBlueCat.jpegGPSLongitude, imageBlueCat.jpegGPSAltitude);
            }

     }
     RawImage rawImageThumb = thumbObj.GetComponentInChildren<RawImage>();

     if (rawImageThumb)
     {
         // The loading circle is shown until loadImage replaces it; AdjustThumbnailAspectRatio
         // skips textures that are the loading circle.
         rawImageThumb.texture = loadingCircle;
         // A Button on the object holding the entry, if there is one, is made non-interactable
         // here; loadImage later sets the Button on the raw image's parent according to its
         // "Disabled" state.
         Button parentBtn = thumbObj.transform.parent.GetComponent<Button>();
         if (parentBtn)
         {
             Debug.Log("button.interactable = false!");
             parentBtn.interactable = false;
         }
         // Loads are staggered by half a second per batch position, so the fourth file (index 3)
         // waits 1.5 s.
         StartCoroutine(loadImage(fileName, rawImageThumb, imageBlueCat,  index * 0.5f, true));
 
     }

     
 }

 /// <summary>
 /// True when the URL ends with one of supportedVideoExtensions, ignoring case.
 /// </summary>
 public static bool isVideo(string url) {
  // Check if the file extension matches one of the supported extensions.
    return supportedVideoExtensions.Any(ext => url.EndsWith(ext, StringComparison.OrdinalIgnoreCase));
}

/// <summary>
/// Imports a batch of paths. Each path is counted as missing, already imported, or valid. The
/// warning text and ProjectManager.errorWhileImportingFiles are set from these counts, and a
/// thumbnail is created for each valid path. A null, empty, or fully skipped batch ends the import
/// at once through projectManager.ImportFinished.
/// </summary>
public void CreateTimelineThumbnails(string[] images, bool insertMediaAfterSelection = false)
{
    if (images == null || images.Length == 0)
    {
        importWarningMessage.text = "No files were found for Import.";
        ProjectManager.errorWhileImportingFiles = true;
        projectManager.ImportFinished();
        return;
    }

    timeProjectLoadingStarted = Time.realtimeSinceStartup;
    Debug.Log("CreateTimelineThumbnails. Setting timeProjectLoadingStarted: " + timeProjectLoadingStarted + " insertMediaAfterSelection: " + insertMediaAfterSelection + " files: " + images.Length);

    List<string> ValidFilesToProcess = new List<string>();

    int skippedFilesCountMissingFiles = 0;
    int skippedFilesCountExists = 0;
    string skippedFilesNames = "";
    string existingFileNames = "";

    // Process each item in the array.
    for (int i = 0; i < images.Length; i++)
    {
        // skipCurrentFile marks a missing file and sameImage a duplicate; a path is never both.
        bool skipCurrentFile = false;
        bool sameImage = false;

        // When a project has just been opened, files missing from disk are not counted as missing.
        // Nor are duplicates: the timeline then holds only the closed project's thumbnails, destroyed at the end of the frame.
        if (!File.Exists(images[i]) && !ProjectManager.justOpenedAProject)
        {
            Debug.Log("File with path: " + images[i] + " could not be loaded" );
            skippedFilesCountMissingFiles++;
            skipCurrentFile = true;
        }
        else if (!ProjectManager.justOpenedAProject)
        {
            // Check if the file is already loaded
            for (int j = 0; j < timelineContent.transform.childCount; j++)
            {
                ImageBlueCat childImage = timelineContent.transform.GetChild(j).GetComponent<ImageBlueCat>();

                // Timeline URLs use forward slashes, so the incoming path is converted to them before comparing.
                // The comparison is exact and case-sensitive, so the same file spelled with
                // different case counts as new.
                if (childImage != null && images[i].Replace("\\", "/").Equals(childImage.imageURL))
                {
                    Debug.Log("File with path: " + images[i] + " could not be loaded (already exists)");
                    skippedFilesCountExists++;
                    sameImage = true;
                    break;
                }
            }
        }
    
        // Each category keeps its own running count, so each list shows at most five names,
        // followed by "...".
        if (sameImage)
        {
            AppendFileNameUpToFive(images[i], skippedFilesCountExists, ref existingFileNames);
        }
        else if (skipCurrentFile)
        {
            AppendFileNameUpToFive(images[i], skippedFilesCountMissingFiles, ref skippedFilesNames);
        }
        else
        {
            ValidFilesToProcess.Add(images[i]);
        }
    }

    Debug.Log("Skipped existing files during import: " + skippedFilesCountExists);

    // Every path was skipped. The text names the cause when only one kind of skip happened, and
    // otherwise gives both counts. Example: 2 missing and 3 duplicates give "Because 2 files do
    // not exist and 3 files are already imported."
    if (ValidFilesToProcess.Count == 0)
    {
        importWarningMessage.text = "All files were skipped during import.\n\n";
       
        if (skippedFilesCountMissingFiles == 0)
        {
            importWarningMessage.text += "Because the files are already imported.\n\n";
            importWarningMessage.text += "Skipped files:\n";
            importWarningMessage.text += existingFileNames;
        }
        else if (skippedFilesCountExists == 0)
        {
            importWarningMessage.text += "Because the files do not exist.\n\n";
            importWarningMessage.text += "Skipped files:\n";
            importWarningMessage.text += skippedFilesNames;
        }
        else
        {
            if (skippedFilesCountMissingFiles == 1)
            {
                importWarningMessage.text += "Because 1 file does not exist";
            }
            else
            {
                importWarningMessage.text += string.Format("Because {0} files do not exist", skippedFilesCountMissingFiles);
            }

            if (skippedFilesCountExists == 1)
            {
                importWarningMessage.text += " and 1 file is already imported.\n\n";
            }
            else
            {
                importWarningMessage.text += string.Format(" and {0} files are already imported.\n\n", skippedFilesCountExists);
            }

            importWarningMessage.text += "Skipped files:\n";
            importWarningMessage.text += skippedFilesNames + "\n";
            importWarningMessage.text += existingFileNames;
        }
        ProjectManager.errorWhileImportingFiles = true;
        projectManager.ImportFinished();
        return;
    }
    else
    {
       
        // Some paths are valid. Example: one missing file gives "1 file was skipped during
        // Import." with the singular wording.
        if (skippedFilesCountMissingFiles > 0)
        {
            bool plural = skippedFilesCountMissingFiles > 1;
            importWarningMessage.text = 
                string.Format("{0} file{1} {2} skipped during Import.\n\n", skippedFilesCountMissingFiles, plural ? "s" : "", plural ? "were" : "was") +
                (plural ? "Because the files do not exist." : "Because the file does not exist.") +
                "\n\nSkipped file" + (plural ? "s" : "") + ":\n" + skippedFilesNames + "\n\n\n";
            ProjectManager.errorWhileImportingFiles = true;
        }
        if (skippedFilesCountExists > 0)
        {
            bool plural = skippedFilesCountExists > 1;
            // The duplicate message follows the missing-file message only when files were missing;
            // otherwise it replaces any earlier text.
            string missingFilesWarning = skippedFilesCountMissingFiles > 0 ? importWarningMessage.text : "";
            importWarningMessage.text = missingFilesWarning +
                string.Format("{0} file{1} {2} skipped during Import.\n\n", skippedFilesCountExists, plural ? "s" : "", plural ? "were" : "was") +
                (plural ? "Because the files are already imported." : "Because the file is already imported.") +
                "\n\nSkipped file" + (plural ? "s" : "") + ":\n" + existingFileNames + "\n\n\n";
            ProjectManager.errorWhileImportingFiles = true;

        }
     
        // The error flag is cleared only when nothing at all was skipped.
        if (skippedFilesCountMissingFiles == 0 && skippedFilesCountExists == 0)
        {
            importWarningMessage.text = "All files were successfully imported.";
            ProjectManager.errorWhileImportingFiles = false;
        }

        // Taken before any thumbnail is added, so it is the index of the first new entry when
        // entries are appended at the end.
        int initTimelineCount = timelineContent.transform.childCount;
        // True unless every thumbnail is currently disabled.
        bool disableButtons = !selectionManager.areCurrenltlyAllThumbsDisabled();

        for (int i = 0; i < ValidFilesToProcess.Count; i++)
        {
            CreateTimelineThumbnail(ValidFilesToProcess[i], i, insertMediaAfterSelection);
        }
        // An empty timeline auto-selects its first entry; a timeline whose entries were all
        // disabled auto-selects the child at the old count.
        if (initTimelineCount == 0)
        {
            StartCoroutine(clickFirstThumbOnceLoaded(0));
        }
        else if (!disableButtons)
        {
            StartCoroutine(clickFirstThumbOnceLoaded(initTimelineCount));
        }

        // New entries break any earlier sort order, so the sort checkmarks and flags are reset.
        thumbnailSorter.resetSortingCheckmarksAndBools();
    }
}

  /// <summary>
  /// Only logs; selection changes themselves happen elsewhere.
  /// </summary>
  public void addedImageToSelection( Button thisButton, string url)
  {
    
    
       Debug.Log("added image to selection");
  }
 
 /// <summary>
 /// Shows one entry. Stops voiceover and background audio, marks the button as selected, and
 /// returns early if the entry has no RawImage. Otherwise sets currentImageBlueCat and its
 /// displayed URL, falls back to JPEG GPS when no GPS has been set (gpsLatLongAltitude is zero),
 /// updates the gray-out buttons, and loads the full image. Passing the ImageBlueCat lets loadImage
 /// reuse its stored texture.
 /// </summary>
 public void clickedSingleImage( Button thisButton, string url)
  {
    
    
       Debug.Log("Clicked single image");
       audioPlaybackManager.VoiceoverAudioStop();
       audioPlaybackManager.BackgroundAudioStop();
       selectionManager.selectClickedObject(thisButton.gameObject);
       Debug.Log("Clicked Button. Name of game object of button " + thisButton.gameObject.name + " fileName: " +  url  );

  
        if (!thisButton.gameObject.GetComponentInChildren<RawImage>()) {
            Debug.Log("Did not find component in rawImageThumb");
            return; //if button disabled
        }

        
        ImageBlueCat imageBlueCatTemp =  thisButton.gameObject.GetComponent<ImageBlueCat>();
        currentImageBlueCat = imageBlueCatTemp;
        if (currentImageBlueCat) {
                displayImageName.text = currentImageBlueCat.imageURL;

                if (currentImageBlueCat.gpsLatLongAltitude == Vector3.zero)
                {
                    dataUpdater.UseGpsData(currentImageBlueCat.jpegGPSLatitude, currentImageBlueCat.jpegGPSLongitude, currentImageBlueCat.jpegGPSAltitude);
                }

                grayOutButtons.UpdateImageBlueCatAfterImageSwitch();

                Debug.Log("Set Local Gallery Image Blue cat to " + currentImageBlueCat.imageURL);
        }
        StartCoroutine(loadImage(url, rawImageFull, imageBlueCatTemp));
  }

 /// <summary>
 /// When the clicked entry is not in ImageSelector.currentlySelected, shows the first entry of that
 /// list using its originalURL; the return inside the loop stops after one entry. Does nothing when
 /// the clicked entry is in the list or when the list is empty.
 /// </summary>
 public void updateRawImageToLastSelected( Button thisButton, string url)
  {
    
    
        ImageBlueCat imageBlueCat = thisButton.gameObject.GetComponent<ImageBlueCat>();
        Debug.Log("currentlySelected contains image: " + ImageSelector.currentlySelected.Contains(imageBlueCat)+ ", image is selected in ImageSelector: " + thisButton.gameObject.GetComponent<ImageSelector>().selected);
        // Check if imageBlueCat is not in the currently selected list
        if (!ImageSelector.currentlySelected.Contains(imageBlueCat)) {
        // Perform actions when imageBlueCat is not in the currently selected list
            Debug.Log("currentImageBlueCat is not in the currently selected list: " + imageBlueCat.imageURL);
            String oldUrl = url;
           foreach(ImageBlueCat currSelected in ImageSelector.currentlySelected) { 
            oldUrl = currSelected.originalURL;
            Debug.Log(
                "Image URL of first selected image: " +  currSelected.originalURL + ", old fileName was: " + url);
            StartCoroutine(loadImage(oldUrl, rawImageFull, currSelected));
            return;
            }
        }
  }
  
  /// <summary>
  /// Hands the status click to selectionManager; url is only logged.
  /// </summary>
  public void ClickedStatusButton(Button thisButton, string url)
  {
    selectionManager.ClickedStatusButton(thisButton.gameObject);
    
    Debug.Log("Clicked status Button. Name of game object of button " + thisButton.gameObject.name + " fileName: " +  url  );
  }

 /// <summary>
 /// Selects and clicks the timeline child at index once it has a RawImage. It waits one frame per
 /// check and stops if the object is destroyed. If that child is "Disabled", it moves forward to
 /// the first active sibling; if all later siblings are disabled, it stops on the last one. Needs
 /// index to be below the child count.
 /// </summary>
 public IEnumerator clickFirstThumbOnceLoaded(int index)
 {
     var button =  timelineContent.transform;
     if (button.childCount == 0)
     {
         yield break;
     }
     GameObject go =  button.GetChild(index).gameObject;
     if (!go)
     {
         // edge case, skip and break
         yield break;
     }
     RawImage r = null;

     while (r == null)
     {
         if (!go)
         {
             // edge case, skip and break
             yield break;
         }
         r =  go.GetComponentInChildren<RawImage>();
         yield return null;
     }

     // A deactivated image can't be clicked: the first active one from there on is selected instead.
     while (selectionManager.hasThumbCertainState(go, "Disabled") && go.transform.GetSiblingIndex() + 1 < button.childCount)
     {
         go = button.GetChild(go.transform.GetSiblingIndex() + 1).gameObject;
     }

     Button clicked =  go.GetComponent<Button>();
     if (clicked !=  null)
     {
         bool buttonStateDisabled = selectionManager.hasThumbCertainState(go, "Disabled");
         // A Button left non-interactable while loading is forced on, unless the entry is marked
         // "Disabled".
         if (!clicked.interactable &&  ! buttonStateDisabled)
         {
             clicked.interactable = true;
             Debug.Log("clickFirstThumbOnceLoaded. Force interactable true");
         }
         clicked.Select();
         UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(clicked.gameObject);
         // Sends a pointer click through the EventSystem so that the Button's normal click
         // handlers run.
         UnityEngine.EventSystems.ExecuteEvents.Execute(clicked.gameObject,
            new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current),
            UnityEngine.EventSystems.ExecuteEvents.pointerClickHandler);
     }
     else
     {
         Debug.Log("thumbnailToSelectButton was null");
     }
     
     // Also runs ImageSelector.OnClickDown so the selection state follows the simulated click.
     if (go != null)
     {    Debug.Log("OnClickDown starting to execute in LocalGallery for opening last project");  go.GetComponent<ImageSelector>().OnClickDown(); }
     

     rawImageFull.color = new Vector4(rawImageFull.color.r, rawImageFull.color.g, rawImageFull.color.b, 255);
     // Logs the URL of the child at the original index, which may differ from the entry that was
     // clicked.
     Debug.Log("URL inside Coroutine is " +  this.timelineContent.transform.GetChild(index).gameObject.GetComponent<ImageBlueCat>().imageURL);
     yield break;
 }
 
/// <summary>
/// buttonNotOutSide is true when neither Control key nor Shift is held. On an interactable button:
/// at most one selected entry and no modifier leads to clickedSingleImage; any modifier leads to
/// updateRawImageToLastSelected; otherwise only addedImageToSelection runs.
/// </summary>
public void clickedButton(Button thisButton, string url)
  {
    bool buttonNotOutSide = !Input.GetKey(KeyCode.LeftControl) &&  !Input.GetKey(KeyCode.RightControl) && ! ImageSelector.shiftPressed;
    if (thisButton.interactable) {
        if (ImageSelector.currentlySelected.Count <= 1  &  buttonNotOutSide)
        {
            clickedSingleImage(thisButton, url);
        }
        else if ( !buttonNotOutSide) 
        {
            Debug.Log("in clickedButton, deselecting with ctrl");
            updateRawImageToLastSelected( thisButton, url);
        } else {
            Debug.Log("currentlySelected ImageBlueCats: " + ImageSelector.currentlySelected.Count);
            addedImageToSelection( thisButton, url);
        }
        
    } else {
        Debug.Log("Button was not interactible");
    }
  }

/// <summary>
/// Loads url into imageToPutTextureIn. Returns at once on a null target, waits delayLoadingSeconds,
/// and stops if the target was destroyed meanwhile. It reuses imageBlueCat.image when present;
/// otherwise it decodes the file, or uses a clapper texture for videos. It then scales down
/// oversized textures, assigns the texture, fixes aspect ratios, and stores the result on
/// imageBlueCat.
/// </summary>
private IEnumerator loadImage(string url, RawImage imageToPutTextureIn, ImageBlueCat imageBlueCat = null, float delayLoadingSeconds = 0f, bool adjustThumb = false)
{
    Texture2D myTexture = null;
    if (imageToPutTextureIn == null)
    {
        yield break;
    }
    numLoadingImages++;
    if (delayLoadingSeconds > 0f)
    {
        yield return new WaitForSeconds(delayLoadingSeconds);
    }
    if (imageToPutTextureIn.IsDestroyed())
    {
        numLoadingImages--;
        yield break;
    }

    // Reuse the texture that was already loaded for this image
    if (imageBlueCat && imageBlueCat.image)
    {
        imageToPutTextureIn.texture = imageBlueCat.image;
        if (imageToPutTextureIn.texture != null && imageToPutTextureIn == rawImageFull)
        {
            AdjustMainScreenAspectRatio(imageToPutTextureIn);
        }
        Debug.Log("loadImage: leaving early as imageBlueCat.image is already there! texture not null " + (imageToPutTextureIn.texture != null) + ", 2nd condition " + (imageToPutTextureIn == rawImageFull));
        numLoadingImages--;
        yield break;
    }

    // A 2x2 placeholder whose Mirror wrap mode marks it as not yet filled.
    myTexture = new Texture2D(2, 2, TextureFormat.RGB24, false);
    // The loader changes the wrap mode once the texture is filled
    myTexture.wrapMode = TextureWrapMode.Mirror;
    myTexture.filterMode = FilterMode.Bilinear;
    Debug.Log(Time.frameCount + " loadImage called for " + url + " with imageToPutTextureIn: " + imageToPutTextureIn.gameObject.name);

    if (isVideo(url))
    {
        // Videos are not decoded; the placeholder is destroyed and the clapper texture from
        // Resources is shown instead.
        if (myTexture != null)
        {
            Destroy(myTexture);
        }
        myTexture = Resources.Load<Texture2D>("Textures/clapper2");
    }
    else
    {
        // The callback may replace myTexture, so the wait loop checks whichever texture the
        // variable currently holds.
        StartCoroutine(ImageLoader.loadImageIntoTextureSimple(loadedTexture => myTexture = loadedTexture, url, myTexture, imageBlueCat));
        int framesWaited = 0;
        // After 1500 frames the slow load is logged once, and the loop keeps waiting.
        int slowDownloadFrames = 1500;
        while (myTexture.wrapMode == TextureWrapMode.Mirror)
        {
            yield return null;
            framesWaited++;
            if (framesWaited == slowDownloadFrames)
            {
                Debug.Log("loadImage. Download is slow or broken: " + url);
            }
        }
    }

    if (myTexture.width > maxTextureWidth || myTexture.height > maxTextureHeight)
    {
        Debug.Log("loadImage. Width or height needs resize. This should only happen if OpenCV loading fails, but WebRequest works: " + myTexture.width + " x " + myTexture.height);
        if (myTexture.isReadable)
        {
            // The longer side is scaled to its limit. Example: 3000x1500 gives a ratio of 0.6827
            // and becomes 2048x1024; 1000x2600 gives a ratio of 0.5 and becomes 500x1300. Textures
            // that are not readable keep their size.
            if (myTexture.width > myTexture.height)
            {
                float ratio = (float)maxTextureWidth / myTexture.width;
                TextureResizer.ResizeTexture(myTexture, maxTextureWidth, (int)(myTexture.height * ratio));
            }
            else
            {
                float ratio = (float)maxTextureHeight / myTexture.height;
                TextureResizer.ResizeTexture(myTexture, (int)(myTexture.width * ratio), maxTextureHeight);
            }
        }
    }

    // A target destroyed during the wait gets no texture, but the texture is still stored on
    // imageBlueCat below.
    if (!imageToPutTextureIn)
    {
        Debug.Log("loadImage has no valid imageToPutTextureIn for " + url);
    }
    else
    {
        imageToPutTextureIn.texture = myTexture;
        // Clears any rotation left on the target from an earlier image.
        imageToPutTextureIn.gameObject.transform.rotation = Quaternion.identity;
        // rawImageFull is activated by every load, thumbnails included.
        rawImageFull.gameObject.SetActive(true);
        Button parentBtn = imageToPutTextureIn.gameObject.transform.parent.GetComponent<Button>();
        if (parentBtn)
        {
            Debug.Log("button.interactable = true !!");
            // A thumbnail deactivated while it was loading stays inactive.
            parentBtn.interactable = !selectionManager.hasThumbCertainState(parentBtn.gameObject, "Disabled");
        }
        Debug.Log("rawImageFull " + rawImageFull.name + ", imageToPutTextureIn " + imageToPutTextureIn.name);
        // Only the main image is letterboxed and reset to white.
        if (imageToPutTextureIn.texture != null && imageToPutTextureIn == rawImageFull)
        {
            Debug.Log("loadImage in imageToPutTextureIn == rawImageFull. Will enable rawImageFull now! " + url);
            AdjustMainScreenAspectRatio(imageToPutTextureIn);
            rawImageFull.color = Color.white;
        }
        if (adjustThumb)
        {
            AdjustThumbnailAspectRatio(imageToPutTextureIn);
        }
        Debug.Log("making image opaque in loadImage");
        imageToPutTextureIn.color = new Vector4(38f, 38f, 38f, 38f);
    }

    if (imageBlueCat)
    {
        // Stored so later loads for this entry take the early reuse path.
        imageBlueCat.image = myTexture;
    }
    numLoadingImages--;
}

/// <summary>
/// Parses the root album, then starts the coroutine that loads its sidecar files; the coroutine
/// starts only after Parse returns.
/// </summary>
private void ParseRootAlbum()
{
    Debug.Log("LocalGallery. Calling rootAlbum.Parse() for " + path);
    rootPath.Parse();
    StartCoroutine(rootPath.loadBlueCatFiles());
}
 
}
