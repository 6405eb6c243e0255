/*
 * Applies the selector color, highlighted color and font from a shared UIManager asset to lists of
 * images and TextMeshPro texts. Awake loads the asset from Resources when none is assigned. If
 * dynamic update is off, Awake applies the styling once and disables the component; otherwise
 * Update reapplies it every frame. Override flags leave colors or fonts as they are on the
 * objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Michsky.MUIP
{ 
    [ExecuteInEditMode]
    public class UIManagerHSelector : MonoBehaviour
    {
        // Resources
        [Header("Resources")]
        [SerializeField] private List<GameObject> images = new List<GameObject>();
        [SerializeField] private List<GameObject> imagesHighlighted = new List<GameObject>();
        [SerializeField] private List<GameObject> texts = new List<GameObject>();

        // Settings
        [Header("Settings")]
        [SerializeField] private UIManager UIManagerAsset;
        [HideInInspector] public bool overrideColors = false;
        [HideInInspector] public bool overrideFonts = false;
        /// <summary>
        /// Last selectorColor applied to the images; it starts as the default color, so the first
        /// call normally recolors.
        /// </summary>
        Color oldColor;

        void Awake()
        {
            if (UIManagerAsset == null)
                UIManagerAsset = Resources.Load<UIManager>("MUIP Manager");

            // Re-enabled first so that Update runs whenever dynamic update is on.
            enabled = true;
            if (!UIManagerAsset.enableDynamicUpdate) { UpdateSelector(); enabled = false; }
        }

        void Update()
        {
            if (UIManagerAsset == null)
                return;

            if (UIManagerAsset.enableDynamicUpdate)
                UpdateSelector();
        }

        void UpdateSelector()
        {
            if (!overrideColors)
            {
                // Only selectorColor is compared, so images are recolored only when it changes.
                if (oldColor != UIManagerAsset.selectorColor)
                {
                    for (int i = 0; i < images.Count; ++i)
                    {
                        Image tempImg = images[i].GetComponent<Image>();
                        // Keeps each image's own alpha, e.g. selector (1,0,0,1) on an image at
                        // alpha 0.5 gives (1,0,0,0.5).
                        tempImg.color = new Color(UIManagerAsset.selectorColor.r, UIManagerAsset.selectorColor.g, UIManagerAsset.selectorColor.b, tempImg.color.a);
                    }

                    for (int i = 0; i < imagesHighlighted.Count; ++i)
                    {
                        Image tempImg = imagesHighlighted[i].GetComponent<Image>();
                        tempImg.color = new Color(UIManagerAsset.selectorHighlightedColor.r, UIManagerAsset.selectorHighlightedColor.g, UIManagerAsset.selectorHighlightedColor.b, tempImg.color.a);
                    }

                    oldColor = UIManagerAsset.selectorColor;
                }
            }

            // Texts have no change check and are restyled on every call.
            for (int i = 0; i < texts.Count; ++i)
            {
                TextMeshProUGUI tempText = texts[i].GetComponent<TextMeshProUGUI>();

                if (!overrideColors)
                    tempText.color = new Color(UIManagerAsset.selectorColor.r, UIManagerAsset.selectorColor.g, UIManagerAsset.selectorColor.b, tempText.color.a);

                if (!overrideFonts)
                    tempText.font = UIManagerAsset.selectorFont;
            }
        }
    }
}
