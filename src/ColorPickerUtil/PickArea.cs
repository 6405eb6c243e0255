/*
 * A Unity UI selectable that paints a two-axis color gradient into a runtime texture shown by a
 * sibling RawImage, and lets the left pointer button pick a point on it. Pointer down and drag
 * turn the screen point into a 0..1 position per axis, raise onValueChanged and call Refresh,
 * which moves the indicator and repaints the whole texture for the current mode, with pickBarValue
 * fixing the third channel. Initialize runs once and must precede any use of the rect or texture;
 * Awake, OnEnable and Refresh all call it. The texture belongs to this component and is destroyed
 * with it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace ColorPickerUtil
{
	/// <summary>
	/// RectsÇê›íËÇ≥ÇπÇÈÇ∆ÇªÇÃærçúÇ≈êFÇÃëIëéÇ™Ç≈Ç´ÇÈÇ±Ç∆ÇùŸĻĎěÇ画ĺÅB
	/// ColorPickerÇ»Çqä«óùÇ≥ÇÍÇť┴é怎čĚătéĞÇ希ĻrĪB
	/// </summary>
	public class PickArea : Selectable, IDragHandler, IInitializePotentialDragHandler, ICanvasElement
	{
		/*--ColorPicker--*/
		[SerializeField]
		private RectTransform indicator;
		/// <summary>
		/// Refresh tints this image black or white depending on lValue.
		/// </summary>
		[SerializeField]
		private Image indicatorImage;
		// Events
		// a value between 0 and 1
		public ColorPickerVector2Event onValueChanged;
		/*--------*/

		[HideInInspector]
		public ColorPicker.PickerMode mode; // h, s, v, r, g, b, l, a, bÇí▓Ę¬Ş╠éĚéJěťöź
		/// <summary>
		/// Expected in 0..1; Refresh scales it per mode: times 360 for hue, as is for saturation,
		/// value and RGB, times 100 for Lab lightness, and times 255 minus 128 for Lab a or b.
		/// </summary>
		[HideInInspector]
		public float pickBarValue; // åĽÇŁÇĻédéĚÉFęŠĎ╠é╠ÉFéž´Ĺł┘éĚÉFÉ▌âµ
		/// <summary>
		/// Refresh compares this against 62: above it the indicator turns black, otherwise white.
		/// </summary>
		[HideInInspector]
		public float lValue; // óDÉFĐYö╗Ą╩öč▓Ę
		/// <summary>
		/// Also serves as the "already initialized" flag checked by Initialize.
		/// </summary>
		private RectTransform pickAreaRect;
		/// <summary>
		/// Sized to a quarter of the rect per side, capped at 512; an 800×300 rect gives a 200×75
		/// texture.
		/// </summary>
		private Texture2D image;// ÉFÉ▌âµéŁĎ╔ŹðéĚéťé▀é╠texture
		/// <summary>
		/// Where inside the indicator the press landed, subtracted while dragging so the indicator
		/// keeps that grip point under the pointer instead of snapping its origin to it.
		/// </summary>
		private Vector2 clickOffset;
		private Vector2 value;

		/// <summary>
		/// The setter clamps each axis and repaints, but unlike pointer input it does not raise
		/// onValueChanged.
		/// </summary>
		public Vector2 Position
		{
			get
			{
				return this.value;
			}
			set
			{
				this.value.x = Mathf.Clamp01(value.x);
				this.value.y = Mathf.Clamp01(value.y);
				this.Refresh();
			}
		}

		Transform ICanvasElement.transform
		{
			get
			{
				return base.transform;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			this.Initialize();
		}

		/// <summary>
		/// The rect may have changed size while disabled, so the texture size is recomputed; Resize
		/// is skipped when it already matches, and the pixels are only rewritten by Refresh.
		/// </summary>
		protected override void OnEnable()
		{
			base.OnEnable();
			this.Initialize();
			int width = (int)Mathf.Clamp(this.pickAreaRect.rect.width * 0.25f, 0f, 512f);
			int height = (int)Mathf.Clamp(this.pickAreaRect.rect.height * 0.25f, 0f, 512f);
			if (this.image.width != width || this.image.height != height)
			{
				this.image.Resize(width, height);
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// A texture made with new Texture2D is not freed with the component, so it is
			// destroyed here.
			Object.DestroyImmediate(this.image);
		}

		public void Initialize()
		{
			if (this.pickAreaRect != null)
			{
				return;
			}
			this.pickAreaRect = base.GetComponent<RectTransform>();
			int width = (int)Mathf.Clamp(this.pickAreaRect.rect.width * 0.25f, 0f, 512f);
			int height = (int)Mathf.Clamp(this.pickAreaRect.rect.height * 0.25f, 0f, 512f);
			this.image = new Texture2D(width, height);
			this.image.wrapMode = TextureWrapMode.Clamp;
			base.GetComponent<RawImage>().texture = this.image;
			// With no transition, Selectable state changes apply no tint, sprite swap or animation
			// to the gradient.
			this.transition = Transition.None;
		}

		public override void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}
			base.OnPointerDown(eventData);
			this.clickOffset = Vector2.zero;
			// A press on the indicator only records the grip offset and leaves the value
			// unchanged; a press elsewhere moves the value straight to the pointer with a zero
			// offset.
			if (RectTransformUtility.RectangleContainsScreenPoint(this.indicator, eventData.position, eventData.enterEventCamera))
			{
				Vector2 localPoint;
				if (RectTransformUtility.ScreenPointToLocalPointInRectangle(this.indicator, eventData.position, eventData.pressEventCamera, out localPoint))
				{
					this.clickOffset = localPoint;
					return;
				}
			}
			else
			{
				this.SetValueFromPointer(eventData, eventData.pressEventCamera);
			}
		}

		public void OnInitializePotentialDrag(PointerEventData eventData)
		{
			// Without the threshold, the first small pointer movements would not count as
			// dragging.
			eventData.useDragThreshold = false;
		}

		public void OnDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}
			this.SetValueFromPointer(eventData, eventData.pressEventCamera);
		}

		/// <summary>
		/// Required by ICanvasElement; nothing is done at any canvas update stage.
		/// </summary>
		public void Rebuild(CanvasUpdate executing)
		{
		}

		public void LayoutComplete()
		{
		}

		public void GraphicUpdateComplete()
		{
		}

		public void Refresh()
		{
			this.Initialize();
			// The anchored position is the value scaled by the rect size; value (0.5, 0.25) in a
			// 200×100 rect gives (100, 25).
			Vector2 position = new Vector2();
			position.x = this.value.x * this.pickAreaRect.rect.width;
			position.y = this.value.y * this.pickAreaRect.rect.height;
			this.indicator.anchoredPosition = position;
			// Column index j drives the x axis and row i the y axis; dividing by width or height
			// means the last column or row reaches (n−1)/n, never exactly 1.
			switch (this.mode)
			{
			case ColorPicker.PickerMode.HSV_H:
				for (int i = 0; i < this.image.height; i++)
				{
					for (int j = 0; j < this.image.width; j++)
					{
						HsvColor hsv = new HsvColor();
						hsv.Hue = this.pickBarValue * 360f;
						hsv.Saturation = (float)j / (float)this.image.width;
						hsv.Value = (float)i / (float)this.image.height;
						hsv.Alpha = 1f;
						this.image.SetPixel(j, i, hsv.ToRgb17());
					}
				}
				break;
			case ColorPicker.PickerMode.HSV_S:
				for (int k = 0; k < this.image.height; k++)
				{
					for (int l = 0; l < this.image.width; l++)
					{
						HsvColor hsv = new HsvColor();
						hsv.Hue = (float)l / (float)this.image.width * 360f;
						hsv.Saturation = this.pickBarValue;
						hsv.Value = (float)k / (float)this.image.height;
						hsv.Alpha = 1f;
						this.image.SetPixel(l, k, hsv.ToRgb17());
					}
				}
				break;
			case ColorPicker.PickerMode.HSV_V:
				for (int m = 0; m < this.image.height; m++)
				{
					for (int n = 0; n < this.image.width; n++)
					{
						HsvColor hsv = new HsvColor();
						hsv.Hue = (float)n / (float)this.image.width * 360f;
						hsv.Saturation = (float)m / (float)this.image.height;
						hsv.Value = this.pickBarValue;
						hsv.Alpha = 1f;
						this.image.SetPixel(n, m, hsv.ToRgb17());
					}
				}
				break;
			// The RGB modes do not share an axis layout: red mode puts blue on x and green on y,
			// green mode puts blue on x and red on y, blue mode puts red on x and green on y.
			case ColorPicker.PickerMode.RGB_R:
				for (int row = 0; row < this.image.height; row++)
				{
					for (int col = 0; col < this.image.width; col++)
					{
						Color color = default(Color);
						color.r = this.pickBarValue;
						color.g = (float)row / (float)this.image.height;
						color.b = (float)col / (float)this.image.width;
						color.a = 1f;
						this.image.SetPixel(col, row, color);
					}
				}
				break;
			case ColorPicker.PickerMode.RGB_G:
				for (int row = 0; row < this.image.height; row++)
				{
					for (int col = 0; col < this.image.width; col++)
					{
						Color color = default(Color);
						color.r = (float)row / (float)this.image.height;
						color.g = this.pickBarValue;
						color.b = (float)col / (float)this.image.width;
						color.a = 1f;
						this.image.SetPixel(col, row, color);
					}
				}
				break;
			case ColorPicker.PickerMode.RGB_B:
				for (int row = 0; row < this.image.height; row++)
				{
					for (int col = 0; col < this.image.width; col++)
					{
						Color color = default(Color);
						color.r = (float)col / (float)this.image.width;
						color.g = (float)row / (float)this.image.height;
						color.b = this.pickBarValue;
						color.a = 1f;
						this.image.SetPixel(col, row, color);
					}
				}
				break;
			// Lab a and b run from −128 at index 0 toward 127, and lightness runs from 0 toward
			// 100.
			case ColorPicker.PickerMode.Lab_L:
				for (int i = 0; i < this.image.height; i++)
				{
					for (int j = 0; j < this.image.width; j++)
					{
						LabColor lab = new LabColor();
						lab.Lightness = this.pickBarValue * 100f;
						lab.ChromaA = (float)j / (float)this.image.width * 255f - 128f;
						lab.ChromaB = (float)i / (float)this.image.height * 255f - 128f;
						lab.Alpha = 1f;
						this.image.SetPixel(j, i, lab.ToSrgbColor());
					}
				}
				break;
			case ColorPicker.PickerMode.Lab_a:
				for (int i = 0; i < this.image.height; i++)
				{
					for (int j = 0; j < this.image.width; j++)
					{
						LabColor lab = new LabColor();
						lab.Lightness = (float)i / (float)this.image.height * 100f;
						lab.ChromaA = this.pickBarValue * 255f - 128f;
						lab.ChromaB = (float)j / (float)this.image.width * 255f - 128f;
						lab.Alpha = 1f;
						this.image.SetPixel(j, i, lab.ToSrgbColor());
					}
				}
				break;
			case ColorPicker.PickerMode.Lab_b:
				for (int i = 0; i < this.image.height; i++)
				{
					for (int j = 0; j < this.image.width; j++)
					{
						LabColor lab = new LabColor();
						lab.Lightness = (float)i / (float)this.image.height * 100f;
						lab.ChromaA = (float)j / (float)this.image.width * 255f - 128f;
						lab.ChromaB = this.pickBarValue * 255f - 128f;
						lab.Alpha = 1f;
						this.image.SetPixel(j, i, lab.ToSrgbColor());
					}
				}
				break;
			}
			// SetPixel only changes the CPU copy; Apply uploads it so the RawImage shows the new
			// gradient.
			this.image.Apply();
			if (this.lValue > 62f)
			{
				this.indicatorImage.color = Color.black;
				return;
			}
			this.indicatorImage.color = Color.white;
		}

		private void SetValueFromPointer(PointerEventData eventData, Camera eventCamera)
		{
			Vector2 localPoint;
			if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(this.pickAreaRect, eventData.position, eventCamera, out localPoint))
			{
				return;
			}
			// The local point is relative to the pivot; subtracting rect.position moves the origin
			// to the lower-left corner. With a centered 200-wide rect, rect.position.x is −100, so
			// a local x of 0 becomes 100, giving 0.5.
			localPoint -= this.pickAreaRect.rect.position;
			this.value.x = Mathf.Clamp01((localPoint.x - this.clickOffset.x) / this.pickAreaRect.rect.width);
			this.value.y = Mathf.Clamp01((localPoint.y - this.clickOffset.y) / this.pickAreaRect.rect.height);
			// Listeners get the new value before the indicator and texture are repainted.
			this.onValueChanged.Invoke(this.value);
			this.Refresh();
		}
	}
}
