using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine and the project's statics are process-wide: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the program as its Main does (the project's scene under a fresh PLAYER_ROOT) and runs typed commands
// through the player, returning what they printed.
public sealed class App : IDisposable
{
    public readonly string Root = Directory.CreateTempSubdirectory("app").FullName;

    public App()
    {
        Environment.SetEnvironmentVariable("PLAYER_ROOT", Root);
        // .NET's LocalApplicationData and ApplicationData on Linux (where DropboxManager looks), kept off the real home.
        foreach (string xdg in new[] { "XDG_DATA_HOME", "XDG_CONFIG_HOME" })
            Environment.SetEnvironmentVariable(xdg, Directory.CreateDirectory(Path.Combine(Root, xdg)).FullName);
        Engine.Reset();
        Input.Reset();
        // The project's static state as a fresh start of the program has it.
        (LocalGallery.numLoadingImages, ProjectManager.justOpenedAProject, ProjectManager.justExportedAProject) = (0, false, false);
        (FileDialogAsync.insertMediaAfterSelection, MenuHandler.somethingChangeDuringOpeningProject, ThumbnailButtons.closeProjectShouldBeEnabled) = (false, false, true);
        ImageSelector.currentlySelected.Clear();
        ImageSelector.allMySelectables.Clear();
        Scene.Load();
    }

    // Runs the commands (and dialog answers), one a line, and returns the output.
    public string Run(params string[] lines)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { Player.Commands(new StringReader(string.Join("\n", lines))); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    public string File(string name, byte[] content = null)
    {
        string path = Path.Combine(Root, name);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        System.IO.File.WriteAllBytes(path, content ?? new byte[0]);
        return path;
    }

    public T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>(true);

    public void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(Root, true); } catch (IOException) { }
    }
}
