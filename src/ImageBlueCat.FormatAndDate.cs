/*
 * Turns a format name into the class's imageFormat value and builds a readable capture date from
 * the captureTime fields, where -1 marks a part as unknown. SetImageFormat only writes
 * imageFormat, and getDateString only reads the six captureTime fields, so the two methods share
 * no state with each other.
 */
using System;
using MetadataExtractor;



using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using MetadataExtractor.Formats.Exif;


using MetadataExtractor.Formats.Jpeg;
using Newtonsoft.Json;


public partial class ImageBlueCat : MonoBehaviour {

	/// <summary>
	/// Names are matched with an ordinal, case-insensitive compare, so "vr_360_mono" selects
	/// VR_360_mono. An unmatched name leaves imageFormat unchanged, and a null formatName throws,
	/// since Equals is called on it.
	/// </summary>
	public void SetImageFormat(string formatName) {
		if(formatName.Equals("Regular_mono", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.Regular_mono;
		else if(formatName.Equals("VR_180_mono", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.VR_180_mono;
		else if(formatName.Equals("VR_180_mono_fisheye", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.VR_180_mono_fisheye;
		else if(formatName.Equals("VR_180_stereo_left_right", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.VR_180_stereo_left_right;
		else if(formatName.Equals("VR_180_stereo_top_down", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.VR_180_stereo_top_down;
		else if(formatName.Equals("VR_180_stereo_fisheye_left_right", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.VR_180_stereo_fisheye_left_right;
		else if(formatName.Equals("VR_180_stereo_fisheye_top_down", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.VR_180_stereo_fisheye_top_down;
		else if(formatName.Equals("VR_180_stereo_fisheye_INSP_left_right", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.VR_180_stereo_fisheye_INSP_left_right;
		else if(formatName.Equals("VR_180_stereo_VR_DOT_JPG_left_right", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.VR_180_stereo_VR_DOT_JPG_left_right;
		else if(formatName.Equals("VR_180_stereo_fisheye_two_files", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.VR_180_stereo_fisheye_two_files;
		else if(formatName.Equals("VR_360_mono", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.VR_360_mono;
		else if(formatName.Equals("VR_360_mono_cubemap", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.VR_360_mono_cubemap;
		else if(formatName.Equals("VR_360_mono_fisheye_left_right", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.VR_360_mono_fisheye_left_right;
		else if(formatName.Equals("VR_360_mono_fisheye_top_down", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.VR_360_mono_fisheye_top_down;
		else if(formatName.Equals("VR_360_mono_INSP_left_right", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.VR_360_mono_INSP_left_right;
		else if(formatName.Equals("VR_360_stereo_VR_DOT_JPG_left_right", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.VR_360_stereo_VR_DOT_JPG_left_right;
		else if(formatName.Equals("VR_360_mono_fisheye_two_files", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.VR_360_mono_fisheye_two_files;
		else if(formatName.Equals("VR_360_stereo_left_right", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.VR_360_stereo_left_right;
		else if(formatName.Equals("VR_360_stereo_top_down", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.VR_360_stereo_top_down;
		else if(formatName.Equals("VR_360_stereo_cubemap", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.VR_360_stereo_cubemap;
		else if(formatName.Equals("VR_180_stereo_left_right_canon52", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.VR_180_stereo_left_right_canon52;
		else if(formatName.Equals("Regular_3D", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.Regular_3D;
		else if(formatName.Equals("Regular_3D_half", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.Regular_3D_half;
		else if(formatName.Equals("Cylinder_mono", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.Cylinder_mono;
		else if(formatName.Equals("Cylinder_stereo_left_right", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.Cylinder_stereo_left_right;
		else if(formatName.Equals("Cylinder_stereo_left_right_half", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.Cylinder_stereo_left_right_half;
		else if(formatName.Equals("Cylinder_stereo_top_down", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.Cylinder_stereo_top_down;
		else if(formatName.Equals("Cylinder_stereo_top_down_half", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.Cylinder_stereo_top_down_half;
		else if(formatName.Equals("Regular_3D_top_down", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.Regular_3D_top_down;
		else if(formatName.Equals("Regular_3D_top_down_half", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.Regular_3D_top_down_half;
		else if(formatName.Equals("Regular_3D_anaglyph", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.Regular_3D_anaglyph;
		else if(formatName.Equals("Unknown", StringComparison.OrdinalIgnoreCase))	   imageFormat = ImageFormat.Unknown;

	}

	/// <summary>
	/// Appends each known part in order: year, then month and day padded to two digits, then the
	/// time. Each separator is chosen by which parts follow it.
	/// </summary>
	public string getDateString()
	{
		string dateInfo = string.Empty;

		// With year, month, day and hour all unknown, the result is the empty string.
		if (captureTimeYear == -1 && captureTimeMonth == -1 && captureTimeDay == -1 && captureTimeHour == -1) return dateInfo;
		// A month with neither year nor day is refused. A month and day without a year still pass,
		// giving for example "03-15 ".
		if ((captureTimeYear == -1 && captureTimeMonth != -1 && captureTimeDay == -1))
		{
			return dateInfo;
		}
		// A day without a month is always refused, with or without a year.
		if ((captureTimeMonth == -1 && captureTimeDay != -1))
		{
			return dateInfo;
		}


		if (captureTimeYear != -1)
		{
			dateInfo += captureTimeYear.ToString();
			// The dash is written only when a month follows, so a year alone gives "2021".
			if (captureTimeMonth != -1) dateInfo += "-";
		}
		if (captureTimeMonth != -1)
		{
			dateInfo += captureTimeMonth.ToString("D2");
			// After the month comes a dash if a day follows, else a space, so year 2021 and month
			// 3 give "2021-03 ".
			if (captureTimeDay != -1) dateInfo += "-";
			else dateInfo += " ";
		}

		if (captureTimeDay != -1)
		{
			dateInfo += captureTimeDay.ToString("D2");
			// The trailing space is added even when no hour follows, so a date-only result ends
			// with a space.
			dateInfo += " ";
		}

		// The time needs an hour. An unknown minute becomes ":00", and seconds appear only when
		// the minute is known. For example, 2021, 3, 15, 9, -1 gives "2021-03-15 09:00", and with
		// minute 5 and second -1 it gives "2021-03-15 09:05".
		if (captureTimeHour != -1)
		{
			dateInfo += captureTimeHour.ToString("D2");
			if (captureTimeMinute != -1)
			{
				dateInfo += ":" + captureTimeMinute.ToString("D2");
				if (captureTimeSecond != -1) dateInfo += ":" + captureTimeSecond.ToString("D2");
			}
			else
				dateInfo += ":00";
		}

		return dateInfo;
	}
}
