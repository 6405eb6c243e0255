/*
 * On start, gives the assigned TMP input field a new FileNameInputValidator.
 */
using TMPro;
using UnityEngine;

public class SetupInputFieldValidator : MonoBehaviour
{
	public TMP_InputField inputField;

	private void Start()
	{
		// An unassigned field is skipped without error.
		if (this.inputField != null)
		{
			FileNameInputValidator inputValidator = new FileNameInputValidator();
			this.inputField.inputValidator = inputValidator;
		}
	}
}
