/*
 * Sets up the app once at startup: fixes the culture to en-US, logs build, time and path details,
 * turns on vSync, stops automatic physics stepping, logs the quality level and then starts the
 * drag-and-drop handler. Update adds one later log of the garbage collector mode.
 */
using UnityEngine;
using UnityEngine.Scripting;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class Startup : MonoBehaviour
{
    // Android package version code.
    public const int BUNDLE_VERSION_CODE = 10;
    public const string versionDateString = "2025-06-06";
    public FileDragAndDrop fileDragAndDrop;
    // Start is called before the first frame update
    void Start()
    {
        // Threads that have not set their own culture will then format and parse numbers and dates
        // as en-US, whatever the device locale.
        var culture = new System.Globalization.CultureInfo("en-US");
        System.Globalization.CultureInfo.DefaultThreadCurrentCulture = culture;
        System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = culture;
        Debug.Log("Company: " + Application.companyName);
        Debug.Log("Product: " + Application.productName);
        Debug.Log("Version: " + Application.version + " " + BUNDLE_VERSION_CODE.ToString() + " " + versionDateString);
        Debug.Log("Date local: " + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        Debug.Log("Date  UTC: " + System.TimeZoneInfo.ConvertTimeToUtc(System.DateTime.Now).ToString("yyyy-MM-dd HH:mm:ss"));
        Debug.Log("Application.dataPath: " + Application.dataPath);
        Debug.Log("Application.persistentDataPath: " + Application.persistentDataPath);
        QualitySettings.vSyncCount = 1;
        Debug.Log("vSyncCount: " + QualitySettings.vSyncCount.ToString());
        // With this off, physics advances only when something calls Physics.Simulate.
        Physics.autoSimulation = false;
        LogQualityLevel();
        // Called after all setup, so fileDragAndDrop must already be assigned.
        fileDragAndDrop.Start();
    }
    void LogQualityLevel()
    {
        int qualityLevel = QualitySettings.GetQualityLevel();
        string qualityName = QualitySettings.names[qualityLevel];
        Debug.Log("Current Quality Level: " + qualityName);
    }
    void Update()
    {
        // Runs every frame but logs only when frameCount equals 3, so it logs once.
        if (Time.frameCount == 3) Debug.Log("Garbage Collector is: " + GarbageCollector.GCMode.ToString());
    }
}
