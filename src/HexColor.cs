using UnityEngine;
using System.Text.RegularExpressions;

public class HexColor
{

    public string HexText;
    public float Alpha;

    public HexColor(string hexText)
    {
        // The pattern allows any length, so the Length check is what limits input to exactly six
        // hex digits; anything else falls back to black.
        Regex hexPattern = new Regex("^[a-fA-F0-9]*$");
        if (hexText.Length == 6 && hexPattern.IsMatch(hexText))
        {
            this.HexText = hexText;
        }
        else
        {
            this.HexText = "000000";
        }
        this.Alpha = 1.0f;
    }

    public Color GetColorFromHex13()
    {
        Color32 color32 = new Color32();
        // Each two-character pair parses as one byte: "FF8000" gives r=255, g=128, b=0, and
        // converting to Color divides by 255, so g is about 0.502.
        color32.r = byte.Parse(HexText.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        color32.g = byte.Parse(HexText.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        color32.b = byte.Parse(HexText.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        Color color = color32;
        // The stored Alpha replaces the alpha set by the byte conversion.
        color.a = Alpha;
        return color;
    }

    public HexColor()
    {
        // Alpha keeps the float default of 0 here.
        HexText = "000000";
    }

    public HexColor(Color color)
    {
        SetHexFromColor42(color);
    }

    public void SetHexFromColor42(Color color)
    {
        Color32 color32 = color;
        // The x2 format pads to two lowercase digits, so HexText always has six characters.
        string red = (color32.r.ToString("x2"));
        string green = (color32.g.ToString("x2"));
        string blue = (color32.b.ToString("x2"));
        HexText = red + green + blue;
        Alpha = color.a;
    }

    public HexColor(string hexText, float alpha)
    {
        Regex hexPattern = new Regex("^[a-fA-F0-9]*$");
        if (hexText.Length == 6 && hexPattern.IsMatch(hexText))
        {
            this.HexText = hexText;
        }
        else
        {
            this.HexText = "000000";
        }
        this.Alpha = Mathf.Clamp01(alpha);
    }
}
