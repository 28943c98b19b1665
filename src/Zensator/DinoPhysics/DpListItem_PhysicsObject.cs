/*
 * Inventory list entry for one kind of placeable object, keyed by object type, material and scale,
 * showing an icon and a remaining-count label. OnDragBegin spawns a matching block prefab for the
 * player to move. Update waits for the left-button release. If the pointer is over UI at that
 * moment, the spawned unit is discarded. Otherwise the release is handed to the unit and one is
 * spent from the stack. When the stack reaches zero the entry destroys its own GameObject.
 * OnDragEnd only starts the rotate-spot display on the unit still being dragged.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zensator.DinoPhysics
{
    public class DpListItem_PhysicsObject : JListItem_base
    {
        /// <summary>
        /// These three keys must equal a DpStageUnit's ObjectType, MaterialType and ObjectScale for
        /// DpWindow_MainGame.IsSameCondition to treat that unit as belonging to this entry.
        /// </summary>
        protected ePhysicsObjectType _objectType;
        protected ePhysicsMaterialType _materialType;
        protected ePhysicsObjectScale _objectScale;
        /// <summary>
        /// Remaining count; it starts at 0, so the first value shown comes from the AddStack call
        /// in Initialize.
        /// </summary>
        protected int _stack;

        public Image Icon = null;
        public Text StackText = null;

        /// <summary>
        /// Unit created by OnDragBegin and not yet released; null when no drag is in progress,
        /// which is what Update tests.
        /// </summary>
        protected DpStageUnit _draggingStageUnit = null;

        public ePhysicsObjectType ObjectType => _objectType;
        public ePhysicsMaterialType MaterialType => _materialType;
        public ePhysicsObjectScale ObjectScale => _objectScale;


        public void Initialize(
            ePhysicsObjectType objectType,
            ePhysicsMaterialType materialType,
            ePhysicsObjectScale objectScale,
            int stackCount = 1)
        {
            _objectType = objectType;
            _materialType = materialType;
            _objectScale = objectScale;

            string objectTypeString = _objectType.ToString();
            string materialTypeString = _materialType.ToString();
            string objectScaleString = _objectScale.ToString();
            // Resource path built from the three enum names, e.g. values A, B and C give "01.
            // Gui/Icons/A_B_C"; OnDragBegin uses the same naming under the blocks folder.
            string iconPath = string.Format("01. Gui/Icons/{0}_{1}_{2}", objectTypeString, materialTypeString, objectScaleString);

            // Set icon image.
            Icon.sprite = DpAssetManager.LoadSprite(iconPath);

            // Set icon size.
            int width = Icon.sprite.texture.width;
            int height = Icon.sprite.texture.height;
            // The icon takes the sprite texture's pixel width and height, so icons of different
            // sizes are not brought to one size.
            Icon.rectTransform.sizeDelta = new Vector2(width, height);
            
            // AddStack adds to the current count rather than setting it, so calling Initialize
            // twice on one entry sums both stackCount values.
            this.AddStack(stackCount);
        }

        public void Update()
        {
            // Create a DpStageUnit then drag.
            if(Input.GetMouseButtonUp(0) && null != _draggingStageUnit)
            {
                // GetMouseButtonUp is true only on the release frame, so this block runs once per
                // drag; a release over UI throws the spawned unit away without spending a stack.
                if(JUtil.IsPointerOverUI() == true)
                {
                    Destroy(_draggingStageUnit.gameObject);
                }
                else
                {
                    _draggingStageUnit.OnMouseUp();
                    // Only this branch consumes a stack, so a discarded drag leaves the count
                    // unchanged.
                    this.RemoveStack();
                    
                    // If stack is empty then destroy this.
                    if(this.IsEmptyStack())
                        Destroy(this.gameObject);
                }
                
                // Cleared in both branches so later releases without a new drag are ignored.
                _draggingStageUnit = null;
            }
        }
        
        public void AddStack(int stackCount = 1)
        {
            _stack += stackCount;
            StackText.text = _stack.ToString();
        }
        public void RemoveStack(int stackCount = 1)
        {
            _stack -= stackCount;
            // A count below zero is clamped to 0 with a warning, e.g. a stack of 1 minus 2 shows
            // 0.
            if(_stack < 0)
            {
                _stack = 0;
                Debug.LogWarning("DpListItem_PhysicsObject::RemoveStack - Check stackCount !!");
            }
            StackText.text = _stack.ToString();
        }
        public bool IsEmptyStack()
        {
            return 0 == _stack;
        }
        
        /// <summary>
        /// Does nothing outside UserEdit, leaving _draggingStageUnit null so Update and OnDragEnd
        /// also do nothing for this drag.
        /// </summary>
        public void OnDragBegin()
        {
            if(DpNetDataCenter.GameState != eGameState.UserEdit) return;
            
            Debug.LogFormat("OnDragBegin:{0},{1}", _objectType, _materialType);

            string objectTypeString = _objectType.ToString();
            string materialTypeString = _materialType.ToString();
            string objectScaleString = _objectScale.ToString();

            string blockPath = string.Format("04. MapObjects/Blocks/{0}_{1}_{2}", objectTypeString, materialTypeString, objectScaleString);
            _draggingStageUnit = DpAssetManager.Instantiate(blockPath).GetComponent<DpStageUnit>();
            // Both flags are set on the new unit before InitDragging is called on it.
            _draggingStageUnit.UnitSetting.Draggable = true;
            _draggingStageUnit.UnitSetting.Rotatable = true;
            _draggingStageUnit.InitDragging();
        }
        public void OnDragEnd()
        {
            Debug.LogFormat("OnDragEnd:{0},{1}", _objectType, _materialType);

            if(null == _draggingStageUnit) return;

            // The coroutine runs on the unit itself, with argument 3.0, so it stops if that unit's
            // GameObject is destroyed, as when Update discards it.
            _draggingStageUnit.StartCoroutine(_draggingStageUnit.ShowRotateSpot(3.0f));
        }
    }
}
