// Replacement for the drag-and-drop library (DDCanvas/DDUnit/DDVessel): a unit the player selects and drags.
using UnityEngine;
using UnityEngine.EventSystems;

public class DDUnit : MonoBehaviour, IPointerDownHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public enum DragAnchor { GrabPoint, Center }
    public enum DropOnVoidOption { ReturnToOrigin, Destroy }

    public DDCanvas ddCanvas;
    public bool canSelect = true;
    public bool canDrag = true;
    public DragAnchor dragAnchor;
    public DropOnVoidOption dropOnVoid;
    public float onDragSize = 1f;

    public bool IsBeingDragged { get; set; }
    public bool WasDroppedOnVoid { get; private set; }
    public bool IsDDVessel => GetComponent<DDVessel>() != null;

    internal bool dropped, overVessel;
    bool started;
    Vector3 grabOffset, originLocal;
    DDUnitImage image;

    // Child 0 when it is a DDUnitImage, until Start moves it into the canvas's image layer.
    public DDUnitImage DdUnitImage
    {
        get
        {
            if (image == null && !started && transform.childCount > 0)
            {
                image = transform.GetChild(0).GetComponent<DDUnitImage>();
                if (image != null)
                {
                    image.unit = this;
                }
            }
            return image;
        }
    }

    DDCanvas Canvas => ddCanvas != null ? ddCanvas : (ddCanvas = DDCanvas.Find(this));

    void Start()
    {
        DDUnitImage img = DdUnitImage;
        started = true;
        if (img != null && Canvas != null)
        {
            ddCanvas.AddImage(img);
        }
    }

    void OnDestroy()
    {
        if (image != null && image.transform.parent != transform)
        {
            Destroy(image.gameObject);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (enabled && canSelect && Canvas != null)
        {
            ddCanvas.Select(this, Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl));
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!enabled || !canDrag)
        {
            return;
        }
        IsBeingDragged = true;
        dropped = overVessel = false;
        originLocal = transform.localPosition;
        grabOffset = dragAnchor == DragAnchor.Center ? Vector3.zero : transform.position - (Vector3)eventData.pressPosition;
        if (started && image != null)
        {
            image.transform.SetAsLastSibling();
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (IsBeingDragged)
        {
            transform.position = (Vector3)eventData.position + grabOffset;
        }
    }

    // After the drop: a unit a vessel refused goes back; one released over no vessel goes back or is
    // destroyed, as dropOnVoid says.
    public void OnEndDrag(PointerEventData eventData)
    {
        if (!IsBeingDragged)
        {
            return;
        }
        IsBeingDragged = false;
        if (dropped)
        {
            return;
        }
        if (dropOnVoid == DropOnVoidOption.Destroy && !overVessel)
        {
            WasDroppedOnVoid = true;
            if (Canvas != null)
            {
                ddCanvas.SelectedUnits.Remove(this);
            }
            Destroy(gameObject);
        }
        else
        {
            transform.localPosition = originLocal;
        }
    }
}
