using UnityEngine;
using Xunit;

// The start: the scene built, frames run, and the state the program starts in.
public class StartTests
{
    [Fact]
    public void StartsWithMenuBarAndAnswersMenuClicks()
    {
        using var app = new App();
        string output = app.Run("show title", "menu About", "show MenuHandler.aboutScreen", "menu Exit", "show ProjectManager.saveBeforeClosingDialogue");

        Assert.Contains("Version: 1.0.0 10 2025-06-06", output);
        Assert.Contains("title: ixvatixGenerator 1.0.0", output);
        Assert.Contains("MenuHandler.aboutScreen: shown", output);
        Assert.Contains("ProjectManager.saveBeforeClosingDialogue: shown", output);
        Assert.False(Engine.QuitRequested);
    }
}
