/*
 * Switches a TextMeshPro input field between plain and masked text, and makes one of two button
 * objects active to match each mode.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PasswordToggle : MonoBehaviour
{
    public TMP_InputField inputField;
    public GameObject showButton;
    public GameObject hideButton;

    public void ShowPassword()
    {
        inputField.contentType = TMP_InputField.ContentType.Standard;
        // Redraws the shown text at once, so the new content type appears without waiting for
        // further typing.
        inputField.ForceLabelUpdate();
        showButton.SetActive(true);
        hideButton.SetActive(false);
    }

    public void HidePassword()
    {
        inputField.contentType = TMP_InputField.ContentType.Password;
        inputField.ForceLabelUpdate();
        showButton.SetActive(false);
        hideButton.SetActive(true);
    }
}
