/*
 * Unity component holding inspector-assigned background and voiceover AudioSource references, a
 * pause flag, and private static volume and delay factors that all start at 1.
 */
using UnityEngine;

public class GlobalAudioSource : MonoBehaviour
{
    public AudioSource backgroundAudio;
    public AudioSource voiceoverAudio;
    public bool isPaused = false;

    // Start is called before the first frame update
    void Start()
    {
    }

    private static float scaleBackgroundVol = 1;
    private static float scaleVoiceOverVol = 1;
    private static float scaleEverythingVol = 1;
    private static float delayVoiceOverPlayback = 1;
}
