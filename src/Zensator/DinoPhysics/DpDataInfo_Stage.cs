/*
 * Serializable stage description: its 1-based number, preview image and count of levels.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Zensator;

namespace Zensator.DinoPhysics
{
    [Serializable]
    public class DpDataInfo_Stage
    {
        public int Stage = 1;
        public Sprite ScreenShot;
        public int LevelCount;
    }
}
