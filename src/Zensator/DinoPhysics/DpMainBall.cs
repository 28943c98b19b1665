/*
 * Player ball that records its starting scale, rotation and position in Awake, so that Init can
 * put it back, frozen and active, for a restart. On each 2D collision with another DpStageUnit it
 * calls DpUtil.IsBrokenMaterial, passing the material being broken first and the hitting material
 * second. That result decides whether the ball itself or the block it hit breaks, in either case
 * only when the relative speed exceeds 1. DestoryUnit unregisters the ball through
 * DpStageGameLevel.RemoveBall and spawns the configured destroy effect under the level.
 */
using UnityEngine;

namespace Zensator.DinoPhysics
{
    public class DpMainBall : DpStageUnit
    {
        public bool ChangeMaterial = false;

        Vector3 _originScale;
        Quaternion _originRotation;
        Vector3 _originPosition;

        public Vector3 OriginScale => _originScale;
        public Quaternion OriginRotation => _originRotation;
        public Vector3 OriginPositoin => _originPosition;
        
        
        [HideInInspector]
        public float PrevDist = 0f;
        
        
        public void Awake()
        {
            // Captured in Awake, before simulation moves the ball, so these are the values the
            // ball was placed with.
            _originScale = transform.localScale;
            _originRotation = transform.rotation;
            _originPosition = transform.position;
        }

        public void Init()
        {
            if(null != _rigidbody)
            {
                // Velocity is zeroed and simulation turned off, so the ball stays where it is
                // reset to until something sets simulated again.
                _rigidbody.velocity = Vector3.zero;
                _rigidbody.simulated = false;
            }
            
            this.transform.localScale = _originScale;
            this.transform.rotation = _originRotation;
            this.transform.position = _originPosition;

            // Reactivates the object in case it was deactivated earlier.
            gameObject.SetActive(true);
        }
        
        public override void DestoryUnit()
        {
            // Does not call base.DestoryUnit; the effect is created at the ball's current position
            // and parented to the level transform.
            DpStageGameLevel.Instance.RemoveBall(this);
            
            if(null != UnitSetting.DestoryObject)
            {
                Instantiate(
                    UnitSetting.DestoryObject,
                    transform.position,
                    Quaternion.identity,
                    DpStageGameLevel.Instance.transform);
            }
        }
        
        void OnCollisionEnter2D(Collision2D col)
        {
            Debug.LogFormat("[OnCollisionEnter2D]");
            
            var targetStageUnit = col.transform.GetComponent<DpStageUnit>();
            if(null == targetStageUnit) return;

            Debug.LogFormat("[OnCollisionEnter2D]{0}:{1}", targetStageUnit.ObjectType, targetStageUnit.MaterialType);
            ePhysicsMaterialType myMatType = this.MaterialType;
            ePhysicsMaterialType targetMatType = targetStageUnit.MaterialType;
            // Magnitude of the relative velocity, e.g. 0.8 breaks nothing while 1.5 passes both
            // speed checks below.
            float impactSpeed = col.relativeVelocity.magnitude;
            
            
            var ball = targetStageUnit as DpMainBall;
            var block = targetStageUnit as DpPhysicsObject_Block;
            var cannon = targetStageUnit as DpPhysicsObject_Cannon;
            var gate = targetStageUnit as DpPhysicsObject_Gate;
            var magnet = targetStageUnit as DpPhysicsObject_Magnet;


            // Both checks can fire on one collision: the ball may break itself and still break the
            // block it hit.
            if (DpUtil.IsBrokenMaterial(myMatType, targetMatType))
            {
                if(impactSpeed > 1.0f)
                {
                    DestoryUnit();
                }
            }

            if(null != ball)
            {
                // Nothing to do.
            }
            else if(null != block)
            {
                // Arguments are swapped relative to the check above, so here the block's material
                // is the one tested for breaking.
                if (DpUtil.IsBrokenMaterial(targetMatType, myMatType))
                {
                    if(impactSpeed > 1.0f)
                    {
                        block.DestoryUnit();
                        return;
                    }
                }
            }
            else if(null != cannon)
            {
                // Nothing to do.
            }
            else if(null != gate)
            {
                // Nothing to do.
            }
            else if(null != magnet)
            {
                // Nothing to do.
            }
        }
    }
}
