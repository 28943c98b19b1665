/*
 * Plays the solitaire scene as a player would and checks cards, piles and buttons after each step.
 * The constructor starts the scene and lets one second pass, so each test opens on a shuffled,
 * undealt deck. Cards are found by their "card n" names, and card n has suit Suits[n / 13] and
 * rank n % 13 + 1, so a test can name a card by its number. Draw reorders the deck before Easy or
 * Hard deals, so a test can fix which cards land in which column; Click and Drag send commands
 * with the full path that PathOf builds.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The Solitaire jobs as a player does them, through SolitaireController and ManageCardDrops as the scene joins them.
    public class SolitaireTests
    {
        /// <summary>
        /// The order matters: card 17 is Suits[1] with rank 17 % 13 + 1, so hearts-5, and card 30
        /// is diamonds-5.
        /// </summary>
        static readonly string[] Suits = { "spades", "hearts", "diamonds", "clubs" };

        public SolitaireTests()
        {
            Scenes.Start("solitaire");
            Program.Run("wait 1");
        }

        static GameObject Card(int n) => GameObject.Find("card " + n);
        static DDUnit Unit(int n) => Card(n).GetComponent<DDUnit>();
        /// <summary>
        /// The tags that a card's DDVessel lets drop onto it, compared by the tests as an ordered
        /// list.
        /// </summary>
        static List<string> Takes(int n) => Card(n).GetComponent<DDVessel>().dropInEnabledTags;
        /// <summary>
        /// A card counts as face up when its forward axis points towards +z.
        /// </summary>
        static bool Up(Transform t) => t.forward.z > 0;
        static Transform Pile(string path) => Program.Find("Canvas/" + path).transform;
        /// <summary>
        /// Only direct children, in sibling order, joined by commas; used to compare deck orders
        /// and unfolded triples.
        /// </summary>
        static string Names(Transform pile) => string.Join(",", pile.Cast<Transform>().Select(t => t.name));

        /// <summary>
        /// Walks up to the root, so a card lying on others gives a path such as
        /// "Canvas/Suits/Hearts/card 13/card 14".
        /// </summary>
        static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        static void Click(string path) => Program.Run("click " + path);
        static void Drag(int n, string target) => Program.Run("drag " + PathOf(Card(n).transform) + " " + target);
        /// <summary>
        /// Dropping onto a card means dragging to that card's full path.
        /// </summary>
        static void Drag(int n, int onto) => Drag(n, PathOf(Card(onto).transform));

        // The cards drawn first from the deck, in order: the deal takes 0; 1, 2; 3..5; ... 21..27, unfolding 28 on.
        static void Draw(params int[] cards)
        {
            // Going through the list backwards and moving each card to the end leaves the first
            // argument as the last child: Draw(17, 30, 5) ends the deck with 5, 30, 17, so 17 is
            // drawn first and goes to Column1.
            foreach (int n in cards.Reverse())
            {
                Card(n).transform.SetAsLastSibling();
            }
        }

        [Fact]
        public void StartShufflesFiftyTwoFaceDownCardsTaggedAndTakingTheOtherColourOneLower()
        {
            Transform deck = Pile("Deck");
            // The deck starts with all 52 cards, not in name order, each face down.
            Assert.Equal(52, deck.childCount);
            Assert.NotEqual(string.Join(",", Enumerable.Range(0, 52).Select(i => "card " + i)), Names(deck));
            for (int i = 0; i < 52; i++)
            {
                string suit = Suits[i / 13];
                int rank = i % 13 + 1;
                Assert.False(Up(Card(i).transform));
                // A card's tag and sprite name follow from its number; a red card (suit index 1 or
                // 2) takes black cards one rank lower and a black card takes red ones, so hearts-5
                // takes spades-4 and clubs-4.
                Assert.Equal(suit + "-" + rank, Card(i).tag);
                Assert.Equal("card_" + suit + "_" + rank, Unit(i).DdUnitImage.GetComponent<Image>().sprite.name);
                string[] other = i / 13 == 1 || i / 13 == 2 ? new[] { "spades", "clubs" } : new[] { "hearts", "diamonds" };
                Assert.Equal(other.Select(s => s + "-" + (rank - 1)), Takes(i));
            }
        }

        [Fact]
        public void EasyDealsSevenColumnsWithTheLastCardFaceUpAndDraggable()
        {
            // Easy deals 28 cards into columns of 1 to 7, which leaves 24 in the deck.
            Click("Canvas/Buttons/Easy");
            for (int i = 0; i < 7; i++)
            {
                Transform column = Pile("Table/Column" + (i + 1));
                Assert.Equal(i + 1, column.childCount);
                foreach (Transform card in column)
                {
                    // Only a column's last card, at sibling index i, is face up and can be
                    // dragged.
                    bool last = card.GetSiblingIndex() == i;
                    Assert.Equal(last, Up(card));
                    Assert.Equal(last, card.GetComponent<DDUnit>().canDrag);
                }
            }
            Assert.Equal(24, Pile("Deck").childCount);
            // After the deal, Easy and Hard are hidden and Unfold and Reset are shown.
            Assert.Equal(new[] { false, false, true, true }, new[] { "Easy", "Hard", "Unfold", "Reset" }.Select(b => Pile("Buttons/" + b).gameObject.activeSelf));
        }

        [Fact]
        public void UnfoldTurnsOverThreeOnHardAndRecyclesTheDeckInTheSameOrder()
        {
            Click("Canvas/Buttons/Hard");
            Transform shown = Pile("Shown"), hidden = Pile("Hidden"), deck = Pile("Deck");
            List<string> order = new List<string>();
            // Hard turns three cards per Unfold, so the 24 left take eight clicks; each click
            // moves the previous three to Hidden, which therefore holds 3 * i, and of the three
            // shown only the top one can be dragged.
            for (int i = 0; i < 8; i++)
            {
                Click("Canvas/Buttons/Unfold");
                Assert.Equal(3 * i, hidden.childCount);
                Assert.Equal(new[] { false, false, true }, shown.Cast<Transform>().Select(t => t.GetComponent<DDUnit>().canDrag));
                Assert.All(shown.Cast<Transform>(), t => Assert.True(Up(t)));
                order.Add(Names(shown));
            }
            Assert.Equal(0, deck.childCount);
            Assert.All(hidden.Cast<Transform>(), t => Assert.False(t.GetComponent<DDUnit>().canDrag));
            // With the deck empty, Unfold returns every shown and hidden card to the deck face
            // down.
            Click("Canvas/Buttons/Unfold");
            Assert.Equal(24, deck.childCount);
            Assert.Equal(0, shown.childCount + hidden.childCount);
            Assert.All(deck.Cast<Transform>(), t => Assert.False(Up(t)));
            // The next eight clicks show the same triples as before, so recycling keeps the order.
            for (int i = 0; i < 8; i++)
            {
                Click("Canvas/Buttons/Unfold");
                Assert.Equal(order[i], Names(shown));
            }
        }

        [Fact]
        public void ADroppedCardMovesWhereItIsTakenTurnsTheUncoveredCardAndTakesTheNextLower()
        {
            // Column1 hearts-5; Column2 diamonds-5 under spades-6; Column3 hearts-7 on top; spades-4 unfolds first.
            Draw(17, 30, 5, 0, 1, 19, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 18, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 3);
            Click("Canvas/Buttons/Easy");
            // Spades-6 goes onto hearts-7 and becomes its child; diamonds-5, now uncovered in
            // Column2, turns face up and can be dragged.
            Drag(5, 19);
            Assert.Equal(Card(19).transform, Card(5).transform.parent);
            Assert.True(Up(Card(30).transform) && Unit(30).canDrag);
            // Hearts-5 on spades-6 now takes the black fours, and the emptied Column1 takes only
            // kings of any suit.
            Drag(17, 5);
            Assert.Equal(new[] { "spades-4", "clubs-4" }, Takes(17));
            Assert.Equal(new[] { "spades-13", "hearts-13", "diamonds-13", "clubs-13" }, Pile("Table/Column1").GetComponent<DDVessel>().dropInEnabledTags);

            // Refused, or dropped on nothing: the card stays where it was.
            Vector3 at = Card(30).transform.localPosition;
            // Diamonds-5 on hearts-5 is refused, and "-" names no target; either way the card
            // keeps its parent and its local position.
            Drag(30, 17);
            Drag(30, "-");
            Assert.Equal(Pile("Table/Column2"), Card(30).transform.parent);
            Assert.Equal(at, Card(30).transform.localPosition);

            // An unfolded card takes nothing until it is dropped on the table.
            Click("Canvas/Buttons/Unfold");
            // A freshly unfolded spades-4 takes nothing; once on diamonds-5 it becomes that card's
            // child and takes the red threes.
            Assert.Empty(Takes(3));
            Drag(3, 30);
            Assert.Equal(Card(30).transform, Card(3).transform.parent);
            Assert.Equal(new[] { "hearts-3", "diamonds-3" }, Takes(3));
        }

        [Fact]
        public void ASuitPileTakesItsAceAndThenTheNextRankOfThatSuitOnly()
        {
            // Column1 hearts-1, Column2 hearts-2, Column3 hearts-3, Column4 spades-1 face up.
            Draw(13, 20, 14, 21, 22, 15, 23, 24, 25, 0);
            Click("Canvas/Buttons/Easy");
            // Neither a two nor another suit's ace can start the Hearts pile.
            Drag(14, "Canvas/Suits/Hearts");
            Drag(0, "Canvas/Suits/Hearts");
            Assert.Equal(0, Pile("Suits/Hearts").childCount);
            // The ace goes on; the three is refused on it, because only the next rank stacks.
            Drag(13, "Canvas/Suits/Hearts");
            Drag(15, 13);
            Assert.Equal(0, Card(13).transform.childCount);
            // Each accepted card becomes the child of the one below it, so the pile is a chain
            // whose top three takes hearts-4; the spades ace starts its own pile.
            Drag(14, 13);
            Drag(15, 14);
            Drag(0, "Canvas/Suits/Spades");
            Assert.Equal("Canvas/Suits/Hearts/card 13/card 14/card 15", PathOf(Card(15).transform));
            Assert.Equal(new[] { "hearts-4" }, Takes(15));
            Assert.Equal(Pile("Suits/Spades"), Card(0).transform.parent);
        }

        [Fact]
        public void ADoubleClickedCardGoesToTheSuitPileThatTakesIt()
        {
            Draw(13, 20, 14);
            Click("Canvas/Buttons/Easy");
            string ace = "Canvas/Table/Column1/card 13", two = "Canvas/Table/Column2/card 14";
            // No suit pile can take the two yet, so two quick clicks leave it in place.
            Click(two);
            Click(two);
            Program.Run("wait 1");
            // Clicks half a second apart do not count as a double click, so the ace stays as well.
            Click(ace);
            Program.Run("wait 0.5");
            Click(ace);
            Assert.Equal(Pile("Table/Column1"), Card(13).transform.parent);
            Assert.Equal(Pile("Table/Column2"), Card(14).transform.parent);
            // This click follows the previous one with no wait, so the ace moves to Hearts; the
            // two follows it there, and the uncovered card 20 turns face up and can be dragged.
            Click(ace);
            Click(two);
            Click(two);
            Assert.Equal("Canvas/Suits/Hearts/card 13/card 14", PathOf(Card(14).transform));
            Assert.True(Up(Card(20).transform) && Unit(20).canDrag);
        }

        [Fact]
        public void ResetBuildsTheSceneAnewWithANewShuffle()
        {
            string first = Names(Pile("Deck"));
            Click("Canvas/Buttons/Easy");
            GameObject old = Card(0);
            Click("Canvas/Buttons/Reset");
            // Unity's overloaded == reports a destroyed object as null, so true here shows that
            // Reset destroyed the dealt cards.
            Assert.True(old == null);
            Assert.Equal(52, Pile("Deck").childCount);
            // The new 52-card deck is in a different order, and the buttons return to their state
            // before the deal.
            Assert.NotEqual(first, Names(Pile("Deck")));
            Assert.Equal(new[] { true, true, false, false }, new[] { "Easy", "Hard", "Unfold", "Reset" }.Select(b => Pile("Buttons/" + b).gameObject.activeSelf));
        }
    }
}
