/*
 * Root of one loaded level prefab, reachable through the static Instance. Awake gathers the balls
 * and the gem count, Start rebuilds the blocks the player placed earlier and pauses every unit,
 * and Update counts down the placing time. PlayLevel and PauseLevel switch the game state and
 * every unit together. The static UserPutObjDatas and UserBallMaterialType survive a reload:
 * PlayLevel writes the blocks when editing ends, the next Start rebuilds them, and
 * ClearUserPutObjects empties both the scene and the record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zensator;

namespace Zensator.DinoPhysics
{
    //=====================================================================================
    // DinoPhysics 레벨 (각 레벨 프리팹의 루트)
    //=====================================================================================
    public class DpStageGameLevel : MonoBehaviour
    {
        //-------------------------------------------------------------------------------------
        // Types
        //-------------------------------------------------------------------------------------
        /// <summary>
        /// One kind of block in the level's bag, and how many of it.
        /// </summary>
        [Serializable]
        public class NStagePhysicsObject
        {
            public ePhysicsObjectType       ObjectType;
            public ePhysicsMaterialType     MaterialType;
            public ePhysicsObjectScale      ObjectScale;
            public int                      Count = 1;
        }
        /// <summary>
        /// A block the player placed, with its world pose.
        /// </summary>
        [Serializable]
        public class NStageObjectData
        {
            public ePhysicsObjectType       ObjectType;
            public ePhysicsMaterialType     MaterialType;
            public ePhysicsObjectScale      ObjectScale;
            /// <summary>
            /// World pose, read from child.position and child.rotation, so it is kept whatever
            /// UserPutObjRoot's own transform is.
            /// </summary>
            public Vector3                  Position;
            public Quaternion               Rotation;
        }
        //-------------------------------------------------------------------------------------
        // Fields
        //-------------------------------------------------------------------------------------
        public static DpStageGameLevel      Instance;

        /// <summary>
        /// Kept across Retry; cleared on the way to the lobby and to the next level.
        /// </summary>
        public static List<NStageObjectData> UserPutObjDatas    = new List<NStageObjectData>();
        /// <summary>
        /// None until an egg list item sets it; DpScene_MainGame passes it to InitStageEggMaterials
        /// on every load.
        /// </summary>
        public static ePhysicsMaterialType  UserBallMaterialType = ePhysicsMaterialType.None;

        /// <summary>
        /// Parent of placed blocks; PlayLevel records only its direct children and
        /// ClearUserPutObjects destroys them.
        /// </summary>
        public Transform                    UserPutObjRoot;
        public NStagePhysicsObject[]        StagePhysicsObjects = new NStagePhysicsObject[0];
        public ePhysicsMaterialType[]       StageEggMaterials   = new ePhysicsMaterialType[0];
        public GameObject                   Hint;
        /// <summary>
        /// Seconds to place blocks before the level plays by itself.
        /// </summary>
        public float                        GameTime            = 60.0f;
        /// <summary>
        /// DpScene_MainGame copies this into Camera.main.orthographicSize and sizes the background
        /// from it.
        /// </summary>
        public float                        CameraSize          = 5.4f;

        [HideInInspector]
        public List<DpMainBall>             MainBalls           = new List<DpMainBall>();
        [HideInInspector]
        public int                          AllGemCount;

        //-------------------------------------------------------------------------------------
        // Event Methods
        //-------------------------------------------------------------------------------------
        public void Awake()
        {
            Instance        = this;

            // GetComponentsInChildren skips inactive children, so only balls active at Awake are
            // tracked; RemoveBall shrinks this list.
            MainBalls       = new List<DpMainBall>(GetComponentsInChildren<DpMainBall>());
            // Counted at Awake, before Start adds restored blocks, and only over active children.
            AllGemCount     = GetComponentsInChildren<DpGameItem>().Length;
        }
        // -------------------------------------
        /// <summary>
        /// Runs after every unit's OnEnable, so their rigidbodies are known when they pause.
        /// </summary>
        public void Start()
        {
            foreach (var data in UserPutObjDatas)
            {
                // For example Block, Wood and Medium give "04.
                // MapObjects/Blocks/Block_Wood_Medium".
                string blockPath    = string.Format("04. MapObjects/Blocks/{0}_{1}_{2}", data.ObjectType, data.MaterialType, data.ObjectScale);
                var unit            = DpAssetManager.Instantiate(blockPath).GetComponent<DpStageUnit>();
                // Restored blocks can be moved and turned again, as they could before the retry.
                unit.UnitSetting.Draggable = true;
                unit.UnitSetting.Rotatable = true;
                // The pose is set after parenting and in world space, so it matches what PlayLevel
                // recorded.
                unit.transform.SetParent(UserPutObjRoot);
                unit.transform.position = data.Position;
                unit.transform.rotation = data.Rotation;
            }

            // Runs after the rebuild, so restored blocks under this level are paused as well.
            foreach (var unit in GetComponentsInChildren<DpStageUnit>())
            {
                unit.Pause();
            }
        }
        // -------------------------------------
        /// <summary>
        /// Placing time runs out only while editing and outside the tutorial; at 0 the level plays.
        /// </summary>
        public void Update()
        {
            // The timer halts while playing, paused, showing the result or in the tutorial.
            if (DpNetDataCenter.GameState != eGameState.UserEdit || DpWindow_Lobby.Instance.BaseSetting.isTutorial)
            {
                return;
            }

            // Time.deltaTime scales with Time.timeScale, so DpRoot.PauseGame (scale 0) also
            // freezes the countdown.
            DpNetDataCenter.GameTimer -= Time.deltaTime;
            if (DpNetDataCenter.GameTimer <= 0.0f)
            {
                // Clamped at zero; while the state stays UserEdit, OnClick_Play is called again
                // each frame.
                DpNetDataCenter.GameTimer = 0.0f;
                DpWindow_MainGame.Instance.OnClick_Play();
            }
        }
        //-------------------------------------------------------------------------------------
        // Methods
        //-------------------------------------------------------------------------------------
        public void PlayLevel()
        {
            // Recorded only when leaving the edit phase, so a Pause and Play keeps the placed pose.
            if (DpNetDataCenter.GameState == eGameState.UserEdit)
            {
                // Cleared first, so the record holds only the current placement.
                UserPutObjDatas.Clear();
                // Direct children only; a child without a DpStageUnit is left out of the record.
                foreach (Transform child in UserPutObjRoot)
                {
                    var unit = child.GetComponent<DpStageUnit>();
                    if (null == unit)
                        continue;

                    UserPutObjDatas.Add(new NStageObjectData
                    {
                        ObjectType      = unit.ObjectType,
                        MaterialType    = unit.MaterialType,
                        ObjectScale     = unit.ObjectScale,
                        Position        = child.position,
                        Rotation        = child.rotation,
                    });
                }
            }

            // The state changes before the units start.
            DpNetDataCenter.GameState = eGameState.Playing;
            foreach (var unit in GetComponentsInChildren<DpStageUnit>())
            {
                unit.Play();
            }
        }
        // -------------------------------------
        public void PauseLevel()
        {
            // Nothing is recorded here, so a later reload restores the blocks from the last switch
            // out of editing.
            DpNetDataCenter.GameState = eGameState.Pause;
            foreach (var unit in GetComponentsInChildren<DpStageUnit>())
            {
                unit.Pause();
            }
        }
        // -------------------------------------
        /// <summary>
        /// The level is lost when no ball is left.
        /// </summary>
        public void RemoveBall(DpMainBall ball)
        {
            // A ball not in the list is still hidden, and with the list already empty the retry
            // popup opens again.
            MainBalls.Remove(ball);
            ball.gameObject.SetActive(false);

            if (0 == MainBalls.Count)
            {
                DpWindow_MainGame.Instance.OpenRetryPopup();
            }
        }
        // -------------------------------------
        /// <summary>
        /// Every placed block goes back into the bag.
        /// </summary>
        public void ClearUserPutObjects()
        {
            JUtil.DestroyAllChildren(UserPutObjRoot, false);
            // Clearing the record too keeps the next reload from bringing the blocks back.
            UserPutObjDatas.Clear();

            // The window rebuilds the bag from this level, now that every block is back in it.
            DpWindow_MainGame.Instance.InitPhysicsObjectList(this);
        }
        // -------------------------------------
        public void ChangeEggType(ePhysicsMaterialType materialType)
        {
            // Only balls still in MainBalls change; removed ones keep their old material.
            foreach (var ball in MainBalls)
            {
                ball.UnitSetting.MaterialType = materialType;
            }
        }
        // -------------------------------------
        public void ShowHint()
        {
            Hint.SetActive(true);
        }
    }
}
