/*
 * Plays the Animator's "In" and "Out" states in response to pointer events, as chosen by playType.
 * Hover plays In on enter and Out on exit, Click toggles between the two states on each click, and
 * None ignores the pointer.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Michsky.MUIP
{
    [RequireComponent(typeof(Animator))]
    public class AnimatedIconHandler : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        [HeaderAttribute("Settings")]
        public PlayTrigger playType;
        public enum PlayTrigger { Click, Hover, None }
        public Animator iconAnimator;
        /// <summary>
        /// Toggle flag for ClickEvent. It starts false, so the first click plays In and sets it
        /// true, and the next click plays Out.
        /// </summary>
        private bool currentlyDisabled = false;

        public void PlayIn()
        {
            iconAnimator.Play("In");
        }

        public void PlayOut()
        {
            iconAnimator.Play("Out");
        }

        void Start()
        {
            // Keeps an animator assigned in the Inspector. Otherwise it uses the Animator that
            // RequireComponent guarantees on this object.
            if (!iconAnimator) { iconAnimator = gameObject.GetComponent<Animator>(); }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (playType == PlayTrigger.Hover)
            {
                iconAnimator.Play("In");
            }
        }

        /// <summary>
        /// Explicit interface implementation that forwards to the public OnPointerClickOld.
        /// </summary>
        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            OnPointerClickOld(eventData);
        }

        public void OnPointerClickOld(UnityEngine.EventSystems.PointerEventData eventData)
        {
            if (playType == PlayTrigger.Click)
            {
                ClickEvent();
            }
        }

        /// <summary>
        /// Callable directly, regardless of playType.
        /// </summary>
        public void ClickEvent()
        {
            if (currentlyDisabled)
            {
                PlayOut();
                currentlyDisabled = false;
            }
            else
            {
                PlayIn();
                currentlyDisabled = true;
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (playType == PlayTrigger.Hover)
            {
                iconAnimator.Play("Out");
            }
        }
    }
}
