/*
 * Shared string keys: sound names passed to JSoundManager and one event name, plus a
 * ReleaseVersion flag. Initialize has an empty body.
 */
using UnityEngine;
using Zensator;

namespace Zensator.DinoPhysics
{
    public class DpBase
    {
        public static bool ReleaseVersion = false;

        public static void Initialize()
        {
        }

        public const string Sound_LobbyBGM = "LobbyBGM";
        public const string Sound_MainGameBGM = "MainGameBGM";

        public const string Sound_ButtonClick = "ButtonClick";

        public const string Sound_CollisionGem = "CollisionGem";

        public const string OnEventSetActivePopup = "OnEventSetActivePopup";
    }
}
