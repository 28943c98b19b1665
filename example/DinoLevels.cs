// The host's part: the DinoPhysics level prefabs (an egg, gems, a nest with its GameClear trigger, a fall-out
// GameOver zone, a hint, the bag of blocks and the eggs to choose) and the blocks, icons and effects they reach.
using System.Collections.Generic;
using UnityEngine;
using Zensator.DinoPhysics;
using Bag = Zensator.DinoPhysics.DpStageGameLevel.NStagePhysicsObject;
using M = Zensator.DinoPhysics.ePhysicsMaterialType;
using S = Zensator.DinoPhysics.ePhysicsObjectScale;

namespace Example
{
    public static class DinoLevels
    {
        const string BlockPath = "04. MapObjects/Blocks/", IconPath = "01. Gui/Icons/";

        static readonly HashSet<string> made = new HashSet<string>();
        static GameObject pop;

        public static void Register()
        {
            made.Clear();
            // The glow spots DpStageUnit.ShowRotateSpot puts at both ends of a block that may be turned.
            Build.Prefab("05. Effects/FX_GlowSpot_03", typeof(ParticleSystem));
            // What a picked gem or a broken egg or block leaves: a burst that goes when it is done.
            pop = Build.Prefab("05. Effects/FX_Pop", typeof(ParticleSystem));
            ParticleSystem.MainModule burst = pop.GetComponent<ParticleSystem>().main;
            burst.loop = false;
            burst.stopAction = ParticleSystemStopAction.Destroy;

            // The egg starts as the last of its level's eggs (the window picks each in turn on load).
            // Stage 1, level 1, the tutorial: one wood block to place under the egg where the window's TargetPos
            // shows (DinoScene.TutorialTarget) and turn 30 degrees or more (the hint's pose); a rubber egg to change
            // for the plastic one its check asks for.
            Level(1, 1, 60, 5.4f, new[] { M.Plastic, M.Rubber }, -30,
                new float[] { -3, -0.8f, 0, 0.5f, -2, 0, 4, -3.2f, 1 }, B(M.Wood, S.Medium, 1));
            Level(1, 2, 60, 5.4f, new[] { M.Plastic, M.Rubber }, -25,
                new float[] { -3, -0.5f, 0, 1, -1.5f, 1, 4, -2.8f, 0 }, B(M.Wood, S.Medium, 2), B(M.Plastic, S.Small, 1));
            Level(1, 3, 50, 5.4f, new[] { M.Plastic, M.Rubber, M.Wood }, -20,
                new float[] { -4, -1, 0, -1, -2, 0, 2, -1, 1, 4.5f, -3, 0 }, B(M.Wood, S.Large, 1), B(M.Rubber, S.Small, 2));
            Level(1, 4, 45, 6, new[] { M.Plastic, M.Stone }, -30,
                new float[] { -3, 0, 0, 0, -1.5f, 1, 3.5f, -3, 1 }, B(M.Glass, S.Medium, 2), B(M.Wood, S.Small, 1));
            Level(1, 5, 45, 6, new[] { M.Rubber, M.Iron, M.Glass }, -35,
                new float[] { -5, -1, 0, -2, -2.5f, 0, 1, -1, 1, 5, -3, 0 }, B(M.Stone, S.Medium, 1), B(M.Wood, S.Medium, 1), B(M.Plastic, S.Large, 1));
            // Stage 2 holds the stage objects (DinoObjects; README "Dino levels").
            DinoObjects.Stage2Level1(Level(2, 1, 40, 6.5f, new[] { M.Rubber, M.Glass, M.Iron }, -30,
                new float[] { -4, 0, 0, 0, -2, 1, 4, -1, 0, 6, -3.5f, 1 }, B(M.Iron, S.Medium, 2), B(M.Rubber, S.Medium, 1)));
            DinoObjects.Stage2Level2(Level(2, 2, 40, 6.5f, new[] { M.Glass, M.Stone, M.Wood }, -20,
                new float[] { -5, -2, 0, -1, -3, 0, 3, -2, 1 }, B(M.Stone, S.Large, 1, ePhysicsObjectType.Normal), B(M.Glass, S.Small, 2)));
            DinoObjects.Stage2Level3(Level(2, 3, 35, 7, new[] { M.Plastic, M.Glass, M.Iron, M.Rubber, M.Stone, M.Wood }, -40,
                new float[] { -6, -1, 0, -3, -3, 1, 0, -1, 0, 3, -3.5f, 1, 6, -2, 0 }, B(M.Iron, S.Large, 1), B(M.Wood, S.Small, 2), B(M.Rubber, S.Small, 1)));
        }

        static Bag B(M material, S scale, int count, ePhysicsObjectType type = ePhysicsObjectType.Block)
        {
            return new Bag { ObjectType = type, MaterialType = material, ObjectScale = scale, Count = count };
        }

