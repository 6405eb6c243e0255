/*
 * Drives a collapsible panel from one flag: Awake applies its starting state, and ToggleMenu flips
 * it, showing content and turning the arrow -90 degrees only while expanded is false.
 */
using UnityEngine;
using UnityEngine.UI;

public class RightSideToggleButtons : MonoBehaviour
{
    bool expanded = true;
    public GameObject content;
    public Image arrowImage;

    public Sprite roundBottomTopTexture;
    public Sprite roundTopOnlyTexture;

    private void Awake()
    {
        content.SetActive(!expanded);
        float collapseZ = expanded ? 0 : -90;
        arrowImage.transform.rotation = Quaternion.Euler(0, 0, collapseZ);
    }

    public void ToggleMenu()
    {
        expanded = !expanded;
        content.SetActive(!expanded);
        float collapseZ = expanded ? 0 : -90;
        arrowImage.transform.rotation = Quaternion.Euler(0, 0, collapseZ);
        // The Image on this same object has its sprite set only here, not in Awake.
        if (expanded)
        {
            GetComponent<Image>().sprite = roundBottomTopTexture;
        }
        else
        {
            GetComponent<Image>().sprite = roundTopOnlyTexture;
        }
    }
}
