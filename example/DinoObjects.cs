// The host's part: the stage objects of the Stage 2 levels (README "Dino levels"), wired as a level maker would.
using UnityEngine;
using Zensator.DinoPhysics;
using M = Zensator.DinoPhysics.ePhysicsMaterialType;
using S = Zensator.DinoPhysics.ePhysicsObjectScale;
using T = Zensator.DinoPhysics.ePhysicsObjectType;

namespace Example
{
    public static class DinoObjects
    {
        // A lit cannon fires along y -4 at a switch; the switch turns the gate's door flat and starts the belt
        // under the nest's way; the bullet ends on the door. A fire burns what is dropped into it.
        public static void Stage2Level1(GameObject root)
        {
            GameObject bullet = Build.Prefab("04. MapObjects/Bullet", typeof(ParticleSystem), typeof(DpBullet));
            bullet.transform.localScale = Vector3.one * 0.3f;
            DpPhysicsObject_Cannon cannon = Obj<DpPhysicsObject_Cannon>(root, "Cannon", -9, -4, 100, 60, T.Cannon, M.Iron);
            cannon.LightIcon = Icon("Light", cannon.transform, true);
            cannon.BulletPrefab = bullet;
            cannon.FirePosition = Build.Go("FirePosition", cannon.transform).transform;
            cannon.FirePosition.localPosition = new Vector3(0.7f, 0, 0);
            cannon.StartSwitchOn = true;

            DpPhysicsObject_Gate gate = Obj<DpPhysicsObject_Gate>(root, "Gate", 2, -4, 40, 40, T.Gate, M.Iron, false);
            gate.LightIcon = Icon("Light", gate.transform, false);
            gate.DoorBlock = DinoLevels.Sprited("Door", gate.transform, Vector2.zero, 30, 200).transform;
            gate.DoorBlock.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 2);
            gate.GateRotation = 90;

            DpPhysicsObject_ConveyorBelt belt = Obj<DpPhysicsObject_ConveyorBelt>(root, "ConveyorBelt", 4, -1.8f, 300, 30, T.ConveyorBelt, M.Iron);
            belt.gameObject.AddComponent<SurfaceEffector2D>().speed = 2;
            belt.gameObject.AddComponent<Animator>();
            Switch(root, "Switch", -5, -4, gate.gameObject, belt.gameObject);

            GameObject fire = DinoLevels.Sprited("Fire", root.transform, new Vector2(-1, -5.5f), 150, 60);
            fire.AddComponent<ParticleSystem>();
            fire.AddComponent<DpStageTrigger>().TriggerType = eStageTriggerType.Fire;
        }

        // A lit laser aims down-right at a glass floor; the beam goes on from the glass up to a crystal ball, which
        // switches the generator on, and it the coil.
        public static void Stage2Level2(GameObject root)
        {
            GameObject go = DinoLevels.Sprited("Laser", root.transform, new Vector2(-6, 2), 60, 30);
            go.transform.localRotation = Quaternion.Euler(0, 0, -45);
            go.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.3f);
            go.AddComponent<LineRenderer>();
            DpPhysicsObject_Laser laser = go.AddComponent<DpPhysicsObject_Laser>();
            laser.LaserSetting.LightIcon = Icon("Light", go.transform, false);
            laser.LaserSetting.StartPoint = Build.Go("StartPoint", go.transform).transform;
            laser.LaserSetting.StartPoint.localPosition = new Vector3(0.7f, 0, 0);
            laser.LaserSetting.StartSwitchOn = true;
            laser.LaserSetting.CollisionLayers = 1; // the beam meets what lies on the Default layer
            Obj<DpPhysicsObject_Normal>(root, "Glass", -3, -1, 200, 30, T.Normal, M.Glass);

