/*
 * Clamps the number in the attached TMP input field to minumumValue..maximumValue, letting
 * specialValue through unchanged, and writes it back as text; Start must have run first.
 */
using UnityEngine;
using TMPro;

[RequireComponent(typeof(TMP_InputField))]
public class InputFieldCorrector : MonoBehaviour
{
    TMP_InputField inputField;

    public float minumumValue;
    public float maximumValue = 180f;
    public float specialValue;


    public void CorrectField()
    {
        float myval = 0;
        Parsers.parseFloat(inputField.text, ref myval, "CorrectField");
        // Checked first, so specialValue passes even outside the range.
        if (myval == specialValue)
        {
            myval = specialValue;
        }
        else if (myval < minumumValue)
        {
            myval = minumumValue;
        }
        else if (myval > maximumValue)
        {
            myval = maximumValue;
        }
        inputField.text = myval.ToString();
    }


    // Start is called before the first frame update
    void Start()
    {
        inputField = GetComponent<TMP_InputField>();
    }
}
