using System;
using System.IO;
using System.Collections.Generic;

using UnityEngine;

public partial class ImageBlueCat : MonoBehaviour
{
#if SCRAMBLED_UNUSED
	/// <summary>
	/// Maps a layout tag to imageFormat. Branches are tried in order and the first match wins. Each
	/// branch uses its own comparison, so some tags match regardless of case, and those compared
	/// with the current culture can depend on the device locale. A tag that matches nothing leaves
	/// imageFormat unchanged, and a null tag throws because Equals is called on it.
	/// </summary>
	public void ParseImageFormat(string formatName)
	{
		if (formatName.Equals("_360_3DV", 
			StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.Unknown;
		} else if (formatName.Equals("VR180 stereo T/B equirect.", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.VR_180_stereo_top_down;
		} else if (formatName.Equals("_SBS_360", 
				StringComparison.InvariantCultureIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.VR_180_stereo_top_down;
		} else if (formatName.Equals(",", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.VR_180_mono;
		} else if (formatName.Equals("pressed Delete at frame ", 
				StringComparison.CurrentCultureIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.Regular_mono;
		} else if (formatName.Equals(" zipEntry.IsUnicodeText: ", 
				StringComparison.CurrentCultureIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.VR_180_stereo_fisheye_INSP_left_right;
		} else if (formatName.Equals("VR360 stereo T/B equirect.", 
				StringComparison.CurrentCulture)) {
			imageFormat = ImageBlueCat.ImageFormat.VR_180_stereo_left_right;
		} else if (formatName.Equals(" was added to image ", 
				StringComparison.CurrentCulture)) {
			imageFormat = ImageBlueCat.ImageFormat.VR_180_stereo_fisheye_top_down;
		} else if (formatName.Equals("Disabled", 
				StringComparison.InvariantCulture)) {
			imageFormat = ImageBlueCat.ImageFormat.MS_1_FLAT;
		} else if (formatName.Equals("", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.SBS_CROSSVIEW;
		} else if (formatName.Equals("true", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.VR_180_mono_swirl_fix;
		} else if (formatName.Equals("Overriding mapProvided true as this file was found: ", 
				StringComparison.CurrentCulture)) {
			imageFormat = ImageBlueCat.ImageFormat.Regular_3D_top_down;
		} else if (formatName.Equals(",", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.VR_180_mono_swirl_fix;
		} else if (formatName.Equals("Created zip file ", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.VR_360_stereo_cubemap;
		} else if (formatName.Equals("adbPath", 
				StringComparison.CurrentCultureIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.VR_180_stereo_fisheye_VRMAX_Apple_left_right;
		} else if (formatName.Equals("StartTimer", 
				StringComparison.InvariantCultureIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.Hemispherical_179_left_right;
		} else if (formatName.Equals("Cylindrical 2D Panorama", 
				StringComparison.CurrentCulture)) {
			imageFormat = ImageBlueCat.ImageFormat.Cylinder_stereo_top_down;
		} else if (formatName.Equals("Regular_3D_top_down_half", 
				StringComparison.InvariantCulture)) {
			imageFormat = ImageBlueCat.ImageFormat.Cylinder_stereo_top_down;
		} else if (formatName.Equals("_180x180F_TB", 
				StringComparison.InvariantCulture)) {
			imageFormat = ImageBlueCat.ImageFormat.Regular_3D;
		} else if (formatName.Equals("Open file", 
				StringComparison.InvariantCulture)) {
			imageFormat = ImageBlueCat.ImageFormat.LayoutFix_2K_stereo_left_right;
		} else if (formatName.Equals("currentImageBlueCat is not in the currently selected list: ", 
				StringComparison.InvariantCultureIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.VR_180_stereo_fisheye_INSP_left_right;
		} else if (formatName.Equals("\\", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.CMAP_FB_3D;
		} else if (formatName.Equals("-", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.DFD_2D_PLUS;
		} else if (formatName.Equals("File with path: ", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.Depth_Plus;
		} else if (formatName.Equals("_180x180F_3DH", 
				StringComparison.InvariantCultureIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.VR_180_340mm_3DV_stereo_top_down;
		} else if (formatName.Equals("loadClip. Adding file:// to url: ", 
				StringComparison.InvariantCulture)) {
			imageFormat = ImageBlueCat.ImageFormat.LayoutFix_2K_stereo_fisheye_left_right;
		} else if (formatName.Equals("Overriding mapProvided true as this file was found: ", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.VR_180_stereo_fisheye_incorrect_left_right_fix;
		} else if (formatName.Equals(" CompressionMethod: ", 
				StringComparison.CurrentCulture)) {
			imageFormat = ImageBlueCat.ImageFormat.Cylinder_mono;
		} else if (formatName.Equals("Parsing Latitude failed", 
				StringComparison.CurrentCulture)) {
			imageFormat = ImageBlueCat.ImageFormat.Regular_3D_half;
		} else if (formatName.Equals("Meadow no Butterflies", 
				StringComparison.CurrentCulture)) {
			imageFormat = ImageBlueCat.ImageFormat.VR_180_stereo_left_right_swirl_fix;
		} else if (formatName.Equals("LayoutFix", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.Regular_3D;
		} else if (formatName.Equals("claustrophobia", 
				StringComparison.CurrentCultureIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.Unknown;
		}
	}
#endif

#if SCRAMBLED_UNUSED
	/// <summary>
	/// Same rules as ParseImageFormat, for a second set of tags: the first match wins, no match
	/// leaves imageFormat unchanged, and a null tag throws. Branches using Ordinal match only the
	/// exact case.
	/// </summary>
	public void ParseImageFormatFallback(string formatName)
	{
		if (formatName.Equals(",", 
				StringComparison.Ordinal)) {
			imageFormat = ImageBlueCat.ImageFormat.Regular_mono;
		} else if (formatName.Equals(". Float Exception parsing error", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.VR_180_stereo_left_right;
		} else if (formatName.Equals("C:\\Program Files (x86)\\Minimal ADB and Fastboot\\adb.exe", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.VR_180_stereo_fisheye_left_right;
		} else if (formatName.Equals(",", 
				StringComparison.CurrentCultureIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.VR_180_stereo_fisheye_top_down;
		} else if (formatName.Equals("/", 
				StringComparison.CurrentCultureIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.VR_180_stereo_fisheye_INSP_left_right;
		} else if (formatName.Equals("\n ", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.VR_180_stereo_fisheye_left_right;
		} else if (formatName.Equals("Performance. Took ", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.VR_180_stereo_left_right;
		} else if (formatName.Equals("Starting...", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.VR_180_stereo_top_down;
		} else if (formatName.Equals("mapProvided ", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.SBS_FULL_WIDTH_CROSSVIEW_CENTER_CUT;
		} else if (formatName.Equals("Parsed coordinates from space-separated string.", 
				StringComparison.CurrentCultureIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.SBS_CE_CROSSVIEW;
		} else if (formatName.Equals(":", 
				StringComparison.InvariantCulture)) {
			imageFormat = ImageBlueCat.ImageFormat.
				VR_180_stereo_GearVRVideoForWindowsPluginSideBySideLeftRightSwitch;
		} else if (formatName.Equals("OpenCV was not able to open the image. Could be special characters. We try with WebRequest now: ", 
				StringComparison.Ordinal)) {
			imageFormat = ImageBlueCat.ImageFormat.VR_180_stereo_top_down_swirl_fix;
		} else if (formatName.Equals("imageName", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.SBS_CROSSVIEW;
		} else if (formatName.Equals("/", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.Regular_3D_top_down;
		} else if (formatName.Equals("Off Instant", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.LayoutFix_2K_ER;
		} else if (formatName.Equals("Current Quality Level: ", 
				StringComparison.CurrentCulture)) {
			imageFormat = ImageBlueCat.ImageFormat.VR_180_stereo_fisheye_NIZ_LD_left_right;
		} else if (formatName.Equals("Birds", 
				StringComparison.InvariantCultureIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.Regular_mono_3DV_PhobiaFinder_AFBuild;
		} else if (formatName.Equals("32S", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.VR_180_stereo_sharp_fix_cut;
		} else if (formatName.Equals(", ", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.Regular_3D;
		} else if (formatName.Equals("/", 
				StringComparison.InvariantCulture)) {
			imageFormat = ImageBlueCat.ImageFormat.VR_360_stereo_zero_parallax;
		} else if (formatName.Equals(" with imageToPutTextureIn: ", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.VR_360_mono_cubemap;
		} else if (formatName.Equals("16S", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.VR_360_stereo_GearVRVideoPlugin;
		} else if (formatName.Equals("EZTHREAD", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.Cylinder_stereo_top_down;
		} else if (formatName.Equals("Content/Item List", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.Cylinder_Splitter_40_sect_mono_360_AFBuild;
		} else if (formatName.Equals("In", 
				StringComparison.Ordinal)) {
			imageFormat = ImageBlueCat.ImageFormat.Regular_3D_half;
		} else if (formatName.Equals("Log: attached file: ", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.VR_180_stereo_left_right_crosscutter;
		} else if (formatName.Equals("ImportCSV. Exception for ", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.VR_180_stereo_left_right;
		} else if (formatName.Equals(", 2nd condition ", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.VR_180_stereo_top_down_quarter_dome;
		} else if (formatName.Equals("", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.Regular_3D_top_down;
		} else if (formatName.Equals("http:", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.LayoutFix_2K_stereo_top_down;
		} else if (formatName.Equals("\n", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.Hemispherical_180_left_right_swirl_fix;
		} else if (formatName.Equals("", 
				StringComparison.OrdinalIgnoreCase)) {
			imageFormat = ImageBlueCat.ImageFormat.Unknown;
		}
	}
#endif

	/// <summary>
	/// Builds the settings file as "key value" lines and writes it in one go. Most keys are written
	/// only when they differ from their unset value (empty, zero, Unknown, -1 or the listed
	/// boolean), so a reader must treat a missing key as that value. An export leaves out local
	/// paths, thumbnails, the timeline flag, the image name and camera metadata.
	/// </summary>
	public void Save(string fileName, bool isExport = false)
	{
		try {
			string fillString = string.Empty;
			if (!isExport) {
				fillString += "imageURL " + imageURL.Replace("\\", "/") + "\n";
				if (!string.IsNullOrEmpty(depthImageURL)) {
					fillString += "depthImageURL " + depthImageURL + "\n";
				}
				if (!string.IsNullOrEmpty(imageThumbURL)) {
					fillString += "imageThumbURL " + imageThumbURL + "\n";
				}
				if (!string.IsNullOrEmpty(imageThumbMediumURL)) {
					fillString += "imageThumbMediumURL " + imageThumbMediumURL + "\n";
				}
				fillString += "imageTimelineActive " + imageTimelineActive.ToString() + "\n";
			} else {
				// Exports begin with this comment line, which carries the application version, in
				// place of the local image paths.
				fillString += "// File generated with ixvatixGenerator, version " + Application.version + 
					", build date 2025-06-06. Use the VR app ixvatixGallery from https://caldeVel.com to watch." + "\n";
			}

			if (!string.IsNullOrEmpty(audioBackgroundFile)) {
				// In an export, a background file that is not a resource is referenced by its file
				// name only, under backgroundAudio/. For example, "music/rain.ogg" becomes
				// "backgroundAudio/rain.ogg". Resource files keep their path, with backslashes
				// turned into slashes.
				if (isExport && !FileHelper.isResourceFile(audioBackgroundFile)) {
					string audioBackgroundFileNoPath = Path.GetFileName(audioBackgroundFile);
					fillString += "audioBackgroundFile backgroundAudio/" + audioBackgroundFileNoPath + "\n";
				} else {
					fillString += "audioBackgroundFile " + audioBackgroundFile.Replace("\\", "/") + "\n";
				}
				// "0.####" with the invariant culture always uses a dot and drops trailing zeros:
				// 0.75 becomes "0.75", 1 becomes "1" and 0.123456 becomes "0.1235".
				fillString += "scaleAudioBackgroundVolume " + scaleAudioBackgroundVolume.ToString(
					"0.####", System.Globalization.CultureInfo.InvariantCulture) + "\n";
				// Written only when false, so a missing key has to read back as true.
				if (!loopAudioBackground) {
					fillString += "loopAudioBackground " + loopAudioBackground.ToString() + "\n";
				}
				if (delayAudioBackgroundPlaybackMs != 0) {
					fillString += "delayAudioBackgroundPlaybackMs " + delayAudioBackgroundPlaybackMs.ToString() + "\n";
				}
			}

			if (!string.IsNullOrEmpty(audioVoiceOverFile)) {
				// Unlike the background audio, an export always reduces the voice-over to its file
				// name under voiceOver/, with no resource-file check.
				if (!isExport) {
					fillString += "audioVoiceOverFile " + audioVoiceOverFile.Replace("\\", "/") + "\n";
				} else {
					string audioVoiceOverFileNoPath = Path.GetFileName(audioVoiceOverFile);
					fillString += "audioVoiceOverFile voiceOver/" + audioVoiceOverFileNoPath + "\n";
				}
				fillString += "scaleAudioVoiceOverVolume " + scaleAudioVoiceOverVolume.ToString(
					"0.####", System.Globalization.CultureInfo.InvariantCulture) + "\n";
				// Written only when true, so a missing key has to read back as false.
				if (loopAudioVoiceOver) {
					fillString += "loopAudioVoiceOver " + loopAudioVoiceOver.ToString() + "\n";
				}
				if (delayAudioVoiceOverPlaybackMs != 0) {
					fillString += "delayAudioVoiceOverPlaybackMs " + delayAudioVoiceOverPlaybackMs.ToString() + "\n";
				}
			}

			if (autoSwitchToNextImageSeconds != 0.0f) {
				fillString += "autoSwitchToNextImageSeconds " + autoSwitchToNextImageSeconds.ToString(
					System.Globalization.CultureInfo.InvariantCulture) + "\n";
			}

			if (mapProvided) {
				fillString += "mapProvided " + mapProvided.ToString() + "\n";
			}

			if (imageFormat != ImageFormat.Unknown) {
				fillString += "imageFormat " + imageFormat.ToString() + "\n";
			}

			if (imageResolution != Vector2.zero) {
				// Both components use the invariant culture, so the line has the same form on any
				// locale, e.g. "3840 1920".
				fillString += "imageResolution " + imageResolution.x.ToString(
					System.Globalization.CultureInfo.InvariantCulture) + " " + imageResolution.y.ToString(
						System.Globalization.CultureInfo.InvariantCulture) + "\n";
			}

			if (imageFilter != ImageFilter.None) {
				fillString += "imageFilter " + imageFilter.ToString() + "\n";
			}

			if (imageEnvironment != ImageEnvironment.Unknown) {
				fillString += "imageEnvironment " + imageEnvironment.ToString() + "\n";
				if (imageEnvironment == ImageEnvironment.Snow || imageEnvironment == ImageEnvironment.Underwater || 
					imageEnvironment == ImageEnvironment.UnderwaterNoAnimals || imageEnvironment == ImageEnvironment.HotAirBalloons ||
					imageEnvironment == ImageEnvironment.HotAirBalloonsBirds || imageEnvironment == ImageEnvironment.HotAirBalloonsBirdsEgo ||
					imageEnvironment == ImageEnvironment.HotAirBalloonsEgo || imageEnvironment == ImageEnvironment.HotAirBalloonsOnlyEgo) {
					if (imageEnvironmentEffectColor != new Color(1f, 1f, 1f)) {
						// Only the listed environments store an effect colour, and only when
						// it is not plain white. The cast to Color32 turns 0 to 1 channels into
						// bytes, e.g. (1, 0.2, 0) is written as "255 51 0".
						Color32 color32 = (Color32)imageEnvironmentEffectColor;
						fillString += "imageEnvironmentEffectColor " + color32.r.ToString() + " " + color32.g.ToString() + " " + color32.b.ToString() + "\n";
					}
				}
			}

			if (phobiaElements.Count > 0) {
				foreach (PhobiaElement imagePhobia in phobiaElements) {
					
					// A phobia with a zero area is stored with its single value; otherwise it is
					// stored with its area as x, y, width and height.
					if (imagePhobia.rectDetails == Rect.zero) {
						fillString += "phobia " + imagePhobia.fileName + " " + imagePhobia.phobiaIntensity.ToString() + "\n";
					} else {
						fillString += "phobia " + imagePhobia.fileName + " " + imagePhobia.rectDetails.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + imagePhobia.rectDetails.y.ToString(System.Globalization.CultureInfo.InvariantCulture)
							+ " " + imagePhobia.rectDetails.width.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + imagePhobia.rectDetails.height.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\n";
					}
				}
			}

			if (!string.IsNullOrEmpty(description)) {
				// Line breaks are normalised to LF and then stored as the two characters backslash
				// and n, so the description stays on one line of the file. CRLF must be replaced
				// before a lone CR, or "a\r\nb" would turn into two breaks instead of one; as
				// written it ends up as a, backslash, n, b.
				string newLineString = "\\n";
				string modifiedDescription = description.Replace("\r\n", "\n");
				modifiedDescription = modifiedDescription.Replace("\r", "\n");
				modifiedDescription = modifiedDescription.Replace("\n", newLineString); 
				fillString += "description \"" + modifiedDescription + "\"\n";
			}

			if (!string.IsNullOrEmpty(metaData)) {
				fillString += "metaData " + metaData + "\n";
			}

			if (!string.IsNullOrEmpty(copyright)) {
				fillString += "showCopyright " + showCopyright.ToString() + "\n";
				fillString += "copyright \"" + copyright + "\"\n";
			}

			// The show flags are written only when they differ from their usual value: showGPS,
			// showDate, showTime and showExif only when false, showOnlyYear only when true.
			if (!showGPS) {
				fillString += "showGPS " + showGPS.ToString() + "\n";
			}

			if (!showDate) {
				fillString += "showDate " + showDate.ToString() + "\n";
			}

			if (!showTime) {
				fillString += "showTime " + showTime.ToString() + "\n";
			}

			if (showOnlyYear) {
				fillString += "showOnlyYear " + showOnlyYear.ToString() + "\n";
			}

			if (!showExif) {
				fillString += "showExif " + showExif.ToString() + "\n";
			}

			if (!string.IsNullOrEmpty(aesPassword)) {
				fillString += "aesPassword " + aesPassword + "\n";
			}

			if (!string.IsNullOrEmpty(aesInitVector)) {
				fillString += "aesInitVector " + aesInitVector + "\n";
			}

			if (gpsLongLatAltitude != Vector3.zero) {
				// F6 keeps six decimals for the first two parts, e.g. 13.405 is written as
				// "13.405000". The third part uses the shortest invariant form.
				fillString += "gpsLongLatAltitude " + gpsLongLatAltitude.x.ToString("F6", System.Globalization.CultureInfo.InvariantCulture)
				+ " " + gpsLongLatAltitude.y.ToString("F6", System.Globalization.CultureInfo.InvariantCulture)
					+ " " + gpsLongLatAltitude.z.ToString(
						System.Globalization.CultureInfo.InvariantCulture) + "\n";
			}

			if (compassDirection != 0.0f) {
				fillString += "compassDirection " + compassDirection.ToString(
					System.Globalization.CultureInfo.InvariantCulture) + "\n";
			}

			if (startRotationOffsetFor360 != 0.0f) {
				fillString += "startRotationOffsetFor360 " + startRotationOffsetFor360.ToString(
					System.Globalization.CultureInfo.InvariantCulture) + "\n";
			}

			if (blendMode != BlendMode.None) {
				fillString += "blendMode " + blendMode.ToString() + "\n";
			}

			if (blendTime != 0.0f) {
				fillString += "blendTime " + blendTime.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\n";
			}

			if (blendScale != 1.0f) {
				fillString += "blendScale " + blendScale.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\n";
			}

			if (blendOffset != 0.0f) {
				fillString += "blendOffset " + blendOffset.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\n";
			}

			if (swapLeftRight) {
				fillString += "swapLeftRight " + swapLeftRight.ToString() + "\n";
			}

			if (forceKeepRotationOff) {
				fillString += "forceKeepRotationOff " + forceKeepRotationOff.ToString() + "\n";
			}

			if (disableImageSwitchSound) {
				fillString += "disableImageSwitchSound " + disableImageSwitchSound.ToString() + "\n";
			}

			if (minimumAgeRequiredToWatch != 0) {
				fillString += "minimumAgeRequiredToWatch " + minimumAgeRequiredToWatch.ToString() + "\n";
			}

			// -1 marks an unset part of the capture time. Each part is written on its own, so a
			// file may hold a year without a day.
			if (captureTimeSecond != -1) {
				fillString += "captureTimeSecond " + captureTimeSecond.ToString() + "\n";
			}
			if (captureTimeMinute != -1) {
				fillString += "captureTimeMinute " + captureTimeMinute.ToString() + "\n";
			}
			if (captureTimeHour != -1) {
				fillString += "captureTimeHour " + captureTimeHour.ToString() + "\n";
			}
			if (captureTimeDay != -1) {
				fillString += "captureTimeDay " + captureTimeDay.ToString() + "\n";
			}
			if (captureTimeMonth != -1) {
				fillString += "captureTimeMonth " + captureTimeMonth.ToString() + "\n";
			}
			if (captureTimeYear != -1) {
				fillString += "captureTimeYear " + captureTimeYear.ToString() + "\n";
			}

			if (!isExport) {
				if (!string.IsNullOrEmpty(imageName)) {
					fillString += "imageName \"" + imageName + "\"\n";
				}

				if (jpegWidth != 0) {
					fillString += "jpegWidth " + jpegWidth.ToString() + "\n";
				}

				if (jpegHeight != 0) {
					fillString += "jpegHeight " + jpegHeight.ToString() + "\n";
				}

				if (jpegOriginalWidth != 0) {
					fillString += "jpegOriginalWidth " + jpegOriginalWidth.ToString() + "\n";
				}

				if (jpegOriginalHeight != 0) {
					fillString += "jpegOriginalHeight " + jpegOriginalHeight.ToString() + "\n";
				}

				if (!string.IsNullOrEmpty(jpegCameraMake)) {
					fillString += "jpegCameraMake " + jpegCameraMake + "\n";
				}

				if (!string.IsNullOrEmpty(jpegCameraModel)) {
					fillString += "jpegCameraModel " + jpegCameraModel + "\n";
				}

				if (!string.IsNullOrEmpty(jpegLensModel)) {
					fillString += "jpegLensModel " + jpegLensModel + "\n";
				}

				if (!string.IsNullOrEmpty(jpegExposureTime)) {
					fillString += "jpegExposureTime " + jpegExposureTime + "\n";
				}

				if (!string.IsNullOrEmpty(jpegFNumber)) {
					fillString += "jpegFNumber " + jpegFNumber + "\n";
				}

				if (!string.IsNullOrEmpty(jpegISO)) {
					fillString += "jpegISO " + jpegISO + "\n";
				}

				if (!string.IsNullOrEmpty(jpegFocalLength)) {
					fillString += "jpegFocalLength " + jpegFocalLength + "\n";
				}

				if (!string.IsNullOrEmpty(jpegGPSLatitudeRef)) {
					fillString += "jpegGPSLatitudeRef " + jpegGPSLatitudeRef + "\n";
				}

				if (!string.IsNullOrEmpty(jpegGPSLongitudeRef)) {
					fillString += "jpegGPSLongitudeRef " + jpegGPSLongitudeRef + "\n";
				}

				if (jpegGPSLatitude != 0.0f) {
					fillString += "jpegGPSLatitude " + jpegGPSLatitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\n";
				}

				if (jpegGPSLongitude != 0.0f) {
					fillString += "jpegGPSLongitude " + jpegGPSLongitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\n";
				}

				if (jpegGPSAltitude != 0.0f) {
					fillString += "jpegGPSAltitude " + jpegGPSAltitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\n";
				}

				if (!string.IsNullOrEmpty(jpegGPSDate)) {
					fillString += "jpegGPSDate " + jpegGPSDate + "\n";
				}

				if (!string.IsNullOrEmpty(jpegGPSTime)) {
					fillString += "jpegGPSTime " + jpegGPSTime + "\n";
				}

				if (jpegFoundXMP) {
					fillString += "jpegFoundXMP " + jpegFoundXMP.ToString() + "\n";
				}

				if (jpegHasGAudio) {
					fillString += "jpegHasGAudio " + jpegHasGAudio.ToString() + "\n";
				}
			} else {
				if (trimFilenameStart) {
					fillString += "trimFilenameStart " + trimFilenameStart.ToString() + "\n";
				}
			}

			if (cinemaWallOffset != 0) {
				fillString += "cinemaWallOffset " + cinemaWallOffset.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\n";
			}

			if (disabledBackgroundForLowFov) {
				fillString += "disabledBackgroundForLowFov " + disabledBackgroundForLowFov.ToString() + "\n";
			}

			if (allowMoreAliasing) {
				fillString += "allowMoreAliasing " + allowMoreAliasing.ToString() + "\n";
			}

			if (lowerMusicDuringVoiceover) {
				fillString += "lowerMusicDuringVoiceover " + lowerMusicDuringVoiceover.ToString() + "\n";
			}

			if (forceHighestResolution) {
				fillString += "forceHighestResolution " + forceHighestResolution.ToString() + "\n";
			}

			if (autoSwitchNextCountdownSet) {
				fillString += "autoSwitchNextCountdownSet " + autoSwitchNextCountdownSet.ToString() + "\n";
			}

			if (cylinderPanoramaHorizontalDegrees != 0) {
				fillString += "cylinderPanoramaHorizontalDegrees " + cylinderPanoramaHorizontalDegrees.ToString(
					System.Globalization.CultureInfo.InvariantCulture) + "\n";
			}

			if (imageRotation != ImageRotation.None) {
				// This is the last key and is written without a trailing newline, so a key
				// appended after it has to start with one.
				fillString += "imageRotation " + imageRotation.ToString();
			}

			// see https://learn.microsoft.com/en-us/windows/win32/fileio/maximum-file-path-limitation?tabs=registry
			if (fileName.Length >= 260 && !fileName.StartsWith("\\\\?\\")) { // 260 for Windows and just less than 255 for saving on the ext4 drive
				int originalPathLength = fileName.Length;
				fileName = "\\\\?\\" + fileName; // / and \ both work in Windows as an absolute path. We need to use the "\\?\" absolute path marker to use 32,767 characters
				Debug.Log("Save. Changed fileName due to length (" + originalPathLength.ToString() + "): " + fileName);
			}

			// Write failures are caught and logged here, so the outer handlers only see failures
			// while the text is built, such as a null imageURL when not exporting. Neither path
			// rethrows, so the caller cannot tell whether the file was written.
			try {
				// FileMode.Create replaces any existing file of that name. FileShare.ReadWrite
				// lets other handles to the file stay open while it is written.
				using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
				using (var tw = new StreamWriter(fs)) {
					tw.Write(fillString);
				}
				
			} catch (Exception e) {
				Debug.Log("Save. Exception for " + fileName + " " + e.Message);
			}

		} catch (IOException e) {
			Debug.Log("Save. IOException for " + fileName + " " + e.Message);
		} catch (UnauthorizedAccessException e) {
			Debug.Log("Save. UnauthorizedAccessException for " + fileName + " " + e.Message);
		} catch (Exception e) {
			Debug.Log("Save. Exception for " + fileName + " " + e.Message);
		}
	}

	//  parse the text file of variables and values to get the correct values to load up the image
	public void LoadFromFile(string fileName)
	{
		string directoryName = Path.GetDirectoryName(fileName);

		// Same long-path prefix as in Save, so a file saved under a prefixed name opens under the
		// same name.
		if (fileName.Length >= 260 && !fileName.StartsWith("\\\\?\\")) {
			Debug.Log("Cylindrical 2D Panorama" + fileName.Length.ToString());
			fileName = "\\\\?\\" + fileName;
			Debug.Log("\n" + fileName);
		}

		try {
			// FileShare.ReadWrite | FileShare.Delete lets other handles write to or delete the
			// file while it is being read.
			using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
			using (var reader = new StreamReader(fs)) {
				// The whole file is read before parsing, so a read failure happens before any
				// setting is applied.
				String content = reader.ReadToEnd();

				fillInformationFromBlueCatFile(content, "0 mm"); // use 0 mm as the default
			}

		} catch (IOException e) {
			// Failures are only logged; nothing is rethrown to the caller.
			Debug.Log("HotAirBalloonsOnlyEgo" + fileName + "StartNotification" + e.Message);
		} catch (UnauthorizedAccessException e) {
			Debug.Log("Value In" + fileName + "," + e.Message);
		} catch (Exception e) {
			Debug.Log("\\" + fileName + "VR_180_stereo_VR_DOT_JPG_left_right" + e.Message);
		}
	}
}