            DpPhysicsObject_Coil coil = Obj<DpPhysicsObject_Coil>(root, "Coil", 7, 3, 60, 100, T.Coil, M.Iron);
            coil.LightIcon = Icon("Light", coil.transform, false);
            DpPhysicsObject_Generator generator = Obj<DpPhysicsObject_Generator>(root, "Generator", 5, 3, 100, 100, T.Generator, M.Iron);
            generator.LightIcon = Icon("Light", generator.transform, false);
            generator.SwitchTargets = new[] { coil.gameObject };
            DpPhysicsObject_CrystalBall ball = Obj<DpPhysicsObject_CrystalBall>(root, "CrystalBall", 1, 3.1f, 80, 80, T.CrystalBall, M.Glass);
            ball.LightIcon = Icon("Light", ball.transform, false);
            ball.SwitchTargets = new[] { generator.gameObject };
        }

        // The egg drops on a switch that powers a wire; the wire passes it on to the fan (blowing along the switch's
        // row) only when an iron block lies across its condition line (y 1.5, x -4.2 to -1.8). Two magnets face each other with like poles.
        public static void Stage2Level3(GameObject root)
        {
            DpPhysicsObject_Fan fan = Obj<DpPhysicsObject_Fan>(root, "Fan", -11, 1, 100, 100, T.Fan, M.Iron);
            fan.transform.localRotation = Quaternion.Euler(0, 0, 180); // blows toward +x
            Build.Go("Blades", fan.transform, typeof(Animator));
            fan.Force = 300;

            DpPhysicsObject_Wire wire = Obj<DpPhysicsObject_Wire>(root, "Wire", -3, 1, 240, 10, T.Wire, M.Iron, false);
            wire.SwitchTargets = new[] { fan.gameObject };
            wire.ConditionLines = new[] { new DpPhysicsObject_Wire.NConditionLine { Point0 = Build.Go("Point0", wire.transform).transform, Point1 = Build.Go("Point1", wire.transform).transform } };
            wire.ConditionLines[0].Point0.localPosition = new Vector3(-1.2f, 0.5f, 0);
            wire.ConditionLines[0].Point1.localPosition = new Vector3(1.2f, 0.5f, 0);
            Switch(root, "Switch", -8.7f, 1, wire.gameObject);

            Magnet(root, "MagnetA", 2);
            Magnet(root, "MagnetB", 4).transform.localRotation = Quaternion.Euler(0, 0, 180);
        }

        // A magnet: a solid body and two pole fields (radius 2), N on its right, S on its left.
        static DpPhysicsObject_Magnet Magnet(GameObject root, string name, float x)
        {
            DpPhysicsObject_Magnet magnet = Obj<DpPhysicsObject_Magnet>(root, name, x, 2, 120, 40, T.Magnet, M.None);
            magnet.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
            foreach (eMagnetPoleType type in new[] { eMagnetPoleType.N, eMagnetPoleType.S })
            {
                GameObject go = Build.Go("Pole_" + type, magnet.transform);
                go.transform.localPosition = new Vector3(type == eMagnetPoleType.N ? 0.5f : -0.5f, 0, 0);
                CircleCollider2D field = go.AddComponent<CircleCollider2D>();
                field.radius = 2;
                field.isTrigger = true;
                DpMagnetPole pole = go.AddComponent<DpMagnetPole>();
                pole.PoleType = type;
                pole.MagnetForce = 2000;
                if (type == eMagnetPoleType.N)
                {
                    magnet.MagnetPoleN = pole;
                }
                else
                {
                    magnet.MagnetPoleS = pole;
                }
            }
            return magnet;
        }

        // A switch pad: a trigger box with its off icon shown.
        static void Switch(GameObject root, string name, float x, float y, params GameObject[] targets)
        {
            GameObject go = DinoLevels.Sprited(name, root.transform, new Vector2(x, y), 40, 40);
            go.AddComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.4f);
            go.GetComponent<BoxCollider2D>().isTrigger = true;
            DpStageTrigger_Switch sw = go.AddComponent<DpStageTrigger_Switch>();
            sw.SwitchOnIcon = Icon("On", go.transform, false);
            sw.SwitchOffIcon = Icon("Off", go.transform, true);
            sw.SwitchTargets = targets;
        }

        static GameObject Icon(string name, Transform parent, bool on)
        {
            GameObject go = DinoLevels.Sprited(name, parent, Vector2.zero, 30, 30);
            go.SetActive(on);
            return go;
        }

        // A level-placed stage unit without a body (box collider of its size unless solid is false).
        static U Obj<U>(GameObject root, string name, float x, float y, int px, int py, T type, M material, bool solid = true) where U : DpStageUnit
        {
            U unit = DinoLevels.Unit<U>(root, name, new Vector2(x, y), px, py, type == T.CrystalBall, null, type, material, S.Medium);
            if (!solid)
            {
                Object.DestroyImmediate(unit.GetComponent<Collider2D>());
            }
            return unit;
        }
    }
}
