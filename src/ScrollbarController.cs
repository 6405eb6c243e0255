using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Animations;

/// <summary>
/// Turns off item click and drag triggers under timelineContent while the wheel is scrolling, so a
/// scroll is not read as a tap.
/// </summary>
public class ScrollbarController : MonoBehaviour
{
    // Reference to the parent object
    public Transform timelineContent;
    private void Update()
    {
        // Checked every frame; any nonzero vertical wheel delta counts, and triggers return on the
        // first frame with none.
        if(Mathf.Abs(Input.mouseScrollDelta.y)>0){
           DisableEventTriggers(); 
        }
        else{
            EnableEventTriggers();
        }
    }

    private void DisableEventTriggers()
    {
        
        // Only direct children are visited; children without an EventTrigger are skipped.
        foreach (Transform child in timelineContent){
            // Access the EventTrigger component of each child
            EventTrigger eventTrigger = child.GetComponent<EventTrigger>();
            
            // Ensure the event trigger exists
            if (eventTrigger != null)
            {
                eventTrigger.enabled = false;
            }
        }
        
    }
    private void EnableEventTriggers()
    {
        
        foreach (Transform child in timelineContent)
        {
            // Access the EventTrigger component of each child
            EventTrigger eventTrigger = child.GetComponent<EventTrigger>();

            // Ensure the event trigger exists
                if (eventTrigger != null)
            {
                eventTrigger.enabled = true;
            }
        }

    }

}
