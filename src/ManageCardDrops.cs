using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Drop zone for solitaire cards. Each placed card becomes the drop zone for the next one, so this
/// component and its tags move down the stack.
/// </summary>
public class ManageCardDrops : MonoBehaviour, IDropHandler, IPointerClickHandler {
    //This script sets where a card can be dropped, showed only on MANAGERS i.e DropZones where the cards can be dragged.

    public SolitaireController solitaireController;
    public DDCanvas DDcanvas;
    public DDVessel DDvessel;
    public bool isSuit = false;

    void Start() {
        // Replaces any DDvessel assigned in the Inspector; OnDrop does nothing when this object
        // has no DDVessel.
        DDvessel = GetComponent<DDVessel>(); //Get the DDvessel component
    }

    private float lastClick = 0f;
    /// <summary>
    /// Two clicks closer than 0.4 seconds count as a double click.
    /// </summary>
    private float interval = 0.4f;

    //On drop ... then process where the card or cards can be dropped
    public void OnDrop(PointerEventData eventData) {
        if (DDvessel != null) //if there a DDvessel object is held
        {
            UnfoldFirstCardsAndEnableDrag();
        }
    }

    //This function unfolds the first cards in the DROPZONES that hold cards i.e tableDecks and the expoded Deck
    public void UnfoldFirstCardsAndEnableDrag() {
        Quaternion target = Quaternion.Euler(0, 0, 0); //The rotation we want to reach so the card can face up

        // Tags read like "hearts-7". Only the first selected unit's tag decides whether the drop
        // is accepted.
        string tag = ""; //Store a tag from the DDunit that is dragged...this determines cards can be dropped in where
        if (DDcanvas.SelectedUnits.Count > 0) {
            tag = DDcanvas.SelectedUnits[0].tag;
        }

        //If the tag from the dragged object is in the dropInEnabled tags then process
        if (DDvessel.dropInEnabledTags.Contains(tag)) //check if the tags entered contain the dropInEnable tag
        {
            //Loop thru the 7 tableDecks
            for (int i = 0; i < 7; i++)
            {
                //If there a childs
                if (solitaireController.tableDecks[i].transform.childCount > 0) {
                    // The last child is the top card of the pile. Turning it to identity rotation
                    // shows its face, and it becomes draggable.
                    Transform t = solitaireController.tableDecks[i].transform.GetChild(solitaireController.tableDecks[i].transform.childCount - 1);

                    t.GetComponent<RectTransform>().rotation = target;					 //Use the target rectransform.rotation

                    t.GetComponent<DDUnit>().canDrag = true; //This deck
                    t.GetComponent<DDUnit>().canSelect = true;
                }
                else if (solitaireController.tableDecks[i].GetComponent<DDVessel>().dropInEnabledTags.Count == 0) {
                    // An empty table pile with no accepted tags takes only the four 13 cards.
                    string[] tags = {"spades-13", "hearts-13", "diamonds-13", "clubs-13"};
                    DDVessel ddVessel = solitaireController.tableDecks[i].GetComponent<DDVessel>();
                    foreach (string tagValue in tags) {
                        ddVessel.dropInEnabledTags.Add(tagValue);
                    }
                }
            }

            //if exploded deck has a child unit, we may or may not have one... remember to test with multiple drags for multiple cards
            if (solitaireController.unfoldedDeck.transform.childCount > 0) {
                Transform te = solitaireController.unfoldedDeck.transform.GetChild(solitaireController.unfoldedDeck.transform.childCount - 1);
                te.GetComponent<RectTransform>().rotation = target;					//Use the target rectransform.rotation

                te.GetComponent<DDUnit>().canDrag = true; //This deck
                te.GetComponent<DDUnit>().canSelect = true;
            }
            else { //If exploded deck has no childs be we have card in the hidden exploded deck... activate them
                // When the face-up waste pile is empty, its top hidden card is turned over and
                // moved into it. SetParent comes after the flags are set, so the card arrives
                // ready to drag.
                if (solitaireController.unfoldedDeckHidden.transform.childCount > 0) {
                    Transform te = solitaireController.unfoldedDeckHidden.transform.GetChild(solitaireController.unfoldedDeckHidden.transform.childCount - 1);
                    te.GetComponent<RectTransform>().rotation = target;						//Use the target rectransform.rotation

                    te.GetComponent<DDUnit>().canDrag = true; //This deck
                    te.GetComponent<DDUnit>().canSelect = true;

                    te.transform.SetParent(solitaireController.unfoldedDeck.transform);
                }
            }

            // Runs only after the drop passed the tag check, so the dragged card becomes the new
            // target.
            ReplaceEnabledTags(tag);
        }
    }

