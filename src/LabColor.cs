/*
 * Converts colors between Unity's RGB Color and CIE L*a*b*, in both directions, through linear RGB
 * and XYZ normalized to the D65 white point. SetFromRgb undoes the sRGB gamma, applies an
 * RGB-to-XYZ matrix, divides by the white point and applies the Lab compression. ToSrgbColor runs
 * the same steps in reverse and clamps each channel to 0..1. The Lab values sit in public fields,
 * and only the parameterised constructors clamp them.
 */
using UnityEngine;

public class LabColor {
    public float Lightness;
    public float ChromaA;
    public float ChromaB;
    public float Alpha;
    // LAB/XYZ/RGB-conversions
    // https://www.easyrgb.com/en/math.php

    public void SetFromRgb(Color color)
    {
        // Each column holds one RGB channel's XYZ weights, so matrix * vector gives X, Y and Z as
        // weighted sums of r, g and b. The fourth column only feeds w, so alpha, which sits in w
        // here, passes through unchanged.
        var matrix = new Matrix4x4();
        matrix.SetColumn(0, new Vector4(0.4124564f, 0.2126729f, 0.0193339f, 0));
        matrix.SetColumn(1, new Vector4(0.3575761f, 0.7151522f, 0.1191920f, 0));
        matrix.SetColumn(2, new Vector4(0.1804375f, 0.0721750f, 0.9503041f, 0));
        matrix.SetColumn(3, new Vector4(        0f,        0f,        0f, 1));
        
        // These are the CIE thresholds: below epsilon, a linear segment with slope kappa/116
        // replaces the cube root, which keeps the curve continuous near black.
        float epsilon = 0.008856f;
        float kappa = 903.3f;  
        
        Vector4 vector = color; //inputColor

        // Inverse sRGB transfer: values at or below 0.04045 are scaled linearly, and larger ones
        // use the 2.4 power curve.
        if (vector.x <= 0.04045f)
        { 
            vector.x = vector.x / 12.92f;
        } else {
            vector.x = Mathf.Pow((vector.x + 0.055f) / 1.055f, 2.4f);
        }
        
        if (vector.y <= 0.04045f)
        {
            vector.y = vector.y / 12.92f;
        } else {
            vector.y = Mathf.Pow((vector.y + 0.055f) / 1.055f, 2.4f);
        }
        
        if (vector.z <= 0.04045f)
        {
            vector.z = vector.z / 12.92f;
        } else {
            vector.z = Mathf.Pow((vector.z + 0.055f) / 1.055f, 2.4f);
        }
        
        vector = matrix * vector; 
        //  X = r * 0.4124 + g * 0.3576 + b * 0.1805 // X = ( 0.4124 * r + 0.3576 * g + 0.1805 * b ) / 0.9505
        //  Y = r * 0.2126 + g * 0.7152 + b * 0.0722 // Y = ( 0.2126 * r + 0.7152 * g + 0.0722 * b ) / 1.0000
        //  Z = r * 0.0193 + g * 0.1192 + b * 0.9505 // Z = ( 0.0193 * r + 0.1192 * g + 0.9505 * b ) / 1.0888
        vector.x = vector.x / 0.950456f;
        vector.z = vector.z / 1.088754f;
        
        if (vector.x > epsilon) {
            vector.x = Mathf.Pow(vector.x, 1.0f / 3.0f);
        } else {
            // Black example: 0 becomes 16/116, so L = 116*16/116 - 16 = 0, and a and b are 0.
            vector.x = (kappa * vector.x + 16) / 116;
        }
        
        if (vector.y > epsilon) {
            vector.y = Mathf.Pow(vector.y, 1.0f / 3.0f);
        } else {
            vector.y = (kappa * vector.y + 16) / 116;
        }
        
        if (vector.z > epsilon) {
            vector.z = Mathf.Pow(vector.z, 1.0f / 3.0f);
        } else {
            vector.z = (kappa * vector.z + 16) / 116;
        }
        
        Lightness = 116 * vector.y - 16; // L = 116 * Y - 16
        ChromaA = 500 * (vector.x - vector.y); // a = 500 * (X - Y)
        ChromaB = 200 * (vector.y - vector.z); // b = 200 * (Y - Z)
        // Alpha is copied without the clamping the constructors apply.
        Alpha = color.a;
    }

    public LabColor(Color color) {
        SetFromRgb(color);
    }

