/*
 * Base behaviour for stage pieces: inspector settings for drag and rotate permission, type,
 * material, scale and destroy effect, plus the player's drag-and-drop. OnMouseDown chooses between
 * dragging and rotating and lifts the sprite into the UI sorting layer. Update moves or rotates
 * the piece outside the Playing and Result states. OnMouseUp restores sorting and, when released
 * over a UI element tagged Inventory, hands the piece back to the main window and destroys it. The
 * main window's drag and rotate icons follow the pointer while it is over the piece.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zensator.DinoPhysics
{
    //=====================================================================================
    // DinoPhysics 스테이지에서 다루는 게임 요소의 공통 기능
    //=====================================================================================
    public class DpStageUnit : MonoBehaviour
    {
        //-------------------------------------------------------------------------------------
        // Types
        //-------------------------------------------------------------------------------------
        // 드래그앤 드랍(움직임, 회전)
        public enum eDraggingState
        {
            None        = 0,

            Dragging,
            Rotating,
        }
        /// <summary>
        /// Per-piece inspector settings; the type, material and scale properties below read
        /// straight from here.
        /// </summary>
        [System.Serializable]
        public class NUnitSetting
        {
            public bool                     Draggable;
            public bool                     Rotatable;

            public ePhysicsObjectType       ObjectType;
            public ePhysicsMaterialType     MaterialType;
            public ePhysicsObjectScale      ObjectScale;

            public GameObject               DestoryObject;
        }
        //-------------------------------------------------------------------------------------
        // Fields
        //-------------------------------------------------------------------------------------
        public NUnitSetting                 UnitSetting = new NUnitSetting();

        /// <summary>
        /// The glow spot objects created by ShowRotateSpot; empty whenever no spots are shown.
        /// </summary>
        private List<GameObject>            _fxs        = new List<GameObject>();

        /// <summary>
        /// Diagonal of the collider bounds, set in OnEnable and used as the rotate threshold.
        /// Without a collider it stays 0, so a rotatable piece rotates on almost any off-centre
        /// press.
        /// </summary>
        protected float                     _size;

        public ePhysicsObjectType           ObjectType      => UnitSetting.ObjectType;
        public ePhysicsMaterialType         MaterialType    => UnitSetting.MaterialType;
        public ePhysicsObjectScale          ObjectScale     => UnitSetting.ObjectScale;

        protected Collider2D                _collider;
        protected Rigidbody2D               _rigidbody;
        public Rigidbody2D                  Rigidbody       => _rigidbody;
        public List<GameObject>             FXs             => _fxs;

        protected eDraggingState            _draggingState      = eDraggingState.None;
        public eDraggingState               DraggingState
        {
            get                             { return _draggingState; }
            set                             { _draggingState = value; }
        }


        /// <summary>
        /// Pointer minus object position at the press, kept so a dragged piece does not jump to sit
        /// under the pointer.
        /// </summary>
        private Vector3                     _draggingOffset;
        /// <summary>
        /// The object's screen position at the press, used as the pivot for rotation angles.
        /// </summary>
        private Vector3                     _dragStartScreenPos;
        /// <summary>
        /// Degrees between the object's right axis and the pointer direction at the press.
        /// </summary>
        private float                       _dragAngleOffset;
        private SpriteRenderer              _spriteRenderer     = null;
        /// <summary>
        /// A null value means nothing is saved. OnMouseUp restores the saved sorting once and then
        /// clears it.
        /// </summary>
        private string                      _originSortingLayerName;
        private int                         _originSortingOrder;
        //-------------------------------------------------------------------------------------
        // Event Methods
        //-------------------------------------------------------------------------------------
        public virtual void OnEnable()
        {
            // Runs on every activation, so the cached components are refreshed after re-enabling.
            // The collider may sit on a child object, but the rigidbody must be on this object.
            _spriteRenderer                         = GetComponent<SpriteRenderer>();

            _collider                               = GetComponentInChildren<Collider2D>();
            _rigidbody                              = GetComponent<Rigidbody2D>();

            if (null != _collider)
            {
                // World-space bounds at enable time; for example, a 1.2 × 1.6 box gives 2.0. Later
                // rotation does not update it.
                _size                               = _collider.bounds.size.magnitude;
            }
        }
        // --------------------------------------
        public virtual void DestoryUnit()
        {
            // The unit is only deactivated. The effect gets an identity rotation and is parented
            // under the stage level so it stays visible.
            gameObject.SetActive(false);
            if (null != UnitSetting.DestoryObject)
            {
                Instantiate(UnitSetting.DestoryObject, transform.position, Quaternion.identity, DpStageGameLevel.Instance.transform);
            }
        }
        // --------------------------------------
        public virtual void Update()
        {
            // The piece is moved first, so the icons placed afterwards match this frame's pointer.
            UpdateDragAndDrop();
            UpdatePosition();
        }
        //-------------------------------------------------------------------------------------
        // Methods
        //-------------------------------------------------------------------------------------
        // [ Game Play ]
        //
        public virtual void Play()
        {
            // Play and Pause switch the physics simulation; pieces without a rigidbody are
            // unaffected.
            if(null != _rigidbody)
            {
                _rigidbody.simulated = true;
            }
        }
        // -------------------------------------
        public virtual void Pause()
        {
            if (null != _rigidbody)
            {
                _rigidbody.simulated = false;
            }
        }
        //
        // -----------------------------------
        // [ 드래그앤 드랍 ]
        //
        // 드래그 앤 드랍 초기화
        public virtual void InitDragging()
        {
            // Starts a drag without a press on the piece. It centres the piece under the pointer,
            // raises its sorting, and reparents it under the level's root for user-placed objects.
            _draggingState      = eDraggingState.Dragging;

            if(null != _spriteRenderer)
            {
                _originSortingLayerName         = _spriteRenderer.sortingLayerName;
                _originSortingOrder             = _spriteRenderer.sortingOrder;
                _spriteRenderer.sortingLayerName= "UI";
                _spriteRenderer.sortingOrder    = 10;
            }

            var mousePos        = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // z is zeroed so the piece sits on the stage plane instead of at the camera's depth.
            mousePos.z          = 0;

            transform.position  = mousePos;
            _draggingOffset.z   = transform.position.z;

            transform.parent    = DpStageGameLevel.Instance.UserPutObjRoot;
        }
        // -------------------------------------
        // 마우스 버튼 눌림(드래그앤 드랍 초기화)
        public virtual void OnMouseDown()
        {
            // No interaction is allowed on the result screen.
            if (DpNetDataCenter.GameState == eGameState.Result)
            {
                _draggingState  = eDraggingState.None;
                return;
            }

            // 마우스 누른 시점에서 해당 물건의 위치로부터의 차이를 저장
            _draggingOffset         = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;

            // 움직임
            if (UnitSetting.Draggable)
            {
                _draggingState      = eDraggingState.Dragging;
            }

            // A click farther than 30% of the collider diagonal from the centre rotates instead of
            // drags; with a diagonal of 2 that is 0.6 units.
            if (UnitSetting.Rotatable && JUtil.VectorXYLength(_draggingOffset) > _size * 0.3f)
            {
                // This check runs after the Draggable one, so a far press on a piece that is both
                // draggable and rotatable rotates it.
                _draggingState      = eDraggingState.Rotating;

                // 화면상의 좌표      (오브젝트 스크린 좌표의 절대값)
                _dragStartScreenPos = Camera.main.WorldToScreenPoint(transform.position);

                // 마우스의 위치와 오브젝트 위치와의 차이
                var direction       = Input.mousePosition - _dragStartScreenPos;

                // 마까지 각도                          오브젝트까지 각도          회전
                _dragAngleOffset    = (Mathf.Atan2(transform.right.y, transform.right.x) - Mathf.Atan2(direction.y, direction.x)) * Mathf.Rad2Deg;
            }

            // Sorting is saved and raised only when a drag or rotate actually starts. Order 10 in
            // the UI layer draws the piece above the stage while it is held.
            if (eDraggingState.None != _draggingState && null != _spriteRenderer)
            {
                _originSortingLayerName             = _spriteRenderer.sortingLayerName;
                _originSortingOrder                 = _spriteRenderer.sortingOrder;
                _spriteRenderer.sortingLayerName    = "UI";
                _spriteRenderer.sortingOrder        = 10;
            }
        }
        // -------------------------------------
        // 마우스 버튼 떼어냄(휴대에서는 손가락)
        public virtual void OnMouseUp()
        {
            // Gives back the sorting saved when the piece was taken, once; nothing was saved for a
            // press that neither drags nor rotates.
            if(null != _spriteRenderer && null != _originSortingLayerName)
            {
                _spriteRenderer.sortingLayerName    = _originSortingLayerName;
                _spriteRenderer.sortingOrder        = _originSortingOrder;
                _originSortingLayerName             = null;
            }

            // On the result screen the inventory check is skipped and only the state and icons are
            // cleared.
            if (DpNetDataCenter.GameState == eGameState.Result)
            {
                _draggingState      = eDraggingState.None;
                HideMouseIcon();
                return;
            }
            _draggingState          = eDraggingState.None;

            // Every UI element under the pointer is raycast. The first one tagged Inventory
            // returns the piece to the main window, and the loop stops there.
            if (JUtil.IsPointerOverUI())
            {
                var pointerEventData        = new PointerEventData(EventSystem.current);
                pointerEventData.position   = Input.mousePosition;

                var raycastResults          = new List<RaycastResult>();
                EventSystem.current.RaycastAll(pointerEventData, raycastResults);

                foreach(var hitObject in raycastResults)
                {
                    if(hitObject.gameObject.tag == "Inventory")
                    {
                        DpWindow_MainGame.Instance.AddPhysicsObject(this);
                        // Unity destroys the object only at the end of the frame, so HideMouseIcon
                        // below still runs.
                        Destroy(gameObject);
                        break;
                    }
                }
            }

            HideMouseIcon();
        }
        // -------------------------------------
        public void OnMouseOver()
        {
            // Unity calls this every frame while the pointer is over the collider, keeping the
            // icons on the pointer.
            UpdatePosition();
            ShowMouseIcon();
        }
        // -------------------------------------
        // 드래그앤 드랍(Update에서 처리)
        public virtual void UpdateDragAndDrop()
        {
            // Drag and rotate apply only in states other than Playing and Result.
            if (DpNetDataCenter.GameState == eGameState.Playing || DpNetDataCenter.GameState == eGameState.Result)
            {
                return;
            }

            if (_draggingState == eDraggingState.Dragging)
            {
                // 움직임 이벤트
                var diff    = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position - _draggingOffset;
                // diff is the target (pointer minus offset) minus the current position. z is
                // dropped so the translation stays in the plane.
                diff.z      = 0;
                transform.Translate(diff, Space.World);
            }
            else if (_draggingState == eDraggingState.Rotating)
            {
                // 회전
                // direction : 화면상의 마우스 좌표와 시작할 때의 좌표를 빼서 얻은 위치 변화량(Offset)
                var direction   = Input.mousePosition - _dragStartScreenPos;
                // angle     : 해당 위치 변화량이 라디안 값이기에 도값으로 변환하고 시작될 때의 각도값을 합산하여 적용시킴
                var angle       = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                // Example: the right axis is at 30° and the pointer is at 90° when pressed, so the
                // offset is −60. If the pointer moves to 120°, the piece turns to 60°, staying in
                // step with the pointer.
                transform.eulerAngles   = new Vector3(0, 0, angle + _dragAngleOffset);
            }
        }
        // -------------------------------------
        public IEnumerator ShowRotateSpot(float duration)
        {
            // The coroutine does nothing while spots already exist, which prevents duplicates. It
            // needs a sprite renderer for the width.
            if(0 != _fxs.Count)
            {
                yield break;
            }

            // The spots go 40% of the sprite width either side of the centre; a width of 2 puts
            // them 0.8 left and right.
            var fxOffset    = _spriteRenderer.bounds.size.x * 0.4f;

            var posX        = transform.position.x;
            var posY        = transform.position.y;

            var prefab      = "05. Effects/FX_GlowSpot_03";

            var leftSpot    = DpAssetManager.Instantiate(prefab);
            var rightSpot   = DpAssetManager.Instantiate(prefab);

            // z −1 places the spots in front of the piece. Parenting to the piece makes them
            // follow it as it moves.
            leftSpot.transform.position     = new Vector3(posX - fxOffset, posY, -1);
            rightSpot.transform.position    = new Vector3(posX + fxOffset, posY, -1);

            leftSpot.transform.parent       = transform;
            rightSpot.transform.parent      = transform;
            
            _fxs.Add(leftSpot);
            _fxs.Add(rightSpot);

            yield return new WaitForSeconds(duration);

            HideRotateSpot();
        }
        // -------------------------------------
        public void HideRotateSpot()
        {
            // HideRotateSpot may be called before the coroutine's timer ends, and the coroutine's
            // later call then finds the list empty and returns.
            if(0 == _fxs.Count)
            {
                return;
            }

            foreach(var fxObject in _fxs)
            {
                Destroy(fxObject);
            }

            _fxs.Clear();
        }
        // -------------------------------------
        public void ShowMouseIcon()
        {
            // Each state shows its own icon. In the None state both icons are hidden and no
            // animation plays.
            if (_draggingState == eDraggingState.Dragging)
            {
                DpWindow_MainGame.Instance.Mouse_Icons.Icon_Dragging.SetActive(true);
                DpWindow_MainGame.Instance.Mouse_Icons.Icon_Dragging.transform.position = _updatePos;
            }
            else if (_draggingState == eDraggingState.Rotating)
            {
                DpWindow_MainGame.Instance.Mouse_Icons.Icon_Rotating.SetActive(true);
                DpWindow_MainGame.Instance.Mouse_Icons.Icon_Rotating.transform.position = _updatePos;
            }
            else
            {
                HideMouseIcon();
                return;
            }

            AnimateIcon();
        }
        // -------------------------------------
        public void HideMouseIcon()
        {
            DpWindow_MainGame.Instance.Mouse_Icons.Icon_Dragging.SetActive(false);
            DpWindow_MainGame.Instance.Mouse_Icons.Icon_Rotating.SetActive(false);
        }

        private Vector3 _updatePos;
        /// <summary>
        /// Both icons are moved on every call, whether or not they are active.
        /// </summary>
        public void UpdatePosition()
        {
            _updatePos  = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            _updatePos.z = 0;

            DpWindow_MainGame.Instance.Mouse_Icons.Icon_Dragging.transform.position = _updatePos;
            DpWindow_MainGame.Instance.Mouse_Icons.Icon_Rotating.transform.position = _updatePos;
        }

        public void AnimateIcon()
        {
            // Plays the clip that matches the current state; None plays nothing.
            if (_draggingState == eDraggingState.Dragging)
            {
                var anim = DpWindow_MainGame.Instance.Mouse_Icons.Icon_Dragging.GetComponent<Animator>();
                anim.Play("MouseIcon_Drag");
            }
            else if (_draggingState == eDraggingState.Rotating)
            {
                var anim = DpWindow_MainGame.Instance.Mouse_Icons.Icon_Rotating.GetComponent<Animator>();
                anim.Play("MouseIcon_Rotate");
            }
        }
    }
}
