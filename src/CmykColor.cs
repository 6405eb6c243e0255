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
		float num = Mathf.Max(Mathf.Max(color.r, color.g), color.b);
		Key = 1f - num;
		// Pure black has no hue, and dividing by num would be zero over zero, so the inks are set
		// to 0 and Key alone (1) carries the color.
		if (num == 0f)
		{
			Cyan = Magenta = Yellow = 0f;
		}
		else
		{
			// Example: RGB (0.5, 0.25, 0) gives num 0.5, Key 0.5, Cyan 0, Magenta 0.5, Yellow 1.
			Cyan = (num - color.r) / num;
			Magenta = (num - color.g) / num;
			Yellow = (num - color.b) / num;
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
