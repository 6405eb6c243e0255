/*
 * Keeps the DemoElementSway components of its direct children and coordinates their selection,
 * highlight and dissolve states. SetWindowManagerButton selects one child by index, deselects the
 * others that are selected, and then swaps the title texts and replays the title animation when an
 * animator is assigned. A call made while the list is still empty is retried after 0.1 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Michsky.MUIP
{
    public class DemoElementSwayParent : MonoBehaviour
    {
        // Objects
        [SerializeField] private Animator titleAnimator;
        [SerializeField] private TextMeshProUGUI elementTitle;
        [SerializeField] private TextMeshProUGUI elementTitleHelper;
        /// <summary>
        /// Index of the last selected element; it supplies the outgoing name shown in the helper
        /// title.
        /// </summary>
        int currentIndex = 0;
        List<DemoElementSway> windowManagerHolder = new List<DemoElementSway>();

        public void SetWindowManagerButton(int index)
        {
            // Each empty call starts the coroutine by name, so retries repeat every 0.1 seconds
            // until the list has entries.
            if (windowManagerHolder.Count == 0)
            {
                StartCoroutine("HDPGGCHACOD", index);
                return;
            }

            for (int i = 0; i < windowManagerHolder.Count; i++)
            {
                if (i == index)
                    windowManagerHolder[i].WindowManagerSelect();
                else if (windowManagerHolder[i].wmSelected)
                    windowManagerHolder[i].WindowManagerDeselect();
            }

            if (titleAnimator == null)
                return;

            // Read before currentIndex is updated: switching from 0 to 2 puts child 0's name in
            // the helper and child 2's in the title.
            elementTitleHelper.text = windowManagerHolder[currentIndex].gameObject.name;
            elementTitle.text = windowManagerHolder[index].gameObject.name;
            titleAnimator.Play("Idle");
            titleAnimator.Play("Transition");
            currentIndex = index;
        }

        public void HighlightAll()
        {
            for (int i = 0; i < windowManagerHolder.Count; i++)
                windowManagerHolder[i].Highlight();
        }

        public void DissolveAll(DemoElementSway currentElement)
        {
            for (int i = 0; i < windowManagerHolder.Count; i++)
            {
                // The given element becomes active and every other element dissolves.
                if (windowManagerHolder[i] == currentElement) { windowManagerHolder[i].Active(); }
                else { windowManagerHolder[i].Dissolve(); }
            }
        }

        void Awake()
        {
            // The order of children in the hierarchy sets each element's index.
            foreach (Transform child in transform)
                windowManagerHolder.Add(child.GetComponent<DemoElementSway>());
        }

        IEnumerator HDPGGCHACOD(int index)
        {
            yield return new WaitForSeconds(0.1f);
            SetWindowManagerButton(index);
        }
    }
}
