/*
 * Lends a shared color picker to one button: opening seeds the picker and subscribes handlers, and
 * either outcome forwards the result, then unsubscribes both handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace ColorPickerUtil
{
	public class ColorPickingButton : MonoBehaviour {
		public Image targetGraphic;
		public ColorPicker colorPicker;
		public ColorPickerColorEvent onEndPick;
		public UnityEvent onCancel;
		
		public void OnColorPickerOpen() {
			 if (targetGraphic != null) {
				 colorPicker.BKNCLINHAPB = targetGraphic.color;
			 }
			 colorPicker.onEndPick.AddListener( HandleEndPick );
			 colorPicker.onCancel.AddListener( HandleCancel );
		}
		 void HandleEndPick(Color color) {
			 if (targetGraphic != null) {
				 targetGraphic.color = color;
			 }
			 onEndPick.Invoke(color);
			 // Both handlers are removed so that a later use of the picker does not fire them
			 // again.
			 colorPicker.onEndPick.RemoveListener( HandleEndPick );
			 colorPicker.onCancel.RemoveListener( HandleCancel );
		}
		 void HandleCancel() {
			 onCancel.Invoke();
			 colorPicker.onEndPick.RemoveListener( HandleEndPick );
			 colorPicker.onCancel.RemoveListener( HandleCancel );
		}
	}
}
