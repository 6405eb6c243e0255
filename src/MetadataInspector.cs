/*
 * Reads photo metadata with the MetadataExtractor library in two ways. The URL path downloads the
 * bytes, flattens every tag into the metadata dictionary keyed by tag name, and then fetches the
 * same URL again to load the pixels into the image texture. The path-based loader walks selected
 * directories (JPEG, GPS, Exif IFD0, Exif SubIFD, XMP) and writes camera, exposure, size and GPS
 * fields onto an ImageBlueCat. After that loop it converts the collected GPS strings to signed
 * decimal degrees and fills the capture date and time from the best available date source. Start
 * must have run first so that image and fileData exist.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using UnityEngine;
using MetadataExtractor;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;
using MetadataExtractor.Formats.Exif;
using System.Globalization;
using TMPro;

/*
	This code extracts metadata from an image file.
	There is one function for reading from a path, and one from a web url.
*/

public class MetadataInspector : MonoBehaviour
{
    /// <summary>
    /// Serializable so that Unity can show and save the nested path holder as part of this
    /// component.
    /// </summary>
    [Serializable]
    public class FileData
    {
        /// <summary>
        /// Cleared to an empty string by LoadMetadata on every stream load and not set anywhere
        /// else in this class.
        /// </summary>
        public string filePath;
    }
    /// <summary>
    /// Created in Start when it is null, because LoadMetadata writes into it without checking.
    /// </summary>
    public FileData fileData;
    /// <summary>
    /// Target of showTexture, whose contents are replaced by the downloaded image; Start provides a
    /// 2x2 placeholder so the load has a texture to fill.
    /// </summary>
    public Texture2D image;
    /// <summary>
    /// Filled only by LoadMetadata. Each key is a tag name from any directory, and when two
    /// directories share a tag name the first one read keeps its description.
    /// </summary>
    public Dictionary<string, string> metadata = new Dictionary<string, string>();

    /// <summary>
    /// Parses a degrees/minutes/seconds string into one unsigned decimal value. Null, empty,
    /// unparsable input and any piece count other than three all give 0.
    /// </summary>
    private float getGpsFromString(string gpsString) {
        if (gpsString == null) {
            return 0f;
        }
        if (gpsString.Length == 0) {
            return 0f;
        }
        // Lets a comma decimal separator pass the invariant-culture parse below, so "56,7" becomes
        // "56.7".
        gpsString = gpsString.Replace(',', '.');
        // Removes the trailing seconds mark, so the split gives exactly three pieces and not a
        // fourth, empty one.
        gpsString = gpsString.TrimEnd('"');
        char[] delimchars = { '°', '\'' };
        try {
            // Example: "12° 34' 56,7\"" becomes "12° 34' 56.7", which splits into "12", " 34" and
            // " 56.7". The leading spaces are accepted by double.Parse's default number style.
            string[] pieces = gpsString.Split(delimchars);
            if (pieces.Length == 3) {
                double degrees = double.Parse(pieces[0], System.Globalization.CultureInfo.InvariantCulture);
                double minutes = double.Parse(pieces[1], System.Globalization.CultureInfo.InvariantCulture);
                double seconds = double.Parse(pieces[2], System.Globalization.CultureInfo.InvariantCulture);
                // Continuing the example: 12 + 34/60 + 56.7/3600 = 12 + 0.56667 + 0.01575 ≈
                // 12.5824.
                return (float)(degrees + minutes / 60 + seconds / 3600);
            }
        } catch (System.ArgumentOutOfRangeException) {
            Debug.Log("getGpsFromString. Split string " + gpsString + ". ArgumentOutOfRangeException");
        } catch (System.ArgumentException) {
            Debug.Log("getGpsFromString. Split string " + gpsString + ". ArgumentException");
        } catch (Exception e) {
            Debug.Log("getGpsFromString. Split string " + gpsString + " " + e.Message);
        }
        // Reached both after a caught parse error and when the split does not give three pieces.
        return 0f;
    }

