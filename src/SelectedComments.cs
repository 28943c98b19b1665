/*
 * Rebuilds, every frame, a rich-text summary of the single DDUnit selected on the canvas that
 * Start finds by the DDCanvas tag. When none or several units are selected it shows a short notice
 * and no sprite instead. The sprite comes from the unit's DdUnitImage when it has one and from its
 * own Image otherwise. Vessel settings are added when the unit is also a DDVessel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectedComments : MonoBehaviour {

    public Text comments;
    public Image image;

    private DDCanvas ddCanvas;

	// Use this for initialization
	void Start () {
        // An active object tagged DDCanvas must exist when Start runs.
        ddCanvas = GameObject.FindGameObjectWithTag("DDCanvas").GetComponent<DDCanvas>();
    }

    // Update is called once per frame
    void Update () {
        if (ddCanvas.SelectedUnits.Count == 0)
        {
            comments.text = "No DDUnits selected";
            image.sprite = null;
        }
        else if (ddCanvas.SelectedUnits.Count > 1)
        {
            comments.text = "Multiple DDUnits selected";
            image.sprite = null;
        }
        else
        {
            DDUnit tempUnit = ddCanvas.SelectedUnits[0];

            // Clearing first and then appending rebuilds the text from scratch each frame; the <b>
            // tags show as bold only when the Text has rich text enabled.
            comments.text = "";
            comments.text += "<b>Drag anchor: </b>" + tempUnit.dragAnchor.ToString() + "\n";
            comments.text += "<b>Drop outside vessel option: </b>" + tempUnit.dropOnVoid.ToString() + "\n";
            comments.text += "<b>OnDrag size: </b>" + tempUnit.onDragSize.ToString() + "\n";
            comments.text += "\n";

            if (tempUnit.DdUnitImage != null)
            {
                image.sprite = tempUnit.DdUnitImage.GetComponent<Image>().sprite;
                comments.text += "<b>Is using DDUnitImage</b>\n\n";
                comments.text += "<b>OnDrag animation: </b>" + tempUnit.DdUnitImage.onDragAnimation.ToString() + "\n";
                comments.text += "\n";
            }
            else
            {
                image.sprite = tempUnit.GetComponent<Image>().sprite;
            }

            if (tempUnit.IsDDVessel)
            {
                DDVessel tempVessel = tempUnit.GetComponent<DDVessel>();
                comments.text += "<b>Is DDVessel</b>\n\n";
                comments.text += "<b>Drop default position: </b>" + tempVessel.defaultDropPosition.ToString() + "\n";
                comments.text += "<b>Max units: </b>" + tempVessel.maxNumberOfUnits.ToString() + "\n";
            }

        }
    }
}
