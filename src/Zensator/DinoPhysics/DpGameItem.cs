/*
 * A collectible gem that acts only when the main ball enters its trigger; other colliders are
 * ignored. On pickup it plays a sound, raises the blue or red gem count and the score, spawns the
 * unit's destroy effect under the stage level, and removes itself. The item is removed even when
 * it earns nothing.
 */
using UnityEngine;

namespace Zensator.DinoPhysics
{
    //=====================================================================================
    // DinoPhysics의 게임상 얻을 수 있는 아이템을 다루는 클래스
    // 획득 시 해당 아이템이 제거되어야 함.
    //=====================================================================================
    public class DpGameItem : DpStageUnit
    {
        public enum eItemType
        {
            BlueGem = 0,
            RedGem,

            Max,
            None = -1
        }
        //-------------------------------------------------------------------------------------
        // Fields
        //-------------------------------------------------------------------------------------
        public eItemType            ItemType      = eItemType.None;

        //-------------------------------------------------------------------------------------
        // Event Methods
        //-------------------------------------------------------------------------------------
        private void OnTriggerEnter2D(Collider2D col)
        {
            var mainBall        = col.transform.GetComponent<DpMainBall>();
            if (null != mainBall)
            {
                JSoundManager.Instance.PlayEffectSync("CollisionGem");

                int score       = 0;
                // BlueGem gives 100 points and RedGem gives 1000. None or Max matches no case, so
                // the score stays 0, no gem count changes, and the item is still removed.
                switch(ItemType)
                {
                    case eItemType.BlueGem:         score = 100;    ++DpNetDataCenter.Diamond_Blue;     break;
                    case eItemType.RedGem:          score = 1000;   ++DpNetDataCenter.Diamond_Red;      break;
                }

                DpNetDataCenter.Score += score;

                //-- 제거 이펙트 표시
                if (null != UnitSetting.DestoryObject)
                {
                    // The effect keeps the prefab's own rotation and is parented under the stage
                    // level, so it is not removed along with this object.
                    Instantiate(UnitSetting.DestoryObject,  this.transform.position, UnitSetting.DestoryObject.transform.rotation, DpStageGameLevel.Instance.transform);
                }
                // 충돌한 대상 제거
                Destroy(gameObject);
            }
        }
    }
}
