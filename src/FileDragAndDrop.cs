/*
 * Receives files dropped onto the window, either through DropEventHub's OnDroppedFiles event or as
 * a path array passed to OnFilesMac, and routes them. A path containing ".ixvatixGallery" opens
 * that project, or shows a save prompt when unsaved changes exist, and ends handling. Otherwise,
 * image and video paths are collected, sorted and given to the local gallery as timeline
 * thumbnails, and the project is marked unsaved. The handler unsubscribes itself on entry and
 * subscribes again one frame later through a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FileDragAndDrop : MonoBehaviour
{
    // for editoe inspector
    public LocalGallery localGallery;
    public FileDialogAsync fileDialogAsync;
    public ProjectManager projectManager;

    /// <summary>
    /// Static, so the last dropped project path is held by the class rather than by one instance.
    /// </summary>
    public static string openDragString = "";

    private bool debug = false;
    private bool started = false;

    public void Start()
    {
        if (started) return;
        started = true;
    }

    private void OnEnable()
    {
        Debug.Log("Registering Windows Drag&Drop OnDroppedFiles");
        DropEventHub.ExternalInitWindowsDragAndDrop();
        DropEventHub.OnDroppedFiles += OnFilesWindows;
    }

    private void OnDisable()
    {
        // Remove the OnDroppedFiles handler added in OnEnable and stop any pending re-registration.
        StopAllCoroutines();
        DropEventHub.OnDroppedFiles -= OnFilesWindows;
        DropEventHub.ExternalDeinitWindowsDragAndDrop();
    }

    public void OnFilesMac(string[] aryFullPathFileName)
    {
        if (aryFullPathFileName == null) {
            Debug.Log("OnFilesMac called, but paths is null");
            return;
        }
        Debug.Log("OnFilesMac called with paths: " + aryFullPathFileName.Length);

        List<string> aFiles = new List<string>(aryFullPathFileName);
        // The Mac entry point receives only paths, so a (0,0) position is passed.
        DetailBlock mousePos = new DetailBlock(0,0);

        OnFilesWindows(aFiles, mousePos);
    }

    private void OnFilesWindows(List<string> aFiles, DetailBlock aMousePos)
    {
        // Unsubscribing first means further drops are not handled until WaitAndRegister adds the
        // handler back.
        DropEventHub.OnDroppedFiles -= OnFilesWindows;
        if (debug) Debug.Log("After callback. OnFiles invoked. List of aFiles: " + aFiles.Count);

        // strings to hold the allowed image file extennsions in the drag and drop list
        if (aFiles.Count > 0)
        {
            List<string> imagePaths = new List<string>();

            // Extensions are matched case-insensitively, so "clip.MKV" and "photo.Jpg" both pass.
            for (int i = 0; i < aFiles.Count; i++)
            {
                if (debug) Debug.Log("aFiles[" + i + "]: " + aFiles[i]);
                // filter out types
                // check if it is a jpg, png, mp4 here

                if (aFiles[i].EndsWith(".jpg", StringComparison.OrdinalIgnoreCase) ||
                    aFiles[i].EndsWith(".jpeg", StringComparison.OrdinalIgnoreCase) ||
                    aFiles[i].EndsWith(".png", StringComparison.OrdinalIgnoreCase) ||
                    aFiles[i].EndsWith(".mp4", StringComparison.OrdinalIgnoreCase) ||
                    aFiles[i].EndsWith(".mkv", StringComparison.OrdinalIgnoreCase))
                {
                    imagePaths.Add(aFiles[i]);
                }

                // Contains rather than EndsWith is used here, so the text may appear anywhere in
                // the path. The first match returns at once, discarding any images already
                // collected.
                if (aFiles[i].Contains(".ixvatixGallery", StringComparison.OrdinalIgnoreCase))
                {

                    // Backslashes become forward slashes, so a Windows path like
                    // C:\a\b.ixvatixGallery is stored as C:/a/b.ixvatixGallery.
                    openDragString = aFiles[i].Replace("\\", "/");

                    if (!projectManager.unsavedChangesExist)
                    {
                        projectManager.CloseProject();
                        fileDialogAsync.PrepareDisplayScreen();
                        projectManager.OpenProject(openDragString);
                    }
                    else
                    {
                        // ask user to save before dropping open project
                        projectManager.saveBeforeDragOpenOtherProjectDialogue.SetActive(true);
                    }
                    // Re-registration must be started before this early return, or the handler
                    // would stay unsubscribed.
                    StartCoroutine(WaitAndRegister());
                    return;
                }
            }

            // The sort fixes the order in which thumbnails are created.
            imagePaths.Sort(NaturalStringComparer.Instance);

            // debug 
            for (int i = 0; i < imagePaths.Count; i++)
            {
                if (debug)
                Debug.Log("imagePaths[" + i + "]: " + imagePaths[i]);
            }

            if (imagePaths.Count > 0)
            {
                localGallery.CreateTimelineThumbnails(imagePaths.ToArray(), false);
                projectManager.SetUnsavedChangesTrue();
                fileDialogAsync.PrepareDisplayScreen();
            }
        }

        // This also runs for an empty list or a drop with no matching files, so the handler is
        // always restored.
        StartCoroutine(WaitAndRegister());
    }

    IEnumerator WaitAndRegister()
    {
        // Waits one frame before subscribing again.
        yield return null;
        DropEventHub.OnDroppedFiles += OnFilesWindows;
    }

}
