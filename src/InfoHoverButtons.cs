using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InfoHoverButtons : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private float delayTime = 1f; // Delay time before showing the hover panel, to avoid accidental shows for mobile

    public GameObject hoverPanel; // Reference to the main hover panel that appears to show the info text

    private ImageBlueCat imageBlueCat;

    private void Start()
    {
        // Starts hidden so it only appears after hover.
        hoverPanel.SetActive(false); // Deactivate the panel at the start
        imageBlueCat = GetComponent<ImageBlueCat>();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // The string must match the method name exactly; renaming ShowHoverPanel silently stops
        // the panel appearing.
        Invoke("ShowHoverPanel", delayTime); // Show the panel after a delay        
    }
    public void ShowHoverPanel()
    {
        hoverPanel.SetActive(true); // Activate the panel
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Cancels every pending call queued by repeated enters, so the panel can't reappear after
        // the pointer has left.
        CancelInvoke("ShowHoverPanel"); // Cancel the invoke if the pointer exits before the delay finishes
        hoverPanel.SetActive(false); // Deactivate the panel
    }
}
