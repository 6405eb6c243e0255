/*
 * Copies the shared UI manager's context background color onto an image. With dynamic update off,
 * it applies the color once in Awake and disables itself. Otherwise Update reapplies it every
 * frame, in the editor too.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Michsky.MUIP
{
    [ExecuteInEditMode]
    public class UIManagerContextMenu : MonoBehaviour
    {
        // Content
        [SerializeField] [Header("Settings")] private UIManager UIManagerAsset;
        [SerializeField] [Header("Resources")] private Image backgroundImage;

        void Awake()
        {
            // With no asset assigned, a manager named "MUIP Manager" is loaded from Resources.
            if (UIManagerAsset == null) { UIManagerAsset = Resources.Load<UIManager>("MUIP Manager"); }
            enabled = true;
            if (UIManagerAsset.enableDynamicUpdate == false) { UpdateContextColors(); enabled = false; }
        }

        void Update()
        {
            // Returns early so a missing manager skips the per-frame work.
            if (UIManagerAsset == null) { return; }
            if (UIManagerAsset.enableDynamicUpdate == true) { UpdateContextColors(); }
        }

        void UpdateContextColors()
        {
            if (backgroundImage != null) { backgroundImage.color = UIManagerAsset.contextBackgroundColor; }
        }
    }
}
