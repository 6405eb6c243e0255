/*
 * Loads audio clips by URL, keeps one cached entry per URL with its load status, and assigns each
 * loaded clip to an ImageBlueCat's background or voice-over slot. loadClip is a coroutine: it
 * reuses a loaded entry, waits frame by frame while another call loads the same URL, then loads
 * from Resources or through UnityWebRequest. clearLoadedSounds destroys the cached clips and
 * empties the cache.
 */
using System.Collections;
using System.Collections.Generic;
using System;


using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;



public class SoundLoader : MonoBehaviour
{
   public enum LoadStatus
   {
     notLoading,
     loading,
     loaded,
     error
   }

    public class SoundEntry
    {
        public string Url;
        public AudioClip Clip;
        public LoadStatus Status;
    }

    private List<SoundEntry> soundDataList = new List<SoundEntry> ();


/// <summary>
/// Linear search on exact URL; a miss adds a notLoading entry, so every URL asked for stays cached
/// even if its load fails.
/// </summary>
private SoundLoader.SoundEntry findOrAddSoundEntry (string searchUrl)
{
	for (int i = 0; i < soundDataList.Count; i++) {
		if (soundDataList [i].Url.Equals (searchUrl)) {
			return soundDataList [i];
		}
	}
	SoundEntry entry = new SoundEntry ();
	entry.Url = searchUrl;
	entry.Clip = null;
	entry.Status = LoadStatus.notLoading;
	soundDataList.Add (entry);
	return entry;
}

private void setClipInImageList (AudioClip clip, ImageBlueCat imageBlueCat, bool backgroundAudio)
{
	if (!clip) {
		Debug.Log ("setClipInImageList. clip is null");
		return;
	}
	if (!imageBlueCat) {
		Debug.Log ("setClipInImageList. imageBlueCat is null");
		return;
	}
	if (backgroundAudio) {
		if (imageBlueCat.audioBackgroundClip != clip) {
			imageBlueCat.audioBackgroundClip = clip;
		}
	} else {
		if (imageBlueCat.audioVoiceOverClip != clip) {
			imageBlueCat.audioVoiceOverClip = clip;
		}
	}
}

public void clearLoadedSounds ()
{
	int i = 0;
	for (;; i++) {
		if (i >= soundDataList.Count) {
			break;
		}
		// Clips are destroyed before the list is cleared, so they are released and not only
		// dropped from the list.
		if (soundDataList [i].Clip) {
			Destroy (soundDataList [i].Clip);
		}
	}
	soundDataList.Clear ();
}

public IEnumerator loadClip (string url, ImageBlueCat imageBlueCat, bool backgroundAudio)
{
	SoundEntry entry = findOrAddSoundEntry (url);
	if (entry.Status == LoadStatus.loaded) {
		setClipInImageList (entry.Clip, imageBlueCat, backgroundAudio);
		yield break;
	}
	int waitCount = 0;
	// Another coroutine is loading this URL; give up after 5000 frames, about 83 seconds at 60
	// frames per second.
	while (entry.Status == LoadStatus.loading) {
		waitCount++;
		if (waitCount > 5000) {
			Debug.Log ("loadClip: looped too long for: " + url);
			yield break;
		}
		yield return null;
	}
	// An entry in error or notLoading falls through here, so this call tries the load again.
	if (entry.Status == LoadStatus.loaded) {
		setClipInImageList (entry.Clip, imageBlueCat, backgroundAudio);
		yield break;
	}
	// Set before the first yield so later calls for the same URL wait instead of starting a second
	// load.
	entry.Status = LoadStatus.loading;
	AudioType audioType = AudioType.UNKNOWN;
	// Matched by substring, in this order, so "a.wav.ogg" is treated as WAV; UNKNOWN still goes on
	// to load.
	if (url.Contains (".wav", StringComparison.OrdinalIgnoreCase)) {
		audioType = AudioType.WAV;
	} else if (url.Contains (".ogg", StringComparison.OrdinalIgnoreCase)) {
		audioType = AudioType.OGGVORBIS;
	} else if (url.Contains (".mp3", StringComparison.OrdinalIgnoreCase)) {
		audioType = AudioType.MPEG;
	} else {
		Debug.Log ("loadClip. audioType is unknown for " + url);
	}
	// Resource loads are synchronous and end the coroutine; the clip is named with the changed
	// path.
	if (FileHelper.isResourceFile (url)) {
		url = FileHelper.modifyStringForResourceLoading (url);
		entry.Clip = Resources.Load<AudioClip> (url);
		if (entry.Clip) {
			entry.Clip.name = url;
			entry.Status = LoadStatus.loaded;
			Debug.Log ("loadClip. Resource loading " + url + " WORKED. audioType: " + audioType + " url: " + url);
			setClipInImageList (entry.Clip, imageBlueCat, backgroundAudio);
		} else {
			entry.Status = LoadStatus.error;
			Debug.Log ("loadClip. Resource loading " + url + " FAILED. audioType: " + audioType + " url: " + url);
		}
		yield break;
	}
	if (!FileHelper.isFileStream (url)) {
		Debug.Log ("loadClip. Adding file:// to url: " + url);
		url = "file://" + url;
	}
	using (UnityWebRequest request = UnityWebRequestMultimedia.GetAudioClip (url, audioType)) {
		((DownloadHandlerAudioClip)request.downloadHandler).streamAudio = true;
		request.SendWebRequest ();
		// Streaming is on; the clip is taken once the download has finished, before the request
		// is disposed.
		while (!request.isDone) {
			yield return null;
		}
		// On failure the entry's clip is left unset and imageBlueCat is not touched.
		if (request.isNetworkError || request.isHttpError) {
			entry.Status = LoadStatus.error;
			Debug.LogError ("loadClip www_audio.error: " + request.error + " for url: " + url);
		} else {
			entry.Clip = ((DownloadHandlerAudioClip)request.downloadHandler).audioClip;
			entry.Clip.name = url;
			entry.Status = LoadStatus.loaded;
			setClipInImageList (entry.Clip, imageBlueCat, backgroundAudio);
		}
	}
}
}
