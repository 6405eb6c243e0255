using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;

public class AudioPlaybackManager : MonoBehaviour
{
    /// <summary>
    /// Background-track controls. The play and stop buttons are swapped in place, so only one of
    /// them is shown at a time.
    /// </summary>
    public Button backgroundPlayButton;
    public Button backgroundStopButton;
    public Toggle backgroundLoopButton;
    public Image backgroundVolumeIcon;
    public Slider backgroundVolumeSlider;
    public Slider backgroundTimelineSlider;
    public TMP_InputField backgroundAudioInputField;
    public TextMeshProUGUI backgroundElapsedText;
    public TextMeshProUGUI backgroundTotalLengthText;
    public TextMeshProUGUI backgroundVolumePercentage;
    public TMP_Dropdown builtInSounds;
    
    /// <summary>
    /// The voiceover controls mirror the background set and are passed to the same shared helpers.
    /// </summary>
    public Button voiceoverPlayButton;
    public Button voiceoverStopButton;
    public Toggle voiceoverLoopButton;
    public Image voiceoverVolumeIcon;
    public Slider voiceoverVolumeSlider;
    public Slider voiceoverTimelineSlider;
    public TMP_InputField voiceoverAudioInputField;
    public TextMeshProUGUI voiceoverElapsedText;
    public TextMeshProUGUI voiceoverTotalLengthText;
    public TextMeshProUGUI voiceoverVolumePercentage;
    
    /// <summary>
    /// Holds the two AudioSources, backgroundAudio and voiceoverAudio, that the methods here drive.
    /// </summary>
    public GlobalAudioSource globalAudioSource;

    /// <summary>
    /// GlobalAudioConditionsBackground first loads the current image's clip into the source, and
    /// nothing happens when there is none. The isPlaying check keeps a second press from starting a
    /// second timeline coroutine for the same source.
    /// </summary>
    public void BackgroundAudioPlay()
    {
        if (GlobalAudioConditionsBackground() == false) { return; }

        if (!globalAudioSource.backgroundAudio.isPlaying)
        {
            globalAudioSource.backgroundAudio.Play();

            backgroundPlayButton.gameObject.SetActive(false);
            backgroundStopButton.gameObject.SetActive(true);

            StartCoroutine(HandleTimelineSlider(globalAudioSource.backgroundAudio, backgroundPlayButton, backgroundStopButton, backgroundTimelineSlider, backgroundElapsedText, backgroundTotalLengthText));
        }
    }

    /// <summary>
    /// Stops the source and swaps the buttons back. The running HandleTimelineSlider loop also sees
    /// isPlaying go false on its next frame, and then resets the slider and labels.
    /// </summary>
    public void BackgroundAudioStop()
    {
        if (globalAudioSource.backgroundAudio.isPlaying)
        {
            globalAudioSource.backgroundAudio.Stop();

            backgroundPlayButton.gameObject.SetActive(true);
            backgroundStopButton.gameObject.SetActive(false);

            StopCoroutine(HandleTimelineSlider(globalAudioSource.backgroundAudio, backgroundPlayButton, backgroundStopButton, backgroundTimelineSlider, backgroundElapsedText, backgroundTotalLengthText));
        }
    }

    /// <summary>
    /// Voiceover counterpart of BackgroundAudioPlay, with the same guard, button swap and timeline
    /// coroutine.
    /// </summary>
    public void VoiceoverAudioPlay()
    {
        if (GlobalAudioConditionsVoiceover() == false) { return; }

        if (!globalAudioSource.voiceoverAudio.isPlaying)
        {
            globalAudioSource.voiceoverAudio.Play();

            voiceoverPlayButton.gameObject.SetActive(false);
            voiceoverStopButton.gameObject.SetActive(true);

            StartCoroutine(HandleTimelineSlider(globalAudioSource.voiceoverAudio, voiceoverPlayButton, voiceoverStopButton, voiceoverTimelineSlider, voiceoverElapsedText, voiceoverTotalLengthText));
        }
    }

