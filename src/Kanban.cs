/*
 * Keeps one fresh card at the top of the first panel. AddCard moves the panel's first child onto
 * this object as its first sibling, then spawns a new card in its place.
 */
using UnityEngine;

public class Kanban : MonoBehaviour {

    public GameObject cardPrefab;
    public Transform firstCardPanel;
    
	// Use this for initialization
	void Start () {
        
        // create card
        GameObject tempCard = Instantiate(cardPrefab,  firstCardPanel);
        tempCard.transform.localScale = Vector3.one;
        tempCard.transform.SetAsFirstSibling();
        
	}

    public void AddCard()
    {
        // move old card
        Transform oldCard = firstCardPanel.GetChild(0);
        oldCard.SetParent(transform);
        oldCard.transform.SetAsFirstSibling();

        GameObject newCard = Instantiate(cardPrefab, firstCardPanel);
        newCard.transform.localScale = Vector3.one;
        newCard.transform.SetAsFirstSibling();
    }
    
}
