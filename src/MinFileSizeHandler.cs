/*
 * Exposes a constant minimum file size of zero through a static getter.
 */
using UnityEngine;

public class MinFileSizeHandler : MonoBehaviour
{
    private const float kMinFileSize = 0;

    public static float getMinFileSize()
    {
        return kMinFileSize;
    }
}
