using UnityEngine;

public class CmykColor
{
	public float Cyan;

	public float Magenta;

	public float Yellow;

	public float Key;

	public float Alpha;

	public Color ToRgbVariant04()
	{
		// Each ink and Key scale the channel down multiplicatively, so Key 1 gives black whatever
		// the inks are.
		return new Color((1f - Cyan) * (1f - Key), (1f - Magenta) * (1f - Key), (1f - Yellow) * (1f - Key), Alpha);
	}

	public CmykColor(Color color)
	{
		SetFromRgb(color);
	}

	public void SetFromRgb(Color color)
	{
		float max = Mathf.Max(Mathf.Max(color.r, color.g), color.b);
		Key = 1f - max;
		// Pure black has no hue, and dividing by max would be zero over zero, so the inks are set
		// to 0 and Key alone (1) carries the color.
		if (max == 0f)
		{
			Cyan = Magenta = Yellow = 0f;
		}
		else
		{
			// Example: RGB (0.5, 0.25, 0) gives max 0.5, Key 0.5, Cyan 0, Magenta 0.5, Yellow 1.
			Cyan = (max - color.r) / max;
			Magenta = (max - color.g) / max;
			Yellow = (max - color.b) / max;
		}
		Alpha = color.a;
	}

	public CmykColor()
	{
	}

	public CmykColor(float cyan, float magenta, float yellow, float key)
	{
		this.Cyan = Mathf.Clamp01(cyan);
		this.Magenta = Mathf.Clamp01(magenta);
		this.Yellow = Mathf.Clamp01(yellow);
		this.Key = Mathf.Clamp01(key);
		Alpha = 1f;
	}

	public CmykColor(float cyan, float magenta, float yellow, float key, float alpha)
	{
		this.Cyan = Mathf.Clamp01(cyan);
		this.Magenta = Mathf.Clamp01(magenta);
		this.Yellow = Mathf.Clamp01(yellow);
		this.Key = Mathf.Clamp01(key);
		this.Alpha = Mathf.Clamp01(alpha);
	}
}
