/*
 * Shows a delayed info panel while the pointer rests on a gallery button, filling it from the
 * ImageBlueCat component on the same object. OnPointerEnter schedules ShowHoverPanel after
 * delayTime and sets mouseOver. OnPointerExit cancels that pending call and hides the panel at
 * once. While the pointer is over and the panel is active, Update calls ShowPressedState every
 * frame, so the resolution text, status light, file-type and format icons and effect indicators
 * follow changes to the ImageBlueCat data.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class RightSideHoverButtons : MonoBehaviour, UnityEngine.EventSystems.IPointerEnterHandler, UnityEngine.EventSystems.IPointerExitHandler {

	public GameObject hoverPanel;
	private ImageBlueCat imageBlueCat;
	/// <summary>
	/// Set in Start to opaque (201, 64, 71) and used as the light colour when the button is not
	/// interactable.
	/// </summary>
	private Color normalColor;

	// Delay the panel.
	[SerializeField] private float delayTime = 1.0f;

    public TMP_Dropdown specialEffectsDropdown;

    public Image imageFileIcon;
    public Image videoFileIcon;
    public Image automaticFormat;
    public Image vr360Format;    
    public Image vr3603DFormat;
    public Image vr180Format;
    public Image vr1803DFormat;
    public Image regular2DFormat;
    public Image regular3DFormat;
    public Image cylindricalFormat;

	/// <summary>
	/// Set on enter and cleared on exit. Together with hoverPanel.activeSelf it gates the per-frame
	/// refresh, so refreshing only begins once the delayed call has shown the panel.
	/// </summary>
	private bool mouseOver = false;

	void Start () {
		// The panel starts hidden so that it appears only through the delayed ShowHoverPanel call.
		hoverPanel.SetActive(false);
		imageBlueCat = GetComponent<ImageBlueCat>();
		normalColor = new Color32(201, 64, 71, 255);
	}

	public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData) {
		// Invoke looks the method up by name, so this string must keep matching ShowHoverPanel.
		Invoke ("ShowHoverPanel", delayTime);
        // Update refreshes the panel contents once the delayed panel appears.
        mouseOver = true;
	}


	public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData) {
		// Cancelling here stops a still-pending call from opening the panel after the pointer has
		// already left within the delay.
		CancelInvoke ("ShowHoverPanel");
		hoverPanel.SetActive (false);
		mouseOver = false;
	}

	/// <summary>
	/// The panel becomes visible even without an ImageBlueCat, but its contents are filled only
	/// when one is found.
	/// </summary>
	public void ShowHoverPanel() {
		hoverPanel.SetActive(true);
		if (!imageBlueCat)
			return;
		ShowPressedState ();
	}

	// Refresh the panel while the mouse is over.
	void Update () {
        if (mouseOver && hoverPanel.activeSelf) {
            ShowPressedState();
        }
    }

	/// <summary>
	/// Finds its child widgets by path strings on every call, so these paths must match the panel's
	/// hierarchy.
	/// </summary>
	private void ShowPressedState() {
		bool isVideo = LocalGallery.isVideo (imageBlueCat.imageURL);

		// Main panel texts.
		TextMeshProUGUI nameItem = hoverPanel.transform.Find ("Resolution/Number").GetComponent<TextMeshProUGUI>();


		if (!isVideo) {
			// The resolution uses jpegWidth and jpegHeight first, then the original JPEG size if
			// the width is 0, then the loaded texture size. For example, jpegWidth 0 with an
			// original size of 4000 and 2000 at sibling index 2 gives "4000 × 2000px, Pos: 3".
			string resLongStr = imageBlueCat.jpegWidth.ToString ();
			string resShortStr = imageBlueCat.jpegHeight.ToString ();

            if (resLongStr == "0" && imageBlueCat.jpegOriginalWidth != 0) {
                resLongStr = imageBlueCat.jpegOriginalWidth.ToString();
                resShortStr = imageBlueCat.jpegOriginalHeight.ToString();
            }


            if (resLongStr == "0" && imageBlueCat.image) {
                nameItem.text = imageBlueCat.image.width.ToString() + " × " + imageBlueCat.image.height.ToString() + "px";
            } else {
                nameItem.text = resLongStr + " × " + resShortStr + "px";
            }


			// The position is the 1-based sibling index of this button among its parent's
			// children.
			nameItem.text += ", Pos: " + (transform.GetSiblingIndex () + 1);
		} else {
			// Videos show no resolution and no position.
			nameItem.text = "? px";
		}

		// If the image has been clicked, lit.
		Image circlePressed = hoverPanel.transform.Find ("Status/Light").GetComponent<Image>();
		TextMeshProUGUI textLabelPressed = hoverPanel.transform.Find ("Status/Text").GetComponent<TextMeshProUGUI>();

		// The light mirrors Button.interactable: green with "Active" when it is interactable,
		// otherwise normalColor with "Inactive".
		if (GetComponent<Button>().interactable) {
			circlePressed.color = Color.green;
			textLabelPressed.text = "Active";
		} else {
			circlePressed.color = normalColor;
			textLabelPressed.text = "Inactive";
		}

        // FILE TYPE ICONS
        imageFileIcon.enabled = true;
        videoFileIcon.enabled = false;

        cylindricalFormat.enabled = false;
        automaticFormat.enabled = false;
        regular2DFormat.enabled = false;
        regular3DFormat.enabled = false;
        vr180Format.enabled = false;
        vr1803DFormat.enabled = false;
        vr3603DFormat.enabled = false;
        vr360Format.enabled = false;

        if (isVideo) {
            videoFileIcon.enabled = true;
            imageFileIcon.enabled = false;
        }        

        // Groups the format values into seven icons. Unknown and any value not listed fall back to
        // the automatic icon.
        switch (imageBlueCat.imageFormat) {
            case ImageBlueCat.ImageFormat.Unknown:
                automaticFormat.enabled = true;
                break;


            case ImageBlueCat.ImageFormat.Cylinder_mono:
            case ImageBlueCat.ImageFormat.Cylinder_stereo_left_right:
            case ImageBlueCat.ImageFormat.Cylinder_stereo_left_right_half:
            case ImageBlueCat.ImageFormat.Cylinder_stereo_top_down:
            case ImageBlueCat.ImageFormat.Cylinder_stereo_top_down_half:
                cylindricalFormat.enabled = true;
                break;


            case ImageBlueCat.ImageFormat.Regular_3D:
            case ImageBlueCat.ImageFormat.Regular_3D_half:
            case ImageBlueCat.ImageFormat.Regular_3D_anaglyph:
            case ImageBlueCat.ImageFormat.Regular_3D_top_down:
            case ImageBlueCat.ImageFormat.Regular_3D_top_down_half:
                regular3DFormat.enabled = true;
                break;


            case ImageBlueCat.ImageFormat.Regular_mono:
                regular2DFormat.enabled = true;
                break;


            case ImageBlueCat.ImageFormat.VR_180_mono:
            case ImageBlueCat.ImageFormat.VR_180_mono_fisheye:
                vr180Format.enabled = true;
                break;


            case ImageBlueCat.ImageFormat.VR_180_stereo_left_right:
            case ImageBlueCat.ImageFormat.VR_180_stereo_top_down:
            case ImageBlueCat.ImageFormat.VR_180_stereo_fisheye_left_right:
            case ImageBlueCat.ImageFormat.VR_180_stereo_fisheye_top_down:
            case ImageBlueCat.ImageFormat.VR_180_stereo_fisheye_INSP_left_right:
            case ImageBlueCat.ImageFormat.VR_180_stereo_VR_DOT_JPG_left_right:
            case ImageBlueCat.ImageFormat.VR_180_stereo_fisheye_two_files:
            case ImageBlueCat.ImageFormat.VR_180_stereo_left_right_canon52:
                vr1803DFormat.enabled = true;
                break;


            case ImageBlueCat.ImageFormat.VR_360_mono:
            case ImageBlueCat.ImageFormat.VR_360_mono_cubemap:
            case ImageBlueCat.ImageFormat.VR_360_mono_fisheye_left_right:
            case ImageBlueCat.ImageFormat.VR_360_mono_fisheye_top_down:
            case ImageBlueCat.ImageFormat.VR_360_mono_INSP_left_right:
            case ImageBlueCat.ImageFormat.VR_360_mono_fisheye_two_files:
                vr360Format.enabled = true;
                break;


            case ImageBlueCat.ImageFormat.VR_360_stereo_left_right:
            case ImageBlueCat.ImageFormat.VR_360_stereo_top_down:
            case ImageBlueCat.ImageFormat.VR_360_stereo_VR_DOT_JPG_left_right:
            case ImageBlueCat.ImageFormat.VR_360_stereo_cubemap:
                vr3603DFormat.enabled = true;
                break;


            default:
                automaticFormat.enabled = true;
                break;
        }



        // GPS.
        Image gpsCircle = hoverPanel.transform.Find ("Effects/GPS/Icon").GetComponentInChildren<Image> ();
		// The GPS icon is grayed only when both stored coordinates and both JPEG GPS values are
		// zero. Any single nonzero value makes it white.
		if (imageBlueCat.gpsLongLatAltitude.y == 0 && imageBlueCat.gpsLongLatAltitude.x == 0 && imageBlueCat.jpegGPSLatitude == 0 && imageBlueCat.jpegGPSLongitude == 0) {
			gpsCircle.color = Color.gray;
		} else {
			gpsCircle.color = Color.white;
		}

		// Special effect.
		Image specialEffectsCircle = hoverPanel.transform.Find ("Effects/Special effect/Icon").GetComponentInChildren<Image> ();
		// The icon turns white for any environment other than Unknown.
		if (imageBlueCat.imageEnvironment == ImageBlueCat.ImageEnvironment.Unknown) {
			specialEffectsCircle.color = Color.gray;
		} else {
			specialEffectsCircle.color = Color.white;
		}

		// Audio Background.
		Image audioBackgroundCircle = hoverPanel.transform.Find ("Effects/Audio Background/Icon").GetComponentInChildren<Image> ();
		// A background audio file name equal to the empty string counts as absent.
		if (imageBlueCat.audioBackgroundFile.Equals ("")) {
			audioBackgroundCircle.color = Color.gray;
		} else {
			audioBackgroundCircle.color = Color.white;
		}

		// Audio Voiceover.
		Image audioVoiceoverCircle = hoverPanel.transform.Find ("Effects/Audio Voiceover/Icon").GetComponentInChildren<Image> ();
		// The voiceover icon depends only on whether a clip is assigned.
		if (imageBlueCat.audioVoiceOverClip == null) {
			audioVoiceoverCircle.color = Color.gray;
		} else {
			audioVoiceoverCircle.color = Color.white;
		}

		// Time and date.
		Image timeCircle = hoverPanel.transform.Find ("Effects/Time and date/Icon").GetComponentInChildren<Image> ();

		// The time icon is grayed only when every capture-time field is -1. Setting even one
		// field, such as the year, turns it white.
		if (imageBlueCat.captureTimeYear == -1 && imageBlueCat.captureTimeMonth == -1 && imageBlueCat.captureTimeMonth == -1 && 
			imageBlueCat.captureTimeDay == -1 && imageBlueCat.captureTimeHour == -1 && imageBlueCat.captureTimeMinute == -1 && imageBlueCat.captureTimeSecond == -1) {
			timeCircle.color = Color.gray;
		} else {
			timeCircle.color = Color.white;
		}

	}

}
