// Stands in for the Eyedropper of the ColorPickerUtil package (its EyedropperPreview is in src). There is no
// framebuffer here, so "the pixel under the mouse" is read from the topmost Image/RawImage whose rect holds
// Input.mousePosition: a RawImage's texture pixel (times its tint), else the graphic's colour; black where no
// graphic is. A left click ends sampling (targetGraphic.color and onEndSampling), Esc cancels.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ColorPickerUtil
{
    public class Eyedropper : MonoBehaviour
    {
        public Image targetGraphic;
        public EyedropperPreview preview;
        public ColorPickerColorEvent onValueChanged = new ColorPickerColorEvent();
        public ColorPickerColorEvent onEndSampling = new ColorPickerColorEvent();

        bool sampling;
        Texture2D previewTexture;

        public void StartSampling()
        {
            if (sampling) return;
            sampling = true;
            if (preview != null) preview.gameObject.SetActive(true);
            StartCoroutine(Sample());
        }

        public void StopSampling(bool isCanceled = false)
        {
            sampling = false;
            if (preview != null) preview.gameObject.SetActive(false);
        }

        IEnumerator Sample()
        {
            // The click that started sampling is not the pick.
            yield return null;
            while (sampling)
            {
                Vector2 mouse = Input.mousePosition;
                MaskableGraphic top = GraphicAt(mouse);
                Color color = Read(top, mouse);
                ShowPreview(top, mouse);
                onValueChanged.Invoke(color);
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    StopSampling(true);
                    yield break;
                }
                if (Input.GetMouseButtonDown(0))
                {
                    if (targetGraphic != null) targetGraphic.color = color;
                    onEndSampling.Invoke(color);
                    StopSampling();
                    yield break;
                }
                yield return null;
            }
        }

        MaskableGraphic GraphicAt(Vector2 point)
        {
            MaskableGraphic top = null;
            foreach (var g in FindObjectsOfType<MaskableGraphic>())
            {
                if (!g.isActiveAndEnabled || (preview != null && g.transform.IsChildOf(preview.transform))) continue;
                if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, point, null)) continue;
                if (top == null || DrawnAfter(g.transform, top.transform)) top = g;
            }
            return top;
        }

        static Color Read(MaskableGraphic g, Vector2 point)
        {
            if (g == null) return Color.black;
            // The tint reaches the screen as a 0..255 vertex colour; a screen pixel is opaque.
            Color tint = (Color32)g.color;
            tint.a = 1f;
            var raw = g as RawImage;
            var tex = raw != null ? raw.texture as Texture2D : null;
            if (tex == null || tex.width == 0 || tex.height == 0) return tint;
            Vector2 local;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(g.rectTransform, point, null, out local);
            Rect r = g.rectTransform.rect;
            int x = Mathf.Clamp((int)((local.x - r.x) / r.width * tex.width), 0, tex.width - 1);
            int y = Mathf.Clamp((int)((local.y - r.y) / r.height * tex.height), 0, tex.height - 1);
            Color pixel = tex.GetPixel(x, y) * tint;
            pixel.a = 1f;
            return pixel;
        }

        // The preview shows the (2 * resolution + 1)^2 screen pixels around the mouse.
        void ShowPreview(MaskableGraphic top, Vector2 mouse)
        {
            if (preview == null || preview.image == null) return;
            int r = preview.resolution, dim = r * 2 + 1;
            if (previewTexture == null || previewTexture.width != dim)
            {
                previewTexture = new Texture2D(dim, dim);
                preview.image.texture = previewTexture;
            }
            for (int y = 0; y < dim; y++)
                for (int x = 0; x < dim; x++)
                {
                    Vector2 p = mouse + new Vector2(x - r, y - r);
                    previewTexture.SetPixel(x, y, top != null && RectTransformUtility.RectangleContainsScreenPoint(top.rectTransform, p, null) ? Read(top, p) : Read(GraphicAt(p), p));
                }
            previewTexture.Apply();
        }

        // Later in the hierarchy (depth first) is drawn on top; a child over its parent.
        static bool DrawnAfter(Transform a, Transform b)
        {
            List<int> pa = SiblingPath(a), pb = SiblingPath(b);
            for (int i = 0; i < pa.Count && i < pb.Count; i++)
                if (pa[i] != pb[i]) return pa[i] > pb[i];
            return pa.Count > pb.Count;
        }

        static List<int> SiblingPath(Transform t)
        {
            var path = new List<int>();
            for (; t != null; t = t.parent) path.Insert(0, t.GetSiblingIndex());
            return path;
        }
    }
}
