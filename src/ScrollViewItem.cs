/*
 * Tags a scroll-list entry with its id; UIScrollViewTool.Init sets the id on each clone.
 */
using UnityEngine;

public class ScrollViewItem : MonoBehaviour
{
    public int ItemId;
}
