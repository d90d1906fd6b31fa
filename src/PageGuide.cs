/*
 * Shows a row of page-indicator dots for a scroll view, plus optional previous and next buttons.
 * Initialize creates one dot per item under spPa and wires the buttons. Focus, called with the
 * centered item and its neighbors, moves the highlight and stores those neighbors for the button
 * handlers to center on. Clear discards the dots so Initialize can build a new row.
 */
using System.Collections.Generic;
using UnityEngine;

public class PageGuide : MonoBehaviour
{
    private Dictionary<ScrollViewItem, PageGuidePoint> guidePoints;
    private PageGuidePoint _LastPoint;
    public PageGuidePoint guidePointPrefab;
    public Transform spPa;
    public GameObject btnPre;
    public GameObject btnNext;
    UIScrollViewTool scrollviewTool;

    ScrollViewItem m_focusItem;
    ScrollViewItem m_preItem;
    ScrollViewItem m_nextItem;
    public void Initialize(UIScrollViewTool usvt, List<ScrollViewItem> items)
    {
        this.scrollviewTool = usvt;
        guidePoints = new Dictionary<ScrollViewItem, PageGuidePoint>();
        // Dots are spaced at twice a dot's width and centered on spPa's origin. With a width of 10
        // and 3 items, w=20, cw=40, innerX=20, so the x positions are -20, 0 and 20.
        float w = this.guidePointPrefab.Size.x * 2;
        float cw = (items.Count - 1) * w;
        float innerX = cw / 2;
        int i = 0;
        foreach (var item in items)
        {
            GameObject go = GameObject.Instantiate(guidePointPrefab.gameObject, spPa);
            PageGuidePoint pagePoint = go.GetComponent<PageGuidePoint>();
            pagePoint.transform.localPosition = new Vector3(w * i - innerX, 0);
            // Dictionary.Add throws if the same item appears twice in the list.
            guidePoints.Add(item, pagePoint);
            pagePoint.gameObject.SetActive(true);
            pagePoint.SetFocus(false, false);
            i++;
        }
        if (btnPre != null)
        {
            uiTools.clearOnClick(btnPre);
            // The handlers read the neighbors stored by the latest Focus call, so Focus must run
            // before a button click can center anything.
            uiTools.setOnClick(btnPre, () =>
            {
                this.scrollviewTool.getCenterOnChild().CenterOn(m_preItem.transform);
            });

        }
        if (btnNext != null)
        {
            uiTools.clearOnClick(btnNext);
            uiTools.setOnClick(btnNext, () =>
            {
                this.scrollviewTool.getCenterOnChild().CenterOn(m_nextItem.transform);

            });
        }
    }

    public void Focus(ScrollViewItem focusItem, ScrollViewItem preItem, ScrollViewItem nextItem)
    {
        // The indexer throws if focusItem was not passed to Initialize.
        PageGuidePoint point = guidePoints[focusItem];
        // Refocusing the same dot returns here, so the buttons and stored neighbors keep their
        // earlier values.
        if (_LastPoint == point)
        {
            return;
        }
        if (_LastPoint != null)
        {
            _LastPoint.SetFocus(false, true);
        }
        _LastPoint = point;
        if(_LastPoint != null)
        {
            _LastPoint.SetFocus(true, true);
        }
        if (btnPre != null)
        {
            // A button is hidden when there is no neighbor on its side.
            btnPre.SetActive(preItem != null);
        }
        if (btnNext != null)
        {
            btnNext.SetActive(nextItem != null);
        }
        m_focusItem = focusItem;
        m_preItem = preItem;
        m_nextItem = nextItem;
    }

    public void Clear()
    {
        // _LastPoint is cleared with the map, so a later Focus does not call SetFocus on a destroyed dot.
        guidePoints = new Dictionary<ScrollViewItem, PageGuidePoint>();
        _LastPoint = null;
        NGUITools.DestroyChildren(spPa);
    }
}
