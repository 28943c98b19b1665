// The host's part: the Solitaire scene ("CardGameSolitaire"), deck, piles, table, suit piles and buttons.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    public static class SolitaireScene
    {
        public const string SceneName = "CardGameSolitaire";

        static readonly string[] SuitNames = { "spades", "hearts", "diamonds", "clubs" };
        static readonly Vector2 CardSize = new Vector2(140, 200);
        static GameObject cardPrefab;

        public static void Setup()
        {
            // The faces SolitaireController loads; a face-down card is the card turned 180 degrees, no back art.
            foreach (string suit in SuitNames)
            {
                for (int n = 1; n <= 13; n++)
                {
                    Build.Art("Images/Cards/card_" + suit + "_" + n);
                }
            }
            cardPrefab = MakeCard();
            SceneManager.Register(SceneName, BuildScene);
        }

        // The card: a unit the player drags and a vessel the next card stacks on (its tags set by the
        // controller), laid out by its GridLayoutGroup; child 0 its face image.
        static GameObject MakeCard()
        {
            GameObject card = Build.Prefab("Prefabs/Card", typeof(DDUnit), typeof(DDVessel), typeof(ManageCardDrops), typeof(GridLayoutGroup));
            card.AddComponent<RectTransform>().sizeDelta = CardSize;
            DDUnit unit = card.GetComponent<DDUnit>();
            unit.canDrag = false;
            unit.canSelect = false;
            unit.dropOnVoid = DDUnit.DropOnVoidOption.ReturnToOrigin;
            card.GetComponent<DDVessel>().maxNumberOfUnits = 1;
            GridLayoutGroup grid = card.GetComponent<GridLayoutGroup>();
            grid.padding.top = 40;
            grid.spacing = new Vector2(0, -120);
            GameObject face = Build.Ui("Face", card.transform, typeof(Image), typeof(Outline), typeof(DDUnitImage));
            face.GetComponent<RectTransform>().sizeDelta = CardSize;
            face.GetComponent<Outline>().enabled = false;
            return card;
        }

        // A drop zone of the table or a suit pile: takes one card (the next ones stack on it).
        static GameObject Pile(string name, Transform parent, float x, float y, SolitaireController controller, DDCanvas canvas, params string[] tags)
        {
            GameObject pile = Build.Place(name, parent, x, y, typeof(Image), typeof(DDVessel), typeof(ManageCardDrops));
            pile.GetComponent<RectTransform>().sizeDelta = CardSize;
            DDVessel vessel = pile.GetComponent<DDVessel>();
            vessel.dropInEnabledTags = new List<string>(tags);
            vessel.maxNumberOfUnits = 1;
            ManageCardDrops drops = pile.GetComponent<ManageCardDrops>();
            drops.solitaireController = controller;
            drops.DDcanvas = canvas;
            drops.DDvessel = vessel;
            return pile;
        }

        static GameObject Button(string name, Transform parent, float x, UnityAction onClick, bool active)
        {
            GameObject button = Build.Place(name, parent, x, 0, typeof(Image), typeof(Button));
            button.GetComponent<Button>().onClick.AddListener(onClick);
            Build.Ui("Text", button.transform, typeof(Text)).GetComponent<Text>().text = name;
            button.SetActive(active);
            return button;
        }

        static void BuildScene()
        {
            DDCanvas ddCanvas = Build.Canvas();
            Transform canvas = ddCanvas.transform;
            SolitaireController controller = Build.Go("Solitaire", null, typeof(SolitaireController)).GetComponent<SolitaireController>();
            controller.card = cardPrefab;
            controller.ddCanvas = ddCanvas;

            // Top row: the deck (takes no drops), the hidden pile under the shown one, the four suit piles.
            GameObject deck = Build.Place("Deck", canvas, -840, 380, typeof(Image), typeof(DDVessel));
            controller.cardDeckVessel = deck.GetComponent<DDVessel>();
            controller.unfoldedDeckHidden = Build.Place("Hidden", canvas, -660, 380);
            controller.unfoldedDeck = Build.Place("Shown", canvas, -660, 380);
            Transform suits = Build.Place("Suits", canvas, 0, 380).transform;
            controller.suits = new Transform[4];
            for (int i = 0; i < 4; i++)
            {
                string name = char.ToUpper(SuitNames[i][0]) + SuitNames[i].Substring(1);
                GameObject pile = Pile(name, suits, 120 + i * 180, 0, controller, ddCanvas, SuitNames[i] + "-1");
                pile.GetComponent<ManageCardDrops>().isSuit = true;
                controller.suits[i] = pile.transform;
            }

            // The table: seven columns, empty tag lists until emptied (then ManageCardDrops lets kings in).
            Transform table = Build.Place("Table", canvas, 0, 120).transform;
            controller.tableDecks = new GameObject[7];
            for (int i = 0; i < 7; i++)
            {
                controller.tableDecks[i] = Pile("Column" + (i + 1), table, -720 + i * 240, 0, controller, ddCanvas);
            }

            // The buttons' persistent listeners; Unfold and Reset show once a game is dealt.
            Transform buttons = Build.Place("Buttons", canvas, 0, -460).transform;
            controller.buttonEasy = Button("Easy", buttons, -450, controller.StartEasyGame, true);
            controller.buttonHard = Button("Hard", buttons, -150, controller.StartHardGame, true);
            controller.buttonUnfold = Button("Unfold", buttons, 150, controller.UnfoldCardsFromDeck, false);
            controller.buttonReset = Button("Reset", buttons, 450, controller.ResetGame, false);
        }
    }
}