    //This function replaces/appends/manages the enabled tags to the drop in box
    public void ReplaceEnabledTags(string tag) {
        // These components belong to the dropped card, not to this zone. The card takes over this
        // zone's role and rules.
        DDVessel ddvessel = DDcanvas.SelectedUnits[0].GetComponent<DDVessel>();
        ManageCardDrops manageCardDrops = DDcanvas.SelectedUnits[0].GetComponent<ManageCardDrops>();
        GridLayoutGroup gridLay = DDcanvas.SelectedUnits[0].GetComponent<GridLayoutGroup>();

        //this if block checks the tags and depending on what it receives it manages each tag
        if (isSuit) {
            manageCardDrops.isSuit = true;
            // Foundation piles stack tighter (-160) than table piles (-120, with a 40 top
            // padding).
            gridLay.padding.top = 0;
            gridLay.spacing = new Vector2(0, -160);
            ddvessel.dropInEnabledTags.Clear();

            string x = tag.Split('-')[0]; //Each tag extracted and split to get their base name and number here for clubs
            // Foundations build up in the same suit: "clubs-4" is followed by "clubs-5".
            int z = int.Parse(tag.Split('-')[1]) + 1; //cards number

            string zz = x + "-" + z; //Append to give back working tag for added card

            ddvessel.dropInEnabledTags.Add(zz);
        }
        else {
            manageCardDrops.isSuit = false;
            gridLay.padding.top = 40;
            gridLay.spacing = new Vector2(0, -120);
            ddvessel.dropInEnabledTags.Clear();

            string x = tag.Split('-')[0]; //Each tag extracted and split to get their base name and number here for clubs
            // Table piles build down in the other colour: "spades-7" accepts "hearts-6" and
            // "diamonds-6".
            int y = int.Parse(tag.Split('-')[1]) - 1; //Each tag extracted and split to get their base name and number here for clubs
            string yy = "";
            string oos = "";
            if (x == "spades" || x == "clubs") {
                yy = "hearts-" + y;
                oos = "diamonds-" + y;
            }
            else if (x == "hearts" || x == "diamonds") {
                yy = "spades-" + y;
                oos = "clubs-" + y;
            }

            ddvessel.dropInEnabledTags.Add(yy);
            ddvessel.dropInEnabledTags.Add(oos);
        }
    }

    public void OnPointerClick (PointerEventData eventData) {
	    // A third quick click is measured against the second one, so it fires again.
	    if (lastClick + interval > Time.time) {
		    //DoubleClick code
		    AutoDropInSuit();
	    }

	    // Set after the check so that each click is compared with the one before it.
	    lastClick = Time.time;
    }
    
    public void AutoDropInSuit() {
	    DDUnit ddUnit = GetComponent<DDUnit>();

	    // Only a card that may be dragged is sent to a foundation.
	    if (ddUnit && ddUnit.canDrag) {
		    List<DDUnit> list = DDcanvas.SelectedUnits;
		    
		    foreach (Transform drop in solitaireController.suits) {
			    // Per ReplaceEnabledTags, the accepted tags live on the last card placed in each
			    // suit pile, so that transform is the one checked.
			    Transform dropZone = solitaireController.FindLastTransformInHierarchy(drop);
			    if (dropZone.GetComponent<DDVessel>().dropInEnabledTags.Contains(ddUnit.tag)) {
				    // The canvas selection is replaced with this card alone, because OnDrop reads
				    // the first selected unit.
				    list.Clear();
				    list.Add(ddUnit);
				    ddUnit.IsBeingDragged = true;
				    //Drag and drop card autoPilot FTW
				    ExecuteEvents.Execute(dropZone.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.dropHandler);
				    ddUnit.IsBeingDragged = false;
			    }
		    }
	    }
    }
}
