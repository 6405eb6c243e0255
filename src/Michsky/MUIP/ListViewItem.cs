/*
 * Configures one list entry from up to three row descriptions. PassReferences first shows or hides
 * FirstRow, SecondRow and ThirdRow according to rowCount, then copies each description from
 * row0Ref, row1Ref and row2Ref into the matching row as either a sprite or a text, along with its
 * layout width. row0Ref is read without a null check, so it must be assigned before the call.
 * Filling stops at the first null among row1Ref and row2Ref.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

namespace Michsky.MUIP
{
    public class ListViewItem : MonoBehaviour
    {
        // Row data references
        [Header("Settings")]
        public ListViewRow FirstRow;
        public ListViewRow SecondRow;
        public ListViewRow ThirdRow;

        [HeaderAttribute("References")]
        public ListView.RowCountMode rowCount;
        /// <summary>
        /// Each ListRow supplies rowType, rowIcon, rowText, iconScale, usePreferredWidth and
        /// preferredWidth to the row object of the same position.
        /// </summary>
        public ListView.ListRow row0Ref;
        public ListView.ListRow row1Ref;
        public ListView.ListRow row2Ref;

        public void PassReferences()
        {
            // Only One, Two and Three are handled here; any other value leaves every row's active
            // state as it was.
            if (rowCount == ListView.RowCountMode.One)
            {
                FirstRow.gameObject.SetActive(true);
                SecondRow.gameObject.SetActive(false);
                ThirdRow.gameObject.SetActive(false);
            }

            else if (rowCount == ListView.RowCountMode.Two)
            {
                FirstRow.gameObject.SetActive(true);
                SecondRow.gameObject.SetActive(true);
                ThirdRow.gameObject.SetActive(false);
            }

            else if (rowCount == ListView.RowCountMode.Three)
            {
                FirstRow.gameObject.SetActive(true);
                SecondRow.gameObject.SetActive(true);
                ThirdRow.gameObject.SetActive(true);
            }

            // Row 0 setup
            if (row0Ref.rowType == ListView.RowType.Icon)
            {
                FirstRow.iconImage.sprite = row0Ref.rowIcon;
                FirstRow.iconImage.gameObject.SetActive(true);
                FirstRow.textObject.gameObject.SetActive(false);
                // One iconScale is applied to all three axes, so 0.8 gives a uniform (0.8, 0.8,
                // 0.8).
                FirstRow.iconImage.transform.localScale = new Vector3(row0Ref.iconScale, row0Ref.iconScale, row0Ref.iconScale);
            }

            else if (row0Ref.rowType == ListView.RowType.Text)
            {
                // The text branch leaves the sprite and scale from any earlier icon setup on the
                // hidden image.
                FirstRow.textObject.text = row0Ref.rowText;
                FirstRow.iconImage.gameObject.SetActive(false);
                FirstRow.textObject.gameObject.SetActive(true);
            }

            // A preferredWidth of -1 tells the LayoutElement to use no preferred width, so the
            // parent layout sizes the row by other means.
            if (row0Ref.usePreferredWidth == true)
            { FirstRow.layoutElement.preferredWidth = row0Ref.preferredWidth; }
            else { FirstRow.layoutElement.preferredWidth = -1; }

            // Returning here keeps whatever SecondRow and ThirdRow showed before, even if rowCount
            // makes them visible.
            if (row1Ref == null)
                return;

            // Row 1 setup
            if (row1Ref.rowType == ListView.RowType.Icon)
            {
                SecondRow.iconImage.sprite = row1Ref.rowIcon;
                SecondRow.iconImage.gameObject.SetActive(true);
                SecondRow.textObject.gameObject.SetActive(false);
                SecondRow.iconImage.transform.localScale = new Vector3(row1Ref.iconScale, row1Ref.iconScale, row1Ref.iconScale);
            }

            else if (row1Ref.rowType == ListView.RowType.Text)
            {
                SecondRow.textObject.text = row1Ref.rowText;
                SecondRow.iconImage.gameObject.SetActive(false);
                SecondRow.textObject.gameObject.SetActive(true);
            }

            // SecondRow is filled even when rowCount is One and it is hidden.
            if (row1Ref.usePreferredWidth == true)
            { SecondRow.layoutElement.preferredWidth = row1Ref.preferredWidth; }
            else { SecondRow.layoutElement.preferredWidth = -1; }

            // A null row2Ref leaves ThirdRow's earlier content in place.
            if (row2Ref == null)
                return;

            // Row 2 setup
            if (row2Ref.rowType == ListView.RowType.Icon)
            {
                ThirdRow.iconImage.sprite = row2Ref.rowIcon;
                ThirdRow.iconImage.gameObject.SetActive(true);
                ThirdRow.textObject.gameObject.SetActive(false);
                ThirdRow.iconImage.transform.localScale = new Vector3(row2Ref.iconScale, row2Ref.iconScale, row2Ref.iconScale);
            }

            else if (row2Ref.rowType == ListView.RowType.Text)
            {
                ThirdRow.textObject.text = row2Ref.rowText;
                ThirdRow.iconImage.gameObject.SetActive(false);
                ThirdRow.textObject.gameObject.SetActive(true);
            }

            if (row2Ref.usePreferredWidth == true)
            { ThirdRow.layoutElement.preferredWidth = row2Ref.preferredWidth; }
            else { ThirdRow.layoutElement.preferredWidth = -1; }
        }
    }
}
