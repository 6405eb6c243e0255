/*
 * Sizes an eyedropper preview's center highlight and grid shader to an odd cell count derived from
 * resolution, and recomputes them on validate, awake and enable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ColorPickerUtil
{
    public class EyedropperPreview : MonoBehaviour
    {
        public RawImage image;
        public Image grid;
        public Image gridCenter;
        [Range(1f, 10f)]
        public float gridLineWidth = 2;
        [Range(1, 10)]
        public int resolution = 5;

        void OnValidate()
        {
            RefreshGrid();
        }

        public void RefreshGrid()
        {
            // A resolution of 5 gives 11 cells per side, and the odd count puts one cell exactly
            // in the middle. A 110-wide image then gets a 10-wide center cell.
            int dim = resolution * 2 + 1;
            gridCenter.rectTransform.sizeDelta = new Vector2(image.rectTransform.rect.width / dim, image.rectTransform.rect.height / dim);
            grid.material.SetFloat("_NumCell", (float)dim);
            // Maps the 1–10 slider range to 0.1–1 for the shader.
            grid.material.SetFloat("_LineWidth", gridLineWidth / 10f);
        }

        void OnEnable()
        {
            RefreshGrid();
        }

        void Awake()
        {
            RefreshGrid();
        }
    }

}
