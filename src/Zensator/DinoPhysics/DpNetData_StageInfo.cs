using System;
using UnityEngine;
using Zensator;

namespace Zensator.DinoPhysics
{
    [Serializable]
    public class DpNetData_StageInfo : DpNetData
    {
        /// <summary>
        /// Five slots, matching DpNetDataCenter.MaxLevel. Elements stay null until InitVirtualDatas
        /// fills them.
        /// </summary>
        public DpNetData_LevelInfo[] LevelInfos = new DpNetData_LevelInfo[5]; 
        public DpNetData_StageInfo()
        {
        }
    }

    [Serializable]
    public class DpNetData_LevelInfo : DpNetData
    {
        public bool IsUnlock;
        public int StarCount;
        public int HighScore;
    }
}
