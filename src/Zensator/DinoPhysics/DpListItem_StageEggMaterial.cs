/*
 * A list entry for one egg material. Initialize stores the material, loads its icon from a path
 * built from the enum name and shows its Korean label. A click applies the material to the level's
 * balls, tells the main window, keeps it in the static UserBallMaterialType and copies icon and
 * label to the current-choice display.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DinoPhysics
{
    public class DpListItem_StageEggMaterial : JListItem_base
    {
        protected ePhysicsMaterialType _materialType;
        
        public Image Icon = null;
        public Image Icon_Current = null;
        public Text TypeName = null;
        public Text TypeName_Current = null;

        public void Initialize(ePhysicsMaterialType materialType)
        {
            _materialType = materialType;

            string materialTypeString = _materialType.ToString();
            // For example Glass gives "01. Gui/Icons/Egg_Glass".
            string iconPath = string.Format("01. Gui/Icons/Egg_{0}", materialTypeString);

            // Set icon image.
            Icon.sprite = DpAssetManager.LoadSprite(iconPath);

            // Set name.
            TypeName.text = materialTypeToString(materialType);
        }

        string materialTypeToString(ePhysicsMaterialType materialType)
        {
            switch(materialType)
            {
            case ePhysicsMaterialType.Plastic : return "플라스틱";
            case ePhysicsMaterialType.Glass   : return "유리";
            case ePhysicsMaterialType.Iron    : return "철";
            case ePhysicsMaterialType.Rubber  : return "고무";
            case ePhysicsMaterialType.Stone   : return "돌";
            case ePhysicsMaterialType.Wood    : return "나무";
            }
            // None and Fire have no label and get an empty string.
            return "";
        }
        
        
        public void OnClick_Item(bool playSound = false)
        {
            DpStageGameLevel.Instance.ChangeEggType(_materialType);
            DpWindow_MainGame.Instance.OnClick_StageEggMaterial(playSound);

            // Static, so the choice survives a level reload and is passed back into the egg list.
            DpStageGameLevel.UserBallMaterialType = _materialType;

            // Change icon.
            Icon_Current.sprite = Icon.sprite;
            TypeName_Current.text = materialTypeToString(_materialType);
        }
    }
}
