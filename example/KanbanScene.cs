// The host's part: the Kanban scene, a board of cards the player adds, edits and drags between columns.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Setup must run before the scene is built. It loads cardArt before MakeCard reads it, stores
    /// the finished card prefab that BuildScene hands to Kanban, and then registers BuildScene
    /// under SceneName.
    /// </summary>
    public static class KanbanScene
    {
        public const string SceneName = "Kanban";
        /// <summary>
        /// The card prefab carries this tag, and every column accepts only this tag in
        /// dropInEnabledTags, so cards can move between all three columns.
        /// </summary>
        public const string CardTag = "KanbanCard";

        static Sprite cardArt;
        static GameObject cardPrefab;

        public static void Setup()
        {
            // Loaded first because MakeCard puts this sprite on the card's image.
            cardArt = Build.Art("Kanban/card");
            cardPrefab = MakeCard();
            SceneManager.Register(SceneName, BuildScene);
        }

        // The card: a unit whose image (child 0, Outline) holds the content (CanvasGroup): a note and the
        // Remove and Confirm buttons shown while editing.
        static GameObject MakeCard()
        {
            GameObject card = Build.Prefab("Kanban/Card", typeof(DDUnit), typeof(CardManager));
            card.AddComponent<RectTransform>();
            card.tag = CardTag;
            GameObject image = Build.Ui("CardImage", card.transform, typeof(Image), typeof(Outline), typeof(DDUnitImage));
            image.GetComponent<Image>().sprite = cardArt;
            image.GetComponent<Outline>().enabled = false;
            GameObject content = Build.Ui("Content", image.transform, typeof(CanvasGroup));
            // With blocksRaycasts off, UI raycasts pass through the content and its children, the
            // note and both buttons, as the prefab is built.
            content.GetComponent<CanvasGroup>().blocksRaycasts = false;
            Build.Ui("Note", content.transform, typeof(Image), typeof(InputField));
            CardManager manager = card.GetComponent<CardManager>();
            manager.buttonRemove = Button("Remove", content.transform, new Vector3(-40, -60, 0));
            manager.buttonConfirm = Button("Confirm", content.transform, new Vector3(40, -60, 0));
            // The prefab's persistent listeners: the card's own CardManager, the card as Remove's argument.
            manager.buttonRemove.GetComponent<Button>().onClick.AddPersistentListener(manager, "RemoveCard", card);
            // Confirm gets no argument, unlike Remove, which is given the card itself.
            manager.buttonConfirm.GetComponent<Button>().onClick.AddPersistentListener(manager, "ConfirmCard");
            // Both buttons start inactive in the prefab, so each card made from it starts with
            // them hidden.
            manager.buttonRemove.SetActive(false);
            manager.buttonConfirm.SetActive(false);
            return card;
        }

        /// <summary>
        /// The label's text is the button's name, so Button("AddCard", …) shows "AddCard". The
        /// position is local to the parent.
        /// </summary>
        static GameObject Button(string name, Transform parent, Vector3 position)
        {
            GameObject button = Build.Ui(name, parent, typeof(Image), typeof(Button));
            button.transform.localPosition = position;
            Build.Ui("Text", button.transform, typeof(Text)).GetComponent<Text>().text = name;
            return button;
        }

        /// <summary>
        /// Each column takes at most 20 cards. x is the column's offset inside the board, so -300,
        /// 0 and 300 give three columns 300 apart.
        /// </summary>
        static DDVessel Column(string name, Transform parent, float x)
        {
            GameObject column = Build.Ui(name, parent, typeof(Image), typeof(DDVessel));
            column.transform.localPosition = new Vector3(x, 0, 0);
            DDVessel vessel = column.GetComponent<DDVessel>();
            vessel.dropInEnabledTags = new List<string> { CardTag };
            vessel.maxNumberOfUnits = 20;
            return vessel;
        }

        static void BuildScene()
        {
            GameObject canvas = Build.Canvas().gameObject;

            // The board: To do (Kanban moves each added card there), Doing, Done.
            GameObject board = Build.Ui("Board", canvas.transform);
            // The Kanban component is added to the To do column's own object, which BuildScene
            // gets back from Column.
            Kanban kanban = Column("ToDo", board.transform, -300).gameObject.AddComponent<Kanban>();
            Column("Doing", board.transform, 0);
            Column("Done", board.transform, 300);
            kanban.cardPrefab = cardPrefab;
            // The new-card panel sits at (-750, 300), left of the board and above the AddCard
            // button at (-750, 100).
            kanban.firstCardPanel = Build.Ui("NewCardPanel", canvas.transform, typeof(Image)).transform;
            kanban.firstCardPanel.localPosition = new Vector3(-750, 300, 0);

            GameObject add = Button("AddCard", canvas.transform, new Vector3(-750, 100, 0));
            // A runtime listener on this scene's Kanban instance, unlike the card buttons'
            // persistent listeners, which are stored in the prefab.
            add.GetComponent<Button>().onClick.AddListener(kanban.AddCard);

            // The comments panel sits at x 700, right of the Done column. Its text and preview
            // image are created here and assigned to its fields.
            GameObject panel = Build.Ui("SelectedComments", canvas.transform, typeof(SelectedComments));
            panel.transform.localPosition = new Vector3(700, 0, 0);
            SelectedComments comments = panel.GetComponent<SelectedComments>();
            comments.comments = Build.Ui("Comments", panel.transform, typeof(Text)).GetComponent<Text>();
            comments.image = Build.Ui("Preview", panel.transform, typeof(Image)).GetComponent<Image>();
        }
    }
}
