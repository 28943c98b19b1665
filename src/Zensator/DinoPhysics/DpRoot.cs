using System;
using UnityEngine;
using Zensator;

namespace Zensator.DinoPhysics
{
    //=====================================================================================
    // DinoPhysics 게임의 시작 (데이터 초기화 후 로비를 엶)
    //=====================================================================================
    public class DpRoot : MonoBehaviour
    {
        [Serializable]
        public class NSetting
        {
            /// <summary>
            /// Every stage and level opens in the lobby.
            /// </summary>
            public bool             DeveloperMode = false;
        }
        //-------------------------------------------------------------------------------------
        // Fields
        //-------------------------------------------------------------------------------------
        public static DpRoot        Instance;

        public NSetting             Setting             = new NSetting();
        /// <summary>
        /// Indexed by stage - 1 (the lobby and NetworkManager read it so).
        /// </summary>
        public DpDataInfo_Stage[]   DataInfo_Stages     = new DpDataInfo_Stage[0];
        public DpDataInfo_Item[]    DataInfo_Items      = new DpDataInfo_Item[0];

        //-------------------------------------------------------------------------------------
        // Event Methods
        //-------------------------------------------------------------------------------------
        public void Awake()
        {
            Instance = this;

            DpBase.Initialize();
            DpNetDataCenter.InitVirtualDatas();
        }
        // -------------------------------------
        public void Start()
        {
            // JSceneManager has no start scene, so the lobby is opened here.
            _ = JSceneManager.Instance.ChangeScene("LobbyScene").WrapErrors();
        }
        //-------------------------------------------------------------------------------------
        // Methods
        //-------------------------------------------------------------------------------------
        /// <summary>
        /// Null when no item info has that type.
        /// </summary>
        public DpDataInfo_Item GetItemInfo(DpGameItem.eItemType itemType)
        {
            foreach (var info in DataInfo_Items)
            {
                if (info.ItemType == itemType)
                    return info;
            }
            return null;
        }
        // -------------------------------------
        public static void PauseGame()
        {
            Time.timeScale = 0.0f;
        }

        public static void ContinueGame()
        {
            Time.timeScale = 1.0f;
        }
    }
}
