using UnityEngine;
using Zensator;

namespace Zensator.DinoPhysics
{
    /// <summary>
    /// The game scene: shows the main game window while active and loads the level
    /// DpNetDataCenter.Stage / GameLevel under itself.
    /// </summary>
    public class DpScene_MainGame : JScene
    {
        public GameObject Window_MainGame;

        public static DpScene_MainGame Instance;

        /// <summary>
        /// One prefab per stage and level.
        /// </summary>
        public const string LevelPathFormat = "03. Stages/Stage_{0}/Level_{1}";

        private DpStageGameLevel _level;

        public void Awake()
        {
            Instance = this;
        }

        public override void OnEnable()
        {
            JSoundManager.Instance.PlayBGM(DpBase.Sound_MainGameBGM);

            base.OnEnable();
            Window_MainGame.SetActive(true);

            loadLevel();
        }

        public override void OnDisable()
        {
            Window_MainGame.SetActive(false);

            base.OnDisable();
        }

        /// <summary>
        /// The next level of the stage, else level 1 of the next stage in DpRoot's stage list.
        /// </summary>
        public bool IsValidNextLevel()
        {
            int stage, level;
            return getNextLevel(out stage, out level);
        }

        public bool OpenNextLevel()
        {
            int stage, level;
            if (false == getNextLevel(out stage, out level))
                return false;

            DpNetDataCenter.Stage = stage;
            DpNetDataCenter.GameLevel = level;
            // The blocks placed in the last level do not belong to the new one.
            DpStageGameLevel.UserPutObjDatas.Clear();
            loadLevel();
            return true;
        }

        public void RestartLevel()
        {
            loadLevel();
        }

        public void ClearUserPutObjects()
        {
            DpStageGameLevel.Instance.ClearUserPutObjects();
        }

        bool getNextLevel(out int stage, out int level)
        {
            stage = DpNetDataCenter.Stage;
            level = DpNetDataCenter.GameLevel + 1;

            var stages = DpRoot.Instance.DataInfo_Stages;
            if (stage < 1 || stages.Length < stage)
                return false;

            if (level <= stages[stage - 1].LevelCount)
                return true;

            stage++;
            level = 1;
            return stage <= stages.Length;
        }

        void loadLevel()
        {
            // The old level stops at once and is destroyed at the end of the frame.
            if (null != _level)
            {
                _level.gameObject.SetActive(false);
                Destroy(_level.gameObject);
            }

            string path = string.Format(LevelPathFormat, DpNetDataCenter.Stage, DpNetDataCenter.GameLevel);
            _level = Instantiate(DpAssetManager.LoadAsset(path), transform).GetComponent<DpStageGameLevel>();

            DpNetDataCenter.InitGameLevel(_level.GameTime);
            DpNetDataCenter.GameState = eGameState.UserEdit;
            Camera.main.orthographicSize = _level.CameraSize;

            var window = DpWindow_MainGame.Instance;
            window.InitBackground(_level.CameraSize);
            window.InitPhysicsObjectList(_level);
            window.InitStageEggMaterials(_level, DpStageGameLevel.UserBallMaterialType);
            // Play button back, result and setting popups and the egg list closed.
            window.RefreshWindow();

            if (DpWindow_Lobby.Instance.BaseSetting.isTutorial)
            {
                window.StartCoroutine(window.StartTutorial());
            }
        }
    }
}
