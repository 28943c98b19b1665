using System;
using UnityEngine;
using Zensator;

namespace Zensator.DinoPhysics
{
    [Serializable]
    public class DpNetData_StageInfo : DpNetData
    {
        /// <summary>
        /// One slot a level. Elements stay null until InitVirtualDatas fills them.
        /// </summary>
        public DpNetData_LevelInfo[] LevelInfos = new DpNetData_LevelInfo[DpNetDataCenter.MaxLevel]; 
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
