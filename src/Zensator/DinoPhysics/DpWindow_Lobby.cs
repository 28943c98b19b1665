/*
 * A lobby window that shows one popup at a time from an array built in Awake and indexed by
 * ePopupType. Start reads a stage number from the URL and looks up its level count, which lets
 * later enables and the start button jump straight to the level popup. Button handlers play a
 * click sound and move between the main, stage, level, rank, user-info and tutorial popups.
 * Choosing a level stores the stage and level in DpNetDataCenter and loads the game scene.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zensator.DinoPhysics
{
    //=====================================================================================
    // The DinoPhysics 게임 로비창 단계별 관리
    //=====================================================================================
    public class DpWindow_Lobby : JWindow_base
    {
        //-------------------------------------------------------------------------------------
        // Types
        //-------------------------------------------------------------------------------------
        public enum ePopupType
        {
            Login = 0,
            SignUp,
            Main,
            Stage,
            Level,
            UserInfo,
            Rank,
            Tutorial,

            Max
        }
        [Serializable]
        public class NBaseSetting
        {
            public GameObject       StartButton;

            /// <summary>
            /// When true, AskTutorial replaces the popup opened by the start button with the
            /// tutorial prompt.
            /// </summary>
            public bool             isTutorial = false;
        }
        [Serializable]
        public class NPopupBase
        {
            public GameObject       Root;
        }
        [Serializable]
        public class NLoginPopup : NPopupBase
        {
            public GameObject       LoginPanel;
            public InputField       UserID;
            public InputField       UserPassword;
        }
        [Serializable]
        public class NSignUpPopup : NPopupBase
        {
            public GameObject       SingupPanel;
            public InputField       UserID;
            public InputField       NickName;
            public InputField       Password;
            public InputField       CheckPassword;
            public InputField       EMail;
        }
        [Serializable]
        public class NMainPopup : NPopupBase
        {

        }
        [Serializable]
        public class NStagePopup : NPopupBase
        {
            public Transform        ListViewRoot;
            public GameObject       ListViewPrefab;
        }
        [Serializable]
        public class NLevelPopup : NPopupBase
        {
            public GameObject                   Level5Root;
            public GameObject                   Level3Root;
            /// <summary>
            /// Default sizes are 5 and 3. OpenLevelWindow fills every element of the chosen array,
            /// so each element must be assigned.
            /// </summary>
            public DpListItem_LobbyLevel[]      Level5 = new DpListItem_LobbyLevel[5];
            public DpListItem_LobbyLevel[]      Level3 = new DpListItem_LobbyLevel[3];
        }
        [Serializable]
        public class NUserInfoPopup : NPopupBase
        {

        }
        [Serializable]
        public class NRankPopup : NPopupBase
        {
            public Transform        ListViewRoot;
            public GameObject       ListViewPrefab;
        }
        [Serializable]
        public class NTutorialPopup : NPopupBase
        {

        }
        //-------------------------------------------------------------------------------------
        // Fields
        //-------------------------------------------------------------------------------------
        public NBaseSetting         BaseSetting     = new NBaseSetting();
        public NLoginPopup          LoginPopup      = new NLoginPopup();
        public NSignUpPopup         SignUpPopup     = new NSignUpPopup();
        public NMainPopup           MainPopup       = new NMainPopup();
        public NStagePopup          StagePopup      = new NStagePopup();
        public NLevelPopup          LevelPopup      = new NLevelPopup();
        public NUserInfoPopup       UserInfoPopup   = new NUserInfoPopup();
        public NRankPopup           RankPopup       = new NRankPopup();
        public NTutorialPopup       TutorialPopup   = new NTutorialPopup();

        /// <summary>
        /// Entry order matches ePopupType, and OpenPopup and CloseAllPopup use every Root, so each
        /// popup needs its Root set.
        /// </summary>
        protected NPopupBase[]      _popups;
        /// <summary>
        /// Stage numbers start at 1; 0 means no stage is selected.
        /// </summary>
        protected int               _selectedStage;
        protected int               _levelCount;

        /// <summary>
        /// Set in Awake, so it points at the most recently awakened lobby.
        /// </summary>
        public static DpWindow_Lobby Instance         = null;

        //-------------------------------------------------------------------------------------
        // Event Methods
        //-------------------------------------------------------------------------------------
        public override void Awake()
        {
            base.Awake();

            Instance                                    = this;
            // Max sizes the array to eight popups, one per enum value before Max.
            _popups                                     = new NPopupBase[(int)ePopupType.Max];
            _popups[(int)ePopupType.Login]              = LoginPopup;
            _popups[(int)ePopupType.SignUp]             = SignUpPopup;
            _popups[(int)ePopupType.Main]               = MainPopup;
            _popups[(int)ePopupType.Stage]              = StagePopup;
            _popups[(int)ePopupType.Level]              = LevelPopup;
            _popups[(int)ePopupType.UserInfo]           = UserInfoPopup;
            _popups[(int)ePopupType.Rank]               = RankPopup;
            _popups[(int)ePopupType.Tutorial]           = TutorialPopup;           
        }
        // -------------------------------------
        public void Start()
        {
            var initStage       = JUtil.GetStageInUrl();
            // Values of 0 or less leave the current selection unchanged.
            if (0 < initStage)
            {
                _selectedStage  = initStage;

                var stage       = DpRoot.Instance.DataInfo_Stages;
                // Stage 3 needs at least three entries and reads index 2. If the stage is out of
                // range, the level count keeps its earlier value while the stage number is already
                // set.
                if(null == stage || stage.Length < _selectedStage)
                {
                    return;
                }

                // Unity calls OnEnable before Start for an object that is active at load. Values
                // set here are therefore seen by later enables and by the start button, not by
                // that first OnEnable.
                _levelCount     = stage[_selectedStage - 1].LevelCount;
            }
        }
        // -------------------------------------
        public override void OnEnable()
        {
            // Shows the start button and closes all popups on every enable, then reopens the
            // remembered level list if one is set.
            BaseSetting.StartButton.SetActive(true);

            CloseAllPopup();
            if (0 < _selectedStage && 0 < _levelCount)
            {
                OpenLevelWindow(_selectedStage, _levelCount);
            }
        }
        //-------------------------------------------------------------------------------------
        // Methods
        //-------------------------------------------------------------------------------------
        public void OpenPopup(ePopupType popupType)
        {
            // Only the popup whose index matches is shown. For example, Stage (3) shows entry 3
            // and hides the other seven.
            for (int i = 0; i < _popups.Length; ++i)
            {
                _popups[i].Root.SetActive(i == (int)popupType);
            }
        }
        // -------------------------------------
        public void CloseAllPopup()
        {
            foreach (var popup in _popups)
            {
                popup.Root.SetActive(false);
            }
        }
        //-------------------------------------------------------------------------------------
        // Event Methods
        //-------------------------------------------------------------------------------------
        // [ Main Popup ]
        //
        public void OnClickMain_GameStart()
        {
            JSoundManager.Instance.PlayEffectSync("ButtonClick", 1.0f);

            // When the user is not logged in, login is requested and nothing opens in this call;
            // the button has to be pressed again.
            if (false == NetworkManager.isLogin)
            {
                NetworkManager.Login();
                return;
            }

            if (0 < _selectedStage && 0 < _levelCount)
            {
                OpenLevelWindow(_selectedStage, _levelCount);
            }
            else
            {
                OpenPopup(ePopupType.Main);
            }

            // Runs last, so when the tutorial flag is set it replaces whichever popup was just
            // opened.
            AskTutorial();
        }
        // --------------------------------------
        public void OnClickMain_StageSelection()
        {
            JSoundManager.Instance.PlayEffectSync("ButtonClick", 1.0f);

            openStageWindow();
        }
        // --------------------------------------
        public void OnClickMain_Rank()
        {
            JSoundManager.Instance.PlayEffectSync("ButtonClick", 1.0f);

            OpenPopup(ePopupType.Rank);
        }
        // --------------------------------------
        public void OnClickMain_UserInfo()
        {
            JSoundManager.Instance.PlayEffectSync("ButtonClick", 1.0f);

            OpenPopup(ePopupType.UserInfo);
        }
        // --------------------------------------
        public void OnClickMain_Close()
        {
            JSoundManager.Instance.PlayEffectSync("ButtonClick", 1.0f);

            CloseAllPopup();

            // Application.Quit has no effect in the Unity editor.
            Application.Quit();
        }
        // --------------------------------------
        public void OnClickLobby_Quit()
        {
            Application.Quit();
        }
        //
        // ----------------------------------------
        // [ Stage Popup ]
        //
        protected void openStageWindow()
        {
            var stageInfos = DpRoot.Instance.DataInfo_Stages;

            // The list is rebuilt each time it opens: existing items are cleared, then one item is
            // added for each stage.
            JUtil.DestroyAllChildren(StagePopup.ListViewRoot, false);
            for (int i = 0; i < stageInfos.Length; ++i)
            {
                var item = AddListItem<DpListItem_LobbyStage>(StagePopup.ListViewPrefab, StagePopup.ListViewRoot);
                item.Initialize(stageInfos[i]);
            }

            OpenPopup(ePopupType.Stage);
        }
        // --------------------------------------
        public void OnClickStage_Close()
        {
            JSoundManager.Instance.PlayEffectSync("ButtonClick", 1.0f);

            OpenPopup(ePopupType.Main);
        }
        //
        // ----------------------------------------
        // [ Level Popup ]
        //
        public void OpenLevelWindow(int stage, int levelCount)
        {
            // The chosen stage and level count are remembered so that OnEnable and the start
            // button can reopen this list.
            _selectedStage      = stage;
            _levelCount         = levelCount;

            var levelInfo       = DpNetDataCenter.GetLevelInfos(stage);

            LevelPopup.Level5Root.SetActive(true);

            // hard code!!
            var is3Levels       = 3 == _levelCount;

            // Exactly 3 levels uses the three-item layout; any other count, such as 4 or 5, uses
            // the five-item layout. These two lines decide the final visibility of both roots.
            LevelPopup.Level3Root.SetActive(is3Levels);
            LevelPopup.Level5Root.SetActive(!is3Levels);

            DpListItem_LobbyLevel[]     levelListItems;
            if (is3Levels)
            {
                levelListItems      = LevelPopup.Level3;
            }
            else
            {
                levelListItems      = LevelPopup.Level5;
            }

            for (int i = 0; i < levelListItems.Length; ++i)
            {
                // Item i shows levelInfo[i], so levelInfo needs at least as many entries as the
                // chosen array.
                levelListItems[i].Initialize(levelInfo[i]);
            }

            OpenPopup(ePopupType.Level);
        }
        // --------------------------------------
        public void OnClickLevel_Close()
        {
            JSoundManager.Instance.PlayEffectSync("ButtonClick", 1.0f);

            // Closing the level list goes back to a freshly rebuilt stage list.
            openStageWindow();
        }
        // --------------------------------------
        public void OnClickLevel_StartGame(int level)
        {
            // The stage and level are stored in DpNetDataCenter's static properties before the
            // scene change.
            DpNetDataCenter.Stage           = _selectedStage;
            DpNetDataCenter.GameLevel       = level;

            // The scene change is not awaited, so the window closes immediately.
            AwaitExtensions.WrapErrors(JSceneManager.Instance.ChangeScene("GameScene"));
            Close();
        }
        //
        // ----------------------------------------
        // [ UserInfo Popup ]
        //
        public void OnClickUserInfo_Close()
        {
            JSoundManager.Instance.PlayEffectSync("ButtonClick", 1.0f);

            OpenPopup(ePopupType.Main);
        }
        //
        // ----------------------------------------
        // [ Rank Popup ]
        //
        public void OnClickRank_Close()
        {
            JSoundManager.Instance.PlayEffectSync("ButtonClick", 1.0f);

            OpenPopup(ePopupType.Main);
        }
        //
        // ----------------------------------------
        // [ Tutorial popup ]
        //
        public void AskTutorial()
        {
            // Closes every popup first, then shows the tutorial prompt.
            if (BaseSetting.isTutorial == true)
            {
                CloseAllPopup();
                OpenPopup(ePopupType.Tutorial);
            }
        }
        // --------------------------------------
        public void OnClick_EnterTutorial()
        {
            // The tutorial goes through the normal start path as stage 1, level 1.
            _selectedStage = 1;
            OnClickLevel_StartGame(1);
        }
        // --------------------------------------
        public void OnClick_RejectTutorial()
        {
            // Clears this window's flag, so the prompt is not shown again while the flag stays
            // false.
            BaseSetting.isTutorial = false;
            CloseAllPopup();
        }
    }
}
