/*
 * Resizes a Texture2D in place and can save a texture as a JPG file. Each public resize method
 * first reads the source pixels, sizes and output buffer into static fields, then calls a scaler
 * that reads those fields. One path uses Lanczos filtering, run in parallel over output rows; the
 * other uses bilinear interpolation. After scaling, the texture is reinitialized to the new size
 * and filled from the output buffer.
 */
using System.Threading.Tasks;
using UnityEngine;

public class TextureResizer {

    /// <summary>
    /// Row-major pixels from GetPixels: the pixel at (column, row) is at index row * sourceWidth +
    /// column.
    /// </summary>
    private static Color[] sourceColors;
    private static Color[] resizedColors;
    private static int sourceWidth;
    private static int sourceHeight;
    /// <summary>
    /// Used only by the bilinear path.
    /// </summary>
    private static float ratioX;
    private static float ratioY;
    private static int targetWidth;

    public static void ResizeTextureHighQuality (Texture2D texture, int newWidth, int newHeight) {
        Debug.Log ("TextureScale.ScaleHighQuality. Scale to: " + newWidth + "x" + newHeight);
        sourceColors = texture.GetPixels ();
        resizedColors = new Color[newWidth * newHeight];
        sourceWidth = texture.width;
        sourceHeight = texture.height;
        targetWidth = newWidth;

        // A size of 3 samples taps -2..3 on each axis, so 36 source pixels are read for each
        // output pixel.
        int lanczosSize = 3;
        // Source pixels per output pixel; for example, 512 scaled to 256 gives 2.
        float scaleX = (float) texture.width / newWidth;
        float scaleY = (float) texture.height / newHeight;
        LanczosScale (lanczosSize, scaleX, scaleY, newWidth, newHeight);

        // Reinitialize comes first so that the resized array matches the texture's dimensions in
        // SetPixels. Apply(true, true) rebuilds mipmaps and marks the texture no longer readable.
        texture.Reinitialize (newWidth, newHeight);
        texture.SetPixels (resizedColors);
        texture.Apply (true, true);
    }

    /// <summary>
    /// Computes size·sin(πx)·sin(πx/size)/(πx)². It returns 1 at 0 and 0 when |x| is at least size.
    /// </summary>
    private static float LanczosKernel (float x, int size) {
        if (x == 0f)
            return 1.0f;
        if (Mathf.Abs (x) >= size)
            return 0.0f;

        x *= Mathf.PI;
        return size * Mathf.Sin (x) * Mathf.Sin (x / size) / (x * x);
    }

    private static Color ColorLerpUnclamped (Color from, Color to, float value) {
        return new Color (from.r + (to.r - from.r) * value, from.g + (to.g - from.g) * value, from.b + (to.b - from.b) * value, from.a + (to.a - from.a) * value);
    }

    public static void ResizeTexture (Texture2D texture, int newWidth, int newHeight) {
        Debug.Log ("TextureScale.Scale. Scale to: " + newWidth + "x" + newHeight);
        sourceColors = texture.GetPixels ();
        resizedColors = new Color[newWidth * newHeight];
        // Equals (width - 1) / newWidth. For a source 5 wide scaled to 8, the ratio is 0.5, and x
        // = 7 maps to 3.5, which reads columns 3 and 4. The largest mapped x stays below width -
        // 1, so xFloor + 1 stays in range.
        ratioX = 1 / ((float) newWidth / (float) (texture.width - 1));
        ratioY = 1 / ((float) newHeight / (float) (texture.height - 1));
        sourceWidth = texture.width;
        targetWidth = newWidth;
        BilinearScale (0, newHeight);
        texture.Reinitialize (newWidth, newHeight);
        texture.SetPixels (resizedColors);
        texture.Apply (true, true);
    }

    private static void LanczosScale (int lanczosSize, float scaleX, float scaleY, int newWidth, int newHeight) {
        // Each iteration writes only its own output row and reads only the shared source array.
        Parallel.For (0, newHeight, y => {
            // The corresponding y-position in the original image
            float by = y * scaleY;
            int yFloor = (int) by;
            float yFraction = by - yFloor;

            for (int x = 0; x < newWidth; x++) {
                // The corresponding x-position in the original image
                float bx = x * scaleX;
                int xFloor = (int) bx;
                float xFraction = bx - xFloor;

                // Use Lanczos filtering (a few taps)
                Color color = new Color (0f, 0f, 0f, 0f);
                float weightSum = 0;

                // Convolve pixels in neighbourhood [-lanczosSize + 1 .. lanczosSize]
                for (int ky = -lanczosSize + 1; ky <= lanczosSize; ky++) {
                    // find the row that we are sampling from
                    int row = Mathf.Clamp (yFloor + ky, 0, sourceHeight - 1);

                    // Calculate a weight based on the y-value in the original image
                    float weightY = LanczosKernel (ky - yFraction, lanczosSize);

                    for (int kx = -lanczosSize + 1; kx <= lanczosSize; kx++) {
                        // We need to keep the X-position within the bounds of the original pixels
                        int column = Mathf.Clamp (xFloor + kx, 0, sourceWidth - 1);

                        // Calculate the combined weight
                        float weight = LanczosKernel (kx - xFraction, lanczosSize) * weightY;
                        weightSum += weight;

                        // Original Pixel * weight
                        color += sourceColors [row * sourceWidth + column] * weight;
                    }
                }

                // Dividing by the weight sum normalizes the result, because the kernel weights can
                // be negative and do not sum to 1. The resulting channels can fall outside 0..1.
                resizedColors [y * newWidth + x] = color / weightSum;
            }
        });
    }

    private static void BilinearScale (int start, int end) {
        for (int y = start; y < end; y++) {
            // By the same bound as for ratioX, yFloor + 1 is still a valid source row.
            int yFloor = (int) Mathf.Floor (y * ratioY);
            int row1 = yFloor * sourceWidth;
            int row2 = (yFloor + 1) * sourceWidth;
            int targetRow = y * targetWidth;

            for (int x = 0; x < targetWidth; x++) {
                int xFloor = (int) Mathf.Floor (x * ratioX);
                float xLerp = x * ratioX - xFloor;

                // Blends horizontally within both rows, then blends those two results vertically.
                // The lerp factors stay within 0..1.
                resizedColors [targetRow + x] = ColorLerpUnclamped (ColorLerpUnclamped (sourceColors [row1 + xFloor], sourceColors [row1 + xFloor + 1], xLerp), ColorLerpUnclamped (sourceColors [row2 + xFloor], sourceColors [row2 + xFloor + 1], xLerp), y * ratioY - yFloor);
            }
        }
    }

    public static void SaveTextureAsJpgLogged (Texture2D texture, string path, int quality = 100) {
        byte[] bytes = texture.EncodeToJPG (quality);
        // WriteAllBytes replaces any existing file at the path.
        System.IO.File.WriteAllBytes (path, bytes);
        Debug.Log ("Texture saved to " + path);
    }
}