    public void VoiceoverAudioStop()
    {
        if (globalAudioSource.voiceoverAudio.isPlaying)
        {
            globalAudioSource.voiceoverAudio.Stop();

            voiceoverPlayButton.gameObject.SetActive(true);
            voiceoverStopButton.gameObject.SetActive(false);

            StopCoroutine(HandleTimelineSlider(globalAudioSource.voiceoverAudio, voiceoverPlayButton, voiceoverStopButton, voiceoverTimelineSlider, voiceoverElapsedText, voiceoverTotalLengthText));
        }
    }

    /// <summary>
    /// Seeks the background source to the slider position, read as seconds. HandleTimelineSlider
    /// sets maxValue to the clip length, so the slider range matches the clip.
    /// </summary>
    public void OnBackgroundTimelineSliderValueChanged()
    {
        float newValue = backgroundTimelineSlider.value;
        globalAudioSource.backgroundAudio.time = newValue;
        return;
    }

    public void OnVoiceoverTimelineSliderValueChanged()
    {
        float newValue = voiceoverTimelineSlider.value;
        globalAudioSource.voiceoverAudio.time = newValue;
        return;
    }

    /// <summary>
    /// Acts only when the current image has a background file path. It drops the file and clip from
    /// the image, stops playback, and resets the input field, slider and time labels, and sets the
    /// built-in sound dropdown back to its first entry.
    /// </summary>
    public void ClearBackgroundAudio()
    {
        if (LocalGallery.currentImageBlueCat.audioBackgroundFile != "")
        {
            LocalGallery.currentImageBlueCat.audioBackgroundFile = "";
            LocalGallery.currentImageBlueCat.audioBackgroundClip = null;
            backgroundAudioInputField.text = "";
            backgroundTimelineSlider.value = 0;
            globalAudioSource.backgroundAudio.Stop();
            backgroundElapsedText.text = "00:00";
            backgroundTotalLengthText.text = "00:00";
            builtInSounds.value = 0;
        }
    }

    /// <summary>
    /// Same reset for the voiceover track, which has no built-in dropdown to reset.
    /// </summary>
    public void ClearVoiceoverdAudio()
    {
        if (LocalGallery.currentImageBlueCat.audioVoiceOverFile != "")
        {
            LocalGallery.currentImageBlueCat.audioVoiceOverFile = "";
            LocalGallery.currentImageBlueCat.audioVoiceOverClip = null;
            voiceoverAudioInputField.text = "";
            voiceoverTimelineSlider.value = 0;
            globalAudioSource.voiceoverAudio.Stop();
            voiceoverElapsedText.text = "00:00";
            voiceoverTotalLengthText.text = "00:00";
        }
    }