    /// <summary>
    /// Converts the latitude (first argument) and longitude (third argument) strings to signed
    /// decimal degrees. The second and fourth arguments are the latitude and longitude references.
    /// The result goes into decimalLatitude and decimalLongitude.
    /// </summary>
    private void processGPSDegreesString(string latitude, string latitudeRef, string longitude, string longitudeRef, ref float decimalLatitude, ref float decimalLongitude) {
        // Flip to true to trace inputs, parse failures and results in the Unity log.
        bool logThis = false;
        // An all-zero latitude string exits early and leaves both ref outputs untouched. Only the
        // latitude is checked, so a real longitude paired with a zero latitude is also skipped.
        if (latitude == "0° 0' 0\"") {
            return;
        }
        if (logThis) {
            Debug.Log("convertToGpsDecimal called with latitude: " + latitude + " latRef: " + latitudeRef + " longitude: " + longitude + " longRef: " + longitudeRef);
        }
        double fLatDecimal = 0;
        double fLatMinutes = 0;
        double fLatSeconds = 0;
        // The same comma-to-dot and trailing-quote handling as getGpsFromString, so the split
        // yields degrees, minutes and seconds.
        latitude = latitude.Replace(',', '.');
        latitude = latitude.TrimEnd('"');
        char[] delimchars = {'°', '\'' };
        try {
            string[] pieces = latitude.Split(delimchars);
            // If a later piece fails to parse, the pieces already parsed keep their values and the
            // rest stay 0. The result is then built from that partial set.
            if (pieces.Length == 3) {
                fLatDecimal = double.Parse(pieces[0], System.Globalization.CultureInfo.InvariantCulture);
                fLatMinutes = double.Parse(pieces[1], System.Globalization.CultureInfo.InvariantCulture);
                fLatSeconds = double.Parse(pieces[2], System.Globalization.CultureInfo.InvariantCulture);
            }
        } catch (Exception e) {
            if (logThis) {
                Debug.Log("convertToGpsDecimal. Split string " + latitude + " " + e.Message);
            }
        }

        double fLongDecimal = 0;
        double fLongMinutes = 0;
        double fLongSeconds = 0;
        longitude = longitude.Replace(',', '.');
        longitude = longitude.TrimEnd('"');

        try {
            string[] pieces = longitude.Split(delimchars);
            if (pieces.Length == 3) {
                fLongDecimal = double.Parse(pieces[0], System.Globalization.CultureInfo.InvariantCulture);
                fLongMinutes = double.Parse(pieces[1], System.Globalization.CultureInfo.InvariantCulture);
                fLongSeconds = double.Parse(pieces[2], System.Globalization.CultureInfo.InvariantCulture);
            }
        } catch (Exception e) {
            if (logThis) {
                Debug.Log("convertToGpsDecimal. Split string " + longitude + " " + e.Message);
            }
        }

        // Math.Abs makes the hemisphere reference the only source of sign, so a negative degree
        // value cannot double-negate. Example: "33° 51' 54" with ref "S" gives 33 + 0.85 + 0.015 =
        // 33.865, and then -33.865.
        double fLatReturn = Math.Abs(fLatDecimal) + fLatMinutes / 60 + fLatSeconds / 3600;
        if (latitudeRef == "S" || latitudeRef == "s") fLatReturn = fLatReturn * (-1);

        double fLongReturn = Math.Abs(fLongDecimal) + fLongMinutes / 60 + fLongSeconds / 3600;
        // Longitude is handled the same way: a reference of "W" or "w" makes it negative, and any
        // other value, including null, leaves it positive.
        if (longitudeRef == "W" || longitudeRef == "w") fLongReturn = fLongReturn * (-1);

        decimalLatitude = (float)fLatReturn;
        decimalLongitude = (float)fLongReturn;

        if (logThis) {
            Debug.Log("convertToGpsDecimal output decimalLat: " + decimalLatitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + " decimalLong: " + decimalLongitude.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
    }
    /// <summary>
    /// Downloads the file, parses its metadata into the dictionary, and then starts the texture
    /// coroutine. A throw from parsing is caught silently and skips the texture load. A failed
    /// download gives an empty byte array to parse.
    /// </summary>
    public void LoadMetadataFromURL(string url)
    {
        byte[] imageData = DownloadFile(url);
        try {
            MemoryStream ms = new MemoryStream(imageData);
            LoadMetadata(ms);
            ms.Close();
            Debug.Log("Coroutine is getting called");
            // showTexture makes a second, separate request for the same URL. The bytes downloaded
            // above are used only for metadata.
            StartCoroutine(showTexture(url));
        } catch (Exception e) {

        }
    }
    void OnValidate() {

    }
    /// <summary>
    /// Provides the defaults that LoadMetadata (fileData.filePath) and showTexture (image) depend
    /// on.
    /// </summary>
    private void Start()
    {
        if (!image) image = new Texture2D(2,2);
        if (fileData == null) fileData = new FileData();
    }
    /// <summary>
    /// Reads metadata from a file path and writes selected values onto imageBlueCat. GPS latitude
    /// and longitude are kept in locals until every directory has been read, because their
    /// hemisphere references arrive as separate tags. myText receives a running on-screen log when
    /// it is given.
    /// </summary>
    public void LoadMetadataFromPath(string URL, ImageBlueCat imageBlueCat, bool debug, TextMeshProUGUI myText = null) {
        string gpsLatitude = string.Empty;
        string gpsLongitude = string.Empty;
        if (myText) {
            myText.text += "LoadMetadataFromPath: STARTING\n";
        }
        if (debug) {
            Debug.Log("LoadMetadataFromPath: STARTING");
        }
        try {
            // Any IO or format failure here jumps to the catch blocks below. No fields are set in
            // that case, but the date handling at the end still runs.
            var directories = ImageMetadataReader.ReadMetadata(URL);

            if (myText) {
                myText.text += "Finished dictionary ReadMetadata\n";
            }
            if (debug) {
                Debug.Log("Finished dictionary ReadMetadata");
            }
            // Leaves before any tag is read. Because gpsLatitude and gpsLongitude stay empty, the
            // GPS conversion below is skipped, and the date step is guarded by its own null check.
            if (imageBlueCat == null) {
                if (myText && debug) {
                    myText.text += "LoadMetadataFromPath: leaving as imageBlueCat is null\n";
                    Debug.Log("LoadMetadataFromPath: leaving as imageBlueCat is null");
                }
                return;
            }

            // Directory names are matched exactly. A tag written by one directory can be
            // overwritten by a later one, for example Model from JPEG and then from Exif IFD0.
            foreach (var directory in directories) {

                if (directory.Name.Equals("JPEG")) {
                    foreach (var tag in directory.Tags) {
                        if (debug) {
                            Debug.Log(directory.Name + " - " + tag.Name + " = tag.Description: " + tag.Description);
                        }

                        if (tag.Name.Equals("Image Width")) {
                            int imageWidth = -1;
                            // Keeps the text before the first space, so "4032 pixels" gives
                            // "4032". A description with no space makes Substring throw, which
                            // ends the whole directory loop through the general catch.
                            Parsers.parseInt(tag.Description.Substring(0, tag.Description.IndexOf(" ")), ref imageWidth, debug);
                            if (imageWidth > 0) {
                                imageBlueCat.jpegWidth = imageWidth;
                                // The original size is recorded only while it is still 0, so the
                                // first positive width seen is kept across later loads.
                                if (imageBlueCat.jpegOriginalWidth == 0) {
                                    imageBlueCat.jpegOriginalWidth = imageBlueCat.jpegWidth;
                                }
                            }
                        } else if (tag.Name.Equals("Image Height")) {
                            int imageHeight = -1;
                            Parsers.parseInt(tag.Description.Substring(0, tag.Description.IndexOf(" ")), ref imageHeight, debug);
                            if (imageHeight > 0) {
                                imageBlueCat.jpegHeight = imageHeight;
                                if (imageBlueCat.jpegOriginalHeight == 0) {
                                    imageBlueCat.jpegOriginalHeight = imageBlueCat.jpegHeight;
                                }
                            }
                        } else if (tag.Name.Equals("Model")) {
                            // Untrimmed here, unlike the Exif IFD0 Model, which is trimmed.
                            imageBlueCat.jpegCameraModel = tag.Description;
                        }
                    }
                } else if (directory.Name.Equals("GPS")) {
                    foreach (var tag in directory.Tags) {
                        if (debug) {
                            Debug.Log(directory.Name + " - " + tag.Name + " = tag.Description: " + tag.Description);
                            if (myText) {
                                myText.text += "LoadMetadataFromPath: " + directory.Name + " - " + tag.Name + " = tag.Description: " + tag.Description + "\n";
                            }
                        }
                        if (tag.Name.Equals("GPS Latitude Ref")) {
                            imageBlueCat.jpegGPSLatitudeRef = tag.Description;
                        } else if (tag.Name.Equals("GPS Longitude Ref")) {
                            imageBlueCat.jpegGPSLongitudeRef = tag.Description;
                        } else if (tag.Name.Equals("GPS Latitude")) {
                            // Held back rather than converted at once; see the conversion after
                            // the try block.
                            gpsLatitude = tag.Description;
                        } else if (tag.Name.Equals("GPS Longitude")) {
                            gpsLongitude = tag.Description;
                        } else if (tag.Name.Equals("GPS Altitude")) {
                            // Keeps only the leading number of a description such as "123.4
                            // metres"; see getFloatFromAltitude.
                            imageBlueCat.jpegGPSAltitude = getFloatFromAltitude(tag.Description);
                        } else if (tag.Name.Equals("GPS Date Stamp")) {
                            imageBlueCat.jpegGPSDate = tag.Description;
                        } else if (tag.Name.Equals("GPS Time-Stamp")) {
                            imageBlueCat.jpegGPSTime = tag.Description;
                        }
                    }
                } else if (directory.Name.Equals("Exif IFD0")) {
                    foreach (var tag in directory.Tags) {

                        if (debug) {
                            Debug.Log(directory.Name + " - " + tag.Name + " = tag.Description: " + tag.Description);
                        }
                        // Trimmed, since these descriptions can carry padding that would otherwise
                        // remain in the stored values.
                        if (tag.Name.Equals("Model")) {
                            imageBlueCat.jpegCameraModel = tag.Description.Trim();
                        } else if (tag.Name.Equals("Make")) {
                            imageBlueCat.jpegCameraMake = tag.Description.Trim();
                        } else if (tag.Name.Equals("Date/Time")) {
                            imageBlueCat.jpegDateTime = tag.Description.Trim();
                        }
                    }
                } else if (directory.Name.Equals("Exif SubIFD")) {
                    foreach (var tag in directory.Tags) {
                        // Skipped before the debug log, so the comment text is neither logged nor
                        // stored.
                        if (tag.Name.Equals("User Comment", StringComparison.InvariantCultureIgnoreCase)) { // ignore case
                            continue;
                        }

                        if (debug) {
                            Debug.Log(directory.Name + " - " + tag.Name + " = tag.Description: " + tag.Description);
                        }

                        if (tag.Name.Equals("Lens Model")) {
                            imageBlueCat.jpegLensModel = tag.Description;
                        } else if (tag.Name.Equals("Exposure Time")) {
                            // Comma-to-dot replacement normalises the decimal separator in
                            // exposure, F-number and focal length text.
                            imageBlueCat.jpegExposureTime = tag.Description.Replace(",", ".");
                        } else if (tag.Name.Equals("F-Number")) {
                            imageBlueCat.jpegFNumber = tag.Description.Replace(",", ".");
                        } else if (tag.Name.Equals("ISO Speed Ratings")) {
                            imageBlueCat.jpegISO = tag.Description; // its either 70 or [70] but Int parse of 70 fails
                        } else if (tag.Name.Equals("Focal Length")) {
                            imageBlueCat.jpegFocalLength = tag.Description.Replace(",", ".");
                        } else if (tag.Name.Equals("Date/Time Original")) {
                            imageBlueCat.jpegDateTimeOriginal = tag.Description.Replace(",", "."); // have to replace "," with "."
                        }
                    }
                } else if (directory.Name.Equals("XMP")) {
                    if (debug) {
                        foreach (var tag in directory.Tags) {
                            Debug.Log(directory.Name + " - " + tag.Name + " = tag.Description: " + tag.Description);
                        }
                    }
                    // Only the presence of an XMP directory is recorded; its tags are logged in
                    // debug mode but not stored.
                    imageBlueCat.jpegFoundXMP = true;
                    if (debug) {
                        Debug.Log("Found XMP!");
                    }
                }

            }
        } catch (IOException ex) {
            // With debug off, every read failure here is silent. Any fields set before the failure
            // keep their values.
            if (debug) {
                Debug.Log("LoadMetadataFromPath. IOException for " + URL + " " + ex.Message);
                if (myText) {
                    myText.text += "LoadMetadataFromPath. IOException for " + URL + " " + ex.Message + "\n";
                }
            }
        } catch (ImageProcessingException ex) {
            if (debug) {
                Debug.Log("LoadMetadataFromPath. ImageProcessingException for " + URL + " " + ex.Message);
                if (myText) {
                    myText.text += "LoadMetadataFromPath. ImageProcessingException for " + URL + " " + ex.Message + "\n";
                }
            }
        } catch (Exception ex) {
            if (debug) {
                Debug.Log("LoadMetadataFromPath. Exception for " + URL + " " + ex.Message);
                if (myText) {
                    myText.text += "LoadMetadataFromPath. Exception for " + URL + " " + ex.Message + "\n";
                }
            }
        }
        // we need gpsLatitude string and gpsLongitude string to be set to proceed

        if (!string.IsNullOrEmpty(gpsLatitude) && !string.IsNullOrEmpty(gpsLongitude)) {
            if (debug) {
                Debug.Log("Now calling convertToGpsDecimal");
            }
            // The result is written straight into the two imageBlueCat fields by ref. Because this
            // sits outside the try, it still runs if an exception came after both strings were
            // captured.
            processGPSDegreesString(gpsLatitude, imageBlueCat.jpegGPSLatitudeRef, gpsLongitude, imageBlueCat.jpegGPSLongitudeRef, ref imageBlueCat.jpegGPSLatitude, ref imageBlueCat.jpegGPSLongitude);
        }
        // Runs even when the read failed, so earlier date fields on imageBlueCat can still produce
        // a capture time.
        if (imageBlueCat != null) {
            handleJpegDateAndTime(imageBlueCat);
        }
    }

    /// <summary>
    /// Returns the first space-separated number of an altitude description, or 0 for null or empty
    /// input. The result starts at 0 and is passed by ref to Parsers.parseFloat.
    /// </summary>
    private float getFloatFromAltitude(string altitude) {
        if (string.IsNullOrEmpty(altitude)) {
            return 0.0f;
        }
        char[] delimiterChars = { ' ' };
        StringSplitOptions splitOptions = StringSplitOptions.RemoveEmptyEntries;

        float gpsAltitude = 0.0f;
        try {

            // RemoveEmptyEntries skips leading and doubled spaces, so "  120 metres" still gives
            // "120" as the first piece.
            string[] pieces = altitude.Split(delimiterChars, splitOptions);
            if (pieces.Length >= 1) {
                Parsers.parseFloat(pieces[0], ref gpsAltitude, string.Empty);
            }

        } catch (System.ArgumentOutOfRangeException e) {
            Debug.Log("getFloatFromAltitude. Split string " + altitude + ". ArgumentOutOfRangeException");
        } catch (System.ArgumentException e) {
            Debug.Log("getFloatFromAltitude. Split string " + altitude + ". ArgumentException");
        } catch (Exception e) {
            Debug.Log("getFloatFromAltitude. Split string " + altitude + " " + e.Message);
        }
        return gpsAltitude;
    }

    /// <summary>
    /// Coroutine that downloads the URL with WWW and, once it is done, loads the bytes into the
    /// existing image texture, which is resized to the image.
    /// </summary>
    private IEnumerator showTexture(string url)
    {
        WWW www = new WWW(url);
        yield return www; // Wait for download to complete

        // assign texture
        if (www.isDone) {
            // Replaces the contents of the shared image texture in place, so anything already
            // showing this texture shows the new image.
            www.LoadImageIntoTexture(image);
            OnValidate();
        }
    }
    /// <summary>
    /// Clears the previous results, then flattens every tag of every directory into metadata.
    /// </summary>
    private void LoadMetadata(Stream stream)
    {
        metadata.Clear();
        fileData.filePath = "";
        var directories = ImageMetadataReader.ReadMetadata(stream);

        foreach (var directory in directories) {
            foreach (var tag in directory.Tags) {
                // This check stops Add from throwing on repeated tag names and makes the first
                // occurrence win; the try/catch only logs any other Add failure.
                if (!metadata.ContainsKey(tag.Name)) {
                    try {
                        metadata.Add(tag.Name, tag.Description);
                    } catch (Exception e) {
                        Debug.LogWarning(e);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Convenience overload that discards the final request address.
    /// </summary>
    private byte[] DownloadFile(string URL)
    {
        string requestURL = string.Empty;
        byte[] rawData = DownloadFile(URL, out requestURL);
        return rawData;
    }
    /// <summary>
    /// Reads the whole response into memory. On any exception it returns an empty array and an
    /// empty requestURL, so callers always get a non-null array.
    /// </summary>
    private byte[] DownloadFile(string URL, out string requestURL)
    {
        byte[] byteData = new byte[0];
        try {
            WebResponse response = WebRequest.Create(URL).GetResponse();
            Stream stream = response.GetResponseStream();
            // ResponseUri is the address that actually answered, which can differ from URL after a
            // redirect.
            requestURL = response.ResponseUri.ToString();
            const int bufferSize = 1024;
            byte[] buffer = new byte[bufferSize];
            MemoryStream memStream = new MemoryStream();
            // Copies in 1024-byte chunks until Read returns 0, which marks the end of the stream.
            while (true) {
                int bytesRead = stream.Read(buffer, 0, buffer.Length);
                if (bytesRead == 0) {
                    break;
                }
                memStream.Write(buffer, 0, bytesRead);
            }
            byteData = memStream.ToArray();
            stream.Close();
            memStream.Close();
        } catch (Exception e) {
            // The out parameter has to be assigned on every path, including this failure path.
            requestURL = string.Empty;
            return new byte[0];
        }
        return byteData;
    }

    /// <summary>
    /// Parses an Exif-style timestamp and fills all six capture fields. A string in any other
    /// format throws FormatException and leaves every field unchanged.
    /// </summary>
    private static void parseJpegDateTime(string dateTimeString, ImageBlueCat imageBlueCat) {
        try {
            // Example: "2021:07:04 13:05:09" gives year 2021, month 7, day 4, 13:05:09. The colons
            // in the date part must match exactly.
            DateTime dateTime = DateTime.ParseExact(dateTimeString, "yyyy:MM:dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
            imageBlueCat.captureTimeYear = dateTime.Year;
            imageBlueCat.captureTimeMonth = dateTime.Month;
            imageBlueCat.captureTimeDay = dateTime.Day;
            imageBlueCat.captureTimeHour = dateTime.Hour;
            imageBlueCat.captureTimeMinute = dateTime.Minute;
            imageBlueCat.captureTimeSecond = dateTime.Second;
        } catch (FormatException) {
        }
    }

    /// <summary>
    /// Fills the capture date and time on imageBlueCat from the first available source. It treats
    /// -1 in the capture fields and the text "empty" in the source fields as unset.
    /// </summary>
    public static void handleJpegDateAndTime(ImageBlueCat imageBlueCat) {

        // if we have it from jpeg, no need to read
        if (imageBlueCat.captureTimeYear != -1 && imageBlueCat.captureTimeMonth != -1 && imageBlueCat.captureTimeDay != -1) {
            // Returns only when all three date fields are set; if any one is still -1, the sources
            // below are tried again.
            return;
        }
        // grab priority date source:
        // 1 jpegDateOriginal
        // 2 jpegDateTime
        // 3 jpegGPSDate and jpegGPSTime
        if (imageBlueCat.jpegDateTimeOriginal != "empty") {
            // The chosen source returns at once even when its parse fails, so a malformed original
            // timestamp never falls back to the next source.
            parseJpegDateTime(imageBlueCat.jpegDateTimeOriginal, imageBlueCat);
            return;
        } else if (imageBlueCat.jpegDateTime != "empty") {
            parseJpegDateTime(imageBlueCat.jpegDateTime, imageBlueCat);
            return;
        } else if (imageBlueCat.jpegGPSDate != "empty" && imageBlueCat.jpegGPSTime != "empty") {
            // The GPS fallback needs both GPS date and time to be present before either is used.
            string gpsDateString = imageBlueCat.jpegGPSDate;
            string gpsTimeString = imageBlueCat.jpegGPSTime;
            var debugLocal = false;

            char[] delimiterChars = { ':' };
            StringSplitOptions splitOptions = StringSplitOptions.RemoveEmptyEntries;

            //capture time is the top priority and take it from the jpegGpsDate first
            if (gpsDateString != "empty" && imageBlueCat.captureTimeYear == -1 && imageBlueCat.captureTimeMonth == -1 && imageBlueCat.captureTimeDay == -1) {
                // Date pieces are written only when all three date fields are still -1. Example:
                // "2021:07:04" splits on ':' into 2021, 7 and 4.
                try {

                    string[] pieces = gpsDateString.Split(delimiterChars, splitOptions);
                    if (pieces.Length == 3) {
                        Parsers.parseInt(pieces[0], ref imageBlueCat.captureTimeYear, true);
                        Parsers.parseInt(pieces[1], ref imageBlueCat.captureTimeMonth, true);
                        Parsers.parseInt(pieces[2], ref imageBlueCat.captureTimeDay, true);
                    }

                } catch (System.ArgumentOutOfRangeException e) {
                    if (debugLocal) {
                        Debug.Log("handleJpegGPSDateAndTime. Split string " + gpsDateString + ". ArgumentOutOfRangeException");
                    }
                } catch (System.ArgumentException e) {
                    if (debugLocal) {
                        Debug.Log("handleJpegGPSDateAndTime. Split string " + gpsDateString + ". ArgumentException");
                    }
                } catch (Exception e) {
                    if (debugLocal) {
                        Debug.Log("handleJpegGPSDateAndTime. Split string " + gpsDateString + " " + e.Message);
                    }
                }
            }
            //capture time is the top priority but if it's still set to defauults then take it from jpegGPSTime
            if (gpsTimeString != "empty" && gpsTimeString != "00:00:00,000 UTC") {
                try {
                    // Keeps the text before the first '.', so "13:05:09.000 UTC" gives "13:05:09"
                    // and then 13, 5, 9. A time with no '.' makes Substring throw, which is caught
                    // and leaves the time fields unchanged.
                    string[] pieces = gpsTimeString.Substring(0, gpsTimeString.IndexOf('.')).Split(delimiterChars, splitOptions);
                    if (pieces.Length == 3) {
                        Parsers.parseInt(pieces[0], ref imageBlueCat.captureTimeHour, true);
                        Parsers.parseInt(pieces[1], ref imageBlueCat.captureTimeMinute, true);
                        Parsers.parseInt(pieces[2], ref imageBlueCat.captureTimeSecond, true);
                    }

                } catch (System.ArgumentOutOfRangeException e) {
                    if (debugLocal) {
                        Debug.Log("handleJpegGPSDateAndTime. Split string " + gpsTimeString + ". ArgumentOutOfRangeException");
                    }
                } catch (System.ArgumentException e) {
                    if (debugLocal) {
                        Debug.Log("handleJpegGPSDateAndTime. Split string " + gpsTimeString + ". ArgumentException");
                    }
                } catch (Exception e) {
                    if (debugLocal) {
                        Debug.Log("handleJpegGPSDateAndTime. Split string " + gpsTimeString + " " + e.Message);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Works like the GPS branch of handleJpegDateAndTime but takes the strings as arguments and
    /// always logs. The date needs more than four characters, and the time is written whenever it
    /// parses, whatever the capture fields hold.
    /// </summary>
    public static void handleJpegGPSDateAndTime(string jpegGpsDate, string jpegGPStime, ImageBlueCat imageBlueCat) {

        Debug.Log("handleJpegGPSDateAndTime gpsDate: " + jpegGpsDate);
        char[] delimiterChars = { ':' };
        StringSplitOptions splitOptions = StringSplitOptions.RemoveEmptyEntries;

        if (jpegGpsDate != "empty") {
            // The date is split only when all three date fields are still -1, so an existing
            // capture date is never replaced by the GPS date.
            if (imageBlueCat.captureTimeYear == -1 && imageBlueCat.captureTimeMonth == -1 && imageBlueCat.captureTimeDay == -1 && jpegGpsDate.Length > 4) {
                try {

                    string[] pieces = jpegGpsDate.Split(delimiterChars, splitOptions);
                    if (pieces.Length == 3) {
                        Parsers.parseInt(pieces[0], ref imageBlueCat.captureTimeYear, true);
                        Parsers.parseInt(pieces[1], ref imageBlueCat.captureTimeMonth, true);
                        Parsers.parseInt(pieces[2], ref imageBlueCat.captureTimeDay, true);
                    }

                } catch (System.ArgumentOutOfRangeException e) {
                    Debug.Log("handleJpegGPSDateAndTime. Split string " + jpegGpsDate + ". ArgumentOutOfRangeException");
                } catch (System.ArgumentException e) {
                    Debug.Log("handleJpegGPSDateAndTime. Split string " + jpegGpsDate + ". ArgumentException");
                } catch (Exception e) {
                    Debug.Log("handleJpegGPSDateAndTime. Split string " + jpegGpsDate + " " + e.Message);
                }
                Debug.Log("gpsDate: " + jpegGpsDate + " for " + imageBlueCat.imageURL);
            }
        }
        // The length check rejects short values before any splitting. The time fields below are
        // overwritten even if a capture time is already set.
        if (jpegGPStime != "empty" && jpegGPStime.Length > 4) {
            try {
                // A time with no '.' makes IndexOf return -1, so Substring throws
                // ArgumentOutOfRangeException, which is caught and logged by the first handler.
                string croppedGpsTime = jpegGPStime.Substring(0, jpegGPStime.IndexOf('.'));
                string[] pieces = croppedGpsTime.Split(delimiterChars, splitOptions);

                Debug.Log("croppedGpsTime: " + croppedGpsTime);
                if (pieces.Length == 3) {
                    Parsers.parseInt(pieces[0], ref imageBlueCat.captureTimeHour, true);
                    Parsers.parseInt(pieces[1], ref imageBlueCat.captureTimeMinute, true);
                    Parsers.parseInt(pieces[2], ref imageBlueCat.captureTimeSecond, true);
                }

            } catch (System.ArgumentOutOfRangeException e) {
                Debug.Log("handleJpegGPSDateAndTime. Split string " + jpegGPStime + ". ArgumentOutOfRangeException");
            } catch (System.ArgumentException e) {
                Debug.Log("handleJpegGPSDateAndTime. Split string " + jpegGPStime + ". ArgumentException");
            } catch (Exception e) {
                Debug.Log("handleJpegGPSDateAndTime. Split string " + jpegGPStime + " " + e.Message); ;
            }
            Debug.Log("gpsTime: " + jpegGPStime + " for " + imageBlueCat.imageURL);
        }
    }
}
