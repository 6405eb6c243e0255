/*
 * Plays hover animations on this object's Animator as the pointer enters or leaves, and skips them
 * in mobile mode. Awake must run first, since it fills in the Animator and forces mobile mode on
 * Android and iPhone players.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Michsky.MUIP
{
    [RequireComponent(typeof(Animator))]
    public class WindowManagerButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public bool enableMobileMode = false;

        /// <summary>
        /// If left unassigned, Awake takes it from this GameObject, where RequireComponent
        /// guarantees one.
        /// </summary>
        [HideInInspector] public Animator buttonAnimator;

        void Awake()
        {
            if (buttonAnimator == null)
            {
                buttonAnimator = gameObject.GetComponent<Animator>();
            }

            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                enableMobileMode = true;
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (enableMobileMode == true) { return; }

            // Only layer 0 is checked; while it is in "Hover to Pressed" or "Normal to Pressed",
            // the hover clip is skipped so the press animation is not cut off.
            if (buttonAnimator.GetCurrentAnimatorStateInfo(0).IsName("Hover to Pressed") == false)
            {
                if (buttonAnimator.GetCurrentAnimatorStateInfo(0).IsName("Normal to Pressed") == false)
                {
                    buttonAnimator.Play("Normal to Hover");
                }
                else { return; }
            }

            return;
        }
        public void OnPointerExit(PointerEventData eventData)
        {
            if (enableMobileMode == true) { return; }

            if (buttonAnimator.GetCurrentAnimatorStateInfo(0).IsName("Hover to Pressed") == false)
            {
                if (buttonAnimator.GetCurrentAnimatorStateInfo(0).IsName("Normal to Pressed") == false)
                {
                    buttonAnimator.Play("Hover to Normal");
                }
                else { return; }
            }

            return;
        }

    }
}
