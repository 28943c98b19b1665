/*
 * Moves a fired projectile in a straight line and checks each frame for overlaps around it. Fire
 * must run first to set direction and speed, and it schedules removal after three seconds in any
 * case. Switch triggers it touches are switched on, cannon objects and trigger colliders are
 * passed through, and the first other collider stops it.
 */
using UnityEngine;

namespace Zensator.DinoPhysics
{
    public class DpBullet : MonoBehaviour
    {
        private float       _moveSpeed;
        private Vector3     _direction;

        public virtual void Destroy()
        {
            // The bullet stops here; only its particles play out before the object goes.
            enabled                 = false;

            var     particle       = GetComponent<ParticleSystem>();

            var     main            = particle.main;
            main.loop               = false;
            main.stopAction         = ParticleSystemStopAction.Destroy;
            particle.Stop();
        }

        public virtual void Update()
        {
            // The step is not scaled by frame time, so speed is in units per frame: 0.1 at 60
            // frames per second covers 6 units a second.
            transform.position  += _direction * _moveSpeed;

            // The box is half the object's scale and unrotated. The bullet's own collider can
            // appear in the results and is skipped.
            var     hits            = Physics2D.OverlapBoxAll(transform.position, transform.localScale / 2, 0f);
            foreach(var hit in hits)
            {
                if(hit.transform == transform)
                {
                    continue;
                }

                var     trigger     = hit.transform.GetComponent<DpStageTrigger_Switch>();
                if(null != trigger)
                {
                    trigger.SwitchOn();
                }

                if (null != hit.transform.GetComponent<DpPhysicsObject_Cannon>())
                {
                    continue;
                }

                if (false == hit.isTrigger)
                {
                    Destroy();
                    return;
                }
            }
        }

        public virtual void Fire(Vector3 direction, float speed)
        {
            _direction          = direction;
            _moveSpeed          = speed;

            // This is Unity's delayed Object.Destroy with a time in seconds, not the Destroy
            // method above.
            Destroy(gameObject, 3);
        }
    }
}
