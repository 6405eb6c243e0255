// Stands in for the Windows drag-and-drop hook that FileDragAndDrop listens to (the shape of B83's
// UnityDragAndDropHook). Nothing is dropped by the OS here: the player's `drop <path>...` command calls Drop.
using System.Collections.Generic;

public struct DetailBlock
{
    public int x, y;
    public DetailBlock(int aX, int aY) { x = aX; y = aY; }
}

public static class DropEventHub
{
    public delegate void DroppedFilesEvent(List<string> aFiles, DetailBlock aPos);
    public static event DroppedFilesEvent OnDroppedFiles;
    public static bool Installed { get; private set; }

    public static void ExternalInitWindowsDragAndDrop() { Installed = true; }
    public static void ExternalDeinitWindowsDragAndDrop() { Installed = false; }

    // Raises OnDroppedFiles as a drop onto the window would (only while the hook is installed), at position 0,0.
    // Handlers of objects destroyed since (a scene loaded again) are skipped.
    public static void Drop(List<string> paths)
    {
        if (!Installed || OnDroppedFiles == null) return;
        foreach (DroppedFilesEvent handler in OnDroppedFiles.GetInvocationList())
            if (!(handler.Target is UnityEngine.Object owner) || owner != null) handler(paths, new DetailBlock(0, 0));
    }
}
