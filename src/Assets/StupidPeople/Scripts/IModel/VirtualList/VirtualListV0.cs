/*
 * Shows a long data list in a ScrollRect by reusing a fixed pool of row views. setData must run
 * first: it copies the data, hooks the scroll listener and binds the first CanViewNum children of
 * Content to the first entries. On each scroll change every pooled row is checked. A row that
 * rises past TopPos is moved below the last row and rebound to the next entry. A row that falls
 * under LastPos is moved above the first row and rebound to the previous entry, and Content's
 * height grows or shrinks to match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class VirtualListV0 : MonoBehaviour, IDragHandler
{
    public ScrollRect scrollView;
    public List<System.Object> DataList = new List<object>();
    
    public Vector2 ItemSize;
    public RectTransform Content;

    /// <summary>
    /// Pooled rows in display order with the top row first; CalculatePosistion keeps this order in
    /// step with where the rows sit.
    /// </summary>
    private LinkedList<VirtualListItem> virtualListItems;

    private LinkedList<VirtualListWeaponItem> virtualListWeaponItems;
    
    [SerializeField]  private GameObject ListItemPrefab;
    
    private Vector2 curCenterPos;
    private Vector2 originCenterPos;

    private uint VirtualRow;
    
    public bool HasEdge = true;
    
    private Vector2 TopPos;
    private Vector2 LastPos;

    /// <summary>
    /// Pool size: Content must already hold at least this many children carrying VirtualListItem,
    /// and DataList must have at least this many entries.
    /// </summary>
    public uint CanViewNum;

    private int _type;

    private Vector2 deltaPos;

    private void ScrollRectChange(Vector2 vec)
    {
        var curNode = virtualListItems.First;
        // Stops the walk right after the node that is last when it is reached, since
        // CalculatePosistion moves nodes between the two ends while the walk runs.
        bool flage = false;
        while (curNode != null && !flage)
        {
            if (curNode == virtualListItems.Last)
            {
                flage = true;
            }
            CalculatePosistion(curNode.Value);
            curNode = curNode.Next;
        }
    }

    public void setData<T>(List<T> data, int index = 0)
    {
        _type = index;
        scrollView.onValueChanged.AddListener(ScrollRectChange);
        
        curCenterPos.y += Content.rect.height / 2;
        LastPos.y = -100;
        originCenterPos.y = Content.rect.height / 2;
        VirtualRow = CanViewNum;
        // World-space y above which a row counts as scrolled off the top; LastPos.y, -100, is the
        // matching lower bound.
        TopPos.y = _type == 0? 1150 : 1000;
        
     
        InitData(data);
     
        virtualListItems = new LinkedList<VirtualListItem>();
        for (int i = 0; i < VirtualRow; i++)
        {
            var child = Content.transform.GetChild(i).GetComponent<VirtualListItem>();
            virtualListItems.AddLast(child);
            child.Init(this);
            if (_type == 0)
            {
                child.SetIndex(i,1,-132);
            }
            else
            {
                child.SetIndex(i,1,-100);
            }
            child.BindData(DataList[i], _type);
        }
  
    }

    /// <summary>
    /// Appends without clearing, so a second call adds to the entries already held.
    /// </summary>
    public void InitData<T>(List<T> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            DataList.Add(data[i]);
        }
    }

    private void CalculatePosistion(VirtualListItem item)
    {
        var height = item.transform.position.y;
        if (height > TopPos.y)
        {
            // The last row's ID is used directly as the next index: ID 5 gives DataList[5], and in
            // type 1 ID 10005 also gives 5.
            int nextIndex = virtualListItems.Last.Value.Data.ID;
            if (_type == 1)
            {
                nextIndex = virtualListItems.Last.Value.Data.ID - 10000;
            }
            // Past the end of the data the row is left where it is and nothing is rebound.
            if (nextIndex > this.DataList.Count - 1)
                return;

            var first = virtualListItems.First;
            first.Value.transform.localPosition = new Vector3(virtualListItems.Last.Value.transform.localPosition.x,
                virtualListItems.Last.Value.transform.localPosition.y - item.SizeY
                , virtualListItems.Last.Value.transform.localPosition.z);
            virtualListItems.RemoveFirst();
            first.Value.BindData(DataList[nextIndex], _type);

            first.Value.transform.SetSiblingIndex(first.Value.transform.GetSiblingIndex() + (int) CanViewNum);
            virtualListItems.AddLast(first);
            var vec = Content.sizeDelta;
            if (_type == 0)
            {
                // Grows Content by 230 units for type 0 (92 × 2.5) or 138 units for type 1 (55.2 ×
                // 2.5); the downward case below shrinks it by the same amount.
                vec.y += 92f * 2.5f / 1.0f;
            }
            else
            {                        
                vec.y += 55.2f * 2.5f / 1.0f;
            }
            Content.sizeDelta = vec;
        }
        if (height < LastPos.y)
        {
            // Two below the first row's ID: ID 5 gives DataList[3], and in type 1 ID 10005 also
            // gives 3.
            int prevIndex = virtualListItems.First.Value.Data.ID - 2;
            if (_type == 1)
            {
                prevIndex = virtualListItems.First.Value.Data.ID - 10000 - 2;
            }
            if (prevIndex < 0)
            {
                return;
            }
            
            var last = virtualListItems.Last;
            last.Value.transform.localPosition = new Vector3(virtualListItems.First.Value.transform.localPosition.x,
                virtualListItems.First.Value.transform.localPosition.y + item.SizeY
                , virtualListItems.First.Value.transform.localPosition.z);
            virtualListItems.RemoveLast();
            last.Value.BindData(DataList[prevIndex], _type);

            last.Value.transform.SetSiblingIndex(last.Value.transform.GetSiblingIndex() - (int) CanViewNum + 1);
            virtualListItems.AddFirst(last);
            
            var vec = Content.sizeDelta;
            if (_type == 0)
            {
                vec.y -= 92f * 2.5f / 1.0f;
            }
            else
            {                        
                vec.y -= 55.2f * 2.5f /1.0f ;
            }
            Content.sizeDelta = vec;
        }
    }

    /// <summary>
    /// Does nothing; recycling is driven by the ScrollRect listener added in setData.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
      
    }
}
