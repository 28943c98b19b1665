// The host's part: the inventory scene, a player walking over items that go into a bag and onto spots.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    public static class InventoryScene
    {
        public const string SceneName = "Inventory";

        // The items of the scene: tag (the sprite child's name, a spot's name), colour, position.
        static readonly (string Tag, Color Color, Vector3 Position)[] Items =
        {
            ("Sword", Color.red, new Vector3(3, 0, 2)),
            ("Shield", new Color(0, 0, 1, 1), new Vector3(-3, 0, 4)),
            ("Potion", Color.green, new Vector3(0, 0, 6)),
            ("Sword", Color.yellow, new Vector3(5, 0, -3)),
        };

        static readonly Dictionary<string, Sprite> art = new Dictionary<string, Sprite>();
        static GameObject itemPrefab;
        static GameObject unitPrefab;

        public static void Setup()
        {
            art.Clear();
            foreach (var item in Items)
            {
                if (!art.ContainsKey(item.Tag))
                {
                    art[item.Tag] = Build.Art("Inventory/" + item.Tag);
                }
            }
            itemPrefab = MakeItem(Build.Prefab("Inventory/Item"), "Sword", Color.white);
            unitPrefab = MakeUnit();
            SceneManager.Register(SceneName, BuildScene);
        }

        // A world item: trigger collider, coloured renderer, child 0 its sprite named after its tag, child 1
        // the spotlight bobbing over it.
        static GameObject MakeItem(GameObject item, string tag, Color color)
        {
            item.AddComponent<Collider>().isTrigger = true;
            item.AddComponent<MeshRenderer>().material.color = color;
            item.AddComponent<InventorySystem_Item>();
            Build.Go(tag, item.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = art[tag];
            Build.Go("Spotlight", item.transform).transform.localPosition = new Vector3(0, 6.7f, 0);
            return item;
        }

        // The bag's unit: its image (child 0) holds the background (0) and the item's icon (1); dropped
        // outside every vessel it is destroyed and UIitemController puts the item back into the world.
        static GameObject MakeUnit()
        {
            GameObject unit = Build.Prefab("Inventory/Unit", typeof(DDUnit), typeof(UIitemController));
            unit.AddComponent<RectTransform>();
            unit.GetComponent<DDUnit>().dropOnVoid = DDUnit.DropOnVoidOption.Destroy;
            unit.GetComponent<UIitemController>().itemPrefab = itemPrefab;
            GameObject image = Build.Ui("UnitImage", unit.transform, typeof(Image), typeof(Outline), typeof(DDUnitImage));
            image.GetComponent<Outline>().enabled = false;
            Build.Ui("Background", image.transform, typeof(Image));
            Build.Ui("Icon", image.transform, typeof(Image));
            return unit;
        }

        static DDVessel Vessel(string name, Transform parent, Vector3 position, int max, params string[] tags)
        {
            GameObject go = Build.Ui(name, parent, typeof(Image), typeof(DDVessel));
            go.transform.localPosition = position;
            DDVessel vessel = go.GetComponent<DDVessel>();
            vessel.maxNumberOfUnits = max;
            vessel.dropInEnabledTags = new List<string>(tags);
            return vessel;
        }

        static void BuildScene()
        {
            GameObject playerGo = Build.Go("Player", null, typeof(CharacterController), typeof(InventorySystem_Player));
            InventorySystem_Player player = playerGo.GetComponent<InventorySystem_Player>();
            player.speed = 6;
            player.jumpSpeed = 8;
            player.gravity = 20;
            player.ddUnitPrefab = unitPrefab;
            player.inventorySpots = new List<DDVessel>();

            // The UI: the bag (any item, three at most: it fills before all four items are in) and the inventory's spots, one per tag, named as it.
            GameObject canvas = Build.Canvas().gameObject;
            player.bagVessel = Vessel("Bag", canvas.transform, new Vector3(0, -400, 0), 3, "Sword", "Shield", "Potion");
            GameObject inventory = Build.Ui("Inventory", canvas.transform);
            inventory.transform.localPosition = new Vector3(700, 0, 0);
            player.inventoryT = inventory.transform;
            Build.Ui("Title", inventory.transform, typeof(Text)).GetComponent<Text>().text = "Inventory";
            Vessel("Sword", inventory.transform, new Vector3(0, 150, 0), 1, "Sword");
            Vessel("Shield", inventory.transform, new Vector3(0, 0, 0), 1, "Shield");
            Vessel("Potion", inventory.transform, new Vector3(0, -150, 0), 1, "Potion");

            foreach (var item in Items)
            {
                MakeItem(Build.Go("Item", null), item.Tag, item.Color).transform.position = item.Position;
            }
            // An item by another name, without a spotlight: it is not picked up and does not bob.
            GameObject crate = MakeItem(Build.Go("Crate", null), "Potion", new Color(0.5f, 0.5f, 0.5f, 1));
            Object.DestroyImmediate(crate.transform.GetChild(1).gameObject);
            crate.transform.position = new Vector3(-5, 0, -2);

            GameObject cameraGo = Build.Go("Camera", null, typeof(Camera), typeof(camara));
            cameraGo.tag = "MainCamera";
            camara follow = cameraGo.GetComponent<camara>();
            follow.myPlay = playerGo.transform;
            follow.myPos = new Vector3(0, 8, -10);
            cameraGo.transform.position = follow.myPos;
            cameraGo.transform.rotation = Quaternion.Euler(35, 0, 0);
        }
    }
}