        // A level: the egg up-left above an empty drop, gems (x, y, 0 blue or 1 red) on the way down-right to the
        // nest, the fall-out zone under the view, the hint (a faded block where the first bag block helps).
        static GameObject Level(int stage, int level, float time, float camera, M[] eggs, float hintAngle, float[] gems, params Bag[] bag)
        {
            GameObject root = Build.Prefab(string.Format(DpScene_MainGame.LevelPathFormat, stage, level), typeof(DpStageGameLevel));
            DpStageGameLevel lv = root.GetComponent<DpStageGameLevel>();
            lv.UserPutObjRoot = Build.Go("UserPutObjRoot", root.transform).transform;
            lv.StagePhysicsObjects = bag;
            lv.StageEggMaterials = eggs;
            lv.GameTime = time;
            lv.CameraSize = camera;
            float w = camera * 16 / 9; // half the view's width at 1920x1080
            Vector2 ball = new Vector2(-0.7f * w, 0.6f * camera);

            Unit<DpMainBall>(root, "Egg", ball, 60, 60, true, RigidbodyType2D.Dynamic, ePhysicsObjectType.Ball, eggs[eggs.Length - 1], S.Small);
            for (int i = 0; i + 2 < gems.Length; i += 3)
            {
                bool red = gems[i + 2] != 0;
                DpGameItem gem = Unit<DpGameItem>(root, red ? "Gem_Red" : "Gem_Blue", new Vector2(gems[i], gems[i + 1]), 40, 40, true, null, ePhysicsObjectType.Item, M.None, S.Small);
                gem.ItemType = red ? DpGameItem.eItemType.RedGem : DpGameItem.eItemType.BlueGem;
                gem.GetComponent<Collider2D>().isTrigger = true;
            }

            GameObject nest = Sprited("Nest", root.transform, new Vector2(0.7f * w, -0.75f * camera), 160, 50);
            nest.AddComponent<BoxCollider2D>().size = new Vector2(1.6f, 0.5f);
            Trigger("GameClear", nest.transform, new Vector2(0, 0.35f), new Vector2(1.2f, 0.4f), eStageTriggerType.GameClear);
            Trigger("GameOver", root.transform, new Vector2(0, -camera - 1), new Vector2(4 * w, 1), eStageTriggerType.GameOver);

            Bag first = bag[0];
            GameObject hint = Sprited("Hint", root.transform, ball + new Vector2(0.5f, -2.7f), Width(first.ObjectScale), 30);
            hint.transform.localRotation = Quaternion.Euler(0, 0, hintAngle);
            hint.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
            hint.SetActive(false);
            lv.Hint = hint;

            foreach (Bag b in bag)
            {
                Block(b);
            }
            foreach (M m in eggs)
            {
                if (made.Add("Egg_" + m))
                {
                    Build.Art(IconPath + "Egg_" + m);
                }
            }
            return root;
        }

        static int Width(S scale)
        {
            return scale == S.Small ? 120 : scale == S.Medium ? 200 : 300;
        }

        // A bag block, once per kind: its prefab at the path the list items and the level build from the enum names,
        // a static body (it stays where it is put), and its list icon.
        static void Block(Bag b)
        {
            string name = b.ObjectType + "_" + b.MaterialType + "_" + b.ObjectScale;
            if (!made.Add(name))
            {
                return;
            }
            Build.Art(IconPath + name);
            if (b.ObjectType == ePhysicsObjectType.Normal)
            {
                Unit<DpPhysicsObject_Normal>(null, name, Vector2.zero, Width(b.ObjectScale), 30, false, RigidbodyType2D.Static, b.ObjectType, b.MaterialType, b.ObjectScale);
            }
            else
            {
                Unit<DpPhysicsObject_Block>(null, name, Vector2.zero, Width(b.ObjectScale), 30, false, RigidbodyType2D.Static, b.ObjectType, b.MaterialType, b.ObjectScale);
            }
        }

        // An object with a blank sprite of that size in pixels (100 to a world unit).
        internal static GameObject Sprited(string name, Transform parent, Vector2 pos, int px, int py)
        {
            GameObject go = parent == null ? Build.Prefab(BlockPath + name) : Build.Go(name, parent);
            go.transform.localPosition = pos;
            go.AddComponent<SpriteRenderer>().sprite = Sprite.Create(name, px, py);
            return go;
        }

        // A stage unit (parent null: a block prefab): sprite, collider of the sprite's size, a body if it moves, setting.
        internal static T Unit<T>(GameObject parent, string name, Vector2 pos, int px, int py, bool round, RigidbodyType2D? body,
            ePhysicsObjectType type, M material, S scale) where T : DpStageUnit
        {
            GameObject go = Sprited(name, parent == null ? null : parent.transform, pos, px, py);
            if (round)
            {
                go.AddComponent<CircleCollider2D>().radius = px / 200f;
            }
            else
            {
                go.AddComponent<BoxCollider2D>().size = new Vector2(px, py) / 100f;
            }
            if (body.HasValue)
            {
                go.AddComponent<Rigidbody2D>().bodyType = body.Value;
            }
            T unit = go.AddComponent<T>();
            unit.UnitSetting = new DpStageUnit.NUnitSetting
            {
                ObjectType = type,
                MaterialType = material,
                ObjectScale = scale,
                DestoryObject = pop,
            };
            return unit;
        }

        static void Trigger(string name, Transform parent, Vector2 pos, Vector2 size, eStageTriggerType type)
        {
            GameObject go = Build.Go(name, parent, typeof(BoxCollider2D), typeof(DpStageTrigger));
            go.transform.localPosition = pos;
            BoxCollider2D box = go.GetComponent<BoxCollider2D>();
            box.size = size;
            box.isTrigger = true;
            go.GetComponent<DpStageTrigger>().TriggerType = type;
        }
    }
}
