using System;
using UnityEngine;

// One phobia marker of an image: the phobia's name (lowercase), its area on the image
// (normalised 0..1 from the bottom left; Rect.zero = the whole image) and its intensity.
// Written from its callers (ImageBlueCatPost, PhobiaRect, GrayOutButtons, ImageBlueCat.Save).
public class PhobiaElement
{
    public enum IntensityLevel
    {
        unknown,
        low,
        medium,
        high
    }

    public string fileName;
    public Rect rectDetails = Rect.zero;
    public IntensityLevel phobiaIntensity = IntensityLevel.unknown;
    public bool mitigated;

    public PhobiaElement(string name, bool mitigated)
    {
        fileName = name;
        this.mitigated = mitigated;
    }

    public PhobiaElement(string name, IntensityLevel level)
    {
        fileName = name;
        phobiaIntensity = level;
    }

    public PhobiaElement(string name, string level)
    {
        fileName = name;
        if (!Enum.TryParse(level, true, out phobiaIntensity))
            phobiaIntensity = IntensityLevel.unknown;
    }

    public PhobiaElement(string name, Rect area, bool mitigated)
    {
        fileName = name;
        rectDetails = area;
        this.mitigated = mitigated;
    }

    public PhobiaElement(string name, float x, float y, float width, float height, bool mitigated)
        : this(name, new Rect(x, y, width, height), mitigated)
    {
    }
}
