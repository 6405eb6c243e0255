/*
 * Loads local image files into size-capped Unity textures and maps image URLs to file paths under
 * a local cache folder. loadImageIntoTextureSimple decodes a file with OpenCV at one-eighth scale
 * to learn its size, uses getReducedReadFlag to pick a cheaper decode level, shrinks the result to
 * fit 2048x1300, converts it to RGB and copies it into a Texture2D. If OpenCV cannot open the
 * file, it falls back to UnityWebRequest and, failing that, to a tiny placeholder texture.
 * getCachedURL builds a cache path from a URL, and saveFileToCache writes bytes there after
 * ensureCachedPathsExist creates the folders. A static flag makes overlapping load coroutines wait
 * for the running one.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Networking;
using System.IO;
using OpenCVForUnity.CoreModule;
using OpenCVForUnity.ImgprocModule;
using OpenCVForUnity.UnityUtils;
using OpenCVForUnity.ImgcodecsModule;
using OpenCVForUnity;
using System.Linq;
using System.Globalization;

public class ImageLoader : MonoBehaviour
{
    public const string CACHE_FOLDER = ".cache"; //used for the downloaded or moved images from Desktop. Filename length on Windows must be <= 260. Mapping use just the base url.
    public const string CACHE_MAP_FOLDER = ".cache/.map"; //for the map to save the largest url versions of an OS image

    /// <summary>
    /// Texture size caps, used both to choose the reduced decode level and for the final resize.
    /// </summary>
    const int MAX_TEXTURE_WIDTH = 2048;
    const int MAX_TEXTURE_HEIGHT = 1300;

    /// <summary>
    /// OpenCV type codes keep the depth in the low three bits and the channel count minus one above
    /// them; type2str uses these to decode a code.
    /// </summary>
    const int CV_CN_SHIFT = 3;
    const int CV_8U = 0;
    const int CV_8S = 1;
    const int CV_16U = 2;
    const int CV_16S = 3;
    const int CV_32S = 4;
    const int CV_32F = 5;
    const int CV_64F = 6;

    /// <summary>
    /// Set while loadImageIntoTextureSimple is decoding, so other calls yield a frame at a time
    /// until it is cleared.
    /// </summary>
    static bool loadInProgressBool = false;
    static int imagePathCount;


/// <summary>
/// Yields a single frame and ends; its arguments are not read.
/// </summary>
public static IEnumerator loadImage(string url, int index, List<ImageBlueCat> imageBlueCats)
    {
        yield return null;
    }

/// <summary>
/// Compacts non-whitespace characters to the front of the array in one pass, then copies that
/// prefix; for example "a b\tc" becomes "abc".
/// </summary>
public static string removeWhitespace(string text)
        {
        char[] chars = text.ToCharArray();
        int count = 0;
        for (int i = 0; i < chars.Length; i++) {
            if (!char.IsWhiteSpace(chars[i])) {
                chars[count] = chars[i];
                count++;
            }
        }
        char[] result = new char[count];
        for (int i = 0; i < count; i++) {
            result[i] = chars[i];
        }
        return new string(result);
    }

/// <summary>
/// Errors are logged rather than thrown, so the caller cannot tell whether the write succeeded.
/// </summary>
public static void saveFileToCache(string urlCache, byte[] data)
        {
        ensureCachedPathsExist(urlCache);
        string urlCacheCopy = urlCache;
        // Paths of 260 or more characters get the Windows extended-length prefix, added only if it
        // is not already there.
        if (urlCacheCopy.Length >= 260 && !urlCacheCopy.StartsWith(@"\\?\"))
        {
            int x = urlCacheCopy.Length;
            urlCacheCopy = @"\\?\" + urlCacheCopy;
            Debug.Log("saveFileToCache. Changed urlCache due to length (" + x + "): " + urlCacheCopy);
        }
        
        try {
            // Same URL might be loading concurrently, so other readers and writers are allowed.
            using (FileStream fileStream = new FileStream(urlCacheCopy, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
            {
                fileStream.Write(data, 0, data.Length);
            }
        }
        catch (IOException ioException) {
            // Happens if file is being accessed by other resources
            Debug.Log("saveFileToCache. IOException for " + urlCacheCopy + " " + ioException.Message);
        }
        catch (UnauthorizedAccessException accessException)
        {
            Debug.Log("saveFileToCache. UnauthorizedAccessException for " + urlCacheCopy + " " + accessException.Message);
        }
        catch (Exception e)
        {
            Debug.Log("saveFileToCache. Exception for " + urlCacheCopy + " " + e.Message);
        }
    }

/// <summary>
/// Returns early if the parent directory exists; otherwise, or if GetDirectoryName throws, it
/// rebuilds the path on '/' separators and creates each folder except the last segment, which is
/// the file name. For "C:/a/b/f.jpg" it creates "C:/a" and then "C:/a/b". Backslashes are not
/// split, and a path without '/' creates nothing.
/// </summary>
public static void ensureCachedPathsExist(string url)
        {
        try { 
            string directoryName = Path.GetDirectoryName(url);
            if (Directory.Exists(directoryName)) return;
        }
        catch (Exception e) {
            Debug.Log("ensureCachedPathsExist failed: " + e.ToString() + " for " + url);
        }
        string[] parts = url.Split('/');
        string path = parts[0];
            for (int i = 1; i < (parts.Length - 1); i++)
            {
                path = path + "/" + parts[i];
            FileHelper.createFolderIfItDoesNotExist(path);
            }
    }

/// <summary>
/// Both overloads ignore their arguments and return the working directory with forward slashes.
/// </summary>
public static string getCurrentFolder(string url, string folder, string subFolder)
        {
            return System.IO.Directory.GetCurrentDirectory().Replace(@"\", @"/");
        }

public static string getCurrentFolder(string folder, string subFolder)
        {
            return System.IO.Directory.GetCurrentDirectory().Replace(@"\", @"/");
        }

/// <summary>
/// Example: type 16 has depth 16 &amp; 7 = 0, giving "8U", and channels 1 + (16 &gt;&gt; 3) = 3, so
/// the result is "8UC3". Depth 7 yields "User".
/// </summary>
public static string type2str(int type)
    {
        string result = string.Empty;

        byte depth = (byte)(type & ((1 << CV_CN_SHIFT) - 1));
        byte channels = (byte)(1 + (type >> CV_CN_SHIFT));

        switch (depth)
        {
            case CV_8U:
                result = "8U";
                break;
            case CV_8S:
                result = "8S";
                break;
            case CV_16U:
                result = "16U";
                break;
            case CV_16S:
                result = "16S";
                break;
            case CV_32S:
                result = "32S";
                break;
            case CV_32F:
                result = "32F";
                break;
            case CV_64F:
                result = "64F";
                break;
            default:
                result = "User";
                break;
        }

        result += "C";
        result += (channels).ToString();

        return result;
    }

public static string getCachedURL(string url, string folder, string subFolder)
    {
                string currentFolder = getCurrentFolder(folder, subFolder).Replace('\\', '/');
                bool logMissingProtocol = false;
                string cleanUrl = getCleanUrlNoProtocol(url, logMissingProtocol);
                // Making file friendly, since it might contain characters that are reserved in file systems (OS X/Windows)
                cleanUrl = cleanUrl.Replace('\\', '/');
                // Also turns a drive letter into a folder: "C:/pics/a.png" has no "//", so it
                // reaches here unchanged and becomes "C_/pics/a.png" under the cache.
                cleanUrl = cleanUrl.Replace(':', '_');
                // Stops a leading slash from producing a double slash after CACHE_FOLDER.
                cleanUrl = cleanUrl.TrimStart('/');
                string cachedUrl = currentFolder + "/" + CACHE_FOLDER + "/" + cleanUrl;                
                if (cachedUrl.EndsWith(".mpo", true, CultureInfo.InvariantCulture))
                {
                    cachedUrl = cachedUrl.Substring(0, cachedUrl.Length - 3) + "jpg";
                }
                if (cachedUrl.EndsWith(".jps", true, CultureInfo.InvariantCulture))
                {
                    cachedUrl = cachedUrl.Substring(0, cachedUrl.Length - 3) + "jpg";
                }
                if (cachedUrl.EndsWith(".insp", true, CultureInfo.InvariantCulture))
                {
                    cachedUrl = cachedUrl.Substring(0, cachedUrl.Length - 4) + "jpg";
                }
                if (cachedUrl.EndsWith(".bmp", true, CultureInfo.InvariantCulture))
                {
                    cachedUrl = cachedUrl.Substring(0, cachedUrl.Length - 3) + "jpg";
                }
                if (cachedUrl.EndsWith(".webp", true, CultureInfo.InvariantCulture))
                {
                    cachedUrl = cachedUrl.Substring(0, cachedUrl.Length - 4) + "jpg";
                }
                if (cachedUrl.EndsWith(".tiff", true, CultureInfo.InvariantCulture))
                {
                    cachedUrl = cachedUrl.Substring(0, cachedUrl.Length - 4) + "jpg";
                }
                if (cachedUrl.EndsWith(".tif", true, CultureInfo.InvariantCulture))
                {
                    cachedUrl = cachedUrl.Substring(0, cachedUrl.Length - 3) + "jpg";
                }
                if (cachedUrl.EndsWith(".gif", true, CultureInfo.InvariantCulture))
                {
                    cachedUrl = cachedUrl.Substring(0, cachedUrl.Length - 3) + "jpg";
                }

                // Cannot save e.g. 1000.jpg?16=55555, because ? in filename cannot be saved. Overwrite it.
                if (cachedUrl.Contains("="))
                {
                    // Only applies when the URL holds "=": "host/1000.jpg?16=55555" becomes
                    // "host/1000.jpg_16=55555".
                    cachedUrl = cachedUrl.Replace('?', '_');
                    // Only change the extension, if the file name does not already have one
                    if (!cachedUrl.Split('/').Last().Contains("."))
                    {
                        cachedUrl = cachedUrl + ".jpg";
                    }
                }
                return cachedUrl;
            }      

/// <summary>
/// Returns everything after the first "//", with invalid path characters replaced; without "//" the
/// input comes back unchanged and unsanitized.
/// </summary>
public static string getCleanUrlNoProtocol(string url, bool logMissingProtocol = true)
    {
        int index = url.IndexOf("//");
        if (index == -1)
        {
            if (logMissingProtocol)
            {
                Debug.Log("getCleanUrlNoProtocol: did not find //: " + url);
            }
            return url;
        }
        else {
            return replaceInvalidPathChars(url.Substring(index + 2));
        }
    }

    private static string replaceInvalidPathChars(string path)
    {
        // The invalid-character set comes from the running platform, so results can differ between
        // operating systems.
        foreach (char invalidChar in Path.GetInvalidPathChars())
        {
            path = path.Replace(invalidChar.ToString(), "_");
        }
        return path;
    }

    /// <summary>
    /// The width8 and height8 pair is the estimated full size; each later pair halves it. The
    /// method returns the first level at which either dimension drops below its cap, and -1 means a
    /// full decode. Example: full size 6000x4000 passes the first two checks, but the quarter width
    /// 1500 is below 2048, so IMREAD_REDUCED_COLOR_4 is returned. The width1 and height1 arguments
    /// are not read.
    /// </summary>
    private static int getReducedReadFlag(int width8, int height8, int width4, int height4, int width2, int height2, int width1, int height1)
    {
        int maxWidth = MAX_TEXTURE_WIDTH;
        int maxHeight = MAX_TEXTURE_HEIGHT;
        if (width8 < maxWidth || height8 < maxHeight)
        {
            return -1;
        }
        if (width4 < maxWidth || height4 < maxHeight)
        {
            return Imgcodecs.IMREAD_REDUCED_COLOR_2;
        }
        if (width2 < maxWidth || height2 < maxHeight)
        {
            return Imgcodecs.IMREAD_REDUCED_COLOR_4;
        }
        return Imgcodecs.IMREAD_REDUCED_COLOR_8;
    }

    /// <summary>
    /// The inputTexture argument is replaced, never filled in place; the caller gets the texture
    /// only through the callback.
    /// </summary>
    public static IEnumerator loadImageIntoTextureSimple(Action<Texture2D> callback, string url, Texture2D inputTexture, ImageBlueCat imageBlueCat)
        {
            while (loadInProgressBool) yield return null;
            loadInProgressBool = true;
            url = url.Trim();
            int frameCount = Time.frameCount;
            Debug.Log(frameCount +" loadImageIntoTextureSimple for url incoming: " + url);
            // A one-eighth decode is cheap, and its size times eight estimates the full size in
            // multiples of eight.
            Mat imageMat = Imgcodecs.imread(url, Imgcodecs.IMREAD_REDUCED_COLOR_8);
            yield return null;
        // Sometimes with non-standard characters OpenCV could not open the file
        if (!imageMat.empty())
            {
                int width8 = imageMat.width() * 8;
                int height8 = imageMat.height() * 8;
                // Unity's bool conversion skips a null or destroyed component.
                if (imageBlueCat)  {
                    imageBlueCat.jpegOriginalWidth = width8;
                    imageBlueCat.jpegOriginalHeight = height8;
                }
                int width4 = imageMat.width() * 4;
                int height4 = imageMat.height() * 4;
                int width2 = imageMat.width() * 2;
                int height2 = imageMat.height() * 2;
                int width1 = imageMat.width();
                int height1 = imageMat.height();
                int readFlag = getReducedReadFlag(width8, height8, width4, height4, width2, height2, width1, height1);
                // At the one-eighth level the mat already decoded is reused, which avoids a second
                // decode.
                if (readFlag != Imgcodecs.IMREAD_REDUCED_COLOR_8)
                {
                    imageMat.release();
                    if (readFlag == Imgcodecs.IMREAD_REDUCED_COLOR_2 || readFlag == Imgcodecs.IMREAD_REDUCED_COLOR_4)
                    {
                        imageMat = Imgcodecs.imread(url, readFlag);
                    }
                    else
                    {
                        // The -1 flag falls through to a full-resolution color decode.
                        imageMat = Imgcodecs.imread(url);
                    }
                    yield return null;
                }
                if (imageMat.width() > MAX_TEXTURE_WIDTH || imageMat.height() > MAX_TEXTURE_HEIGHT)
                {
                    // Keeps the aspect ratio: 3000x2000 gives scale min(0.6827, 0.65) = 0.65, so
                    // the image becomes 1950x1300. INTER_AREA is the usual OpenCV choice for
                    // shrinking.
                    double scale = Math.Min((double)MAX_TEXTURE_WIDTH / imageMat.width(), (double)MAX_TEXTURE_HEIGHT / imageMat.height());
                    int newWidth = (int)Math.Round(imageMat.width() * scale);
                    int newHeight = (int)Math.Round(imageMat.height() * scale);
                    Size newSize = new Size(newWidth, newHeight);
                    Mat imscaled = new Mat();
                    Imgproc.resize(imageMat, imscaled, newSize, 0, 0, Imgproc.INTER_AREA);
                    imageMat.release();
                    imageMat = imscaled;
                    yield return null;
                }
                // OpenCV decodes into BGR order, while the RGB24 texture expects RGB.
                Imgproc.cvtColor(imageMat, imageMat, Imgproc.COLOR_BGR2RGB);
                yield return null;
                inputTexture = new Texture2D(imageMat.width(), imageMat.height(), TextureFormat.RGB24, true);
                Utils.matToTexture2D(imageMat, inputTexture, true, 0, true, true);
                yield return null;
                // Frees the native OpenCV buffer, which the garbage collector does not track.
                imageMat.release();
        } else
            {
            Debug.Log("OpenCV was not able to open the image. Could be special characters. We try with WebRequest now: " + url);
                if (!url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    url = "file://" + url;
                }
                using (var request = UnityWebRequestTexture.GetTexture(url, false)) {

                    yield return request.SendWebRequest();
                    if (request.result != UnityWebRequest.Result.Success) {
                        // A 2x2 texture of four colored pixels, so the callback still receives a
                        // texture when both loaders fail.
                        inputTexture = new Texture2D(2, 2, TextureFormat.RGB24, true);
                        byte[] fallbackPixels = {255, 0, 0,
                        0, 255, 0,
                        0, 0, 255,
                        255, 235, 4 };
                        inputTexture.SetPixelData<byte>(fallbackPixels, 0, 0);
                        inputTexture.Apply(false);
                        Debug.Log("loadImageIntoTextureSimple FAIL both OpenCV and WebRequest");
                    }
                    else { 
                        inputTexture = ((DownloadHandlerTexture)request.downloadHandler).texture;
                        Debug.Log("loadImageIntoTextureSimple WebRequest SUCCESS");
                    }
                }
                Debug.Log("loadImageIntoTextureSimple FAIL");
        }
            // Applies to whichever texture was produced, including the fallback.
            inputTexture.filterMode = FilterMode.Bilinear;
            inputTexture.wrapMode = TextureWrapMode.Clamp;
            // The flag is cleared before the callback runs, so a load started from the callback
            // does not wait.
            loadInProgressBool = false;
            callback.Invoke(inputTexture);            
        }
}
