/*
 * Double-clicking a card puts it into a filling mode: its DDUnit is turned off and dropped from
 * the canvas selection, its inner content takes clicks, the confirm and remove buttons appear, and
 * the outline turns green. Escape, ConfirmCard or RemoveCard leave that mode through
 * DisableFilling and clear the canvas selection.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class CardManager : MonoBehaviour, IPointerDownHandler {
    
    private DDUnit ddUnit;
    public GameObject buttonRemove;
    public GameObject buttonConfirm;
    
    // Use this for initialization
    void Start ()
    {
        ddUnit = GetComponent<DDUnit>();
        

    }

    // variables for OnPointerClick
    float lastClick;
    /// <summary>
    /// Two presses count as a double click when the second comes less than 0.4 seconds after the
    /// last one; presses at 10.0 and 10.3 give 10.4 &gt; 10.3.
    /// </summary>
    float interval = 0.4f;
    
    public void OnPointerDown(PointerEventData eventData)
    {
        // double click
        if (lastClick + interval > Time.time)
        {
            EnableFilling();
        }
        lastClick = Time.time;
    }

    public void EnableFilling()
    {
        ddUnit.enabled = false;
        ddUnit.ddCanvas.SelectedUnits.Remove(ddUnit);
        // Letting the image's first child block raycasts lets its contents get pointer events
        // while the DDUnit is off; DisableFilling turns this off again.
        ddUnit.DdUnitImage.transform.GetChild(0).GetComponent<CanvasGroup>().blocksRaycasts = true;
        buttonConfirm.SetActive(true);
        buttonRemove.SetActive(true);
        ddUnit.DdUnitImage.Outline.effectColor = new Color(0, 1, 0, 0.5f);
    }
    

    public void DisableFilling()
    {
        ddUnit.enabled = true;
        ddUnit.DdUnitImage.transform.GetChild(0).GetComponent<CanvasGroup>().blocksRaycasts = false;
        buttonConfirm.SetActive(false);
        buttonRemove.SetActive(false);
        ddUnit.DdUnitImage.Outline.effectColor = new Color(1, 1, 0, 0.5f);
        ddUnit.DdUnitImage.Outline.enabled = false;
    }
    
    private void OnGUI() {
        // Every CardManager polls this, so Escape takes each card out of filling mode.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            DisableFilling();
            ddUnit.ddCanvas.UnselectAllUnits();
        }
    }

    public void RemoveCard(GameObject card)
    {
        DisableFilling();
        ddUnit.ddCanvas.UnselectAllUnits();
        Destroy(card);
    }

    public void ConfirmCard()
    { 
        DisableFilling();
        ddUnit.ddCanvas.UnselectAllUnits();
    }
    
}
