/*
 * Runs a solitaire table built from DDUnit cards. Start creates 52 cards, shuffles them and stacks
 * them face-down in the deck vessel. StartEasyGame or StartHardGame sets how many cards each
 * unfold draws and deals seven table piles from the deck's top, which is its last child.
 * UnfoldCardsFromDeck moves cards from the deck to the unfolded pile, pushes the earlier ones into
 * a hidden pile, and folds both back into the deck once it is empty. Each card's tag and its
 * vessel's dropInEnabledTags decide what may be dropped onto it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SolitaireController : MonoBehaviour, IPointerDownHandler
{
    // props
    public GameObject card;
    public DDCanvas ddCanvas;
    public Sprite[] deckImages;
    public DDVessel cardDeckVessel;
    public GameObject unfoldedDeck;
    public GameObject unfoldedDeckHidden;
    public GameObject[] tableDecks;
    public GameObject buttonUnfold;
    public GameObject buttonHard;
    public GameObject buttonEasy;
    public GameObject buttonReset;
    public Transform[] suits;
    public List<DDUnit> cardUnitsSpades;
    public List<DDUnit> cardUnitsHearts;
    public List<DDUnit> cardUnitsDiamonds;
    public List<DDUnit> cardUnitsClubs;
    public List<Transform> allCardsToShuffle;
    private GameObject tempCard;

    /// <summary>
    /// Cards drawn per unfold: 3 from StartHardGame, 1 from StartEasyGame. Nothing else sets it, so
    /// one of them must run before UnfoldCardsFromDeck.
    /// </summary>
    private int unfoldedNumber;

    // Start is called before the first frame update
    void Start()
    {
        LoadCardsFromResources();
        Shuffle(allCardsToShuffle);
        Transform cardDeckTransform = cardDeckVessel.transform;
        // The shuffled list order becomes the deck's child order; StartGame and
        // UnfoldCardsFromDeck treat the last child as the top card.
        foreach (Transform cardToShuffle in allCardsToShuffle)
        {
            cardToShuffle.SetParent(cardDeckTransform);
            cardToShuffle.transform.localScale = Vector3.one;
        }
    }

    public void LoadCardsFromResources()
    {
        deckImages = new Sprite[51];
        // Rotating the prefab 180 degrees about Y before copying makes every instance start turned
        // over.
        card.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 180, 0);
        for (int i = 0; i < 52; i++)
        {
            tempCard = Instantiate(card);
            tempCard.name = "card " + i;
            DDVessel tempDDVessel = tempCard.GetComponent<DDVessel>();
            DDUnit tempDDUnit = tempCard.GetComponent<DDUnit>();
            allCardsToShuffle.Add(tempCard.transform);
            string tempCardType = "";
            int lastType = 0;
            // Indices 0–12 are spades, 13–25 hearts, 26–38 diamonds and 39–51 clubs. lastType is
            // the suit's first index, so i - lastType + 1 is the rank 1–13.
            if (i < 13 || i >= 39)
            {
                if (i < 13)
                {
                    tempCardType = "spades";
                    lastType = 0;
                }
                else
                {
                    tempCardType = "clubs";
                    lastType = 39;
                }

                // A black card accepts red cards one rank lower: i = 5 is spades-6 and accepts
                // hearts-5 and diamonds-5. For rank 1 the accepted tags end in 0, which no card
                // carries.
                tempDDVessel.dropInEnabledTags.Add("hearts-" + (i - lastType));
                tempDDVessel.dropInEnabledTags.Add("diamonds-" + (i - lastType));
            }

            if (i >= 13 && i < 39)
            {
                if (i < 26)
                {
                    tempCardType = "hearts";
                    lastType = 13;
                }
                else
                {
                    tempCardType = "diamonds";
                    lastType = 26;
                }

                // Red cards accept spades or clubs one rank lower in the same way.
                tempDDVessel.dropInEnabledTags.Add("spades-" + (i - lastType));
                tempDDVessel.dropInEnabledTags.Add("clubs-" + (i - lastType));
            }

            // i = 40 loads Images/Cards/card_clubs_2 and gets the tag clubs-2.
            Sprite tempSprite = Resources.Load<Sprite>("Images/Cards/card_" + tempCardType + "_" + (i - lastType + 1));
            tempDDUnit.transform.GetChild(0).GetComponent<Image>().sprite = tempSprite;
            tempDDUnit.tag = tempCardType + "-" + (i + 1 - lastType);

            tempCard.GetComponent<ManageCardDrops>().DDcanvas = ddCanvas;
            tempCard.GetComponent<ManageCardDrops>().solitaireController = this;
        }
    }

    /// <summary>
    /// In-place Fisher–Yates shuffle: position i swaps with a random position from i to count-1,
    /// because integer Random.Range excludes its upper bound. Lists with fewer than two items stay
    /// unchanged.
    /// </summary>
    public void Shuffle(List<Transform> ts)
    {
        int count = ts.Count;
        int last = count - 1;
        for (int i = 0; i < last; ++i)
        {
            int r = Random.Range(i, count);
            Transform tmp = ts[i];
            ts[i] = ts[r];
            ts[r] = tmp;
        }
    }

    public void StartHardGame()
    {
        unfoldedNumber = 3;
        StartGame();
    }

    public void StartEasyGame()
    {
        unfoldedNumber = 1;
        StartGame();
        
    }
    
    
    // Update is called once per frame
    void Update()
    {
        ddCanvas.SortUnitImages(ddCanvas.transform);
    }

    /// <summary>
    /// Follows the last child at each level down to a leaf and returns it, or parent itself when it
    /// has no children. For parent → A, B with B → C, the result is C.
    /// </summary>
    public Transform FindLastTransformInHierarchy(Transform parent)
    {
        Transform outTransform = null;
        if (parent.childCount == 0)
        {
            outTransform = parent;
        }
        else
        {
            foreach (Transform child in parent)
            {
                outTransform = FindLastTransformInHierarchy(child);
            }
        }
        return outTransform;
    }

    public void UnfoldCardsFromDeck()
    {
        int availableChilds;
        
        if (cardDeckVessel.transform.childCount > 0)
        {
            if (unfoldedDeck.transform.childCount > 0)
            {
                
                // Child 0 is taken on each pass because moving it out shifts the rest down. The
                // count is read once, so the loop runs exactly that many times.
                for (int i = unfoldedDeck.transform.childCount, j = 0; j < i; j++)
                {
                    Transform tempChildUnfold = unfoldedDeck.transform.GetChild(0);
                    if (tempChildUnfold)
                    {
                        DDUnit tempChildDDUnitUf = tempChildUnfold.GetComponent<DDUnit>();
                        if (tempChildDDUnitUf)
                        {
                            tempChildDDUnitUf.transform.SetParent(unfoldedDeckHidden.transform);
                            // Hidden cards can no longer be dragged or selected, and appending
                            // keeps them in the order they were drawn.
                            tempChildDDUnitUf.canDrag = false;
                            tempChildDDUnitUf.canSelect = false;
                            tempChildDDUnitUf.transform.SetAsLastSibling();
                        }
                    }
                }
            }
            
            // Draws min(deck count, unfoldedNumber) cards: with 2 cards left in hard mode, 2 are
            // drawn.
            if (cardDeckVessel.transform.childCount < unfoldedNumber)
            {
                availableChilds = cardDeckVessel.transform.childCount;
            }
            else
            {
                availableChilds = unfoldedNumber;
            }

            for (int i = 0; i < availableChilds; i++)
            {
                DDUnit tempChildDDUnit = cardDeckVessel.transform
                    .GetChild(cardDeckVessel.transform.childCount - 1)
                    .GetComponent<DDUnit>();
                DDVessel tempVessel = cardDeckVessel.transform
                    .GetChild(cardDeckVessel.transform.childCount - 1)
                    .GetComponent<DDVessel>();
                GridLayoutGroup tempGridLayout = cardDeckVessel.transform
                    .GetChild(cardDeckVessel.transform.childCount - 1)
                    .GetComponent<GridLayoutGroup>();
                tempChildDDUnit.canDrag = false;
                tempChildDDUnit.canSelect = false;
                // Each draw takes the deck's last child, turns it face-up and appends it, so the
                // last card drawn ends on top of the unfolded pile.
                tempChildDDUnit.transform.SetParent(unfoldedDeck.transform);
                tempChildDDUnit.transform.SetAsLastSibling();
                tempChildDDUnit.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 0);
                // The card's grid layout gets 40 top padding and -120 vertical spacing, and its
                // drop tags are emptied; neither change is undone when it returns to the deck.
                tempGridLayout.padding.top = 40;
                tempGridLayout.spacing = new Vector2(0, -120);
                tempVessel.dropInEnabledTags.Clear();
            }
            
            // Only the top card of the unfolded pile is made draggable.
            DDUnit childCardToDrag = unfoldedDeck.transform
                .GetChild(unfoldedDeck.transform.childCount - 1).GetComponent<DDUnit>();
            childCardToDrag.canDrag = true;
            childCardToDrag.canSelect = true;
        }
        else
        {
            // The deck is empty, so the hidden pile goes back first and then the unfolded pile,
            // each card face-down and inserted as first sibling. In easy mode this restores the
            // old order: hidden [c5, c4, …, c1] and unfolded [c0] rebuild the deck as [c0, c1, …,
            // c5], with c5 on top again.
            int countUnfoldedHidden = unfoldedDeckHidden.transform.childCount;
            for (int i = 0; i < countUnfoldedHidden; i++)
            {
                Transform tempChildUnfoldHidden = unfoldedDeckHidden.transform.GetChild(0);
                if (tempChildUnfoldHidden)
                {
                    DDUnit tempChildDDUnitUnfHidden = tempChildUnfoldHidden.GetComponent<DDUnit>();
                    if (tempChildDDUnitUnfHidden)
                    {
                        tempChildDDUnitUnfHidden.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 180, 0);
                        tempChildDDUnitUnfHidden.transform.SetParent(cardDeckVessel.transform);
                        tempChildDDUnitUnfHidden.canDrag = false;
                        tempChildDDUnitUnfHidden.canSelect = false;
                        tempChildDDUnitUnfHidden.transform.SetAsFirstSibling();
                    }
                }
            }

            countUnfoldedHidden = unfoldedDeck.transform.childCount;
            for (int i = 0; i < countUnfoldedHidden; i++)
            {
                Transform tempChildUnfold = unfoldedDeck.transform.GetChild(0);
                if (tempChildUnfold)
                {
                    DDUnit tempChildDDUnitUnf = tempChildUnfold.GetComponent<DDUnit>();
                    if (tempChildDDUnitUnf)
                    {
                        tempChildDDUnitUnf.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 180, 0);
                        tempChildDDUnitUnf.transform.SetParent(cardDeckVessel.transform);
                        tempChildDDUnitUnf.canDrag = false;
                        tempChildDDUnitUnf.canSelect = false;
                        tempChildDDUnitUnf.transform.SetAsFirstSibling();
                    }
                }
            }
        }
    }

    public void StartGame()
    {
        buttonUnfold.SetActive(true);
        buttonEasy.SetActive(false);
        buttonHard.SetActive(false);
        buttonReset.SetActive(true);
        // Pile i receives i + 1 cards from the deck top, 28 in all, which leaves 24 in the deck.
        // The card dealt at j == 0 ends as the pile's last child and is the one turned face-up and
        // given drag and select here.
        for (int i = 0; i < 7; i++)
        {
            for (int j = i; j >= 0; j--)
            {
                DDUnit tempMainDeckChildDDUnit = cardDeckVessel.transform
                                                            .GetChild(cardDeckVessel.transform.childCount - 1)
                                                            .GetComponent<DDUnit>();
                tempMainDeckChildDDUnit.transform.SetParent(tableDecks[i].transform);
                tempMainDeckChildDDUnit.transform.SetAsLastSibling();
                if (j == 0)
                {
                    tempMainDeckChildDDUnit.canDrag = true;
                    tempMainDeckChildDDUnit.canSelect = true;
                    tempMainDeckChildDDUnit.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 0);
                }
                else
                {
                    tempMainDeckChildDDUnit.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 180, 0);
                }
            }
        }
    }

    public void ResetGame()
    {
        // Reloading the scene by name rebuilds everything from Start, including a new shuffle.
        SceneManager.LoadScene("CardGameSolitaire");
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }
}
