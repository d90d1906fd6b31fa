/*
 * Init clones the template once per id, lets the caller fill each clone, repositions the grid and
 * passes the list to SetmItems, which resets the centred item and rebuilds the page dots. Update
 * then polls the centring component every frame and notifies the page guide only when the centred
 * object changes. SetGridLimit must be called before Init for its column count to apply to that
 * layout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scroll list over a UIGrid with a UICenterOnChild: items cloned from the inactive _item template
/// or already in the grid, the centred item, and the optional page dots following it.
/// </summary>
public class UIScrollViewTool : MonoBehaviour
{
    public GameObject _item;
    public UIGrid _grid;
    public PageGuide pageGuide;

    List<ScrollViewItem> mItems = new List<ScrollViewItem>();
    List<GameObject> mClones = new List<GameObject>();
    ScrollViewItem mCenterItem;

    void Awake()
    {
        if (_grid == null)
        {
            // Also searches inactive children, so a grid that starts disabled is still found.
            _grid = GetComponentInChildren<UIGrid>(true);
        }
    }

    void Update()
    {
        ScrollViewItem item = currentCenterItem();
        // Comparing with the last centred item limits Focus to one call per change.
        if (item == mCenterItem)
        {
            return;
        }
        mCenterItem = item;
        int i = mItems.IndexOf(item);
        if (pageGuide != null && item != null && i >= 0)
        {
            // Neighbours are null at either end: with three items, centring the first passes
            // (first, null, second).
            pageGuide.Focus(item, i > 0 ? mItems[i - 1] : null, i < mItems.Count - 1 ? mItems[i + 1] : null);
        }
    }

    public static void Init(UIScrollViewTool tool, List<int> ids, Action<int, GameObject> cb)
    {
        tool.Init(ids, cb);
    }

    // Clones one item per id under the grid; the clones of a previous Init are destroyed first.
    public void Init(List<int> ids, Action<int, GameObject> cb)
    {
        foreach (GameObject go in mClones)
        {
            if (go != null)
            {
                // DestroyImmediate removes old clones at once, so the Reposition below lays out
                // only the new ones.
                DestroyImmediate(go);
            }
        }
        mClones.Clear();
        List<ScrollViewItem> items = new List<ScrollViewItem>();
        foreach (int id in ids)
        {
            GameObject go = Instantiate(_item, _grid.transform);
            go.name = id.ToString();
            go.SetActive(true);
            mClones.Add(go);
            ScrollViewItem item = go.GetComponent<ScrollViewItem>();
            if (item == null)
            {
                item = go.AddComponent<ScrollViewItem>();
            }
            item.ItemId = id;
            items.Add(item);
            if (cb != null)
            {
                cb(id, go);
            }
        }
        _grid.Reposition();
        SetmItems(items);
    }

    public void SetmItems(List<ScrollViewItem> items)
    {
        mItems = items;
        // Cleared so the next Update sees a change and focuses the page guide again, even if the
        // same object stays centred.
        mCenterItem = null;
        if (pageGuide != null)
        {
            pageGuide.Clear();
            pageGuide.Initialize(this, items);
        }
    }

    public ScrollViewItem currentCenterItem()
    {
        UICenterOnChild center = getCenterOnChild();
        if (center == null || center.centeredObject == null)
        {
            return null;
        }
        return center.centeredObject.GetComponent<ScrollViewItem>();
    }

    public UICenterOnChild getCenterOnChild()
    {
        return _grid.GetComponent<UICenterOnChild>();
    }

    public void SetGridLimit(int cols)
    {
        _grid.maxPerLine = cols;
    }
}
