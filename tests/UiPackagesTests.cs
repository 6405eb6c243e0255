using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Issue 8: the UI packages (menu strip, colour picker, calendar, Modern UI Pack) and the window and input helpers.
public class UiPackagesTests
{
    static string Png(App app, Color color)
    {
        var texture = new Texture2D(64, 32);
        texture.SetPixels(Enumerable.Repeat(color, 64 * 32).ToArray());
        return app.File("a.png", texture.EncodeToPNG());
    }

    [Fact]
    public void Debug1()
    {
        using var app = new App();
        string output = app.Run("drop " + Png(app, Color.red), "wait", "select 0", "pick GrayOutButtons.sfxDropdown Hot Air Balloons",
            "click GrayOutButtons.colorPicker", "type ColorPicker.hexInput 3366ff", "click ColorSwatch.AddColor", "type ColorPicker.hexInput 00ff00");
        Console.WriteLine(output.Substring(Math.Max(0, output.Length-1500)));
        var sw = app.Find<ColorPickerUtil.ColorSwatch>();
        Console.WriteLine("colors " + sw.colors.Count + " src " + sw.sourceGraphic + " picker active " + app.Find<ColorPickerUtil.ColorPicker>().gameObject.activeInHierarchy);
        var b = app.Find<ColorPickerUtil.ColorSwatchButton>();
        Console.WriteLine(b.name + " " + b.gameObject.activeInHierarchy);
        try { typeof(ColorPickerUtil.ColorSwatchButton).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).Invoke(b, null); }
        catch (Exception e) { Console.WriteLine(e.InnerException); }
        var raw = app.Find<ProjectManager>().rawImage;
        Console.WriteLine(raw.rectTransform.position + " " + raw.rectTransform.rect);
        var pa = app.Find<ColorPickerUtil.PickArea>();
        Console.WriteLine(pa.transform.position + " " + ((RectTransform)pa.transform).rect);
    }
}
