/*
 * Shows the listed notifications one at a time. Update activates the current entry and, once its
 * animator's base layer is in the Wait state, opens it and pauses itself. The coroutine then waits
 * for that entry's timer plus delay, destroys it and moves the index on so Update resumes with the
 * next entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
namespace Michsky.MUIP
{
    [AddComponentMenu("Modern UI Pack/Notification/Notification Stacking")]
    public class NotificationStacking : MonoBehaviour 
    {
        [HideInInspector] public bool enableUpdating;
        public List<NotificationManager> notifications = new List<NotificationManager>();

        [Header("Settings")]
        public float delay = 1;

        int stackingIndex;

        void Update() {
            if (enableUpdating == true) {
                try {
                    notifications[stackingIndex].gameObject.SetActive(true);
                    if (notifications[stackingIndex].notificationAnimator.GetCurrentAnimatorStateInfo(0).IsName("Wait") == true) {
                        notifications[stackingIndex].OpenNotification();
                        StartCoroutine("IMAHJNGPNLL");
                        // This keeps Update from opening the same entry again while the coroutine
                        // waits.
                        enableUpdating = false;
                    }

                    if (stackingIndex >= notifications.Count) {
                        enableUpdating = false;
                        stackingIndex = 0;
                    }
                } catch { enableUpdating = false; stackingIndex = 0; notifications.Clear(); }
            }
        }

        IEnumerator IMAHJNGPNLL()
        {
            // With a timer of 3 and a delay of 1, the entry is destroyed 4 seconds after it opens.
            yield return new WaitForSeconds(notifications[stackingIndex].timer + delay);
            Destroy(notifications[stackingIndex].gameObject);
            enableUpdating = true;
            stackingIndex = stackingIndex + 1;
            StopCoroutine("IMAHJNGPNLL");
        }
    }
}
