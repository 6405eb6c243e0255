/*
 * Holds a color as hue in degrees plus saturation, value and alpha, and converts it to and from
 * Unity's RGB Color. The constructors clamp their inputs, SetFromRgbBase derives the four fields
 * from an RGB color, and ToRgb17 rebuilds an RGB Color from whatever the fields hold.
 */
using UnityEngine;

public class HsvColor
{
    public float Hue;
	public float Saturation;
	public float Value;
	public float Alpha;
    public HsvColor(float hue, float saturation, float value, float alpha)
	{
		this.Hue = Mathf.Clamp(hue, 0f, 360f);
		this.Saturation = Mathf.Clamp01(saturation);
		this.Value = Mathf.Clamp01(value);
		this.Alpha = Mathf.Clamp01(alpha);
	}
    public HsvColor(Color color)
	{
		SetFromRgbBase(color);
	}
    public HsvColor()
	{
	}
	public void SetFromRgbBase(Color color)
	{
		float min = Mathf.Min(Mathf.Min(color.r, color.g), color.b);
		float max = Mathf.Max(Mathf.Max(color.r, color.g), color.b);
		float delta = max - min;
		if (delta == 0f)
		{
			Hue = 0f;
		}
		else if (max == color.r)
		{
			// This can be negative, for example r=1, g=0, b=0.5 gives -0.5*60 = -30, which the
			// Repeat below wraps to 330.
			Hue = (color.g - color.b) / delta % 6f * 60f;
		}
		else if (max == color.g)
		{
			Hue = ((color.b - color.r) / delta + 2f) * 60f;
		}
		else if (max == color.b)
		{
			Hue = ((color.r - color.g) / delta + 4f) * 60f;
		}

		Hue = Mathf.Repeat(Hue, 360f);
		// Black has max 0, so saturation is set to 0 to avoid dividing by zero.
		if (max == 0f)
		{
			Saturation = 0f;
		}
		else
		{
			Saturation = delta / max;
		}

		Value = max;
		Alpha = color.a;
	}
	public Color ToRgb17()
	{
		Color result;
		result = default(Color);
		result.a = Alpha;
		float chroma = Value * Saturation;
		// This is the second-largest channel, for example Hue 90 gives |1.5-1| = 0.5, so middle =
		// chroma*0.5.
		float middle = chroma * (1f - Mathf.Abs(Hue / 60f % 2f - 1f));
		float min = Value - chroma;
		// This writes back to the stored Hue, so 360 takes the red branch the same as 0.
		if (Hue == 360f)
		{
			Hue = 0f;
		}

		if (Hue < 60f)
		{
			result.r = chroma;
			result.g = middle;
			result.b = 0f;
		}
		else if (Hue < 120f)
		{
			result.r = middle;
			result.g = chroma;
			result.b = 0f;
		}
		else if (Hue < 180f)
		{
			result.r = 0f;
			result.g = chroma;
			result.b = middle;
		}
		else if (Hue < 240f)
		{
			result.r = 0f;
			result.g = middle;
			result.b = chroma;
		}
		else if (Hue < 300f)
		{
			result.r = middle;
			result.g = 0f;
			result.b = chroma;
		}
		else if (Hue < 360f)
		{
			result.r = chroma;
			result.g = 0f;
			result.b = middle;
		}

		// Adding Value minus chroma lifts every channel so the largest one equals Value.
		result.r += min;
		result.g += min;
		result.b += min;
		return result;
	}
    public HsvColor(float hue, float saturation, float value)
	{
		this.Hue = Mathf.Clamp(hue, 0f, 360f);
		this.Saturation = Mathf.Clamp01(saturation);
		this.Value = Mathf.Clamp01(value);
		Alpha = 1f;
	}
}
