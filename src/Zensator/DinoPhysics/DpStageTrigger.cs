/*
 * A stage trigger that acts according to its type. When the main ball enters, GameOver removes the
 * ball from the level and GameClear opens the result popup; other types only log. When particles
 * hit an object during play, a Fire trigger destroys the stage units whose material burns in fire.
 */
using UnityEngine;

namespace Zensator.DinoPhysics
{
    //=====================================================================================
    // DinoPhysics의 발판
    //=====================================================================================
    public class DpStageTrigger : MonoBehaviour
    {
        //-------------------------------------------------------------------------------------
        // Fields
        //-------------------------------------------------------------------------------------
        public eStageTriggerType    TriggerType;

        //-------------------------------------------------------------------------------------
        // Event Methods
        //-------------------------------------------------------------------------------------
        public virtual void OnTriggerEnter2D(Collider2D col)
        {
            // Logs every entering collider, not just the ball.
            Debug.Log("[StageTrigger]" + TriggerType);

            DpMainBall      ball        = col.transform.GetComponent<DpMainBall>();
            if (null != ball)
            {
                // 게임 실패(1) : 
                if(eStageTriggerType.GameOver == TriggerType)
                {
                    DpStageGameLevel.Instance.RemoveBall(ball);
                    return;
                }

                // 게임 성공(0) : 
                if(eStageTriggerType.GameClear == TriggerType)
                {
                    DpWindow_MainGame.Instance.OpenResultPopup();
                }
            }
        }
        /// <summary>
        /// Unity sends this for particle collisions when collision messages are enabled; other is
        /// the object that was hit.
        /// </summary>
        private void OnParticleCollision(GameObject other)
        {
            if (DpNetDataCenter.GameState != eGameState.Playing)
            {
                return;
            }

            DpStageUnit     unit        = other.GetComponent<DpStageUnit>();
            // 파티클 트리거 && 불에 타는 구조의 오브젝트
            if (eStageTriggerType.Fire == TriggerType && null != unit && DpUtil.IsBurnMaterial(ePhysicsMaterialType.Fire, unit.MaterialType))
            {
                // Deactivates the unit and spawns its destroy effect; the object is not destroyed.
                unit.DestoryUnit();
            }
        }
    }
}
