/*
 * Serializable base for game net data, and the record of current stage, level and score behind
 * DpNetDataCenter.
 */
using System;
using UnityEngine;

namespace Zensator.DinoPhysics
{
    [Serializable]
    public class DpNetData : JNetData
    {
        public DpNetData()
        {
        }
    }

    [Serializable]
    public class DpNetData_GameState : DpNetData
    {
        public int Stage;
        public int GameLevel;
        public int GameScore;
    }
}
