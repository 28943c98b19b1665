/*
 * Main in-game HUD window. Every frame it copies level, timer, score and gem counts from
 * DpNetDataCenter into text fields, and it routes button clicks to DpRoot, DpScene_MainGame and
 * DpStageGameLevel. It builds the inventory of placeable objects (each stage allowance minus what
 * the user already placed) and the egg-material list. It also drives the help, settings and result
 * popups and runs a scripted tutorial. Many handlers act only while GameState is UserEdit, and the
 * result popups switch it to Result so they open once. Settings and help pause through DpRoot on
 * open and resume on close.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;
using Newtonsoft.Json;

namespace Zensator.DinoPhysics
{
    public class DpWindow_MainGame : JWindow_base
    {
        #region Variables
        /// <summary>
        /// Set in Awake; if several instances exist, the last one to wake wins.
        /// </summary>
        public static DpWindow_MainGame Instance = null;
        /// <summary>
        /// Camera size at which the backgrounds keep scale 1; InitBackground scales them by the
        /// ratio to this value.
        /// </summary>
        const float defaultOrthographicSize = 5.4f;

        [Serializable]
        public class NInformation
        {
            public GameObject ButtonPlay;
            public GameObject ButtonPause;
            public Text Level;
            public Text Timer;
            public Text Score;
            public Text Diamond_Blue;
            public Text Diamond_Red;
        }
        public NInformation Information = new NInformation();

        [Serializable]
        public class NPhysicsObjectList
        {
            public GameObject ListPrefab;
            public Transform ListRoot;
        }
        public NPhysicsObjectList PhysicsObjectList = new NPhysicsObjectList();

        [Serializable]
        public class NEggMaterialList
        {
            public GameObject ListGroupRoot;
            public GameObject ListPrefab;
            public Transform ListRoot;
        }
        public NEggMaterialList EggMaterialList = new NEggMaterialList();

        [Serializable]
        public class NBackground
        {
            public Transform MainRoot;
            public Transform SubRoot;
            /// <summary>
            /// MaxSubSpriteCount only sets the default array length; InitBackground reads
            /// SubSprites.Length.
            /// </summary>
            public Sprite[] SubSprites = new Sprite[MaxSubSpriteCount];
            public const int MaxSubSpriteCount = 5;
            /// <summary>
            /// Shuffled sub-background indices still waiting to be shown; refilled when it runs
            /// empty.
            /// </summary>
            public Queue<int> RandomIdxQue = new Queue<int>();
            /// <summary>
            /// Index shown last; it is left out of each refilled batch, so the same image never
            /// shows twice in a row across a refill.
            /// </summary>
            public int LastIdx = 0;
        }
        public NBackground Background = new NBackground();


        [Serializable]
        public class NPopup_Help
        {
            [SerializeField]
            private GameObject _root;
            public GameObject _page_Select;
            public GameObject _page_ButtonExplain;
            public GameObject _page_ObjectExplain;

            public GameObject[] _ObjectExplainPages;
            public int _pageIndex;
            public Text _currentPage;

            /// <summary>
            /// Fires OnEventSetActivePopup, then toggles the root; whether opening or closing, it
            /// resets to the select page and hides both explain pages.
            /// </summary>
            public void SetActive(bool isActive)
            {
                JEventHandler.ExecuteEvent<bool>("OnEventSetActivePopup", isActive);
                _root.SetActive(isActive);
                _page_Select.SetActive(true);
                _page_ButtonExplain.SetActive(false);
                _page_ObjectExplain.SetActive(false);
            }
        }
        public NPopup_Help Popup_Help = new NPopup_Help();

        [Serializable]
        public class NPopup_Setting
        {
            [SerializeField]
            private GameObject _root;
            public void SetActive(bool isActive)
            {
                JEventHandler.ExecuteEvent<bool>("OnEventSetActivePopup", isActive);
                _root.SetActive(isActive);
            }
        }
        public NPopup_Setting Popup_Setting = new NPopup_Setting();

        [Serializable]
        public class NPopup_Result
        {
            [SerializeField]
            private GameObject _root;
            public GameObject[] SuccessGroup;
            public GameObject[] FailGroup;
            public Text ScoreText;
            public Text RemainTimeText;
            public Button NextLevelButton;
            /// <summary>
            /// Both arrays hold one slot per star, and maxCount is 3.
            /// </summary>
            public Image[] GradeImages = new Image[maxCount];
            public GameObject[] StarEffects = new GameObject[maxCount];
            const int maxCount = 3;

            //! 클리어, 실패
            public void SetActive(bool isActive, bool isClear)
            {
                if (isActive) // ! 활성화 될때만 갱신
                {
                    // ! 갯수 로직
                    var allCount = DpStageGameLevel.Instance.AllGemCount;
                    // Share of gems collected, e.g. 3 of 5 is 0.6 and earns 2 stars; 1.0 or more
                    // gives 3, 0.3 gives 1, and less gives 0. A failed level always gets 0. With
                    // AllGemCount 0, float division gives infinity (3 stars) if gems were taken,
                    // or NaN (0 stars) if none were.
                    var getPerCount = ((float)(DpNetDataCenter.Diamond_Blue + DpNetDataCenter.Diamond_Red) / allCount);
                    var starCount = 0;
                    if (isClear)
                    {
                        if (1.0f <= getPerCount)
                            starCount = maxCount;
                        else if (0.6f <= getPerCount)
                            starCount = maxCount - 1;
                        else if (0.3f <= getPerCount)
                            starCount = maxCount - 2;
                    }

                    // ! 별 관련 이펙트 및 내용
                    float timer = 0;
                    float delay = 0.2f;
                    for (var loop = 0; loop < maxCount; loop++)
                    {
                        // A star is shown when loop < starCount. Visible stars start transparent
                        // at scale 0 and are scheduled 0.2 seconds apart (at 0, 0.2 and 0.4), each
                        // fading and scaling to full over 0.5 seconds with its effect turned on.
                        var isLoopActive = loop <= starCount - 1;
                        GradeImages[loop].gameObject.SetActive(isLoopActive);
                        StarEffects[loop].gameObject.SetActive(false);

                        if (isLoopActive)
                        {
                            GradeImages[loop].color = new Color(1, 1, 1, 0);
                            GradeImages[loop].transform.localScale = Vector3.zero;
                            // loop is handed to Schedule as an argument rather than captured,
                            // because a for-loop variable is one shared variable and a closure
                            // over it would see its final value.
                            JScheduler.Instance.Schedule(timer, (index) =>
                            {
                                DOTween.Sequence()
                                    .Join(GradeImages[index].DOFade(1, 0.5f)
                                        .SetEase(Ease.OutCubic))
                                    .Join(GradeImages[index].transform.DOScale(1, 0.5f)
                                        .SetEase(Ease.OutCubic));
                                StarEffects[index].gameObject.SetActive(true);
                            }, loop);

                            timer += delay;
                        }
                    }

                    // Star count and clear flag are stored only when the popup opens.
                    DpNetDataCenter.SetLevelInfo(starCount, isClear);
                }

                // Everything from here runs on close as well, refreshing the texts and groups even
                // though the root is then hidden.
                JEventHandler.ExecuteEvent<bool>("OnEventSetActivePopup", isActive);

                ScoreText.text = DpNetDataCenter.Score.ToString();

                int _totalSeconds = (int)DpNetDataCenter.GameTimer;
                int minutes = _totalSeconds / 60;
                string _minutes = minutes.ToString();
                int seconds = _totalSeconds % 60;
                // Seconds get two digits, e.g. 125 seconds shows "2 : 05" and 120 shows "2 : 00";
                // minutes are not padded.
                string _seconds = seconds < 10 ? (seconds == 0 ? "00" : "0" + seconds.ToString()) : seconds.ToString();
                RemainTimeText.text = _minutes + " : " + _seconds;

                // Next level is enabled only after a clear with a next level available; otherwise
                // its label is drawn at half alpha.
                NextLevelButton.interactable = DpScene_MainGame.Instance.IsValidNextLevel() && isClear;
                NextLevelButton.transform.GetChild(0).GetComponent<Text>().color = NextLevelButton.interactable ? Color.white : new Color(1, 1, 1, 0.5f);

                foreach (var obj in SuccessGroup)
                    obj.SetActive(isClear);

                foreach (var obj in FailGroup)
                    obj.SetActive(!isClear);

                _root.SetActive(isActive);
            }
        }
        public NPopup_Result Popup_Result = new NPopup_Result();

        [Serializable]
        public class NPopupTutorial
        {
            [SerializeField]
            public GameObject Root;
            public GameObject[] Tutorials;
            public Image Background;
            public GameObject Portrait;
            public Text Dialog;
            public GameObject Arrow;
            public string DialogText;
        }
        public NPopupTutorial Popup_Tutorial = new NPopupTutorial();

        [Serializable]
        public class NMouseIcons
        {
            [SerializeField]
            public GameObject Icon_Rotating;
            public GameObject Icon_Dragging;
        }
        public NMouseIcons Mouse_Icons = new NMouseIcons();

        /// <summary>
        /// Handle to the delayed result popup started by openResultPopupImpl; OnClick_Retry stops
        /// it.
        /// </summary>
        JScheduledEvent _scheduleEvent;
        #endregion

        #region JWindow_base Implements
        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        public override void OnEnable()
        {
            base.OnEnable();
            // Every enable resets the HUD to its edit-time state.
            RefreshWindow();
        }
        #endregion

        public void RefreshWindow()
        {
            Information.ButtonPlay.SetActive(true);
            Information.ButtonPause.SetActive(false);
            Popup_Setting.SetActive(false);
            // Closing with isClear false skips the star logic and SetLevelInfo but still rewrites
            // the result texts.
            Popup_Result.SetActive(false, false);
            EggMaterialList.ListGroupRoot.SetActive(false);
        }

        public void Update()
        {
            // The HUD is rewritten every frame rather than only on change.
            UpdateInformation();
        }

        #region 인 게임
        public void InitBackground(float cameraSize)
        {
            // E.g. a camera size of 8.1 gives 1.5, so both roots are scaled by 1.5.
            float ratioBg = cameraSize / defaultOrthographicSize;

            Background.MainRoot.localScale = Vector3.one * ratioBg;
            Background.SubRoot.localScale = Vector3.one * ratioBg;

            //! 배경 만들기
            if (Background.RandomIdxQue.Count == 0)
            {
                // The refill holds every index except LastIdx in shuffled order; with 5 sprites
                // and LastIdx 2, the batch is 0, 1, 3 and 4 in some order.
                List<int> tempQue = new List<int>();

                for (int i = 0; i < Background.SubSprites.Length; i++)
                    if (i != Background.LastIdx)
                        tempQue.Add(i);

                tempQue.Shuffle();

                foreach (var elem in tempQue)
                    Background.RandomIdxQue.Enqueue(elem);
            }

            // One index is used per call, and LastIdx is updated so the next refill leaves it out.
            Background.LastIdx = Background.RandomIdxQue.Dequeue();
            Background.SubRoot.GetComponent<SpriteRenderer>().sprite = Background.SubSprites[Background.LastIdx];
        }

        public void UpdateInformation()
        {
            // Shown as stage and level, e.g. "2-3".
            Information.Level.text = $"{DpNetDataCenter.Stage}-{DpNetDataCenter.GameLevel}";

            // Same minute and second formatting as the result popup.
            int _totalSeconds = (int)DpNetDataCenter.GameTimer;
            int minutes = _totalSeconds / 60;
            string _minutes = minutes.ToString();
            int seconds = _totalSeconds % 60;
            string _seconds = seconds < 10 ? (seconds == 0 ? "00" : "0" + seconds.ToString()) : seconds.ToString();
            Information.Timer.text = _minutes + " : " + _seconds;
            Information.Score.text = $"{DpNetDataCenter.Score}";
            Information.Diamond_Blue.text = $"{DpNetDataCenter.Diamond_Blue}";
            Information.Diamond_Red.text = $"{DpNetDataCenter.Diamond_Red}";
        }

        public void OnClick_OpenSetting()
        {
            JSoundManager.Instance.PlayEffectSync("ButtonClick");
            Popup_Setting.SetActive(true);
            // The popup is shown before pausing; OnClick_CloseSetting resumes before hiding,
            // mirroring this order.
            DpRoot.PauseGame();
        }

        public void OnClick_CloseSetting()
        {
            JSoundManager.Instance.PlayEffectSync("ButtonClick");
            DpRoot.ContinueGame();
            Popup_Setting.SetActive(false);
        }

        public void OnClick_Retry(bool init)
        {
            // Stops a result popup still inside its 0.75-second delay, so it cannot appear over
            // the restarted level.
            if (_scheduleEvent != null && _scheduleEvent.IsPlay)
            {
                _scheduleEvent.Stop();
                _scheduleEvent = null;
            }

            // ContinueGame pairs with the PauseGame from OnClick_OpenSetting, since Retry can be
            // reached while the settings popup is open.
            DpRoot.ContinueGame();
            DpScene_MainGame.Instance.RestartLevel();

            Information.ButtonPlay.SetActive(true);
            Information.ButtonPause.SetActive(false);
            Popup_Setting.SetActive(false);
        }

        public void OnClick_ClearUserPutObjects()
        {
            // The guard comes before the click sound, so outside UserEdit the button stays silent.
            if (DpNetDataCenter.GameState != eGameState.UserEdit)
                return;

            JSoundManager.Instance.PlayEffectSync("ButtonClick");
            DpScene_MainGame.Instance.ClearUserPutObjects();
        }

        public void OnClick_ToLobby()
        {
            JSoundManager.Instance.PlayEffectSync("ButtonClick");
            DpRoot.ContinueGame(); // 신에서 떠날 땐 타임스케일 을 항상 되돌림
            DpStageGameLevel.UserPutObjDatas.Clear(); // ~ : 프리팹 정보만 저장하지만, 완전한 초기화를 통한 오브젝트 클린을 해줌
            JSceneManager.Instance.ChangeScene("LobbyScene").WrapErrors();
        }
        #endregion

        #region 물리 객체 컨트롤
        /// <summary>
        /// All three overloads share one rule: both arguments non-null and object type, material
        /// and scale all equal; any null gives false.
        /// </summary>
        public static bool IsSameCondition(DpListItem_PhysicsObject po, DpStageUnit su)
        {
            return null != po && null != su &&
                    po.ObjectType == su.ObjectType &&
                    po.MaterialType == su.MaterialType &&
                    po.ObjectScale == su.ObjectScale;
        }

        public static bool IsSameCondition(DpStageGameLevel.NStagePhysicsObject po, DpStageUnit su)
        {
            return po != null && null != su &&
                    po.ObjectType == su.ObjectType &&
                    po.MaterialType == su.MaterialType &&
                    po.ObjectScale == su.ObjectScale;
        }

        public static bool IsSameCondition(DpStageGameLevel.NStagePhysicsObject po, DpStageGameLevel.NStageObjectData sod)
        {
            return po != null && null != sod &&
                    po.ObjectType == sod.ObjectType &&
                    po.MaterialType == sod.MaterialType &&
                    po.ObjectScale == sod.ObjectScale;
        }

        /// <summary>
        /// Returns a placed unit to the inventory; an existing matching entry gets one more,
        /// searching children from the last one back.
        /// </summary>
        public void AddPhysicsObject(DpStageUnit stageUnit)
        {
            for (int i = PhysicsObjectList.ListRoot.childCount - 1; 0 <= i; --i)
            {
                DpListItem_PhysicsObject item = PhysicsObjectList.ListRoot.GetChild(i).GetComponent<DpListItem_PhysicsObject>();
                if (IsSameCondition(item, stageUnit))
                {
                    item.AddStack(1);
                    return;
                }
            }

            // When no entry exists, a new one with stack 1 is created for each matching
            // StagePhysicsObjects entry; the loop does not stop at the first match.
            foreach (DpStageGameLevel.NStagePhysicsObject stagePhysicsObject in DpStageGameLevel.Instance.StagePhysicsObjects)
            {
                if (IsSameCondition(stagePhysicsObject, stageUnit))
                {
                    DpListItem_PhysicsObject item = AddListItem<DpListItem_PhysicsObject>(PhysicsObjectList.ListPrefab, PhysicsObjectList.ListRoot);
                    if (null != item)
                        item.Initialize(stagePhysicsObject.ObjectType,
                                        stagePhysicsObject.MaterialType,
                                        stagePhysicsObject.ObjectScale,
                                        1);
                }
            }
        }

        /// <summary>
        /// Rebuilds the list from scratch: for each stage allowance, an entry holds its Count minus
        /// the matching objects the user already placed. E.g. Count 3 with one placed gives an
        /// entry of 2, and a result of 0 or less gives no entry.
        /// </summary>
        public void InitPhysicsObjectList(DpStageGameLevel stageGameLevel)
        {
            ClearListItem(PhysicsObjectList.ListRoot);
            DpStageGameLevel.NStagePhysicsObject[] stagePhysicsObjects = stageGameLevel.StagePhysicsObjects;
            // UserPutObjDatas is static, so it is not tied to one level instance; OnClick_ToLobby
            // clears it.
            List<DpStageGameLevel.NStageObjectData> userPutObjDatas = DpStageGameLevel.UserPutObjDatas;
            foreach (DpStageGameLevel.NStagePhysicsObject stagePhysicsObject in stagePhysicsObjects)
            {
                int iPhysicsObjectCount = stagePhysicsObject.Count;

                foreach (DpStageGameLevel.NStageObjectData userPutObjData in userPutObjDatas)
                {
                    if (IsSameCondition(stagePhysicsObject, userPutObjData))
                    {
                        iPhysicsObjectCount--;
                    }
                }

                if (0 < iPhysicsObjectCount)
                {
                    var item = AddListItem<DpListItem_PhysicsObject>(PhysicsObjectList.ListPrefab, PhysicsObjectList.ListRoot);
                    if (null != item)
                        item.Initialize(stagePhysicsObject.ObjectType,
                                        stagePhysicsObject.MaterialType,
                                        stagePhysicsObject.ObjectScale,
                                        iPhysicsObjectCount);
                }
            }
        }
        #endregion

        #region 알 속성 변화
        /// <summary>
        /// Creates one entry per stage egg material and clicks each as it is added, so the last
        /// one's click comes last. If startEggMaterialType matches an entry, that entry is clicked
        /// once more at the end. With the default None, no entry is clicked again unless the stage
        /// lists None.
        /// </summary>
        public void InitStageEggMaterials(DpStageGameLevel stageGameLevel, ePhysicsMaterialType startEggMaterialType = ePhysicsMaterialType.None)
        {
            ClearListItem(EggMaterialList.ListRoot);

            var materialList = stageGameLevel.StageEggMaterials;
            DpListItem_StageEggMaterial startItem = null;
            foreach (var elem in materialList)
            {
                DpListItem_StageEggMaterial item = AddListItem<DpListItem_StageEggMaterial>(EggMaterialList.ListPrefab, EggMaterialList.ListRoot);
                item.Initialize(elem);
                item.OnClick_Item();

                if (startEggMaterialType == elem)
                    startItem = item;
            }
            if (null != startItem)
                startItem.OnClick_Item();
        }

        public void OnClick_StageEggMaterial(bool playSound = false)
        {
            if (DpNetDataCenter.GameState != eGameState.UserEdit)
                return;

            if (playSound)
                JSoundManager.Instance.PlayEffectSync("ButtonClick");

            // Toggles the list open or closed, and only in UserEdit.
            EggMaterialList.ListGroupRoot.SetActive(!EggMaterialList.ListGroupRoot.activeSelf);
        }
        #endregion

        #region Help, Info
        /// <summary>
        /// Works only in UserEdit; opening pauses the game and closing resumes it, and
        /// Popup_Help.SetActive returns to the select page either way.
        /// </summary>
        public void OnClick_Help(bool isOpen)
        {
            if (DpNetDataCenter.GameState != eGameState.UserEdit)
                return;

            JSoundManager.Instance.PlayEffectSync("ButtonClick");

            if (isOpen == true)
            {
                DpRoot.PauseGame();
            }
            else
            {
                DpRoot.ContinueGame();
            }

            Popup_Help.SetActive(isOpen);
        }

        #region Info 버튼
        public void OnClick_Help_ButtonExplain()
        {
            ClearHelpPage();

            Popup_Help._page_ButtonExplain.SetActive(true);
        }
        #endregion

        #region Info 오브젝트
        public void OnClick_Help_ObjectExplain()
        {
            ClearHelpPage();

            //! 초기화 작업
            Popup_Help._page_ObjectExplain.SetActive(true);
            // Always restarts at the first page; _ObjectExplainPages needs at least one page.
            Popup_Help._pageIndex = 0;

            foreach (var page in Popup_Help._ObjectExplainPages)
                page.SetActive(false);

            //! 실제 페이지 보여주기
            Popup_Help._ObjectExplainPages[0].SetActive(true);
            Popup_Help._currentPage.text = $"{Popup_Help._pageIndex + 1} / {Popup_Help._ObjectExplainPages.Length}";
        }
        #endregion

        #region Help 공용
        public void ClearHelpPage()
        {
            Popup_Help._page_Select.SetActive(true);
            Popup_Help._page_ButtonExplain.SetActive(false);
            Popup_Help._page_ObjectExplain.SetActive(false);
        }

        /// page: -1, 1
        public void OnClick_ChangePage(int page)
        {
            //! 초기화 작업
            var maxPageCount = Popup_Help._ObjectExplainPages.Length;

            // Moves past either end are ignored, e.g. with 4 pages a +1 on index 3 does nothing,
            // which keeps the index in 0..3 for steps of one.
            if (Popup_Help._pageIndex == 0 && page < 0) // ! 첫 페이지는 이전페이지 없음
                return;

            if (Popup_Help._pageIndex == maxPageCount - 1 && 0 < page) // ! 마지막 페이지는 다음 페이지 없음
                return;

            //! 페이지 전환
            Popup_Help._pageIndex += page;
            // All pages are hidden before the new one is shown, so only one page is visible.
            for (int i = 0; i < maxPageCount; i++)
            {
                Popup_Help._ObjectExplainPages[i].SetActive(false);
            }

            //! 실제 페이지 보여주기
            Popup_Help._ObjectExplainPages[Popup_Help._pageIndex].SetActive(true);
            Popup_Help._currentPage.text = $"{Popup_Help._pageIndex + 1} / {maxPageCount}";
        }
        #endregion
        #endregion

        #region Popup : Result
        public void OpenRetryPopup()
        {
            // This guard and the state change make only the first of OpenRetryPopup or
            // OpenResultPopup take effect for one result.
            if (DpNetDataCenter.GameState == eGameState.Result)
                return;

            DpNetDataCenter.GameState = eGameState.Result;

            openResultPopupImpl(false);
        }

        public void OpenResultPopup()
        {
            if (DpNetDataCenter.GameState == eGameState.Result)
                return;

            DpNetDataCenter.GameState = eGameState.Result;

            openResultPopupImpl(true);

            // The clear is reported through NetworkManager only on this success path and only for
            // non-guest logins.
            if (!NetworkManager.isGuestLogin)
                NetworkManager.StageClear(0, DpNetDataCenter.Stage, DpNetDataCenter.GameLevel);
        }

        private void openResultPopupImpl(bool isClear)
        {
            // The popup appears after 0.75 seconds; the handle is kept so OnClick_Retry can cancel
            // it.
            _scheduleEvent = JScheduler.Instance.Schedule(0.75f, () =>
            {
                Popup_Result.SetActive(true, isClear);
            });
        }

        public void OnClickResult_NextLevel()
        {
            JSoundManager.Instance.PlayEffectSync("ButtonClick");

            // The result popup stays open if OpenNextLevel reports failure.
            if (false == DpScene_MainGame.Instance.OpenNextLevel())
                return;

            Popup_Result.SetActive(false, false);
        }
        #endregion

        #region Time Pause
        public void OnClick_Play()
        {
            JSoundManager.Instance.PlayEffectSync("ButtonClick");
            // Play and pause swap which of the two buttons is visible.
            DpStageGameLevel.Instance.PlayLevel();

            Information.ButtonPlay.SetActive(false);
            Information.ButtonPause.SetActive(true);
        }

        public void OnClick_Pause()
        {
            JSoundManager.Instance.PlayEffectSync("ButtonClick");
            DpStageGameLevel.Instance.PauseLevel();

            Information.ButtonPlay.SetActive(true);
            Information.ButtonPause.SetActive(false);
        }
        #endregion

        #region Hint
        public void OnClick_Hint()
        {
            if (DpNetDataCenter.GameState != eGameState.UserEdit)
                return;

            JSoundManager.Instance.PlayEffectSync("ButtonClick");

            DpStageGameLevel.Instance.ShowHint();
        }
        #endregion

        #region Tutorial
        /// <summary>
        /// Runs the five steps in order, each waiting for the player, then calls ReleaseTutorial.
        /// The coroutines run on this window, so the StopAllCoroutines in ReleaseTutorial ends any
        /// that are still running.
        /// </summary>
        public IEnumerator StartTutorial()
        {
            InitTutorial();
            yield return StartCoroutine(HowtoBlockPlacing());
            yield return StartCoroutine(HowtoBlockRotating());
            yield return StartCoroutine(HowtoChangeEgg());
            yield return StartCoroutine(HowtoRemoveAll());
            yield return StartCoroutine(HowtoPlay());
            ReleaseTutorial();
        }

        public void InitTutorial()
        {
            Popup_Tutorial.Root.SetActive(true);
            // The flag lives on the lobby window and is cleared again in ReleaseTutorial.
            DpWindow_Lobby.Instance.BaseSetting.isTutorial = true;

            foreach (var tutoInfo in Popup_Tutorial.Tutorials)
                tutoInfo.SetActive(false);

            CloseDialog();
            // The HUD buttons and the trash button start disabled, and each step enables only what
            // it needs.
            ActivateButtons(false, false);
            Popup_Tutorial.Arrow.SetActive(false);
        }

        public void ReleaseTutorial()
        {
            DpStageGameLevel.Instance.ClearUserPutObjects();
            DpWindow_Lobby.Instance.BaseSetting.isTutorial = false;
            ActivateButtons(true, true);
            ActivatePlayerObj(true, true);

            // StopAllCoroutines ends every coroutine on this window, including a running
            // StartTutorial when quitting early. DOTween.KillAll stops all tweens, not only
            // tutorial ones. The root is destroyed rather than hidden.
            StopAllCoroutines();
            DOTween.KillAll();
            Destroy(Popup_Tutorial.Root);
        }

        //! 블럭 놓는 방법, 딱 놓아지는 곳에 놓으면 성공
        public IEnumerator HowtoBlockPlacing()
        {
            // Every step follows the same pattern: BlockRaycast is on while the dialog prints and
            // off while the player acts.
            BlockRaycast(true);
            ActivatePlayerObj(true, false);
            OpenDialog();
            yield return new WaitForSeconds(1.0f);
            yield return StartCoroutine(PrintDialog("게임 방법에 대해 설명해줄게"));
            yield return StartCoroutine(PrintDialog("우선 블록 놓는 법에 대해 알아볼까?"));
            yield return StartCoroutine(PrintDialog("아래의 블록아이콘을 누르고 원하는 위치에 옮긴 후\n떼면 그 자리에 블록이 놓여"));
            yield return StartCoroutine(PrintDialog("블록이 이동 중일 때는 십자모양 화살표가 나오니까\n제대로 누르고 있는지 확인할 수 있어"));
            yield return StartCoroutine(PrintDialog("그럼 직접 한 번 해볼까?\n표시된 위치에 블록을 놓아줘"));

            ShowPath(true);
            CloseDialog();
            BlockRaycast(false);
            // CheckCorretPlace runs every frame; a wrong drop clears the placed objects so the
            // player tries again.
            yield return new WaitUntil(() => CheckCorretPlace());

            // After placing, the inventory is hidden and placed blocks are locked until the
            // rotation step unlocks them.
            ActivatePlayerObj(false, false);
            ChangeBlockState(false, false);
            ShowPath(false);
            Debug.Log("HowtoBlockPlacing End");
        }

        //! 블럭 회전, 원하는 각도가 될 때까지 튜토리얼이 안넘어감
        public IEnumerator HowtoBlockRotating()
        {
            BlockRaycast(true);
            OpenDialog();
            yield return new WaitForSeconds(1.0f);
            yield return StartCoroutine(PrintDialog("그럼 이번엔 블록을 회전하는 방법을 알려줄게"));
            yield return StartCoroutine(PrintDialog("블록을 움직인 후 일정시간동안 양끝에 빛나는 부분이 보일거야"));
            //! 양 끝의 빛이 나는 부분을 드래그하거나 위치에 찍으면 회전할 수 있을거야!!
            yield return StartCoroutine(PrintDialog("빛나는 부분을 누르면 회전하는 화살표가 보이고\n그 상태에서 움직이면 블록을 회전시킬 수 있어"));
            yield return StartCoroutine(PrintDialog("그럼 직접 해보도록 하자\n블록을 30도이상 돌려줘", false));
            CloseDialog();
            BlockRaycast(false);
            ShowRotatingPos(true);
            // Rotation is enabled only here; CheckRotating and ShowRotatingPos need the block from
            // the previous step as child 0 of UserPutObjRoot.
            ChangeBlockState(true, true);
            yield return new WaitUntil(() => CheckRotating(30.0f));

            ChangeBlockState(false, false);
            ShowRotatingPos(false);
            Debug.Log("HowtoBlockRotating End");
        }

        //! 달걀 재질 바꾸기
        public IEnumerator HowtoChangeEgg()
        {
            BlockRaycast(true);
            OpenDialog();
            yield return new WaitForSeconds(1.0f);
            yield return StartCoroutine(PrintDialog("블록을 놓아보았으니 이번엔 알 재질 바꿔보자"));
            yield return StartCoroutine(PrintDialog("왼쪽 아래에 있는 박스를 클릭하면 알 재질을 선택할 수 있어"));

            yield return StartCoroutine(PrintDialog("스테이지마다 선택할 수 있는 알이 달라\n그러니까 없다고 당황하지 말아줘"));
            yield return StartCoroutine(PrintDialog("그럼 알 재질을 바꿔보자\n알 재질을 플라스틱으로 바꿔줘"));
            CloseDialog();
            BlockRaycast(false);
            // Only the egg button is enabled, while the inventory stays hidden.
            ActivatePlayerObj(false, true);
            yield return new WaitUntil(() => CheckMaterial());

            Debug.Log("HowtoChangeEgg End");
        }

        //! 전체 제거
        public IEnumerator HowtoRemoveAll()
        {
            BlockRaycast(true);
            OpenDialog();
            yield return new WaitForSeconds(1.0f);
            yield return StartCoroutine(PrintDialog("블록을 놓은 것들이 마음에 안들어서 없앨라면\n오른쪽 아래에 있는 쓰레기통 버튼을 눌러줘"));
            yield return StartCoroutine(PrintDialog("그러면 놓아져 있던 모든 블록들이 가방으로 다시 돌아올거야"));
            CloseDialog();
            BlockRaycast(false);
            Debug.Log("HowtoRemoveAll End");
        }

        //! 재생: 재생하면 놔뒀던 오브젝트 다시 동작함
        public IEnumerator HowtoPlay()
        {
            BlockRaycast(true);
            OpenDialog();
            yield return new WaitForSeconds(1.0f);
            yield return StartCoroutine(PrintDialog("블록을 원하는 곳에 모두 놓았으면\n오른쪽 위에 있는 재생모양을 아이콘을 누르면 돼"));
            yield return StartCoroutine(PrintDialog("그러면 바로 멈춰있던 물체들이 움직이게 될거야"));
            yield return StartCoroutine(PrintDialog("맵에 있는 모든 것들을 이용해서 나를 둥지로 넣으면\n스테이지를 클리어할 수 있어"));
            yield return StartCoroutine(PrintDialog("그럼 이제 알려준 것들을 이용하여 스테이지를 클리어해보자"));
            yield return StartCoroutine(PrintDialog("원래 스테이지마다 블록을 놓을 수 있는 시간이 제한되어 있지만\n이번에는 멈춰놓았으니 천천히 조작법을 익혀봐"));

            CloseDialog();
            // The last step unlocks dragging, rotating, the inventory and the egg button;
            // ReleaseTutorial then re-enables the HUD buttons.
            ChangeBlockState(true, true);
            BlockRaycast(false);
            ActivatePlayerObj(true, true);
            Debug.Log("HowtoPlay End");
        }

        public bool CheckCorretPlace()
        {
            // Both positions are compared in world units: the mouse goes through the camera, and
            // TargetPos goes via screen space into its own rect plane.
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            GameObject targetPos = GameObject.Find("TargetPos");
            var targetScreenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, targetPos.transform.position);
            Vector3 targetPosInWorld = Vector3.zero;
            RectTransformUtility.ScreenPointToWorldPointInRectangle(targetPos.GetRectTransform(), targetScreenPos, Camera.main, out targetPosInWorld);

            float distance = Vector2.Distance(targetPosInWorld, mousePos);

            // Acts only on the release frame with something placed: a drop within 1 world unit
            // passes, otherwise the placed objects are cleared and the check keeps failing until a
            // good drop.
            if (DpStageGameLevel.Instance.UserPutObjRoot.childCount != 0 && Input.GetMouseButtonUp(0))
            {
                if (distance < 1.0f)
                {
                    return true;
                }
                else
                {
                    DpStageGameLevel.Instance.ClearUserPutObjects();
                    return false;
                }
            }

            return false;
        }

        public bool CheckRotating(float destAngle)
        {
            var unit = DpStageGameLevel.Instance.UserPutObjRoot.GetChild(0).GetComponent<DpStageUnit>();
            // Vector2.Angle is unsigned, 0..180, so turning 30 degrees either way passes, and
            // Math.Abs lets a negative target count the same.
            float rotationAngle = Vector2.Angle(Vector2.right, unit.transform.right);

            return rotationAngle >= Math.Abs(destAngle);
        }

        public bool CheckMaterial()
        {
            // True only when the first main ball is Plastic, as the dialog asks. Needs MainBalls to
            // hold at least one entry.
            if (DpStageGameLevel.Instance.MainBalls[0].MaterialType != ePhysicsMaterialType.Plastic)
                return false;

            return true;
        }

        /// <summary>
        /// Toggles the placing hint under Tutorials[0]. Turning it off kills all tweens, including
        /// the endless loops (SetLoops(-1)) started below.
        /// </summary>
        public void ShowPath(bool isPlay)
        {
            Popup_Tutorial.Tutorials[0].SetActive(isPlay);
            var targetPos = Popup_Tutorial.Tutorials[0].transform.Find("TargetPos");
            targetPos.gameObject.SetActive(isPlay);
            var arrow = Popup_Tutorial.Tutorials[0].transform.Find("Arrow");
            arrow.gameObject.SetActive(isPlay);
            var finger = Popup_Tutorial.Tutorials[0].transform.Find("Finger");
            finger.gameObject.SetActive(isPlay);

            if (!isPlay)
            {
                DOTween.KillAll();
                return;
            }

            //! 화살표 애니메이션
            arrow.transform.DOJump(arrow.transform.position + new Vector3(0, 1.0f, 0), 0.5f, 1, 0.5f)
                .SetLoops(-1);

            //! 타겟 위치 애니메이션
            targetPos.transform.DOPunchScale(new Vector3(1.05f, 1.05f, 1.05f), 2.0f, 1)
                .SetEase(Ease.Linear)
                .SetLoops(-1);

            //! 손가락 애니메이션
            finger.transform.DOMove(targetPos.transform.position - new Vector3(0, 0.5f, 0), 1.0f)
                .SetLoops(-1, LoopType.Restart);
        }

        /// <summary>
        /// Starts ShowRotateSpot with argument 20.0 on the first placed object and bounces the
        /// finger 0.5 units up and back at its first FXs entry; a placed object is needed even when
        /// turning off.
        /// </summary>
        public void ShowRotatingPos(bool isPlay)
        {
            Popup_Tutorial.Tutorials[0].SetActive(isPlay);
            var putObj = DpStageGameLevel.Instance.UserPutObjRoot.GetChild(0).GetComponent<DpStageUnit>();
            var finger = Popup_Tutorial.Tutorials[0].transform.Find("Finger");
            finger.gameObject.SetActive(isPlay);

            if (!isPlay)
            {
                DOTween.KillAll();
                return;
            }

            //! 광채나기
            StartCoroutine(putObj.ShowRotateSpot(20.0f));

            //! 손가락 위치
            finger.transform.position = putObj.FXs[0].transform.position;
            finger.transform.DOMove(finger.transform.position + new Vector3(0, 0.5f, 0), 1.0f)
                .SetLoops(-1, LoopType.Yoyo);
        }

        public void MaskingTrashcan(bool isPlay)
        {

        }

        public void CloseDialog()
        {
            Popup_Tutorial.Dialog.text = "";
            Popup_Tutorial.Portrait.SetActive(false);
            Popup_Tutorial.Dialog.gameObject.SetActive(false);
            Popup_Tutorial.Background.DOFillAmount(0, 0.5f);
            Popup_Tutorial.Background.gameObject.SetActive(false);
        }

        public void OpenDialog()
        {
            Popup_Tutorial.Dialog.gameObject.SetActive(true);
            Popup_Tutorial.Background.gameObject.SetActive(true);
            Popup_Tutorial.Dialog.text = "";
            // Text is cleared before the fill grows to 1 over 0.5 seconds, so PrintDialog starts
            // from an empty box.
            Popup_Tutorial.Background.DOFillAmount(1, 0.5f);
            Popup_Tutorial.Portrait.SetActive(true);
        }

        public IEnumerator PrintDialog(string str, bool closeDialog = false, float closeDialogTimer = 0.0f)
        {
            Popup_Tutorial.DialogText = str;
            Popup_Tutorial.Dialog.text = "";
            bool isComplete = false;
            // The text types out linearly over 1 second. A click ends the wait early, and
            // DOTween.CompleteAll then finishes the typing at once, along with every other running
            // tween.
            Popup_Tutorial.Dialog.DOText(str, 1.0f).SetEase(Ease.Linear)
                .onComplete = () => { isComplete = true; };

            System.Func<bool, bool, bool> end = (seqEnd, click) => { return seqEnd | click; };
            yield return new WaitUntil(() => end(isComplete, Input.GetMouseButtonDown(0)));

            DOTween.CompleteAll();

            // The arrow marks complete text. The next waits need a release, a fresh press and
            // another release, so the click that skipped the typing cannot also advance the
            // dialog.
            ShowDialogArrow(true);
            Debug.Log("PrintDialog 01 End");

            //! Input을 시간 차이를 줘서 체크하기 위해 WaitUntil() 사용 불가
            yield return new WaitWhile(() => Input.GetMouseButton(0));
            yield return new WaitUntil(() => Input.GetMouseButtonDown(0));
            yield return new WaitWhile(() => Input.GetMouseButton(0));

            Debug.Log("PrintDialog 02 End");

            // With closeDialog set, the box closes after closeDialogTimer seconds; the tutorial
            // steps call CloseDialog themselves instead.
            if (closeDialog)
            {
                yield return new WaitForSeconds(closeDialogTimer);
                CloseDialog();
            }

            ShowDialogArrow(false);
        }

        public void ShowDialogArrow(bool isActive)
        {
            Popup_Tutorial.Arrow.SetActive(isActive);
        }

        /// <summary>
        /// Toggles the child named BlockRaycast under the tutorial root.
        /// </summary>
        public void BlockRaycast(bool isActive)
        {
            var go = Popup_Tutorial.Root.transform.Find("BlockRaycast");
            go.gameObject.SetActive(isActive);
        }

        public void ActivateButtons(bool isActive, bool isRemoveButtonActive)
        {
            string[] go = new string[] { "Help", "Play", "Hint", "Setting" };

            List<Button> buttons = new List<Button>();

            // Looks up Button_Help, Button_Play, Button_Hint and Button_Setting by name;
            // GameObject.Find returns only active objects, so these must be active when this runs.
            for (int i = 0; i < go.Length; i++)
            {
                Button button = GameObject.Find($"Button_{go[i]}").GetComponent<Button>();
                buttons.Add(button);
            }

            foreach (Button button in buttons)
            {
                button.interactable = isActive;
            }

            // Trash is set from its own flag so it can differ from the other buttons.
            GameObject.Find("Trash").GetComponent<Button>().interactable = isRemoveButtonActive;
        }

        public void ChangeBlockState(bool isDraggable, bool isRotatable)
        {
            int putObjCount = DpStageGameLevel.Instance.UserPutObjRoot.childCount;
            List<DpStageUnit> putObj = new List<DpStageUnit>();
            // Every placed object under UserPutObjRoot gets its dragging state reset to None and
            // both flags set.
            for (int i = 0; i < putObjCount; i++)
            {
                putObj.Add(DpStageGameLevel.Instance.UserPutObjRoot.GetChild(i).GetComponent<DpStageUnit>());
            }

            foreach (DpStageUnit elem in putObj)
            {
                elem.DraggingState = DpStageUnit.eDraggingState.None;
                elem.UnitSetting.Draggable = isDraggable;
                elem.UnitSetting.Rotatable = isRotatable;
            }
        }

        public void ActivatePlayerObj(bool isActiveBlockPlacing, bool isActiveEggChanging)
        {
            // Egg button interactability and the inventory viewport's active state are set
            // independently of each other.
            GameObject go = GameObject.Find("Inventory_Area");
            GameObject eggchange = go.transform.Find("EggGroup/Button_EggGroup").gameObject;
            GameObject blocks = go.transform.Find("Inventory/Viewport").gameObject;

            eggchange.GetComponent<Button>().interactable = isActiveEggChanging;
            blocks.SetActive(isActiveBlockPlacing);

        }

        public void OnClick_QuitTutorial()
        {
            // The tutorial is torn down before the scene change.
            ReleaseTutorial();
            OnClick_ToLobby();
        }
        #endregion
    }
}
