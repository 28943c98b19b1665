/*
 * Links an inventory DDUnit with its world item. Double-clicking the unit moves it into the
 * inventory spot named after its tag. Destroying a unit that was dropped outside any vessel spawns
 * the item back into the scene. player is written into the prefab by InventorySystem_Player.Start,
 * so units made from that prefab carry it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class UIitemController : MonoBehaviour, IPointerClickHandler {
    
    public GameObject itemPrefab;
    public InventorySystem_Player player;
    private DDUnit ddUnit;

    private void Start()
    {
        ddUnit = GetComponent<DDUnit>();
    }

    private void OnDestroy()
    {
        // when inventory unit is dropped outside a vessel
        if (ddUnit.WasDroppedOnVoid)
        {
            // The item appears 0.7 units behind the player and is named "Item", so
            // InventorySystem_Player.OnTriggerEnter picks it up again. The sprite, colour and
            // child name written here are what that method reads back.
            GameObject tempItem = Instantiate(itemPrefab, player.transform.position + (-0.7f * player.transform.forward), Quaternion.identity);
            tempItem.name = "Item";
            tempItem.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = ddUnit.DdUnitImage
                .transform.GetChild(1).GetComponent<Image>().sprite; // image
            tempItem.GetComponent<Renderer>().material.color = ddUnit.DdUnitImage.transform.GetChild(0).GetComponent<Image>().color; // background color
            tempItem.transform.GetChild(0).name = ddUnit.tag; // tag (important variable to match allowed drop tags)
        }

    }

    // variables for OnPointerClick
    float lastClick;
    float interval = 0.4f;
    

    public void OnPointerClick(PointerEventData eventData)
    {
        // double click
        if (lastClick + interval > Time.time)
        {
            AutoDropInSpot();
        }
        lastClick = Time.time;
    }

    public void AutoDropInSpot()
    {
        foreach (DDVessel tempSpot in player.inventorySpots)
        {
            // Spots are matched by GameObject name against the tag. An occupied spot swaps with
            // its first unit instead of taking a second one.
            if (tempSpot.name == ddUnit.tag)
            {
                if (tempSpot.ChildUnitCount > 0)
                {
                    DDUnit tempSpotUnit = tempSpot.transform.GetChild(0).GetComponent<DDUnit>();
                    tempSpot.SwitchUnitsPosition(ddUnit, tempSpotUnit);
                }
                else
                {
                    transform.SetParent(tempSpot.transform);
                }
            }
        }
    }
}
