/*
 * Drives the inventory scene through Program.Run command lines and Engine frames, then checks the
 * player, its bag vessel and the items left in the world. Items counts root objects named Item, so
 * a pickup lowers it and a drop out of the bag raises it again. Dispose releases the axes and the
 * jump button that the movement test holds, because input state is static and would otherwise
 * carry into the next test.
 */
using System;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The inventory scene: the player walks, picks items up into the bag, drops them out and sorts them onto spots.
    public class InventoryTests : IDisposable
    {
        readonly InventorySystem_Player player;

        public InventoryTests()
        {
            Scenes.Start("inventory");
            Engine.Wait(1); // a unit's first click counts as its second within 0.4 s of the start
            player = Program.Find("Player").GetComponent<InventorySystem_Player>();
        }

        public void Dispose()
        {
            Input.SetAxis("Horizontal", 0);
            Input.SetAxis("Vertical", 0);
            Input.SetButton("Jump", false);
        }

        static void Run(params string[] lines)
        {
            foreach (string line in lines)
            {
                Program.Run(line);
            }
        }

        /// <summary>
        /// Only root objects are counted, so a picked-up item leaves this count and a dropped one
        /// rejoins it.
        /// </summary>
        static int Items => Engine.Roots.Count(r => r.name == "Item");
        Transform Bag => player.bagVessel.transform;
        /// <summary>
        /// A unit's colour is on the first child of its unit image; the pickup test finds the
        /// item's sprite on the second child.
        /// </summary>
        static Color Colour(Transform unit) => unit.GetComponent<DDUnit>().DdUnitImage.transform.GetChild(0).GetComponent<Image>().color;

        [Fact]
        public void MovingWalksTurnsJumpsKeepingItsTakeOffDirectionAndTheCameraFollows()
        {
            Transform p = player.transform;
            // Half a second at full Horizontal input moves the player about 3.12 along x and turns
            // it to 90 degrees yaw. The camera keeps a fixed offset of 8 up and 10 back.
            Run("axis Horizontal 1", "wait 0.5");
            Assert.Equal(3.12f, p.position.x, 2);
            Assert.Equal(90, p.eulerAngles.y, 2);
            Assert.Equal(p.position + new Vector3(0, 8, -10), Program.Find("Camera").transform.position);
            // Jump is pressed and released, then the input switches to Vertical before any frame
            // runs. While airborne the player keeps its x take-off direction and yaw rather than
            // following the new input.
            Run("button Jump on", "button Jump off", "axis Horizontal 0", "axis Vertical 1");
            float x = p.position.x, top = 0;
            // The loop steps frame by frame until y is back to 0, capped at 100 frames. The
            // highest y reached must lie between 1.4 and 1.6.
            for (int i = 0; i < 100 && p.position.y > 0; i++)
            {
                Engine.Frame();
                top = Math.Max(top, p.position.y);
            }
            Assert.InRange(top, 1.4f, 1.6f);
            Assert.True(p.position.x > x + 3);
            Assert.Equal(0, p.position.z, 2);
            Assert.Equal(90, p.eulerAngles.y, 2);
            // After landing, the held Vertical input takes over: the player moves along z and
            // turns to 0 degrees.
            Run("wait 0.5");
            Assert.True(p.position.z > 2);
            Assert.Equal(0, p.eulerAngles.y, 2);
        }

        [Fact]
        public void PickingUpPutsTheItemsSpriteColourAndTagIntoTheBagAndRemovesIt()
        {
            GameObject item = Program.Find("Item");
            Sprite sprite = item.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite;
            // Touching the Item fills the first bag unit with the Sword tag, the item's yellow
            // colour and its sprite, and leaves three items in the world.
            Run("touch Player Item");
            Transform unit = Bag.GetChild(0);
            Assert.Equal("Sword", unit.tag);
            Assert.Equal(Color.yellow, Colour(unit));
            Assert.Same(sprite, unit.GetComponent<DDUnit>().DdUnitImage.transform.GetChild(1).GetComponent<Image>().sprite);
            // Unity's overloaded == makes a destroyed object compare equal to null, which is how
            // removal is checked.
            Assert.True(item == null);
            Assert.Equal(3, Items);
        }

        [Fact]
        public void NothingIsPickedUpByAnotherNameOrWithTheBagFull()
        {
            // A Crate is not taken. Four touches of Item fill only three units, so in this scene
            // the fourth item stays in the world.
            Run("touch Player Crate");
            Assert.Equal(0, player.bagVessel.ChildUnitCount);
            Assert.NotNull(Program.Find("Crate"));
            Run("touch Player Item", "touch Player Item", "touch Player Item", "touch Player Item");
            Assert.Equal(3, player.bagVessel.ChildUnitCount);
            Assert.Equal(1, Items);
        }

        [Fact]
        public void AUnitDroppedOutLeavesTheItemBehindThePlayerToBePickedUpAgain()
        {
            // The player walks left for half a second before the pickup, so the drop position is
            // measured from a moved player.
            Run("axis Horizontal -1", "wait 0.5", "axis Horizontal 0", "touch Player Item");
            DDUnit unit = Bag.GetChild(0).GetComponent<DDUnit>();
            // Dropping on the Shield spot is refused: the unit returns to the bag, is not marked
            // as dropped on the void, and no item appears.
            Run("drag Canvas/Bag/Unit(Clone) Canvas/Inventory/Shield");
            Assert.Same(Bag, unit.transform.parent);
            Assert.False(unit.WasDroppedOnVoid);
            Assert.Equal(3, Items);
            // The unit goes to its Sword spot and is then dragged out to "-" rather than to a
            // vessel. That empties the bag and spawns a new Item as the last root.
            Run("drag Canvas/Bag/Unit(Clone) Canvas/Inventory/Sword", "drag Canvas/Inventory/Sword/Unit(Clone) -");
            Assert.Equal(0, player.bagVessel.ChildUnitCount);
            GameObject item = Engine.Roots.Last();
            Assert.Equal("Item", item.name);
            Vector3 p = player.transform.position;
            // The new item sits 0.7 to the right of the player at the player's z and carries the
            // unit's colour and sprite. Picking it up again gives a yellow unit once more.
            Assert.Equal(p.x + 0.7f, item.transform.position.x, 3);
            Assert.Equal(p.z, item.transform.position.z, 3);
            Assert.Equal(Color.yellow, item.GetComponent<Renderer>().material.color);
            Assert.Equal("Sword", item.transform.GetChild(0).name);
            Assert.Equal("Sword", item.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
            Run("touch Player Item");
            Assert.Equal(Color.yellow, Colour(Bag.GetChild(0)));
            Assert.Equal(3, Items);
        }

        [Fact]
        public void AUnitDestroyedOtherwiseLeavesNoItem()
        {
            Run("touch Player Item");
            // Destroying the unit directly, rather than dropping it, empties the bag without
            // spawning an item. Unity defers Destroy until the frame ends, hence the Frame call.
            UnityEngine.Object.Destroy(Bag.GetChild(0).gameObject);
            Engine.Frame();
            Assert.Equal(0, player.bagVessel.ChildUnitCount);
            Assert.Equal(3, Items);
        }

        [Fact]
        public void DoubleClickingSendsAUnitToItsSpotAndSwapsWithTheUnitThere()
        {
            // After two pickups, one click only selects the unit. The second click on the same
            // unit sends it to the Sword spot.
            Run("touch Player Item", "touch Player Item", "click Canvas/Bag/Unit(Clone)");
            Transform yellow = Bag.GetChild(0), sword = Program.Find("Canvas/Inventory/Sword").transform;
            Assert.Same(Bag, yellow.parent);
            Run("click Canvas/Bag/Unit(Clone)");
            Assert.Same(sword, yellow.parent);
            Run("touch Player Item", "touch Player Item");
            // The third unit, red, takes the Sword spot through AutoDropInSpot. The spot keeps one
            // unit, so yellow is swapped into the bag at index 2, the slot red left.
            Transform red = Bag.GetChild(2);
            red.GetComponent<UIitemController>().AutoDropInSpot();
            Assert.Same(sword, red.parent);
            Assert.Equal(1, sword.childCount);
            Assert.Same(Bag, yellow.parent);
            Assert.Equal(2, yellow.GetSiblingIndex());
        }

        [Fact]
        public void TheSpotlightBobsBetween64And70AndAnItemWithoutOneDoesNot()
        {
            Transform light = Program.Find("Item/Spotlight").transform, crate = Program.Find("Crate").transform;
            float low = 9, high = 0;
            // low starts above 7 and high below 6.4, so the first frame replaces both. Over 160
            // frames the spotlight's y must reach exactly 6.4 and 7.0.
            for (int i = 0; i < 160; i++)
            {
                Engine.Frame();
                low = Math.Min(low, light.position.y);
                high = Math.Max(high, light.position.y);
            }
            Assert.Equal(6.4f, low, 2);
            Assert.Equal(7.0f, high, 2);
            // The crate's only child stays at y 0, so an item without a spotlight does not bob.
            Assert.Equal(1, crate.childCount);
            Assert.Equal(0, crate.GetChild(0).position.y);
        }
    }
}
