// Replacement for the drag-and-drop library (DDCanvas/DDUnit/DDVessel): a vessel takes dropped units as children.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class DDVessel : MonoBehaviour, IDropHandler
{
    public enum DropPosition { Last, First }

    public List<string> dropInEnabledTags = new List<string>();
    public DropPosition defaultDropPosition;
    public int maxNumberOfUnits = 100;

    public int ChildUnitCount
    {
        get
        {
            int n = 0;
            foreach (Transform child in transform)
            {
                if (child.GetComponent<DDUnit>() != null)
                {
                    n++;
                }
            }
            return n;
        }
    }

    // Takes the selected units being dragged whose tag it enables, while it has room; the others go back.
    public void OnDrop(PointerEventData eventData)
    {
        DDCanvas canvas = DDCanvas.Find(this);
        if (canvas == null)
        {
            return;
        }
        foreach (DDUnit u in canvas.SelectedUnits)
        {
            if (u == null || !u.IsBeingDragged)
            {
                continue;
            }
            u.overVessel = true;
            if (!Takes(u))
            {
                continue;
            }
            u.transform.SetParent(transform, false);
            if (defaultDropPosition == DropPosition.First)
            {
                u.transform.SetAsFirstSibling();
            }
            else
            {
                u.transform.SetAsLastSibling();
            }
            u.transform.localPosition = Vector3.zero;
            u.dropped = true;
        }
    }

    bool Takes(DDUnit u)
    {
        for (Transform t = transform; t != null; t = t.parent)
        {
            if (t == u.transform)
            {
                return false;
            }
        }
        return dropInEnabledTags.Contains(u.tag) && ChildUnitCount < maxNumberOfUnits;
    }

    public void SwitchUnitsPosition(DDUnit a, DDUnit b)
    {
        Transform ta = a.transform, tb = b.transform;
        if (ta.parent == tb.parent && ta.GetSiblingIndex() > tb.GetSiblingIndex())
        {
            Transform x = ta;
            ta = tb;
            tb = x;
        }
        Transform pa = ta.parent, pb = tb.parent;
        int ia = ta.GetSiblingIndex(), ib = tb.GetSiblingIndex();
        Vector3 la = ta.localPosition, lb = tb.localPosition;
        ta.SetParent(pb, false);
        ta.SetSiblingIndex(ib);
        ta.localPosition = lb;
        tb.SetParent(pa, false);
        tb.SetSiblingIndex(ia);
        tb.localPosition = la;
    }
}
