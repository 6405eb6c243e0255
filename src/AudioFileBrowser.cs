/*
 * Lets the user pick an audio file through the file browser and attaches it to the currently
 * selected gallery image as either background audio or voiceover. A public open method subscribes
 * its completion handler to the shared FileBrowser's OnOpenFilesComplete event, then starts an
 * asynchronous single-file dialog. The handler checks the chosen path and stores it on
 * LocalGallery.currentImageBlueCat. It then starts soundLoader.loadClip as a coroutine and shows
 * the path in an input field. On every exit path the handler unsubscribes itself.
 */
using UnityEngine;
using UnityEngine.UI;
using Crosstales.Common.Util;
using Crosstales.FB;
using TMPro;

public class AudioFileBrowser : MonoBehaviour {
	
	/// <summary>
	/// Filters offered in the dialog: one combined entry for mp3, ogg and wav, then one entry per
	/// format.
	/// </summary>
	private ExtensionFilter[] extensions = new [] {
		new ExtensionFilter("All audio (*.mp3, *.ogg, *.wav)", "mp3", "ogg", "wav"),
		new ExtensionFilter("mp3 (*.mp3)", "mp3"),
		new ExtensionFilter("ogg (*.ogg)", "ogg"),
		new ExtensionFilter("wav (*.wav)", "wav")
	};
	
	
	
	public LocalGallery localGallery;
	public TMP_InputField backgroundAudioInputField;
	public SoundLoader soundLoader;
	public TMP_InputField voiceoverInputField;
	public GlobalAudioSource globalAudioSource;
	public AudioPlaybackManager audioPlaybackManager;


 	void OnEnable () {
			}

 	/// <summary>
 	/// Runs when the background dialog completes. It changes nothing if the path is empty, ends in
 	/// an image or video extension, or no image is selected.
 	/// </summary>
 	void OnOpenBackgroundFilesComplete (bool success, string path, string[] paths) {
			if (string.IsNullOrEmpty(path)) {
				Singleton<FileBrowser>.Instance.OnOpenFilesComplete -= OnOpenBackgroundFilesComplete;
				return;
				}
			// The comparison ignores case, so both "clip.MP4" and "clip.mp4" are rejected, while
			// any other extension passes through.
			if (path.EndsWith(".jpg", System.StringComparison.OrdinalIgnoreCase) || path.EndsWith(".jpeg", System.StringComparison.OrdinalIgnoreCase) || path.EndsWith(".png", System.StringComparison.OrdinalIgnoreCase) || path.EndsWith(".mp4", System.StringComparison.OrdinalIgnoreCase) || path.EndsWith(".mkv", System.StringComparison.OrdinalIgnoreCase)) {
				Singleton<FileBrowser>.Instance.OnOpenFilesComplete -= OnOpenBackgroundFilesComplete;
				return;
				}
			       if(!LocalGallery.currentImageBlueCat)		 {
				       Debug.Log("onOpenBackgroundFilesComplete. Background Audio cannot be loaded unless image selected");
				       Singleton<FileBrowser>.Instance.OnOpenFilesComplete -= OnOpenBackgroundFilesComplete;
				       return;
				       }            
			       
		       LocalGallery.currentImageBlueCat.audioBackgroundFile = path;
		       // The flag is true here and false in the voiceover handler. The coroutine runs on
		       // this component, so it stops if this GameObject is deactivated.
		       StartCoroutine(soundLoader.loadClip(path,LocalGallery.currentImageBlueCat, true));
		       Debug.Log("onOpenBackgroundFilesComplete. Background Audio selection is " + path);
		       backgroundAudioInputField.text = path;
		       // Unsubscribing after success as well means the next OpenBackgroundAudioFile call
		       // leaves exactly one subscription.
		       Singleton<FileBrowser>.Instance.OnOpenFilesComplete -= OnOpenBackgroundFilesComplete;
		       }

 	/// <summary>
 	/// Makes the same checks as the background handler, but writes audioVoiceOverFile and
 	/// voiceoverInputField instead.
 	/// </summary>
 	void OnOpenVoiceOverFilesComplete (bool success, string path, string[] paths) {
			if (string.IsNullOrEmpty(path)) {
				Singleton<FileBrowser>.Instance.OnOpenFilesComplete -= OnOpenVoiceOverFilesComplete;
				return;
				}
			if (path.EndsWith(".jpg", System.StringComparison.OrdinalIgnoreCase) || path.EndsWith(".jpeg", System.StringComparison.OrdinalIgnoreCase) || path.EndsWith(".png", System.StringComparison.OrdinalIgnoreCase) || path.EndsWith(".mp4", System.StringComparison.OrdinalIgnoreCase) || path.EndsWith(".mkv", System.StringComparison.OrdinalIgnoreCase)) {
				Singleton<FileBrowser>.Instance.OnOpenFilesComplete -= OnOpenVoiceOverFilesComplete;
				return;
				}
			       if(!LocalGallery.currentImageBlueCat)		 {
				       Debug.Log("onOpenVoiceOverFilesComplete. VoiceOver Audio cannot be loaded unless image selected");
				       Singleton<FileBrowser>.Instance.OnOpenFilesComplete -= OnOpenVoiceOverFilesComplete;
				       return;
				       }            
			       
		       LocalGallery.currentImageBlueCat.audioVoiceOverFile = path;
		       StartCoroutine(soundLoader.loadClip(path,LocalGallery.currentImageBlueCat, false));
		       Debug.Log("onOpenVoiceOverFilesComplete. VoiceOver Audio selection is " + path);
		       voiceoverInputField.text = path;
		       Singleton<FileBrowser>.Instance.OnOpenFilesComplete -= OnOpenVoiceOverFilesComplete;
		       }

 	public void OpenVoiceOverAudioFile () {
			// Subscribing before opening ensures the completion event reaches this handler. Each
			// call adds one subscription, which the handler removes when it runs.
			Singleton<FileBrowser>.Instance.OnOpenFilesComplete += OnOpenVoiceOverFilesComplete;
			Singleton<FileBrowser>.Instance.OpenSingleFileAsync("Open file", "", "", extensions);
			}

 	void OnDisable () {
			}

 	public void OpenBackgroundAudioFile () {
			// Uses the same subscribe-then-open order as OpenVoiceOverAudioFile, with the
			// background handler.
			Singleton<FileBrowser>.Instance.OnOpenFilesComplete += OnOpenBackgroundFilesComplete;
			Singleton<FileBrowser>.Instance.OpenSingleFileAsync("Open file", "", "", extensions);
			}

	void Start () {
		}
}
