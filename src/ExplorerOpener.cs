/*
 * The static method ignores its path argument and only writes a Unity log message.
 */
using UnityEngine;

public class ExplorerOpener : MonoBehaviour {
    public static void OpenExplorer(string path) {
        Debug.Log("OpenExplorer should not be used anymore!!");
    }
}
