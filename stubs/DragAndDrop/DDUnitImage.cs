// Replacement for the drag-and-drop library (DDCanvas/DDUnit/DDVessel): a unit's picture, kept in the canvas's image layer, following its unit.
using UnityEngine;
using UnityEngine.UI;

public class DDUnitImage : MonoBehaviour
{
    public enum DragAnimation { None, Tilt }

    public DragAnimation onDragAnimation;

    internal DDUnit unit;
    internal Vector3 baseScale = Vector3.one;

    public Outline Outline => GetComponent<Outline>();

    // Drawn over its unit's place: where the unit stands.
    public override string ToString() => unit != null && unit.transform.parent != null ? "on " + unit.transform.parent.name : "";

    // Shown while its unit is active; its unit's pose, scaled by onDragSize and tilted (Tilt) while dragged.
    internal void Follow()
    {
        bool on = unit.gameObject.activeInHierarchy;
        if (gameObject.activeSelf != on)
        {
            gameObject.SetActive(on);
        }
        Transform u = unit.transform;
        bool dragged = unit.IsBeingDragged;
        transform.position = u.position;
        transform.rotation = dragged && onDragAnimation == DragAnimation.Tilt ? u.rotation * Quaternion.Euler(0, 0, 10) : u.rotation;
        Vector3 s = u.lossyScale, p = transform.parent.lossyScale;
        float k = dragged ? unit.onDragSize : 1f;
        transform.localScale = new Vector3(baseScale.x * s.x / p.x * k, baseScale.y * s.y / p.y * k, baseScale.z * s.z / p.z * k);
    }
}
