/*
 * Shows and hides a shared tooltip when the pointer enters or leaves this UI element, or this
 * object's collider when useIn3D is set. Start runs NullCheck, which finds the tooltip rect, its
 * text, the TooltipManager and the Animator. On enter, the description goes into the shared text,
 * manager updating is turned on, the text width is checked, and "In" plays at once or after delay.
 * On exit, "Out" plays and manager updating is turned off. Long text is capped at the manager's
 * preferredWidth by a LayoutElement that is enabled only when the measured text is wider.
 */
using UnityEngine;
using TMPro;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Michsky.MUIP
{
    [AddComponentMenu("Modern UI Pack/Tooltip/Tooltip Content")]
    public class TooltipContent : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        // Content
        [Header("Content")]
        [TextArea] public string description;
        public float delay = 0;

        // Resources
        [Header("Resources")]
        public GameObject tooltipRect;
        public TextMeshProUGUI descriptionText;
        TooltipManager tooltipManager;
        [HideInInspector] public Animator tooltipAnimator;

        // Settings
        [Header("Settings")]
        public bool forceToUpdate;
        public bool useIn3D = false;

        // Hide Tooltip
        void HideTooltip()
        {
            // Without a tooltip rect there is nothing to animate, so hiding does nothing.
            if (tooltipRect == null)
                return;

            if (delay != 0)
            {
                // The delayed show coroutine may still be waiting, and stopping it keeps "In" from
                // playing after the pointer has left; "Out" then plays only if "In" was reached.
                StopCoroutine("NNJEBKOGEPA");

                if (tooltipAnimator.GetCurrentAnimatorStateInfo(0).IsName("In"))
                    tooltipAnimator.Play("Out");
            }

            else
                tooltipAnimator.Play("Out");

            tooltipManager.allowUpdating = false;
        }

        void ShowTooltip()
        {
            if (tooltipRect == null)
                return;

            // The text object belongs to the shared rect, so each show overwrites whatever the
            // last tooltip wrote.
            descriptionText.text = description;
            tooltipManager.allowUpdating = true;
            CheckForContentWidth();
            StopCoroutine("ECEMJDACGIO");

            // Turning the animator object off and on resets its state before "In" is played.
            tooltipAnimator.gameObject.SetActive(false);
            tooltipAnimator.gameObject.SetActive(true);

            if (delay == 0)
                tooltipAnimator.Play("In");
            else
                StartCoroutine("NNJEBKOGEPA");

            if (forceToUpdate == true)
            {
                StartCoroutine("PKHHMMJPMGA");
            }
        }

        void FillContentWidth()
        {
            if (tooltipManager.contentLE == null)
            {
                // The manager stores the LayoutElement it creates here, so later tooltips reuse
                // it.
                descriptionText.gameObject.AddComponent<LayoutElement>();
                tooltipManager.contentLE = descriptionText.GetComponent<LayoutElement>();
            }

            tooltipManager.contentLE.preferredWidth = tooltipManager.preferredWidth;
            // It is disabled so the text first lays out at its natural width, and BJEJEPBBMAL then
            // decides whether to cap it.
            tooltipManager.contentLE.enabled = false;
        }

        void NullCheck()
        {
            if (tooltipRect == null || descriptionText == null)
            {
                try
                {
                    // If no object with this name exists, GetComponentInChildren throws on the
                    // null rect, and the catch logs the error instead.
                    tooltipRect = GameObject.Find("Tooltip Rect");
                    descriptionText = tooltipRect.transform.GetComponentInChildren<TextMeshProUGUI>();
                }

                catch
                {
                    Debug.LogError("<b>[Tooltip Content]</b> Tooltip Rect is missing.", this);
                    return;
                }
            }

            if (tooltipRect != null)
            {
                // Both lookups go from the rect upward, so the manager and animator may sit on the
                // rect or on an ancestor.
                tooltipManager = tooltipRect.GetComponentInParent<TooltipManager>();
                tooltipAnimator = tooltipRect.GetComponentInParent<Animator>();
            }

            if (tooltipManager.contentLE == null)
            {
                tooltipManager.contentLE = descriptionText.GetComponent<LayoutElement>();
            }
        }

        IEnumerator NNJEBKOGEPA()
        {
            yield return new WaitForSeconds(delay);
            tooltipAnimator.Play("In");
            StopCoroutine("NNJEBKOGEPA");
        }
        IEnumerator PKHHMMJPMGA()
        {
            // The short real-time wait lets layout settle before the tooltip is rebuilt, and it
            // runs even when timeScale is zero.
            yield return new WaitForSecondsRealtime(0.05f);
            LayoutRebuilder.ForceRebuildLayoutImmediate(tooltipAnimator.gameObject.GetComponent<RectTransform>());
        }
        IEnumerator BJEJEPBBMAL()
        {
            yield return new WaitForSecondsRealtime(0.05f);
            // With preferredWidth 300, text 301 or more wide enables the element, which caps the
            // width at 300 so the text wraps; narrower text keeps its own width.
            if (descriptionText.GetComponent<RectTransform>().sizeDelta.x >= (tooltipManager.preferredWidth + 1))
            {
                tooltipManager.contentLE.enabled = true;
            }
            LayoutRebuilder.ForceRebuildLayoutImmediate(tooltipManager.contentLE.gameObject.GetComponent<RectTransform>());
            tooltipManager.contentLE.preferredWidth = tooltipManager.preferredWidth;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            ShowTooltip();
        }

        public void OnMouseEnter()
        {
            // Mouse enter and exit messages act only when useIn3D is set.
            if (useIn3D == true)
            {
                ShowTooltip();
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            HideTooltip();
        }

        public void OnMouseExit()
        {
            if (useIn3D == true)
            {
                HideTooltip();
            }
        }

        public void CheckForContentWidth()
        {
            FillContentWidth();
            // The width check waits on a coroutine so the new text has been measured first.
            StartCoroutine("BJEJEPBBMAL");
        }

        // Checks
        void Start()
        {
            NullCheck();
        }
    }
}
