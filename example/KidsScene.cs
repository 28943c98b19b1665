// The host's part: the kids' matching game, animal cards dropped on the spots showing their pictures.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    public static class KidsScene
    {
        public const string SceneName = "KidsGame";

        static readonly string[] Animals = { "cat", "dog", "fish" };
        static readonly List<Sprite> art = new List<Sprite>();

        public static void Setup()
        {
            art.Clear();
            foreach (string animal in Animals)
            {
                art.Add(Build.Art("Images/Kids/" + animal));
            }
            SceneManager.Register(SceneName, BuildScene);
        }

        static void BuildScene()
        {
            DDCanvas ddCanvas = Build.Canvas();
            Transform canvas = ddCanvas.transform;
            KidsGame_Controller controller = Build.Go("KidsGame", null, typeof(KidsGame_Controller)).GetComponent<KidsGame_Controller>();
            controller.sprites = new List<Sprite>(art);

            // The spots take any animal, several at a time; SpotManager colours them green for the right one, red else.
            Transform spots = Build.Place("Spots", canvas, 0, 200).transform;
            for (int i = 0; i < Animals.Length; i++)
            {
                GameObject spot = Build.Place("Spot" + (i + 1), spots, -400 + i * 400, 0, typeof(Image), typeof(DDVessel), typeof(SpotManager));
                Build.Ui("Picture", spot.transform, typeof(Image));
                DDVessel vessel = spot.GetComponent<DDVessel>();
                vessel.dropInEnabledTags = new List<string>(Animals);
                controller.spots.Add(spot.GetComponent<SpotManager>());
            }

            // The tray the cards start in and can be put back into: each card a unit tagged with its animal.
            GameObject tray = Build.Place("Tray", canvas, 0, -250, typeof(Image), typeof(DDVessel));
            tray.GetComponent<DDVessel>().dropInEnabledTags = new List<string>(Animals);
            for (int i = 0; i < Animals.Length; i++)
            {
                GameObject card = Build.Place(Animals[i], tray.transform, -300 + i * 300, 0, typeof(DDUnit));
                card.tag = Animals[i];
                DDUnit unit = card.GetComponent<DDUnit>();
                unit.ddCanvas = ddCanvas;
                unit.dropOnVoid = DDUnit.DropOnVoidOption.ReturnToOrigin;
                GameObject image = Build.Ui("Image", card.transform, typeof(Image), typeof(Outline), typeof(DDUnitImage));
                image.GetComponent<Image>().sprite = art[i];
                image.GetComponent<Outline>().enabled = false;
            }
        }
    }
}
