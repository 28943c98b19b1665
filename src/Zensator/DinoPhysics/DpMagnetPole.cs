/*
 * Applies magnet-like velocity changes between this pole and bodies inside its trigger circle.
 * Entering colliders go into a pull list (iron stage units, and opposite poles of other magnets)
 * or a push list (same-type poles of other magnets), and a body leaves both lists on exit. Each
 * physics step, every listed body gets a velocity change toward or away from the pole, and the
 * pole's own body gets the opposite change. The rigidbody, circle collider and owning magnet are
 * all found through parents in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.DinoPhysics
{
    public class DpMagnetPole : MonoBehaviour
    {
        //-------------------------------------------------------------------------------------
        // Fields
        //-------------------------------------------------------------------------------------
        public eMagnetPoleType                  PoleType;
        public float                            MagnetForce     = 10.0f;

        public Rigidbody2D                      Rigidbody       => _rigidbody;

        private Rigidbody2D                     _rigidbody;
        private DpPhysicsObject_Magnet          _myMagnet;

        private CircleCollider2D                _circleCollider;

        /// <summary>
        /// Bodies pulled toward the pole; each one is listed at most once.
        /// </summary>
        private List<Rigidbody2D>               _pullRigidbodies        = new List<Rigidbody2D>();
        /// <summary>
        /// Bodies pushed away from the pole: same-type poles of other magnets.
        /// </summary>
        private List<Rigidbody2D>               _pushRigidbodies        = new List<Rigidbody2D>();

        public DpPhysicsObject_Magnet           Magnet                  => _myMagnet;

        //-------------------------------------------------------------------------------------
        // Event Methods
        //-------------------------------------------------------------------------------------
        void Awake()
        {
            _rigidbody      = GetComponentInParent<Rigidbody2D>();
            _circleCollider = GetComponentInParent<CircleCollider2D>();
            _myMagnet       = GetComponentInParent<DpPhysicsObject_Magnet>();
        }
        // -------------------------------------
        void FixedUpdate()
        {
            // The update is skipped only when the state is not Playing and a main game scene
            // instance exists. Without that instance the forces run in any state.
            if (DpNetDataCenter.GameState != eGameState.Playing && null != DpScene_MainGame.Instance)
            {
                return;
            }

            fixedUpdateRigidbodies(_pullRigidbodies, 1.0f);
            fixedUpdateRigidbodies(_pushRigidbodies, -1.0f);
        }
        /// <summary>
        /// The direction argument is +1 to pull and -1 to push; diff points from the body's centre
        /// of mass toward the pole. Example: radius 2, distance 1 and MagnetForce 10 give 10 × (1 −
        /// 0.5)^5 = 0.3125. Multiplied by the diff length of 1 and a 0.02 s step, the velocity
        /// change is 0.00625 per step. At or beyond the radius the clamp yields 0, so the force is
        /// 0.
        /// </summary>
        private void fixedUpdateRigidbodies(List<Rigidbody2D> rigidbodies, float direction)
        {
            var     fieldRadius     = _circleCollider.radius;

            for (int i = 0; i < rigidbodies.Count; ++i)
            {
                Rigidbody2D     rb                  = rigidbodies[i];

                var centerOfMass    = JUtil.ToV3(rb.centerOfMass);
                var diff            = transform.position - (rb.transform.position + centerOfMass);

                var forceMagnitude  = MagnetForce * Mathf.Pow(Mathf.Clamp01(1.0f - diff.magnitude / fieldRadius), 5);

                var magneticForceV2 = JUtil.ToV2(diff * forceMagnitude * Time.fixedDeltaTime * direction);

                rb.velocity         += magneticForceV2;
                // The equal and opposite change means pulled iron also draws the magnet toward
                // itself.
                _rigidbody.velocity += -magneticForceV2;
            }
        }
        // -------------------------------------
        private void OnTriggerEnter2D(Collider2D other)
        {
            var     rb              = other.GetComponent<Rigidbody2D>();
            if (null != rb)
            {
                var     unit        = other.GetComponent<DpStageUnit>();
                // Only iron stage units are pulled by material, and the Contains check keeps each
                // body listed once.
                if(null != unit && ePhysicsMaterialType.Iron == unit.MaterialType && false == _pullRigidbodies.Contains(rb))
                {
                    _pullRigidbodies.Add(rb);
                }

                // Finds a pole on the entering object or its children. The magnet check excludes
                // the other pole of this pole's own magnet.
                var     pole        = other.GetComponentInChildren<DpMagnetPole>();
                if (null != pole && pole.Magnet != _myMagnet)
                {
                    if (PoleType == pole.PoleType)
                    {
                        _pushRigidbodies.AddUnique(pole.Rigidbody);
                    }
                    else
                    {
                        _pullRigidbodies.AddUnique(pole.Rigidbody);
                    }
                }
            }
        }
        private void OnTriggerExit2D(Collider2D other)
        {
            // Removal is keyed by the collider's own rigidbody, so entries are dropped only when
            // that matches the body stored on entry.
            var     rb              = other.GetComponent<Rigidbody2D>();
            if(null == rb)
            {
                return;
            }

            if (_pullRigidbodies.Contains(rb))
            {
                _pullRigidbodies.Remove(rb);
            }

            if (_pushRigidbodies.Contains(rb))
            {
                _pushRigidbodies.Remove(rb);
            }
        }
    }
}