    /// <summary>
    /// Per-frame loop started by each Play method. It sizes the slider to the clip length, then
    /// each frame mirrors the source's time into the slider and labels until the source stops
    /// playing, whether it reached the end or a Stop call ended it.
    /// </summary>
    public IEnumerator HandleTimelineSlider(AudioSource audioSource, Button playButton, Button stopButton, Slider timelineSlider, TextMeshProUGUI elapsedText, TextMeshProUGUI totalLengthText)
    {
        timelineSlider.maxValue = audioSource.clip.length;
        while (audioSource.isPlaying)
        {
            // SetValueWithoutNotify moves the handle without raising the slider's change event, so
            // the frame update does not trigger listeners such as a seek handler.
            timelineSlider.SetValueWithoutNotify(audioSource.time);

            UpdateSliderAndText(timelineSlider, timelineSlider.value, timelineSlider.maxValue, elapsedText, totalLengthText);

            yield return null; // Wait for the next frame.
        }

        // Reset the timeline slider to the beginning when the audio finishes or is stopped.

        timelineSlider.value = 0f;
        // Once playback ends, elapsed shows the slider minimum while total still shows the clip
        // length.
        elapsedText.text = FormatTime(timelineSlider.minValue);
        totalLengthText.text = FormatTime(timelineSlider.maxValue);

        // Set buttons visibility.
        stopButton.gameObject.SetActive(false); // Turn off stop button.
        playButton.gameObject.SetActive(true); // Turn on play button.
    }

    
    /// <summary>
    /// Floors to whole minutes and seconds, each padded to two digits. 125.7 gives 2 and 5, shown
    /// as 02:05; 6000 gives 100:00, because the padding is only a minimum width.
    /// </summary>
    public static string FormatTime(float timeInSeconds)
    {
        int minutes = Mathf.FloorToInt(timeInSeconds / 60f);
        int seconds = Mathf.FloorToInt(timeInSeconds % 60f);
        return string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    /// <summary>
    /// Applies the slider value directly as the AudioSource volume and refreshes the matching
    /// percentage label.
    /// </summary>
    public void AdjustBackgroundVolume()
    {
        float volume = backgroundVolumeSlider.value;

        globalAudioSource.backgroundAudio.volume = volume;
        backgroundVolumePercentage.text = GetVolumePercentage(backgroundVolumeSlider);
        return;
    }

    public void AdjustVoiceoverVolume()
    {
        float volume = voiceoverVolumeSlider.value;
        globalAudioSource.voiceoverAudio.volume = volume;
        voiceoverVolumePercentage.text = GetVolumePercentage(voiceoverVolumeSlider);
        return;
    }

    public string GetVolumePercentage(Slider slider)
    {
        // Treats slider value 1 as 100 percent: 0.456 becomes 45.6, which rounds to 46%.
        return Mathf.RoundToInt(slider.value * 100) + "%";
    }

    /// <summary>
    /// Pushes the sliders' starting values into both sources and labels, so they agree before any
    /// user change.
    /// </summary>
    private void Start()
    {
        AdjustBackgroundVolume();
        AdjustVoiceoverVolume();
    }

    /// <summary>
    /// Returns false when there is no current image or it has no background clip. Otherwise it
    /// makes sure the background source holds that clip, reassigning only when it differs, so a
    /// later Play uses the selected image's sound.
    /// </summary>
    public bool GlobalAudioConditionsBackground() {
        ImageBlueCat currentImage = LocalGallery.currentImageBlueCat;
        if (currentImage == null) {
            return false;
        }
        if (!currentImage || !currentImage.audioBackgroundClip) {
            return false;
        }
        if (globalAudioSource.backgroundAudio.clip != currentImage.audioBackgroundClip) {
            globalAudioSource.backgroundAudio.clip = currentImage.audioBackgroundClip;
        }
        if (!currentImage.audioBackgroundClip) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same check and clip assignment as the background version, for the voiceover source.
    /// </summary>
    public bool GlobalAudioConditionsVoiceover() {
        ImageBlueCat currentImage = LocalGallery.currentImageBlueCat;
        if (currentImage == null) {
            return false;
        }
        if (!currentImage || !currentImage.audioVoiceOverClip) {
            return false;
        }
        if (globalAudioSource.voiceoverAudio.clip != currentImage.audioVoiceOverClip) {
            globalAudioSource.voiceoverAudio.clip = currentImage.audioVoiceOverClip;
        }
        if (!currentImage.audioVoiceOverClip) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Writes the value back to the slider and formats both labels. The total label uses
    /// slider.maxValue rather than the maxValue parameter.
    /// </summary>
    private void UpdateSliderAndText(Slider slider, float value, float maxValue, TextMeshProUGUI elapsedText, TextMeshProUGUI totalLengthText) {
        slider.value = value;
        string elapsed = FormatTime(value);
        string total = FormatTime(slider.maxValue);
        elapsedText.text = elapsed;
        totalLengthText.text = total;
    }
}
