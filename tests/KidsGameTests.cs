/*
 * Checks the kids' game scene through its spots. Each spot's SpotManager Name matches the sprite
 * of its Picture child, and the spot's Image colour shows the match state. Drop builds one drag
 * command from a container path and a unit name, and units are addressed by the picture names the
 * spots report.
 */
using System.Collections.Generic;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The kids' game as the scene joins KidsGame_Controller and SpotManager: spots named after their
    // pictures turn yellow, green or red with the units dropped on them.
    public class KidsGameTests
    {
        static string Spot(int i) => "Canvas/Spots/Spot" + i;

        static string Name(int i) => Program.Find(Spot(i)).GetComponent<SpotManager>().Name;

        static Color Colour(int i) => Program.Find(Spot(i)).GetComponent<Image>().color;

        // Drags the unit from the tray or a spot onto a spot or the tray.
        static void Drop(string unit, string from, string to) => Program.Run("drag " + from + "/" + unit + " " + to);

        [Fact]
        public void ShowsShuffledPicturesAndColoursARightAndAWrongMatch()
        {
            var firsts = new HashSet<string>();
            // Ten seeds each restart the scene, and more than one distinct first name shows the
            // order comes from UnityEngine.Random. The last restart, with seed 9, is the scene the
            // rest of the test uses.
            for (int seed = 0; seed < 10; seed++)
            {
                UnityEngine.Random.InitState(seed);
                Scenes.Start("kids");
                firsts.Add(Name(1));
            }
            Assert.True(firsts.Count > 1);
            var names = new HashSet<string>();
            for (int i = 1; i <= 3; i++)
            {
                Assert.Equal(Name(i), Program.Find(Spot(i) + "/Picture").GetComponent<Image>().sprite.name);
                Assert.Equal(Color.yellow, Colour(i));
                names.Add(Name(i));
            }
            Assert.Equal(new HashSet<string> { "cat", "dog", "fish" }, names);

            // Spot 1's own unit on spot 1 turns it green, spot 3's unit on spot 2 turns it red,
            // and untouched spot 3 stays yellow.
            Drop(Name(1), "Canvas/Tray", Spot(1));
            Drop(Name(3), "Canvas/Tray", Spot(2));
            Assert.Equal(Color.green, Colour(1));
            Assert.Equal(Color.red, Colour(2));
            Assert.Equal(Color.yellow, Colour(3));
        }

        [Fact]
        public void TheLastUnitDecidesAndAnEmptiedSpotTurnsYellow()
        {
            Scenes.Start("kids");
            string right = Name(1), wrong = Name(2);
            Drop(right, "Canvas/Tray", Spot(1));
            // With two units on spot 1, the last one dropped sets the colour. Moving the right
            // unit out and back makes it last again, so the spot turns green. Emptying the spot
            // returns it to yellow.
            Drop(wrong, "Canvas/Tray", Spot(1));
            Assert.Equal(Color.red, Colour(1));
            Drop(right, Spot(1), Spot(3));
            Drop(right, Spot(3), Spot(1));
            Assert.Equal(Color.green, Colour(1));
            Assert.Equal(Color.yellow, Colour(3));
            Drop(wrong, Spot(1), "Canvas/Tray");
            Drop(right, Spot(1), "Canvas/Tray");
            Assert.Equal(Color.yellow, Colour(1));
        }
    }
}
