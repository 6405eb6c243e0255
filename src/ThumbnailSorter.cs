/*
 * Reorders this object's direct child thumbnails by file date or by filename, ascending or
 * descending, and shows which sort is active through four checkmark objects. SortByDate and
 * SortName read each child's ImageBlueCat in current child order and sort a copy with the static
 * comparers. For a descending sort they reverse the copy, then move each thumbnail to its new
 * sibling index. All four checkmark fields must be assigned before either sort runs, since both
 * methods switch all four.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ThumbnailSorter : MonoBehaviour {
    /// <summary>
    /// Collects ImageBlueCat from this object and its descendants at any depth, skipping inactive
    /// ones, while GetImageBlueCatsList looks at direct children only.
    /// </summary>
    public ImageBlueCat[] GetImageBlueCatsArray() {
        return GetComponentsInChildren<ImageBlueCat>();
    }

    public List<ImageBlueCat> GetImageBlueCatsList() {
        List<ImageBlueCat> imageList = new List<ImageBlueCat>();

        // One entry per direct child in sibling order; a child without ImageBlueCat adds null, so
        // the count always equals childCount.
        for (int i = 0; i < transform.childCount; i++) {
            imageList.Add(transform.GetChild(i).GetComponent<ImageBlueCat>());
        }

        return imageList;
    }

    /// <summary>
    /// Sorts in place by the name part of imageURL only, ordinal and case-insensitive, so "b.png"
    /// and "A.png" end as A then b; List.Sort is not stable, so equal names may swap.
    /// </summary>
    public static void SortImageListByFilename(List<ImageBlueCat> imageList) {
        imageList.Sort(static delegate (ImageBlueCat a, ImageBlueCat b) {
            string fileName = AlbumCommon.getFilenameFromFilenameWithPath(a.imageURL);
            string fileName2 = AlbumCommon.getFilenameFromFilenameWithPath(b.imageURL);
            return string.Compare(fileName, fileName2, StringComparison.OrdinalIgnoreCase);
        });
    }

    /// <summary>
    /// Sorts oldest first, and each comparison reads both file dates from FileHelper again.
    /// </summary>
    public static void SortImageListByDate(List<ImageBlueCat> imageList) {
        imageList.Sort(static delegate (ImageBlueCat a, ImageBlueCat b) {
            DateTime date = FileHelper.getFileDate(a.imageURL);
            DateTime date2 = FileHelper.getFileDate(b.imageURL);
            return date.CompareTo(date2);
        });
    }

    /// <summary>
    /// Hides all four checkmarks, so no sort is shown as active.
    /// </summary>
    public void resetSortingCheckmarksAndBools() {
        dateAscCheck.SetActive(false);
        dateDescCheck.SetActive(false);
        nameDescCheck.SetActive(false);
        nameAscCheck.SetActive(false);
    }

    public GameObject dateAscCheck;
    public GameObject dateDescCheck;
    public GameObject nameAscCheck;
    public GameObject nameDescCheck;
    

    public void SortByDate(bool ascending) {
        List<ImageBlueCat> allImageContents = new List<ImageBlueCat>();

        for (int i = 0; i < transform.childCount; i++) {
            allImageContents.Add(transform.GetChild(i).GetComponent<ImageBlueCat>());
        }

        // The copy is sorted so allImageContents keeps the original child order for the matching
        // loop below.
        List<ImageBlueCat> sortedImageContents = new List<ImageBlueCat>(allImageContents);

        SortImageListByDate(sortedImageContents);

        // Descending is the ascending result reversed, e.g. dates 1, 2, 3 become 3, 2, 1.
        if (!ascending) {
            sortedImageContents.Reverse();
        }

        for (int i = 0; i < sortedImageContents.Count; i++) {
            DateTime currImageDate = FileHelper.getFileDate(sortedImageContents[i].imageURL);

            for (int j = 0; j < allImageContents.Count; j++) {
                // The sorted thumbnail itself is moved, so thumbnails sharing a date each get their own place.
                if (FileHelper.getFileDate(allImageContents[j].imageURL).Equals(currImageDate)) {
                    // Indices are assigned from 0 upward, so each move places a thumbnail after
                    // those already placed.
                    sortedImageContents[i].gameObject.transform.SetSiblingIndex(i);
                    break;
                }
            }
        }

        // Shows only the mark for this date direction and clears both name marks, leaving one mark
        // visible.
        if (ascending) {
            dateAscCheck.SetActive(true);
            dateDescCheck.SetActive(false);
        }
        else {
            dateAscCheck.SetActive(false);
            dateDescCheck.SetActive(true);
        }

        nameDescCheck.SetActive(false);
        nameAscCheck.SetActive(false);
    }

    public void SelectAllChildrenThumbnails() {
        // Only the first ImageSelector found on this object or below it is told to select.
        GetComponentInChildren<ImageSelector>().SelectAll();
    }
    
    public void SortName(bool ascending) {
        List<ImageBlueCat> allImageBlueCats = new List<ImageBlueCat>();

        for (int i = 0; i < transform.childCount; i++) {
            allImageBlueCats.Add(transform.GetChild(i).GetComponent<ImageBlueCat>());
        }

        List<ImageBlueCat> sortedImageBlueCats = new List<ImageBlueCat>(allImageBlueCats);

        SortImageListByFilename(sortedImageBlueCats);

        if (!ascending) {
            sortedImageBlueCats.Reverse();
        }

        for (int i = 0; i < sortedImageBlueCats.Count; i++) {
            string currImageFilename = sortedImageBlueCats[i].imageURL;

            for (int j = 0; j < allImageBlueCats.Count; j++) {
                // Matches on the full imageURL string and moves the first child with that URL to
                // position i.
                if (allImageBlueCats[j].imageURL.Equals(currImageFilename)) {
                    allImageBlueCats[j].gameObject.transform.SetSiblingIndex(i);
                    break;
                }
            }
        }

        if (ascending) {
            nameDescCheck.SetActive(false);
            nameAscCheck.SetActive(true);
        }
        else {
            nameDescCheck.SetActive(true);
            nameAscCheck.SetActive(false);
        }

        dateAscCheck.SetActive(false);
        dateDescCheck.SetActive(false);
    }
}
