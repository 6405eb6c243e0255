/*
 * Converts a folder of JPEG photos by remapping each through a per-camera-and-lens coordinate map
 * read from a .pfm file, saving results in an output subfolder and copying selected EXIF tags
 * over. A download coroutine fetches the maps as a zip and extracts them on a background thread
 * into a versioned folder under the temporary cache path; they can be deleted again. Execute lists
 * the JPEGs, reads each one's camera and lens model, looks up its map and remaps it with OpenCV.
 * Start must run first, since it builds the map paths and the cached map Mat, while Update keeps
 * button states in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Crosstales.FB;
using DigitalRuby.Threading;
using OpenCVForUnity.CoreModule;
using OpenCVForUnity.ImgcodecsModule;
using OpenCVForUnity.ImgprocModule;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using ExifLibrary;

public class IxvatixConverter : MonoBehaviour
{
    public Button downloadDataButton;
    public Button deleteDownloadedDataButton;
    public Button browseButton;
    public Button openFolderButton;
    public Button executeButton;
    public TMP_InputField pathInputfield;
    public TextMeshProUGUI resultsTextMesh;
    /// <summary>
    /// Fills jpegCameraModel and jpegLensModel on the ImageBlueCat component that executeCoroutine
    /// passes in; an image whose fields stay empty aborts the batch.
    /// </summary>
    public MetadataInspector metadataInspector;

    /// <summary>
    /// Folder names that Start joins under Application.temporaryCachePath, giving
    /// &lt;cache&gt;/ixvatixConverter/exr-maps/&lt;exrMapsPathThisVersion&gt;.
    /// </summary>
    public static string ixvatixConverterPath = "ixvatixConverter";
    public static string exrMapsPath = "exr-maps";
    public static string exrMapsPathThisVersion = "2025-04";

    /// <summary>
    /// Map file names looked up by LookupMapByLensString; processImage also picks its softening
    /// settings by searching these names for "7.8" or "3.9".
    /// </summary>
    private static string mapR5Lens52 = "R5_5.2mm.pfm";
    private static string mapR5Lens78 = "R5_7.8mm.pfm";
    private static string mapR7Lens39 = "R7_3.9mm.pfm";
    private static string mapR7Lens78 = "R7_7.8mm.pfm";
    
    /// <summary>
    /// Parent folder of every map version; deleteDownloadedData removes it whole, so all versions
    /// go at once.
    /// </summary>
    private string pathToCurrentExrMaps = string.Empty;
    /// <summary>
    /// Versioned folder that the zip is extracted into and that processImage reads maps from.
    /// </summary>
    private string pathToExrMapsWithModel = string.Empty;
    /// <summary>
    /// Cache key for img_panoEqui_1: it is set only after a map loads, so a failed load forces a
    /// retry on the next image.
    /// </summary>
    private string lastLoadedExrMapWithPath = string.Empty;

    /// <summary>
    /// Set by execute and cleared on every exit of executeCoroutine; while set, execute ignores
    /// clicks and Update keeps the execute button disabled.
    /// </summary>
    private bool blockButtonActions = false;
    
    private const string CONVERTER_START_FOLDER_SAVED_PATH_KEY = "ConverterStartFolder";
    
    /// <summary>
    /// Map currently in memory, reused across images that share a map. Start creates it empty so
    /// the first empty() check in processImage triggers a load.
    /// </summary>
    Mat img_panoEqui_1;

    /// <summary>
    /// Removes the whole downloaded map tree and then locks the UI back into the "needs download"
    /// state. If the folder is missing, Directory.Delete throws, the UI is left unchanged, and the
    /// message is only logged.
    /// </summary>
    public void deleteDownloadedData()
    {
        try
        {
            // Delete the directory after extraction
            Directory.Delete(pathToCurrentExrMaps, true);
            UnityEngine.Debug.Log("Directory and all its contents were deleted successfully: " + pathToCurrentExrMaps);
            enableUIafterDownloading(false);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("Failed to delete the directory: " + e.Message + ". " + pathToCurrentExrMaps + ". This can be okay if there was no exr map download.");
        }
    }
    
    /// <summary>
    /// Deletes any old maps, downloads the zip from one of two links into a temp file while showing
    /// the percentage on the download button, then extracts it on a background thread. Extraction
    /// is polled once per frame, after which the temp zip is removed. The UI is unlocked only when
    /// extraction reports that it finished.
    /// </summary>
    private IEnumerator downloadDataCoroutine()
    {
        UnityEngine.Debug.Log("downloadDataCoroutine");
        
        // Clearing first means an extraction never mixes with files left from an earlier download.
        deleteDownloadedData();
        
        // Define download URLs.
        string apacheLink = "https://downloads.example/files/ixvatixConverter/2025-04-pfm.zip";
        // One of the two links is chosen with Random.value < 0.5f, so each is picked about half
        // the time; a failed download is not retried on the other link.
        string dropboxLink = "https://www.dropbox.com/scl/fi/FILE_ID_PLACEHOLDER/2025-04-pfm.zip?rlkey=RLKEY_PLACEHOLDER&dl=1";

        // Choose one randomly as the primary link.
        string downloadLink = (UnityEngine.Random.value < 0.5f) ? apacheLink : dropboxLink;

        const string password = "";
        
        var generatedFilename = ZipManager.generateRandomFileName(20);

        // Define the local path where the downloaded zip file will be saved.
        string tempFolder = Application.temporaryCachePath;
        // For example, a generated name "abc…" gives <temporaryCachePath>/.cache/tmpdwn_abc….zip,
        // with backslashes turned into forward slashes.
        string tempZipFile = (Path.Combine(tempFolder, ".cache", "tmpdwn_"+generatedFilename+".zip")).Replace("\\", "/");

        ImageLoader.ensureCachedPathsExist(tempZipFile);
        
        // Retrieve the TextMeshProUGUI component from the button
        TextMeshProUGUI buttonTMP = downloadDataButton.GetComponentInChildren<TextMeshProUGUI>();
        // Without a text child there is nowhere to show progress, so the coroutine stops before
        // any request is sent.
        if (buttonTMP == null)
        {
            UnityEngine.Debug.Log("Error buttonTMP textmesh.");
            yield break;
        }
        var buttonTmpOriginalText = buttonTMP.text;
        var downloadHandler = new FileDownloadHandler(tempZipFile, false);
        
        // Start downloading the zip file.
        using (UnityWebRequest uwr = UnityWebRequest.Get(downloadLink))
        {
            uwr.downloadHandler = downloadHandler;
            // Timeout is in seconds, so a download may run for up to one hour before it fails.
            uwr.timeout = 3600; // Set a reasonable timeout.
            var asyncOp = uwr.SendWebRequest();

            // Disable the download button to prevent multiple requests.
            downloadDataButton.interactable = false;
            buttonTMP.text = "Starting...";

            // Poll the request's internal downloaded byte count.
            while (!asyncOp.isDone)
            {
                // Compute progress as a percentage (0 to 100 with no decimals).
                var percentage = (int)(downloadHandler.ProgressRatioOr0() * 100);
                // The ratio is truncated, not rounded: 0.537 becomes 53%, and the text refreshes
                // every 0.1 s of real time.
                buttonTMP.text = $"{percentage}%";

                // Wait until the next frame.
                yield return new WaitForSecondsRealtime(0.1f);
            }

            // On failure the partial file is removed and the button returns to its original label
            // and state, so the user can try again.
            if (uwr.result != UnityWebRequest.Result.Success)
            {
                UnityEngine.Debug.Log("Download failed: " + uwr.error);

                // Clean up the downloaded file if it exists.
                if (File.Exists(tempZipFile))
                {
                    try
                    {
                        File.Delete(tempZipFile);
                    }
                    catch (Exception ex2)
                    {
                        UnityEngine.Debug.Log("Failed to delete temporary zip file: " + ex2.Message);
                    }
                }
                buttonTMP.text = buttonTmpOriginalText;
                downloadDataButton.interactable = true;
                yield break;
            }

            // After a successful download, proceed with extraction.
            buttonTMP.text = "Unzipping";

            string debugString = string.Empty;
            // Written by the background extraction through its out parameter; because the lambda
            // captures this local, the frame loop below can see the change.
            bool threadFinished = false;

            UnityEngine.Debug.Log("downloadDataCoroutine. tempZipFile: " + tempZipFile + " pathToCurrentExrMaps: " + pathToExrMapsWithModel);

            // Run the extraction in the background.
            int extractCounter = 0;
            // The extraction runs off the main thread so frames keep rendering; the coroutine
            // waits on threadFinished rather than on the thread itself.
            EZThread.ExecuteInBackground(() =>
            {
                ZipManager.ExtractZipContentSpecificOutputFolder(tempZipFile, password, pathToExrMapsWithModel, ref debugString, ref extractCounter, out threadFinished);
            });
            bool escapeLoop = false;
            var breakCounter = 0;
            while (!threadFinished)
            {
                breakCounter += 1;
                // The limit counts frames, not seconds: 7500 frames is about 125 s at 60 fps. Once
                // it is passed, the coroutine stops waiting, while the extraction may still be
                // running.
                if (breakCounter > 7500)
                {
                    UnityEngine.Debug.Log(UnityEngine.Time.frameCount.ToString() + " downloadDataCoroutine: Escaping loop extracting: " + tempZipFile);
                    escapeLoop = true;
                    break;
                }
                
                yield return null;
            }
            UnityEngine.Debug.Log("downloadDataCoroutine. debugString: " + debugString);

            // Clean up the temporary zip file.
            if (File.Exists(tempZipFile))
            {
                try
                {
                    File.Delete(tempZipFile);
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.Log("Failed to delete temporary zip file: " + ex.Message);
                }
            }

            // Restore the original button text and re-enable the UI.
            buttonTMP.text = buttonTmpOriginalText;
            // After a timed-out wait the buttons keep their current state, and the download button
            // stays disabled from earlier in this coroutine.
            if (!escapeLoop)
            {
                enableUIafterDownloading(true);
            }
            
        }
    }

    /// <summary>
    /// Converts every .jpg or .jpeg found under the input path, one at a time. It aborts the whole
    /// batch at the first image that lacks a camera model, a lens model or a known map, and on
    /// every exit it removes the helper component and clears blockButtonActions.
    /// </summary>
    private IEnumerator executeCoroutine()
    {
        // Yielding one frame first lets the disabled execute button be drawn before file listing
        // starts.
        yield return null;

        var stopwatch = new Stopwatch();
        stopwatch.Start();
        executeButton.interactable = false;

        // Normalises the folder text, e.g. "C:\shots\" becomes "C:/shots", so later path joins use
        // one separator.
        var path = pathInputfield.text.Replace('\\', '/').TrimEnd('/');
        UnityEngine.Debug.Log("executeCoroutine. path: " + path);

        FileHelper.getListOfFilesCaseInsensitive(path, out List<string> allFiles, null);
        var images = new List<string>();
        foreach (var file in allFiles)
        {
            // The extension match ignores case, so "IMG.JPG" and "a.Jpeg" are both included; the
            // rest of the list is ignored.
            if (file.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase) || file.EndsWith(".jpeg", StringComparison.InvariantCultureIgnoreCase))
            {
                images.Add(file.Replace('\\', '/'));
            }
        }
        UnityEngine.Debug.Log("Found " + images.Count + " images.");
        resultsTextMesh.text = "Status: Found " + images.Count + " images.";
        yield return null;

        // A temporary component that receives metadata for the current image; it is destroyed
        // before each abort and at the end.
        var imageBlueCat = gameObject.AddComponent<ImageBlueCat>();
        string message = string.Empty;
        for (int i = 0; i < images.Count; i++)
        {
            // The one record serves every image, so the previous image's camera and lens are cleared first.
            imageBlueCat.jpegCameraModel = imageBlueCat.jpegLensModel = string.Empty;
            metadataInspector.LoadMetadataFromPath(images[i], imageBlueCat, false, null);
            if (string.IsNullOrEmpty(imageBlueCat.jpegCameraModel))
            {
                message = "Did not find camera model for: " + images[i] + ". Abort.";
                UnityEngine.Debug.Log(message);
                resultsTextMesh.text = message;
                Destroy(imageBlueCat);
                blockButtonActions = false;
                yield break;
            }
            if (string.IsNullOrEmpty(imageBlueCat.jpegLensModel))
            {
                message = "Did not find lens model for: " + images[i] + ". Abort.";
                UnityEngine.Debug.Log(message);
                resultsTextMesh.text = message;
                Destroy(imageBlueCat);
                blockButtonActions = false;
                yield break;
            }

            // Forms the exact lookup key, e.g. model "X" and lens "Y" give "X, Y"; any difference
            // in case or spacing finds no map.
            var combinedCameraModelAndLens = imageBlueCat.jpegCameraModel + ", " + imageBlueCat.jpegLensModel;
            UnityEngine.Debug.Log("image[" + i + "]: " + images[i] + ". combinedCameraModelAndLens: " + combinedCameraModelAndLens);

            var exrMap = LookupMapByLensString(combinedCameraModelAndLens);
            if (string.IsNullOrEmpty(exrMap))
            {
                message = "No exr map for " + combinedCameraModelAndLens + " (" + images[i] + "). Abort.";
                UnityEngine.Debug.Log(message);
                resultsTextMesh.text = message;
                Destroy(imageBlueCat);
                blockButtonActions = false;
                yield break;
            }

            resultsTextMesh.text = "Processing " + (i + 1) + " / " + images.Count + ": " + combinedCameraModelAndLens;
            yield return null;

            // Runs the nested conversion within this coroutine. An image that processImage skips,
            // such as one with a missing map file or output folder, does not stop the loop.
            yield return processImage(images[i], exrMap);
        }

        Destroy(imageBlueCat);
        blockButtonActions = false;
        stopwatch.Stop();
        // The reported count is the number of images found, including any that processImage
        // skipped.
        resultsTextMesh.text = "Status: finished. Processed " + images.Count + " files. Please find results in subfolder /output.";
        UnityEngine.Debug.Log("Processing " + images.Count + " files took " + (stopwatch.ElapsedMilliseconds / 1000f) + " sec.");
    }

    /// <summary>
    /// Builds the output path in the subfolder /output next to the image and converts the image with the given exr map.
    /// </summary>
    private IEnumerator processImage(string imageFilename, string exrMap)
    {
        UnityEngine.Debug.Log("processImage. imageFilename: " + imageFilename + " exrMap: " + exrMap);

        // Joins the map folder and map name with exactly one "/", whatever separator the folder
        // ends with.
        string exrMapWithPath = pathToExrMapsWithModel.Replace("\\", "/").TrimEnd('/') + "/" + exrMap;
        if (!File.Exists(exrMapWithPath))
        {
            UnityEngine.Debug.Log("EXR map file not found: " + exrMapWithPath);
            yield break;
        }

        string imagePath = imageFilename.Replace("\\", "/");
        string imageFolder = Path.GetDirectoryName(imagePath)?.Replace("\\", "/");
        // Path.GetDirectoryName returns null for a root path. The exception then ends the
        // coroutine, and blockButtonActions stays set.
        if (imageFolder == null)
        {
            throw new InvalidOperationException("Invalid image path.");
        }

        // For "C:/shots/a.jpg" the output is "C:/shots/output/a.jpg", keeping the input file name.
        string outputFolder = imageFolder.TrimEnd('/') + "/output";
        if (!Directory.Exists(outputFolder))
        {
            try
            {
                if (!Directory.CreateDirectory(outputFolder).Exists)
                {
                    UnityEngine.Debug.Log("Directory.CreateDirectory succeeded but '" + outputFolder + "' still doesn’t exist.");
                    yield break;
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.Log("Error creating '" + outputFolder + "': " + e.Message);
                yield break;
            }
        }

        string outputFilename = Path.GetFileName(imagePath);
        string outputPath = outputFolder + "/" + outputFilename;
        UnityEngine.Debug.Log("outputFolder: " + outputFolder + " outputPath: " + outputPath + " exrMapWithPath: " + exrMapWithPath);

        yield return processImage(imageFilename, outputPath, exrMapWithPath);
    }
    
    /// <summary>
    /// Loads the map if it differs from the cached one, may soften its dark areas, remaps the input
    /// image through it, writes the result and copies EXIF tags. It disposes the per-image Mats but
    /// keeps the map in img_panoEqui_1 for the next call.
    /// </summary>
    private IEnumerator processImage(string input, string output, string exrMapWithPath)
    {
        double sigma = 0.0;
        int erodeSize = 0;
        
        string exrStringWithPath = string.Empty;
        try
        {
            exrStringWithPath = Path.GetFileName(exrMapWithPath);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError("Failed to extract EXR filename from path: " + exrMapWithPath + "  Exception: " + e.Message);
            yield break;
        }

        // The map file name picks the softening: the 7.8 mm maps get a 4-pixel kernel, the 3.9 mm
        // map a 5-pixel kernel, both with threshold 0.01. R5_5.2mm.pfm matches neither, so
        // erodeSize stays 0 and no softening is applied.
        if (exrStringWithPath.Contains("7.8"))
        {
            erodeSize = 4;
            sigma = 0.01;
        }
        else if (exrStringWithPath.Contains("3.9"))
        {
            erodeSize = 5;
            sigma = 0.01;
        }

        // just re-read exr map from disk when switching between lenses
        if (this.img_panoEqui_1.empty() || lastLoadedExrMapWithPath != exrMapWithPath)
        {
            this.img_panoEqui_1.release();
            // ANYDEPTH | ANYCOLOR keep the map's float values and channels instead of converting
            // them to 8-bit BGR.
            this.img_panoEqui_1 = Imgcodecs.imread(exrMapWithPath, Imgcodecs.IMREAD_ANYDEPTH | Imgcodecs.IMREAD_ANYCOLOR);
            if (img_panoEqui_1 == null || img_panoEqui_1.empty())
            {
                UnityEngine.Debug.LogError("Could not load EXR map: " + exrMapWithPath);
                yield break;
            }
            lastLoadedExrMapWithPath = exrMapWithPath;
        }
        
        UnityEngine.Debug.Log(exrStringWithPath + ".type = " + toType(img_panoEqui_1.type()) + " at " + img_panoEqui_1.cols() + "x" + img_panoEqui_1.rows());

        // Apply a erode mask if needed
        if (erodeSize > 0)
        {
            // The softened copy replaces the cached map, so later images using the same map start
            // from this copy.
            var softened = SoftenBlackareas(this.img_panoEqui_1, erodeSize, sigma);
            this.img_panoEqui_1.Dispose();
            this.img_panoEqui_1 = softened;
        }
        
        // load input image here
        var img_input = Imgcodecs.imread(input);
        var inputString = Path.GetFileName(input);
        // A missing or unreadable input ends this image only; the next one is still processed.
        if (img_input == null || img_input.empty())
        {
            UnityEngine.Debug.LogError("Could not load image: " + input);
            yield break;
        }
        UnityEngine.Debug.Log(inputString + ".type = " + toType(img_input.type()) + " at " + img_input.cols() + "x" + img_input.rows());

        var img_panoEqui2 = EquirectangularToFisheye(img_input, this.img_panoEqui_1);
        
        // Write the output image and check for success.
        bool result = Imgcodecs.imwrite(output, img_panoEqui2);
        UnityEngine.Debug.Log("imwrite " + output + " success: " + result );
        // imwrite stores pixels only, so the chosen tags are copied from the source into the saved
        // file afterwards.
        if (result)
        {
            // Copy camera, exposure and location metadata to the saved file
            copyExifData(input, output);
        }
        img_input.Dispose();
        img_panoEqui2.Dispose();
    }
    
    /// <summary>
    /// Copies a fixed set of main-IFD and EXIF tags, and every GPS tag, from the source JPEG into
    /// the target, then saves the target over itself. Any error is logged, and the target keeps the
    /// pixels imwrite wrote.
    /// </summary>
    private void copyExifData(string sourcePath, string targetPath)
    {
        try
        {
            // Load source and target images
            var sourceImage = ImageFile.FromFile(sourcePath);
            var targetImage = ImageFile.FromFile(targetPath);

            // Make a list to modify safely
            var props = sourceImage.Properties.ToList();

            // Iterate over all metadata in the source file
            for (var i = 0; i < props.Count; i++)
            {
                var prop = props[i];
                // Tags in any other IFD, such as the thumbnail's, match no case and are not
                // copied.
                switch (prop.IFD)
                {
                case IFD.Zero:
                    if (TagTargetCopy.Contains(prop.Tag))
                    {
                        copyExifProperty(prop, targetImage);
                    }
                    continue;
                case IFD.EXIF:
                    if (TagExifCopy.Contains(prop.Tag))
                    {
                        copyExifProperty(prop, targetImage);
                    }
                    continue;
                case IFD.GPS:
                    copyExifProperty(prop, targetImage);
                    continue;
                }
            }

            targetImage.Save(targetPath);
            
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.Log("Error copyExifData: " + ex.Message);
        }
    }
    
    /// <summary>
    /// Main-IFD tags that are copied: camera make, model, software and file date.
    /// </summary>
    private static readonly HashSet<ExifLibrary.ExifTag> TagTargetCopy = new HashSet<ExifLibrary.ExifTag>
    {
        ExifLibrary.ExifTag.Model,
        ExifLibrary.ExifTag.Make,
        ExifLibrary.ExifTag.Software,
        ExifLibrary.ExifTag.DateTime,
    };
    
    /// <summary>
    /// EXIF-IFD tags that are copied: exposure, lens, flash, metering and serial-number data. The
    /// HashSet keeps a repeated entry only once.
    /// </summary>
    private static readonly HashSet<ExifLibrary.ExifTag> TagExifCopy = new HashSet<ExifLibrary.ExifTag>
    {
        ExifLibrary.ExifTag.ExposureTime,
        ExifLibrary.ExifTag.FNumber,
        ExifLibrary.ExifTag.ISOSpeedRatings,
        ExifLibrary.ExifTag.DateTimeOriginal,
        ExifLibrary.ExifTag.DateTimeDigitized,
        ExifLibrary.ExifTag.ShutterSpeedValue,
        ExifLibrary.ExifTag.ApertureValue,
        ExifLibrary.ExifTag.BrightnessValue,
        ExifLibrary.ExifTag.ExposureBiasValue,
        ExifLibrary.ExifTag.FocalLength,
        ExifLibrary.ExifTag.LensModel,
        ExifLibrary.ExifTag.WhiteBalance,
        ExifLibrary.ExifTag.ExposureMode,
        ExifLibrary.ExifTag.ExposureProgram,
        ExifLibrary.ExifTag.ExposureBiasValue,
        ExifLibrary.ExifTag.Flash,
        ExifLibrary.ExifTag.ExifVersion,
        ExifLibrary.ExifTag.MeteringMode,
        ExifLibrary.ExifTag.BodySerialNumber,
        ExifLibrary.ExifTag.LensSerialNumber,
    };
    
    /// <summary>
    /// Does nothing when the target has no property collection.
    /// </summary>
    private void copyExifProperty(ExifProperty prop, ImageFile image)
    {
        if (image.Properties == null) return;
        copyExifPropertyP(image.Properties, prop);
    }

    /// <summary>
    /// Rebuilds the property on the target from its runtime value type so the matching Set overload
    /// is used. Unsigned rationals are wrapped in ExifURational or ExifURationalArray objects.
    /// Types not listed are skipped silently.
    /// </summary>
    private void copyExifPropertyP(ExifPropertyCollection<ExifLibrary.ExifProperty> image, ExifLibrary.ExifProperty prop)
    {
        try
        {
            var val = prop.Value;

            switch (val)
            {
                case DateTime dateTimeVal:
                    image.Set(prop.Tag, dateTimeVal);
                    break;
                case int intVal:
                    image.Set(prop.Tag, intVal);
                    break;
                case ushort ushortVal:
                    image.Set(prop.Tag, ushortVal);
                    break;
                case float floatVal:
                    image.Set(prop.Tag, floatVal);
                    break;
                case string strVal:
                    image.Set(prop.Tag, strVal);
                    break;
                case GPSLatitudeRef gpsLatRef:
                    image.Set(prop.Tag, gpsLatRef);
                    break;
                case GPSLongitudeRef gpsLongRef:
                    image.Set(prop.Tag, gpsLongRef);
                    break;
                case GPSAltitudeRef gpsAltRef:
                    image.Set(prop.Tag, gpsAltRef);
                    break;
                case MathEx.UFraction32 uf32:
                    var urational = new ExifLibrary.ExifURational(prop.Tag, uf32);
                    image.Set(urational);
                    break;
                case MathEx.UFraction32[] uf32Array:
                    var urationalArray = new ExifLibrary.ExifURationalArray(prop.Tag, uf32Array);
                    image.Set(urationalArray);
                    break;
                default:
                    // skip unknown or unhandled property types
                    break;
            }
        }
        catch (Exception e)
        {
            // Caught per property, so one bad tag does not stop the rest from being copied.
            UnityEngine.Debug.Log("Error adding property: " + e.Message);
        }
    }

    /// <summary>
    /// Exact-match table from "&lt;camera model&gt;, &lt;lens model&gt;" to map file; lookups use
    /// the default case-sensitive string comparer.
    /// </summary>
    private static readonly Dictionary<string, string> _cameraLensToMapFilenameMap = new Dictionary<string, string>
    {
        { "Canon EOS R5, RF5.2mm F2.8 L DUAL FISHEYE", mapR5Lens52 },
        { "Canon EOS R5, RF-S7.8mm F4 STM DUAL", mapR5Lens78 },
        { "Canon EOS R7, RF-S3.9mm F3.5 STM DUAL FISHEYE", mapR7Lens39 },
        { "Canon EOS R7, RF-S7.8mm F4 STM DUAL", mapR7Lens78 }
    };

    /// <summary>
    /// Returns null when no entry matches, which executeCoroutine treats as an abort.
    /// </summary>
    private static string LookupMapByLensString(string s) =>
        _cameraLensToMapFilenameMap.TryGetValue(s, out var v) ? v : null;

    /// <summary>
    /// Builds an OpenCV type label such as "32FC3" from a Mat type code, for logging only.
    /// </summary>
    private static string toType(int type)
    {
        // The low three bits hold the depth and the rest hold channels minus one. For example, 21
        // gives 21 & 7 = 5, "32F", and 1 + (21 >> 3) = 3, so "32FC3".
        byte depth = (byte)(type & 7);
        byte channels = (byte)(1 + (type >> 3));
        string result;
        switch (depth)
        {
            case 0:
                result = "8U";
                break;
            case 1:
                result = "8S";
                break;
            case 2:
                result = "16U";
                break;
            case 3:
                result = "16S";
                break;
            case 4:
                result = "32S";
                break;
            case 5:
                result = "32F";
                break;
            case 6:
                result = "64F";
                break;
            default:
                result = "User";
                break;
        }
        result = result + "C" + channels.ToString();
        return result;
    }

    /// <summary>
    /// Returns a copy of the map in which pixels that are dark, or lie near dark areas, have
    /// channel 2 set to newRed and channel 1 to newBlue. The input Mat is left unchanged and the
    /// caller disposes it.
    /// </summary>
    private static OpenCVForUnity.CoreModule.Mat SoftenBlackareas(Mat img_panoEqui, int erodeSize, double thresholdHigh, double newRed = -0.1, double newBlue = 1.1)
    {
        List<Mat> channels = new List<Mat>();
        Core.split(img_panoEqui, channels);

        Mat fromRed = new Mat();
        // Averages the three channels into one brightness value per pixel.
        Core.add(channels[0], channels[1], fromRed);
        Core.add(fromRed, channels[2], fromRed);
        Core.divide(fromRed, new Scalar(3), fromRed);

        Mat dst = new Mat();
        // THRESH_BINARY gives 1 where the average is above thresholdHigh and 0 otherwise; with
        // 0.01, a pixel averaging 0.005 becomes 0, i.e. dark.
        Imgproc.threshold(fromRed, dst, thresholdHigh, 1, Imgproc.THRESH_BINARY);
        dst.convertTo(dst, CvType.CV_8U);

        Mat element = Imgproc.getStructuringElement(Imgproc.MORPH_RECT, new Size(erodeSize, erodeSize));
        Mat dstEroded = new Mat();
        // Erosion spreads the 0 region by about half the kernel size, so pixels just beside a dark
        // area are treated as dark too.
        Imgproc.erode(dst, dstEroded, element);

        Mat newImage = img_panoEqui.clone();
        for (int i = 0; i < dstEroded.rows(); i++)
        {
            for (int j = 0; j < dstEroded.cols(); j++)
            {
                var isDarkPixel = dstEroded.get(i, j)[0] == 0;
                
                if (isDarkPixel)
                {
                    var color = newImage.get(i, j);
                    // With the defaults, EquirectangularToFisheye turns channel 2 into x =
                    // -0.1·(w-1) and channel 1 into y = (1-1.1)·(h-1). Both fall outside the
                    // image, so remap fills these pixels with black.
                    color[2] = newRed; 
                    color[1] = newBlue; 
                    newImage.put(i, j, color);
                }
            }
        }

        foreach (var channel in channels)
        {
            channel.Dispose();
        }
        fromRed.Dispose();
        dst.Dispose();
        element.Dispose();
        dstEroded.Dispose();

        return newImage;
    }

    /// <summary>
    /// The download button is always the opposite of the other controls: usable only while maps are
    /// absent. The status text is shown only when maps are ready.
    /// </summary>
    private void enableUIafterDownloading(bool enableUI)
    {
        downloadDataButton.interactable = !enableUI;
        deleteDownloadedDataButton.interactable = enableUI;
        browseButton.interactable = enableUI;
        executeButton.interactable = enableUI;
        pathInputfield.interactable = enableUI;

        if (enableUI)
        {
            resultsTextMesh.enabled = true;
            resultsTextMesh.text = "Status: ready";
        }
        else
        {
            resultsTextMesh.enabled = false;
        }
    }
    
    public void downloadData()
    {
        StartCoroutine(downloadDataCoroutine());
    }

    public void execute()
    {
        // Guards against starting a second batch while one is running.
        if (blockButtonActions) return;
        blockButtonActions = true;
        executeButton.interactable = false;

        UnityEngine.Debug.Log(UnityEngine.Time.frameCount.ToString() + " execute. Set executeButton.interactable to: " + executeButton.interactable.ToString());
        StartCoroutine(executeCoroutine());
    }
    
    /// <summary>
    /// Shows the folder selection dialog and takes over the selected folder.
    /// </summary>
    public void browse()
    {
        string fileMessage = "Select Folder";
        
        // Show folder selection first
        string selectedFolder = FileBrowser.Instance.OpenSingleFolder(fileMessage, "");

        // An empty result means the dialog was cancelled and the current path is kept.
        if (!string.IsNullOrEmpty(selectedFolder))
        {
            UnityEngine.Debug.Log("Folder selected: " + selectedFolder);
            
            // Process the selected folder
            processFolder(selectedFolder);
        }
        else
        {
            UnityEngine.Debug.Log("Folder selection was cancelled.");
        }
    }

    public void openFolder()
    {
        var path = pathInputfield.text;
        if (string.IsNullOrEmpty(path)) return;
        if (!Directory.Exists(path)) return;
        
        // The path is turned into backslashes and wrapped in quotes before it is handed to
        // Application.OpenURL. A missing folder returns silently.
        var explorerCall = path.Replace("/", "\\"); 
        try
        {
            UnityEngine.Debug.Log("openFolder. Calling Application.OpenURL to: " + explorerCall);
            
            Application.OpenURL("\"" + explorerCall + "\"");
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("openFolder. Error starting process explorer.exe at " + explorerCall + ": " + e.Message);
        }
    }
    
    private void processFolder(string path)
    {
        UnityEngine.Debug.Log("Processing folder: " + path);
        
        // Stores the normalised path so Start can restore it on the next launch.
        path = path.Replace('\\', '/');
        path = path.TrimEnd('/');
        pathInputfield.text = path;

        PlayerPrefs.SetString(CONVERTER_START_FOLDER_SAVED_PATH_KEY, path);
    }
    
    /// <summary>
    /// True only when the folder exists and holds at least one file or subfolder.
    /// </summary>
    private bool checkIfPathIsUsableAndNotEmpty(string folder)
    {
        if (!Directory.Exists(folder))
        {
            return false; // Directory does not exist
        }

        // Check if the directory has any files or subdirectories
        return Directory.EnumerateFileSystemEntries(folder).Any();
    }
    
    /// <summary>
    /// Builds the map paths, sets the UI for whether maps exist, restores the last folder if it
    /// still exists, and creates the empty map Mat that processImage relies on.
    /// </summary>
    private void Start()
    {
        var generatedApplicationPath = Application.temporaryCachePath;  
        pathToCurrentExrMaps = generatedApplicationPath + "/" + ixvatixConverterPath+ "/" + exrMapsPath;
        pathToExrMapsWithModel = pathToCurrentExrMaps + "/" + exrMapsPathThisVersion;
        
        var folderThisMapExists = checkIfPathIsUsableAndNotEmpty(pathToExrMapsWithModel);

        UnityEngine.Debug.Log("ixvatixConverter. Folder for EXR maps: " + pathToExrMapsWithModel + ". Exists: " + folderThisMapExists);
        
        enableUIafterDownloading(folderThisMapExists);
        
        // "empty" marks a missing setting, so no folder is restored when none was saved.
        var tempPath = PlayerPrefs.GetString(CONVERTER_START_FOLDER_SAVED_PATH_KEY, "empty");
        
        // Load and check lastly used path
        if (tempPath != "empty" && Directory.Exists(tempPath))
        {
            pathInputfield.text = tempPath;
        }
        if (Directory.Exists(pathInputfield.text))
        {
            openFolderButton.interactable = true;
        }

        img_panoEqui_1 = new Mat();
    }

    private void Update()
    {
        // This check runs every frame, so clearing the path disables both buttons at once.
        if (string.IsNullOrEmpty(pathInputfield.text))
        {
            executeButton.interactable = false;
            openFolderButton.interactable = false;
            return;
        }

        // The disk checks run only on frames 1, 101, 201 and so on, so a new path can take up to
        // 100 frames to enable the buttons.
        if (UnityEngine.Time.frameCount % 100 == 1)
        {
            if (Directory.Exists(pathInputfield.text))
            {
                // Execute needs no batch in progress and a non-empty map folder, in addition to an
                // existing input folder.
                if (!blockButtonActions && checkIfPathIsUsableAndNotEmpty(pathToExrMapsWithModel))
                {
                    executeButton.interactable = true;
                }
                else
                {
                    executeButton.interactable = false;
                }
                openFolderButton.interactable = true;
                return;
            }
            executeButton.interactable = false;
            openFolderButton.interactable = false;
        }
    }

    /// <summary>
    /// Builds a new image the size of the map, where each output pixel is sampled from the input at
    /// coordinates stored in the map's channels 2 (x) and 1 (y) as fractions of the input size.
    /// Channel 0 is not used.
    /// </summary>
    private static OpenCVForUnity.CoreModule.Mat EquirectangularToFisheye(Mat img_input, Mat img_panoEqui)
    {
        int height2 = img_input.rows(), width2 = img_input.cols();

        // Extract remapping coordinates (difference between base image and output image)
        List<Mat> channels = new List<Mat>();
        Core.split(img_panoEqui, channels);
        
        Mat cloudX = channels[2];
        Mat cloudY = channels[1];
        
        // Scale the arrays to fit the dimensions of the input image
        Mat xMat = new Mat(); // convert from color to x pixel positions
        // Scales x to input pixels: with width 8192, a value of 0.5 gives 0.5·8191 = 4095.5.
        Core.multiply(cloudX, new Scalar(width2 - 1), xMat);

        Mat oneMat = Mat.ones(cloudY.size(), cloudY.type());
        Mat resultMat = new Mat();
        // y is flipped, so with height 4096, a value of 0.25 gives (1-0.25)·4095 ≈ 3071.
        Core.subtract(oneMat, cloudY, resultMat);

        Mat flippedCloudY = new Mat();
        Core.multiply(resultMat, new Scalar(height2 - 1), flippedCloudY);

        // Convert the channels to be used as maps in the remap function.
        xMat.convertTo(xMat, CvType.CV_32FC1);
        // remap needs float maps, so both coordinate arrays become single-channel 32-bit float.
        flippedCloudY.convertTo(flippedCloudY, CvType.CV_32FC1);
        
        // Create an image to hold the unwarped result.
        var unwarped = new Mat();
        // Lanczos sampling over 8×8 neighbours; coordinates outside the input come out black.
        Imgproc.remap(img_input, unwarped, xMat, flippedCloudY, Imgproc.INTER_LANCZOS4, Core.BORDER_CONSTANT, new Scalar(0, 0, 0));
        foreach (var channel in channels)
        {
            channel.Dispose();
        }
        xMat.Dispose();
        oneMat.Dispose();
        resultMat.Dispose();
        flippedCloudY.Dispose();

        return unwarped;
    }
}