    public LabColor(float lightness, float chromaA, float chromaB, float alpha)
    {
        // Clamps L to 0..100, a and b to -128..127, and alpha to 0..1.
        this.Lightness = Mathf.Clamp(lightness, 0, 100);
        this.ChromaA = Mathf.Clamp(chromaA, -128, 127);
        this.ChromaB = Mathf.Clamp(chromaB, -128, 127);
        this.Alpha = Mathf.Clamp01(alpha);
    }
    
    public Color ToSrgbColor()
    {
        var matrix = new Matrix4x4();
        matrix.SetColumn(0, new Vector4( 3.2404542f,-0.9692660f, 0.0556434f, 0));
        matrix.SetColumn(1, new Vector4(-1.5371385f, 1.8760108f,-0.2040259f, 0));
        matrix.SetColumn(2, new Vector4(-0.4985314f, 0.0415560f, 1.0572252f, 0));
        matrix.SetColumn(3, new Vector4(0       , 0       , 0       , 1));
        
        float epsilon = 0.008856f;
        float kappa = 903.3f;  
        var vector = new Vector4();
        vector.w = 1;
        
        // Inverts the Lab formulas to recover the compressed fx, fy and fz.
        vector.y = (Lightness + 16) / 116;
        vector.z = vector.y - ChromaB / 200;
        vector.x = ChromaA / 500 + vector.y;
    
        if (Mathf.Pow(vector.x, 3) > epsilon) {
            vector.x = Mathf.Pow(vector.x, 3);
        } else {
            vector.x = (116 * vector.x - 16) / kappa;
        }
    
        // Y is tested on L instead of on fy cubed, because kappa*epsilon (about 8) is where the
        // two branches meet. For L=50, fy is about 0.5690 and Y about 0.1842.
        if (Lightness > kappa * epsilon) {
            vector.y = Mathf.Pow((Lightness + 16) / 116, 3);
        } else {
            vector.y = Lightness / kappa;
        }
        
        if (Mathf.Pow(vector.z, 3) > epsilon) {
            vector.z = Mathf.Pow(vector.z, 3);
        } else {
            vector.z = (116 * vector.z - 16) / kappa;
        }
        vector.x = vector.x * 0.950456f; // ReferenceX =           95.047  
        // ReferenceY =          100.000 
        vector.z = vector.z * 1.088754f; // ReferenceZ =          108.883 
        
        // Inverse of the matrix in SetFromRgb, giving linear RGB. Colors outside the sRGB gamut
        // can come out negative or above 1 here.
        vector = matrix * vector;
        //  r =  3.2404542 x - 1.5371385 y - 0.4985314 z // r
        //  g = -0.9692660 x + 1.8760108 y + 0.0415560 z // g
        //  b =  0.0556434 x - 0.2040259 y + 1.0572252 z // b
    
        if (vector.x <= 0.0031308f) {
            vector.x = 12.92f * vector.x;
        } else {
            vector.x = 1.055f * Mathf.Pow(vector.x, 0.416666667f) - 0.055f;
        }
        
        if (vector.y <= 0.0031308f) {
            vector.y = 12.92f * vector.y;
        } else {
            vector.y = 1.055f * Mathf.Pow(vector.y, 0.416666667f) - 0.055f;
        }

        if (vector.z <= 0.0031308f) {
            vector.z = 12.92f * vector.z;
        } else {
            vector.z = 1.055f * Mathf.Pow(vector.z, 0.416666667f) - 0.055f;
        }
        // Clamping clips out-of-gamut colors, so converting such a Lab value to sRGB and back does
        // not return the same Lab value.
        return new Color(){r = Mathf.Clamp01(vector.x), g = Mathf.Clamp01(vector.y), b = Mathf.Clamp01(vector.z), a = Alpha};
    }

    /// <summary>
    /// Leaves every field 0, Alpha included, until they are set.
    /// </summary>
    public LabColor()
    {
    }

    /// <summary>
    /// Clamps like the four-argument constructor, but alpha is always 1.
    /// </summary>
    public LabColor(float lightness, float chromaA, float chromaB)
    {
        this.Lightness = Mathf.Clamp(lightness, 0, 100);
        this.ChromaA = Mathf.Clamp(chromaA, -128, 127);
        this.ChromaB = Mathf.Clamp(chromaB, -128, 127);
        Alpha = 1;
    }
}
