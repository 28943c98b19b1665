// Replacement for the drag-and-drop library (DDCanvas/DDUnit/DDVessel): the canvas keeps the selection and the layer of unit images.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DDCanvas : MonoBehaviour
{
    public List<DDUnit> SelectedUnits { get; } = new List<DDUnit>();

    readonly List<DDUnitImage> images = new List<DDUnitImage>();
    Transform imageLayer;

    internal static DDCanvas Find(Component c)
    {
        DDCanvas canvas = c.GetComponentInParent<DDCanvas>();
        return canvas != null ? canvas : FindObjectOfType<DDCanvas>();
    }

    public void UnselectAllUnits()
    {
        foreach (DDUnit u in SelectedUnits)
        {
            ShowSelected(u, false);
        }
        SelectedUnits.Clear();
    }

    // Control held adds to the selection.
    internal void Select(DDUnit u, bool add)
    {
        if (!add)
        {
            UnselectAllUnits();
        }
        SelectedUnits.Remove(u);
        SelectedUnits.Add(u);
        ShowSelected(u, true);
    }

    static void ShowSelected(DDUnit u, bool on)
    {
        Outline outline = u != null && u.DdUnitImage != null ? u.DdUnitImage.Outline : null;
        if (outline != null)
        {
            outline.enabled = on;
        }
    }

    // Orders the image layer as the units stand under root (depth first), the dragged ones (and the units on them) last.
    public void SortUnitImages(Transform root)
    {
        List<DDUnitImage> dragged = new List<DDUnitImage>();
        Sort(root, false, dragged);
        foreach (DDUnitImage image in dragged)
        {
            image.transform.SetAsLastSibling();
        }
    }

    void Sort(Transform t, bool dragged, List<DDUnitImage> later)
    {
        foreach (Transform child in t)
        {
            if (child == imageLayer)
            {
                continue;
            }
            DDUnit u = child.GetComponent<DDUnit>();
            bool d = dragged || (u != null && u.IsBeingDragged);
            DDUnitImage image = u != null ? u.DdUnitImage : null;
            if (image != null && image.transform.parent == imageLayer)
            {
                if (d)
                {
                    later.Add(image);
                }
                else
                {
                    image.transform.SetAsLastSibling();
                }
            }
            Sort(child, d, later);
        }
    }

    internal void AddImage(DDUnitImage image)
    {
        if (imageLayer == null)
        {
            imageLayer = new GameObject("DDUnitImages", typeof(RectTransform)).transform;
            imageLayer.SetParent(transform, false);
        }
        image.baseScale = image.transform.localScale;
        image.transform.SetParent(imageLayer, true);
        images.Add(image);
        ShowSelected(image.unit, SelectedUnits.Contains(image.unit));
        image.Follow();
    }

    void LateUpdate()
    {
        images.RemoveAll(i => i == null || i.unit == null);
        foreach (DDUnitImage image in images)
        {
            image.Follow();
        }
        if (imageLayer != null)
        {
            imageLayer.SetAsLastSibling();
        }
    }
}
