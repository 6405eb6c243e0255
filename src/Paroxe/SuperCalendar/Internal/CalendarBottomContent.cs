/*
 * Animates a UI panel in and out by fading its CanvasGroup alpha and scaling its transform with a
 * cubic ease-out. Show and Hide set the starting state, the direction flag and a negative progress
 * that acts as a delay. Update then advances progress each frame while a transition runs, and
 * clears the flags once progress reaches 1. ShowImmediate and HideImmediate set the final alpha
 * and input state with no animation. The parent Calendar is found in OnEnable, or in Update if it
 * is still missing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Paroxe.SuperCalendar.Internal
{
    public class CalendarBottomContent : UnityEngine.EventSystems.UIBehaviour
    {
        /// <summary>
        /// Scale a showing panel starts from, or a hiding panel ends at, when fromSmall or toSmall
        /// is false; m_SmallScale is used when it is true.
        /// </summary>
        private Vector3 m_LargeScale = Vector3.one * 2;
        private Vector3 m_SmallScale = Vector3.one * 0.75f;

        private UnityEngine.CanvasGroup m_CanvasGroup;
        private float m_Duration = 0.5f;
        /// <summary>
        /// Starts at minus the delay. With delay 0.2 and duration 0.5, the clamped value stays at 0
        /// for 0.2 seconds before any visible change.
        /// </summary>
        private float m_Progress;
        private bool m_Showing;
        private bool m_Hiding;
        private bool m_ShowFromSmall;
        private bool m_HideToSmall;
        public float m_TopPadding = 23;

        private Calendar m_Calendar;
        public CalendarLayoutGroup m_CalendarLayoutGroup;

        public void ShowImmediate ()
        {
            // Default alpha 1
            if (m_CanvasGroup == null)
            {
                m_CanvasGroup = GetComponent<CanvasGroup>();
            }
            m_CanvasGroup.alpha = 1f;
            m_CanvasGroup.interactable = true;
            m_CanvasGroup.blocksRaycasts = true;
        }

        protected override void OnEnable ()
        {
            if (m_CanvasGroup == null)
            {
                m_CanvasGroup = GetComponent<CanvasGroup>();
            }

            if (m_Calendar == null)
            {
                m_Calendar = GetComponentInParent<Calendar> ();
            }
        }

        private void Update()
        {
            if (m_Showing || m_Hiding)
            {
                if (m_Calendar == null)
                {
                    m_Calendar = GetComponentInParent<Calendar>();
                }

                // When JOJJIDAABOC is false, progress jumps to 1, so the transition finishes
                // within this frame.
                if (m_Calendar.JOJJIDAABOC)
                {
                    // Dividing by the duration makes progress reach 1 after m_Duration seconds; at
                    // 60 fps with 0.5 seconds, that is about 0.033 per frame.
                    m_Progress += Time.deltaTime / m_Duration;
                    if (m_Progress >= 1)
                    {
                        m_Progress = 1;
                    }
                }
                else
                {
                    m_Progress = 1;
                }

                float alphaProgress = 0f, scaleProgress = 0;

                if (m_Showing)
                {
                    alphaProgress = EaseOutCubic(Mathf.Clamp01(m_Progress), 0f, 1f, 1f);
                    scaleProgress = EaseOutCubic(Mathf.Clamp01(m_Progress), 0f, 1f, 1f);
                }
                else
                {
                    alphaProgress = EaseOutCubic(Mathf.Clamp01(m_Progress), 0f, 1f, 1f);
                    scaleProgress = EaseOutCubic(Mathf.Clamp01(m_Progress), 0f, 1f, 1f);
                }

                if (m_Showing)
                {
                    transform.localScale = UnityEngine.Vector3.Lerp(m_ShowFromSmall ? m_SmallScale : m_LargeScale, UnityEngine.Vector3.one, scaleProgress);
                }
                else
                {
                    transform.localScale = UnityEngine.Vector3.Lerp(UnityEngine.Vector3.one, m_HideToSmall ? m_SmallScale : m_LargeScale, scaleProgress);
                }

                // Hiding inverts the eased value, so alpha runs from 1 down to 0.
                m_CanvasGroup.alpha = m_Showing ? alphaProgress : 1 - alphaProgress;

                // Clearing both flags stops Update from touching scale and alpha until the next
                // Show or Hide.
                if (m_Progress >= 1f)
                {
                    m_Showing = false;
                    m_Hiding = false;
                }
            }
        }

        public void Show (bool fromSmall, float delay)
        {
            if (!gameObject.activeInHierarchy)
            {
                // Activating first lets OnEnable fetch the CanvasGroup, which Show uses below
                // without a null check.
                gameObject.SetActive(true);
            }

            if (!fromSmall)
            {
                // As the last sibling, the panel draws over its siblings while it shrinks in from
                // the large scale.
                gameObject.transform.SetAsLastSibling ();
            }
            m_Progress = -delay;
            m_Showing = true;
            m_Hiding = false;

            transform.localScale = fromSmall ? m_SmallScale : m_LargeScale;

            m_CanvasGroup.alpha = 0;
            m_CanvasGroup.interactable = true;
            m_CanvasGroup.blocksRaycasts = true;
            m_ShowFromSmall = fromSmall;
        }

        public void Hide (bool toSmall, float delay)
        {
            if (!toSmall)
            {
                gameObject.transform.SetAsLastSibling ();
            }
            m_Progress = -delay;
            m_Hiding = true;
            m_Showing = false;
            transform.localScale = Vector3.one;
            m_CanvasGroup.alpha = 1f;
            // Input is turned off when the hide starts rather than when it ends, so the fading
            // panel no longer receives clicks.
            m_CanvasGroup.interactable = false;
            m_CanvasGroup.blocksRaycasts = false;
            m_HideToSmall = toSmall;
        }

        public void HideImmediate ()
        {
            if (m_CanvasGroup == null)
            {
                m_CanvasGroup = GetComponent<CanvasGroup>();
            }
            m_CanvasGroup.alpha = 0;
            m_CanvasGroup.interactable = false;
            m_CanvasGroup.blocksRaycasts = false;
        }

        public CalendarLayoutGroup GetContentLayoutGroup()
        {
            return m_CalendarLayoutGroup;
        }

        private float EaseOutCubic(float time, float start, float change, float duration)
            {
                float delta = change;
                time = time / duration - 1;
                // Example: time 0.5 becomes -0.5, its cube is -0.125, and adding 1 gives 0.875, so
                // half the progress yields 87.5% of the change.
                return delta * (time * time * time + 1) + start;
            }
    }
}
