/*
 * Uses real pointer presses on the Kanban scene to check how a card passes between plain selection
 * and editing. Click presses and releases over a component with a frame after each; Edit clicks
 * the panel card twice in a row. Editing treats four signs together as the editing state: the
 * DDUnit disabled, the image's first child taking raycasts, and both edit buttons shown. The
 * constructor waits one second after starting the scene before any press.
 */
using System;
using Example;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The Kanban scene: adding cards, editing one (CardManager) and the selection panel (SelectedComments).
    public class KanbanTests : IDisposable
    {
        readonly DDCanvas canvas;
        readonly Transform panel, toDo;

        public KanbanTests()
        {
            Scenes.Start("kanban");
            Program.Run("wait 1");
            canvas = Program.Find("Canvas").GetComponent<DDCanvas>();
            panel = Program.Find("Canvas/NewCardPanel").transform;
            toDo = Program.Find("Canvas/Board/ToDo").transform;
        }

        /// <summary>
        /// Releases LeftControl, which the multi-select test holds, so later tests start without a
        /// modifier key.
        /// </summary>
        public void Dispose() => Input.HoldKey(KeyCode.LeftControl, false);

        static void Click(Component c)
        {
            // The frame after the press and the one after the release let the UI handle them as
            // separate events.
            Pointer.Over(c.gameObject);
            Pointer.Press();
            Engine.Frame();
            Pointer.Release();
            Engine.Frame();
        }

        /// <summary>
        /// Read from the panel's first child each time, because Add Card moves the old card out and
        /// creates a new one.
        /// </summary>
        CardManager Card => panel.GetChild(0).GetComponent<CardManager>();

        static bool Editing(CardManager m)
        {
            DDUnit unit = m.GetComponent<DDUnit>();
            return !unit.enabled && unit.DdUnitImage.transform.GetChild(0).GetComponent<CanvasGroup>().blocksRaycasts
                && m.buttonConfirm.activeSelf && m.buttonRemove.activeSelf;
        }

        CardManager Edit()
        {
            CardManager m = Card;
            Click(m);
            Click(m);
            return m;
        }

        string Comments => Program.Find("Canvas/SelectedComments/Comments").GetComponent<Text>().text;

        [Fact]
        public void AddCardMovesThePanelCardToTheTopOfToDoAndMakesANewOne()
        {
            for (int i = 1; i <= 3; i++)
            {
                CardManager before = Card;
                Program.Run("click Canvas/AddCard");
                Assert.Equal(i, toDo.childCount);
                Assert.Same(before.transform, toDo.GetChild(0));
                Assert.Equal(1, panel.childCount);
                Assert.NotSame(before, Card);
            }
        }

        [Fact]
        public void DoublePressEditsTheCardAndConfirmEndsIt()
        {
            CardManager m = Edit();
            DDUnit unit = m.GetComponent<DDUnit>();
            Outline outline = unit.DdUnitImage.Outline;
            Assert.True(Editing(m));
            // While editing, the card is not in SelectedUnits and its outline is half-transparent
            // green (0, 1, 0, 0.5).
            Assert.Empty(canvas.SelectedUnits);
            Assert.Equal(new Color(0, 1, 0, 0.5f), outline.effectColor);

            Click(m.buttonConfirm.GetComponent<Button>());
            Assert.False(m.buttonConfirm.activeSelf || m.buttonRemove.activeSelf || outline.enabled);
            Assert.True(unit.enabled);
            Assert.False(unit.DdUnitImage.transform.GetChild(0).GetComponent<CanvasGroup>().blocksRaycasts);
            Assert.Empty(canvas.SelectedUnits);
            // After Confirm and a one-second wait, the card drags to Doing like any unit.
            Program.Run("wait 1");
            Program.Run("drag Canvas/NewCardPanel/Card(Clone) Canvas/Board/Doing");
            Assert.Same(Program.Find("Canvas/Board/Doing").transform, m.transform.parent);
        }

        [Fact]
        public void EscapeEndsEditingAndRemoveDestroysTheCard()
        {
            CardManager m = Edit();
            // Escape ends editing just as Confirm does, with no outline and no selection left.
            Program.Run("key Escape");
            Assert.False(Editing(m));
            Assert.False(m.GetComponent<DDUnit>().DdUnitImage.Outline.enabled);
            Assert.Empty(canvas.SelectedUnits);

            Program.Run("wait 1");
            m = Edit();
            DDUnitImage image = m.GetComponent<DDUnit>().DdUnitImage;
            Click(m.buttonRemove.GetComponent<Button>());
            // Remove destroys both the card and its DDUnitImage, and Unity's == reports each as
            // null.
            Assert.True(m == null && image == null);
            Assert.Equal(0, panel.childCount);
            Assert.Empty(canvas.SelectedUnits);
        }

        [Fact]
        public void PressesFartherApartThanTheIntervalOnlySelect()
        {
            CardManager m = Card;
            Click(m);
            // Half a second between presses is past the double-press interval, so the second press
            // only selects. SelectedUnits holds just this unit, with its outline on.
            Program.Run("wait 0.5");
            Click(m);
            Assert.False(Editing(m));
            Assert.Equal(new[] { m.GetComponent<DDUnit>() }, canvas.SelectedUnits);
            Assert.True(m.GetComponent<DDUnit>().DdUnitImage.Outline.enabled);
        }

        [Fact]
        public void PanelShowsNoneOneOrSeveralSelectedUnits()
        {
            // With nothing selected the panel shows a fixed message. One selected card lists its
            // drag settings in bold rich-text labels and shows its sprite as the preview.
            Assert.Equal("No DDUnits selected", Comments);
            Image preview = Program.Find("Canvas/SelectedComments/Preview").GetComponent<Image>();
            Program.Run("click Canvas/AddCard");
            Program.Run("wait 1");
            Program.Run("click Canvas/Board/ToDo/Card(Clone)");
            Assert.StartsWith("<b>Drag anchor: </b>GrabPoint\n<b>Drop outside vessel option: </b>ReturnToOrigin\n<b>OnDrag size: </b>1\n", Comments);
            Assert.Contains("<b>Is using DDUnitImage</b>\n\n<b>OnDrag animation: </b>None\n", Comments);
            Assert.DoesNotContain("DDVessel</b>", Comments);
            Assert.Equal("card", preview.sprite.name);

            // Holding LeftControl adds the panel card to the selection rather than replacing it.
            // With two units the text changes and the preview sprite is cleared.
            Program.Run("key LeftControl on");
            Program.Run("click Canvas/NewCardPanel/Card(Clone)");
            Assert.Equal(2, canvas.SelectedUnits.Count);
            Assert.Equal("Multiple DDUnits selected", Comments);
            Assert.Null(preview.sprite);
        }

        [Fact]
        public void PanelListsAVesselUnitsDropPositionAndMaximum()
        {
            // A DDVessel added to the card at run time makes the panel end its text with the
            // vessel's drop position and unit limit.
            DDVessel vessel = Card.gameObject.AddComponent<DDVessel>();
            vessel.defaultDropPosition = DDVessel.DropPosition.First;
            vessel.maxNumberOfUnits = 3;
            Click(Card);
            Assert.EndsWith("<b>Is DDVessel</b>\n\n<b>Drop default position: </b>First\n<b>Max units: </b>3\n", Comments);
        }
    }
}
