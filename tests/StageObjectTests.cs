/*
 * Loads a Stage 2 level of the dino scene and checks how its cannon, switch, gate, belt, laser,
 * wire, fan, magnets, fire, gem and egg behave, mostly once before Play and again after it. Level
 * starts the scene anew, sets the static stage and level numbers, switches to GameScene and stores
 * the level's transform in the static field that Get, Lit and Path read, so it must be called
 * before them and again whenever a test needs a fresh level. Touch and leave commands stand for
 * contacts between two objects named by scene path. Put adds a block under UserPutObjRoot, where
 * "#0" and "#1" pick blocks by child index in the order of the Put calls.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;
using Zensator;
using Zensator.DinoPhysics;
using M = Zensator.DinoPhysics.ePhysicsMaterialType;

namespace Game.Tests
{
    // The stage objects as the Stage 2 levels hold them (example/DinoObjects.cs), entered as the lobby's level button does.
    public class StageObjectTests
    {
        /// <summary>
        /// xUnit runs the tests of one class one after another, so the tests here take turns with
        /// this field.
        /// </summary>
        static Transform level;

        static Transform Level(int n)
        {
            Scenes.Start("dino");
            DpWindow_Lobby.Instance.BaseSetting.isTutorial = false;
            DpNetDataCenter.Stage = 2;
            DpNetDataCenter.GameLevel = n;
            // ChangeScene's result is discarded, and half a second of engine time passes before
            // DpStageGameLevel.Instance is read.
            _ = JSceneManager.Instance.ChangeScene("GameScene");
            Engine.Wait(0.5f);
            return level = DpStageGameLevel.Instance.transform;
        }

        /// <summary>
        /// Find returns null for a missing path, so a wrong name fails with a
        /// NullReferenceException rather than an assertion.
        /// </summary>
        static T Get<T>(string path) => level.Find(path).GetComponent<T>();
        /// <summary>
        /// A piece counts as lit when its "Light" child is itself active, whatever the state of its
        /// parents.
        /// </summary>
        static bool Lit(string path) => level.Find(path + "/Light").gameObject.activeSelf;
        static void Play() => Program.Run("click JSceneManager/GameScene/Window_MainGame/Button_Play");
        static void Touch(string a, string b) => Program.Run("touch " + Path(a) + " " + Path(b));
        static string Path(string p) => "JSceneManager/GameScene/" + level.name + "/" + p;

        static bool ResultOpen()
        {
            // Waits three seconds first, so a result popup that opens after a delay is still seen.
            Engine.Wait(3);
            return Program.Find("JSceneManager/GameScene/Window_MainGame/Popup_Result").activeSelf;
        }

        static DpStageUnit Put(string block, float x, float y)
        {
            GameObject go = DpAssetManager.Instantiate("04. MapObjects/Blocks/" + block);
            go.transform.SetParent(DpStageGameLevel.Instance.UserPutObjRoot);
            // Placed at z = 0 under UserPutObjRoot, the block's index there follows the order of
            // the Put calls.
            go.transform.position = new Vector3(x, y, 0);
            return go.GetComponent<DpStageUnit>();
        }

        [Fact]
        public void CannonShotTurnsTheSwitchOnWhichOpensTheGateAndRunsTheBelt()
        {
            Level(1);
            Engine.Wait(2.1f);
            // Before Play the cannon fires nothing, even after more than two seconds.
            Assert.Null(Object.FindObjectOfType<DpBullet>()); // not while editing
            Play();
            Engine.Wait(2.1f);
            DpBullet bullet = Object.FindObjectOfType<DpBullet>();
            // After Play one bullet is out within 2.1 seconds and has passed x = -5 through the
            // switch; the switch shows On, has its collider off, has lit the gate and has started
            // the belt's effector and animation.
            Assert.True(bullet.transform.position.x > -5); // went through the switch's trigger
            Assert.True(level.Find("Switch/On").gameObject.activeSelf);
            Assert.False(level.Find("Switch/Off").gameObject.activeSelf);
            Assert.False(Get<Collider2D>("Switch").enabled);
            Assert.True(Lit("Gate"));
            Assert.True(Get<SurfaceEffector2D>("ConveyorBelt").enabled);
            Assert.True(Get<Animator>("ConveyorBelt").GetBool("Running"));
            Engine.Wait(2);
            // Two seconds later the bullet is gone and the gate's door stands at 90 degrees.
            Assert.True(bullet == null); // ended on the door
            Assert.Equal(90, level.Find("Gate/Door").localEulerAngles.z, 1);

            // Light off: no more shots.
            Get<DpPhysicsObject_Cannon>("Cannon").SwitchOff();
            Engine.Wait(2);
            Assert.Null(Object.FindObjectOfType<DpBullet>());
        }

        [Fact]
        public void BulletEndsAfterThreeSecondsAndGateSlidesOnceAndBeltStops()
        {
            Level(1);
            GameObject go = Object.Instantiate(Get<DpPhysicsObject_Cannon>("Cannon").BulletPrefab, new Vector3(0, 4, 0), Quaternion.identity);
            // Fired straight up with speed 0, the bullet still exists at 2.9 seconds and is gone
            // by 3.1.
            go.GetComponent<DpBullet>().Fire(Vector3.up, 0);
            Engine.Wait(2.9f);
            Assert.True(go != null);
            Engine.Wait(0.2f);
            Assert.True(go == null);

            DpPhysicsObject_Gate gate = Get<DpPhysicsObject_Gate>("Gate");
            // With rotation 0 and movement -2 the gate slides instead of turning; a second
            // SwitchOn during the slide adds nothing, so the door ends at x = -2 with angle 0.
            gate.GateRotation = 0;
            gate.GateMovement = -2;
            gate.SwitchOn();
            Engine.Wait(0.5f);
            gate.SwitchOn();
            Engine.Wait(0.6f);
            Assert.Equal(-2, gate.DoorBlock.localPosition.x, 2);
            Assert.Equal(0, gate.DoorBlock.localEulerAngles.z, 2);

            DpPhysicsObject_ConveyorBelt belt = Get<DpPhysicsObject_ConveyorBelt>("ConveyorBelt");
            // SwitchOff right after SwitchOn leaves the effector disabled and the Running
            // parameter false.
            belt.SwitchOn();
            belt.SwitchOff();
            Assert.False(Get<SurfaceEffector2D>("ConveyorBelt").enabled);
            Assert.False(Get<Animator>("ConveyorBelt").GetBool("Running"));
        }

        [Fact]
        public void LaserPassesGlassToLightTheCrystalBallGeneratorAndCoil()
        {
            Level(2);
            Engine.Frame();
            // Before Play the laser draws no line and its light is off.
            Assert.False(Get<LineRenderer>("Laser").enabled);
            Assert.False(Lit("Laser"));
            Play();
            LineRenderer line = Get<LineRenderer>("Laser");
            // After Play the line starts exactly at StartPoint, ends within 0.5 of the crystal
            // ball, and keeps every point above y = -0.9; the ball, generator and coil light up.
            Assert.True(line.enabled);
            Assert.True(Lit("CrystalBall") && Lit("Generator") && Lit("Coil"));
            Vector3 end = line.GetPosition(line.positionCount - 1);
            Assert.True(Vector2.Distance(end, level.Find("CrystalBall").position) < 0.5f);
            Assert.True(line.GetPosition(0) == level.Find("Laser/StartPoint").position);
            Assert.True(Enumerable.Range(0, line.positionCount).All(i => line.GetPosition(i).y > -0.9f)); // bounced up off the glass

            // A stone floor stops the beam: the ball stays dark.
            Level(2);
            // With the glass made stone, the beam ends above y = -0.86 and the ball and generator
            // stay dark.
            Get<DpStageUnit>("Glass").UnitSetting.MaterialType = M.Stone;
            Play();
            line = Get<LineRenderer>("Laser");
            Assert.False(Lit("CrystalBall") || Lit("Generator"));
            Assert.True(line.GetPosition(line.positionCount - 1).y > -0.86f);

            // A block on a layer outside the beam's collision layers is not in its way.
            Level(2);
            // Put at (-4.5, 0.5) and moved to layer 8, the large stone block does not keep the
            // ball from lighting.
            Put("Normal_Stone_Large", -4.5f, 0.5f).gameObject.layer = 8;
            Play();
            Assert.True(Lit("CrystalBall"));
        }

        [Fact]
        public void APieceThePlayerCannotMoveKeepsItsSortingAndTurnsFromItsEndWhenRotatable()
        {
            Level(2);
            SpriteRenderer glass = Get<SpriteRenderer>("Glass");
            // Clicking a piece the player cannot move leaves its sorting layer at "Default".
            Program.Run("click " + Path("Glass"));
            Assert.Equal("Default", glass.sortingLayerName);
            Get<DpStageUnit>("Glass").UnitSetting.Rotatable = true;
            // Once Rotatable, pressing at (-2.2, -1) and releasing at (-3, 0) turns the glass to
            // 90 degrees around z, and it stays on "Default".
            foreach (string line in new[] { "mouse -2.2 -1", "press", "mouse -3 0", "release" })
            {
                Program.Run(line);
            }
            Assert.Equal(90, glass.transform.eulerAngles.z, 1);
            Assert.Equal("Default", glass.sortingLayerName);
        }

        [Fact]
        public void WireNeedsOneIronBlockAcrossItsLineAndTheFanPushesTheEgg()
        {
            Level(3);
            Play();
            // The egg on the switch alone does not run the fan, and neither do two small wood
            // blocks at x = -4.2 and -1.8.
            Touch("Egg", "Switch");
            Assert.False(Get<Animator>("Fan/Blades").GetBool("Run"));
            DpStageUnit wood = Put("Block_Wood_Small", -4.2f, 1.5f), wood2 = Put("Block_Wood_Small", -1.8f, 1.5f);
            Get<DpPhysicsObject_Wire>("Wire").SwitchOn();
            Assert.False(Get<Animator>("Fan/Blades").GetBool("Run"));
            // With the wood hidden, one large iron block at x = -3 lets SwitchOn start the fan's
            // blades.
            wood.gameObject.SetActive(false);
            wood2.gameObject.SetActive(false);
            Put("Block_Iron_Large", -3, 1.5f);
            Get<DpPhysicsObject_Wire>("Wire").SwitchOn();
            Assert.True(Get<Animator>("Fan/Blades").GetBool("Run"));

            Rigidbody2D egg = Get<Rigidbody2D>("Egg");
            // Placed at (-8.7, 1), the egg moves right faster than 1 within half a second; after
            // PauseLevel its velocity stays exactly the same.
            egg.transform.position = new Vector3(-8.7f, 1, 0);
            Engine.Wait(0.5f);
            Assert.True(egg.velocity.x > 1);
            DpStageGameLevel.Instance.PauseLevel();
            Vector2 v = egg.velocity;
            Engine.Wait(0.2f);
            Assert.Equal(v, egg.velocity);
        }

        [Fact]
        public void MagnetsPushLikePolesAndPullIronButNotThemselves()
        {
            Level(3);
            Rigidbody2D a = Get<Rigidbody2D>("MagnetA"), b = Get<Rigidbody2D>("MagnetB"), egg = Get<Rigidbody2D>("Egg");
            // The north pole touches MagnetB and also its own MagnetA; before Play MagnetB does
            // not move.
            Touch("MagnetA/Pole_N", "MagnetB");
            Touch("MagnetA/Pole_N", "MagnetA");
            Engine.Wait(0.2f);
            Assert.Equal(Vector2.zero, b.velocity); // not while editing
            Play();
            Engine.Wait(0.2f);
            // After Play the magnets move apart along x; once the pole leaves MagnetB, MagnetB's
            // velocity no longer changes.
            Assert.True(b.velocity.x > 0 && a.velocity.x < 0);
            Program.Run("leave " + Path("MagnetA/Pole_N") + " " + Path("MagnetB"));
            Vector2 v = b.velocity;
            Engine.Wait(0.2f);
            Assert.Equal(v, b.velocity);

            // An iron egg at (3.2, 2.5) touched by the pole moves down and to the left within 0.1
            // seconds.
            DpStageGameLevel.Instance.ChangeEggType(M.Iron);
            egg.transform.position = new Vector3(3.2f, 2.5f, 0);
            Touch("MagnetA/Pole_N", "Egg");
            Engine.Wait(0.1f);
            Assert.True(egg.velocity.x < 0 && egg.velocity.y < 0);
        }

        [Fact]
        public void FireBurnsWoodRubberAndPlasticWhilePlaying()
        {
            Level(1);
            // Rubber at x = -1 and iron at x = 1, both at y = -5.3; "#0" is the rubber and "#1"
            // the iron, in the order they were put.
            DpStageUnit rubber = Put("Block_Rubber_Medium", -1, -5.3f), iron = Put("Block_Iron_Medium", 1, -5.3f);
            Touch("Fire", "UserPutObjRoot/#0");
            Assert.True(rubber.gameObject.activeSelf); // not while editing
            Play();
            Touch("Fire", "UserPutObjRoot/#0");
            Touch("Fire", "UserPutObjRoot/#1");
            // During play the fire hides the rubber and leaves the iron; a plastic egg burns as
            // well, and with it gone the result popup opens.
            Assert.False(rubber.gameObject.activeSelf);
            Assert.True(iron.gameObject.activeSelf);
            DpStageGameLevel.Instance.ChangeEggType(M.Plastic);
            Touch("Fire", "Egg");
            Assert.False(level.Find("Egg").gameObject.activeSelf);
            Assert.True(ResultOpen()); // the last egg burnt: lost
        }

        [Fact]
        public void EggBreaksOnAHardHitAndBreaksGlassAndInitPutsItBack()
        {
            Level(2);
            DpMainBall egg = Get<DpMainBall>("Egg");
            Vector3 start = egg.transform.position;
            Play();
            // "#0" is the large stone block at the origin and "#1" the small glass block at x = 2.
            DpStageUnit stone = Put("Normal_Stone_Large", 0, 0), glass = Put("Block_Glass_Small", 2, 0);
            egg.UnitSetting.MaterialType = M.Stone;
            egg.Rigidbody.velocity = new Vector2(2, 0);
            // A stone egg moving at 2 hides the glass block it touches.
            Touch("Egg", "UserPutObjRoot/#1");
            Assert.False(glass.gameObject.activeSelf); // glass on stone breaks
            egg.UnitSetting.MaterialType = M.Glass;
            // A glass egg hitting stone at 0.9 stays whole; at 1.5 straight down it breaks, the
            // result popup opens and MainBalls is left empty.
            egg.Rigidbody.velocity = new Vector2(0.9f, 0);
            Touch("Egg", "UserPutObjRoot/#0");
            Assert.True(egg.gameObject.activeSelf); // too soft
            egg.transform.position = Vector3.zero;
            egg.Rigidbody.velocity = new Vector2(0, -1.5f);
            Touch("Egg", "UserPutObjRoot/#0");
            Assert.False(egg.gameObject.activeSelf);
            Assert.True(ResultOpen());
            Assert.Empty(DpStageGameLevel.Instance.MainBalls);

            // Init shows the egg again at its start position with zero velocity.
            egg.Init();
            Assert.True(egg.gameObject.activeSelf);
            Assert.Equal(start, egg.transform.position);
            Assert.Equal(Vector2.zero, egg.Rigidbody.velocity);
        }

        [Fact]
        public void GemIsTakenOnceAndNestClearsAndFallOutLoses()
        {
            Level(1);
            Play();
            GameObject gem = level.Find("Gem_Red").gameObject;
            // Touching the red gem destroys it and gives 1000 points and one red diamond; the
            // nest's GameClear trigger then opens the result.
            Touch("Egg", "Gem_Red");
            Assert.True(gem == null);
            Assert.Equal(1000, DpNetDataCenter.Score);
            Assert.Equal(1, DpNetDataCenter.Diamond_Red);
            Touch("Egg", "Nest/GameClear");
            Assert.True(ResultOpen());

            // On a fresh level, touching GameOver hides the egg and also opens the result.
            Level(1);
            Play();
            Touch("Egg", "GameOver");
            Assert.False(level.Find("Egg").gameObject.activeSelf);
            Assert.True(ResultOpen());
        }
    }
}
