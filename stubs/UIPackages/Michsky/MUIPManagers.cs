// Stands in for the parts of Michsky Modern UI Pack (MUIP) that the MUIP components in src/Michsky use:
// UIManager (theme asset), ContextMenuManager/ContextMenuSubMenu, DemoElementSway, ListView (row types) and
// ListViewRow, NotificationManager, CustomInputField, SliderManager, TooltipManager, ButtonManager and
// MUIPInternalTools. Written from those callers; only the members they use, with the small behaviour they rely on.
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Michsky.MUIP
{
    /// <summary>Theme asset, loaded as Resources "MUIP Manager" when a component has none assigned.</summary>
    public class UIManager : ScriptableObject
    {
        public bool enableDynamicUpdate = true;
        public Color contextBackgroundColor = new Color(0.12f, 0.12f, 0.12f, 1f);
        public Color selectorColor = Color.white;
        public Color selectorHighlightedColor = new Color(0.2f, 0.6f, 1f, 1f);
        public TMP_FontAsset selectorFont;
    }

    /// <summary>The context menu window: its "Content" child is shown at the mouse and hidden again through its
    /// CanvasGroup; it stays active, since ContextMenuContent fills it (GetComponentInChildren) before Open.</summary>
    public class ContextMenuManager : MonoBehaviour
    {
        public GameObject contextButton;
        public GameObject contextSeparator;
        public GameObject contextSubMenu;
        public bool isOn;

        Transform Content { get { return transform.Find("Content"); } }

        public void Open()
        {
            isOn = true;
            Show(true);
        }

        public void Close()
        {
            isOn = false;
            Show(false);
        }

        void Show(bool shown)
        {
            CanvasGroup group = Content != null ? Content.GetComponent<CanvasGroup>() : null;
            if (group != null) (group.alpha, group.blocksRaycasts) = (shown ? 1f : 0f, shown);
        }

        public void SetContextMenuPosition()
        {
            if (Content != null) Content.position = Input.mousePosition;
        }
    }

    /// <summary>A context menu entry that owns sub items: contexItems[subMenuIndex] of cmContent.</summary>
    public class ContextMenuSubMenu : MonoBehaviour
    {
        public ContextMenuManager cmManager;
        public ContextMenuContent cmContent;
        public int subMenuIndex;
    }

    /// <summary>Demo tile driven by DemoElementSwayParent; each call plays the animator state of that name.</summary>
    public class DemoElementSway : MonoBehaviour
    {
        public Animator swayAnimator;
        [HideInInspector] public bool wmSelected;

        public void WindowManagerSelect() { wmSelected = true; Play("Active"); }
        public void WindowManagerDeselect() { wmSelected = false; Play("Normal"); }
        public void Highlight() { Play("Highlight"); }
        public void Active() { Play("Active"); }
        public void Dissolve() { Play("Dissolve"); }

        void Play(string state)
        {
            if (swayAnimator == null) swayAnimator = GetComponent<Animator>();
            if (swayAnimator != null) swayAnimator.Play(state);
        }
    }

    public class ListView : MonoBehaviour
    {
        public enum RowCountMode { One, Two, Three }
        public enum RowType { Icon, Text }

        [System.Serializable]
        public class ListRow
        {
            public RowType rowType = RowType.Text;
            public Sprite rowIcon;
            public float iconScale = 1f;
            public string rowText = "Row Text";
            public bool usePreferredWidth;
            public float preferredWidth = 100f;
        }
    }

    /// <summary>One cell of a list item: an icon or a text.</summary>
    public class ListViewRow : MonoBehaviour
    {
        public Image iconImage;
        public TextMeshProUGUI textObject;
        public LayoutElement layoutElement;
    }

    /// <summary>A notification: OpenNotification plays "In", and "Out" after timer seconds (0 keeps it open).</summary>
    public class NotificationManager : MonoBehaviour
    {
        public Animator notificationAnimator;
        public float timer = 3f;

        public void OpenNotification()
        {
            if (notificationAnimator == null) notificationAnimator = GetComponent<Animator>();
            gameObject.SetActive(true);
            notificationAnimator.Play("In");
            if (timer > 0f) StartCoroutine(CloseAfterTimer());
        }

        IEnumerator CloseAfterTimer()
        {
            yield return new WaitForSeconds(timer);
            notificationAnimator.Play("Out");
        }
    }

    /// <summary>Input field wrapper: ending an edit submits (onSubmit) when processSubmit is set.</summary>
    public class CustomInputField : MonoBehaviour
    {
        public TMP_InputField inputText;
        public bool processSubmit;
        public bool clearOnSubmit = true;
        public UnityEvent onSubmit = new UnityEvent();

        TMP_InputField hooked;

        void Awake() { Hook(); }

        void Start() { Hook(); }

        void Hook()
        {
            if (inputText == null) inputText = GetComponent<TMP_InputField>();
            if (inputText == null || inputText == hooked) return;
            hooked = inputText;
            inputText.onEndEdit.AddListener(OnEndEdit);
        }

        void OnEndEdit(string text)
        {
            if (!processSubmit) return;
            onSubmit.Invoke();
            if (clearOnSubmit) inputText.text = "";
        }
    }

    public class SliderManager : MonoBehaviour
    {
        public Slider mainSlider;

        void Awake()
        {
            if (mainSlider == null) mainSlider = GetComponent<Slider>();
        }
    }

    /// <summary>Holds the tooltip ("Tooltip Rect" child); while allowUpdating it follows the mouse.</summary>
    public class TooltipManager : MonoBehaviour
    {
        public GameObject tooltipObject;
        public LayoutElement contentLE;
        public float preferredWidth = 375f;
        [HideInInspector] public bool allowUpdating;

        void Update()
        {
            if (allowUpdating && tooltipObject != null) tooltipObject.transform.position = Input.mousePosition;
        }
    }

    /// <summary>A button whose click raises onClick.</summary>
    public class ButtonManager : MonoBehaviour, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) onClick.Invoke();
        }
    }

    public static class MUIPInternalTools
    {
        // The panel state WindowManager waits for before it hides the other panels.
        public static string windowManagerStateName = "In";

        /// <summary>Length in seconds of the animator's clip of that name; 0 when it has none.</summary>
        public static float GetAnimatorClipLength(Animator animator, string clipName)
        {
            if (animator != null && animator.runtimeAnimatorController != null)
                foreach (AnimationClip clip in animator.runtimeAnimatorController.animationClips)
                    if (clip != null && clip.name == clipName) return clip.length;
            return 0f;
        }
    }
}
