/*
 * Shows and hides a menu panel from a toggle, and while it is open hooks a click listener onto the
 * main camera that closes the panel on any click outside the panel and this object's button.
 */
using UnityEngine;
using UnityEngine.UI;
public class ExpandableMenu : MonoBehaviour
{
	public GameObject fileMenuPanel;

	public bool isFileMenuOpen;

	private void AddGlobalClickListener()
	{
		// Each open adds a new listener component and each close removes one, so opens and closes
		// must stay paired.
		Camera.main.gameObject.AddComponent<GlobalClickListener>().onGlobalClick = OnGlobalClick;
	}

	public void SetIsFileMenuOpenFalse()
	{
		isFileMenuOpen = false;
	}

	private void OnGlobalClick()
	{
		if (fileMenuPanel != null && fileMenuPanel.activeInHierarchy && !RectTransformUtility.RectangleContainsScreenPoint(fileMenuPanel.GetComponent<RectTransform>(), Input.mousePosition))
		{
			Button component = GetComponent<Button>();
			// Clicks on the toggle button are left to ToggleFileMenu, so one click is not handled
			// twice.
			if (component != null && RectTransformUtility.RectangleContainsScreenPoint(component.GetComponent<RectTransform>(), Input.mousePosition))
			{
				return;
			}
			isFileMenuOpen = false;
			fileMenuPanel.SetActive(false);
			RemoveGlobalClickListener();
		}
	}

	public void ToggleFileMenu()
	{
		if (isFileMenuOpen)
		{
			isFileMenuOpen = false;
			fileMenuPanel.SetActive(false);
			RemoveGlobalClickListener();
		}
		else
		{
			isFileMenuOpen = true;
			fileMenuPanel.SetActive(true);
			AddGlobalClickListener();
		}
	}

	private void RemoveGlobalClickListener()
	{
		GlobalClickListener component = Camera.main.gameObject.GetComponent<GlobalClickListener>();
		if (component != null)
		{
			Object.Destroy(component);
		}
	}
}
