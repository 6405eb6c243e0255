using System.Collections;
using UnityEngine;

// Album scanner left over from the Android build: LocalGallery points it at "/sdcard/Pictures" and
// parses it once at startup. The desktop app has no such album and nothing reads a result, so
// both steps do nothing.
public class LocalAlbum : MonoBehaviour
{
    public bool thisIsRootAlbum;
    public string path;

    public void Parse()
    {
    }

    public IEnumerator loadBlueCatFiles()
    {
        yield break;
    }
}
