/*
 * Shows the slider's value as one-decimal text on this object's TextMeshPro or legacy Text, at
 * start and after each change.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Globalization;
using TMPro;
using UnityEngine.Networking;


public class ShowSliderValue : MonoBehaviour {
	public Slider slider;

	Text text;
	TextMeshProUGUI textMeshProUGUI;

	void Awake(){
		textMeshProUGUI = GetComponent<TextMeshProUGUI> ();
		text = GetComponent<Text> ();
	}

	void Start () {
		ChangeText (slider.value);
		slider.onValueChanged.AddListener(ChangeText);
	}

	void ChangeText(float value){
		// Invariant culture keeps a dot separator, so 3.14159 shows as "3.1".
		string valueText = slider.value.ToString("0.0", CultureInfo.InvariantCulture);
		if (textMeshProUGUI != null)
			textMeshProUGUI.text = valueText;
		else
			text.text = valueText;
	}
}
