using System;
using System.IO;
using UnityEngine;
using Xunit;

// The per-image settings file (.caldeVel): written by ImageBlueCat.Save, read back by ImageBlueCat.Load.
public class ImageSettingsFileTests : IDisposable
{
    readonly string folder = Directory.CreateTempSubdirectory("caldeVel").FullName;

    public ImageSettingsFileTests()
    {
        Environment.SetEnvironmentVariable("PLAYER_ROOT", folder);
        Engine.Reset();
    }

    public void Dispose() => Directory.Delete(folder, true);

    static ImageBlueCat NewImage() => new GameObject("thumb").AddComponent<ImageBlueCat>();

    [Fact]
    public void SavedSettingsReadBackTheSame()
    {
        ImageBlueCat saved = NewImage();
        saved.imageURL = "/photos/a.jpg";
        saved.description = "first line\nsecond line";
        saved.copyright = "Jane Doe";
        saved.showCopyright = true;
        saved.imageFormat = ImageBlueCat.ImageFormat.VR_180_stereo_left_right;
        saved.autoSwitchToNextImageSeconds = 7.5f;
        saved.minimumAgeRequiredToWatch = 12;
        saved.gpsLongLatAltitude = new Vector3(13.4f, 52.5f, 34.5f);
        saved.gpsLatLongAltitude = new Vector3(52.5f, 13.4f, 34.5f);
        saved.captureTimeYear = 2024; saved.captureTimeMonth = 5; saved.captureTimeDay = 17;
        saved.captureTimeHour = 9; saved.captureTimeMinute = 30; saved.captureTimeSecond = 1;
        saved.showGPS = false;
        saved.phobiaElements.Add(new PhobiaElement("spiders", "high"));
        string file = Path.Combine(folder, "a.caldeVel");

        saved.Save(file, false);
        ImageBlueCat read = NewImage();
        read.Load(file);

        Assert.Equal(saved.description, read.description);
        Assert.Equal(saved.copyright, read.copyright);
        Assert.True(read.showCopyright);
        Assert.False(read.showGPS);
        Assert.Equal(saved.imageFormat, read.imageFormat);
        Assert.Equal(7.5f, read.autoSwitchToNextImageSeconds);
        Assert.Equal(12, read.minimumAgeRequiredToWatch);
        Assert.Equal(saved.gpsLongLatAltitude, read.gpsLongLatAltitude);
        Assert.Equal((2024, 5, 17, 9, 30, 1), (read.captureTimeYear, read.captureTimeMonth, read.captureTimeDay, read.captureTimeHour, read.captureTimeMinute, read.captureTimeSecond));
        PhobiaElement phobia = Assert.Single(read.phobiaElements);
        Assert.Equal(("spiders", PhobiaElement.IntensityLevel.high), (phobia.fileName, phobia.phobiaIntensity));
    }
}
