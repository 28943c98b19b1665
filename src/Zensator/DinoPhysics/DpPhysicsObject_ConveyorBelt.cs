/*
 * Switchable belt: the on state enables the SurfaceEffector2D, which moves touching bodies along
 * its surface, and sets the Animator's Running flag.
 */
using UnityEngine;

namespace Zensator.DinoPhysics
{
    public class DpPhysicsObject_ConveyorBelt : DpStageUnit, ISwitchable
    {
        public bool StartSwitchOn;

        SurfaceEffector2D _effector2D;

        public void Awake()
        {
            // Awake always applies one state, so the effector and animation match StartSwitchOn
            // from the start.
            _effector2D = GetComponent<SurfaceEffector2D>();

            if (StartSwitchOn == true)
            {
                this.SwitchOn();
            }
            else
            {
                this.SwitchOff();
            }
        }

        public void SwitchOn()
        {
            // The animator flag is written before the early return, so it is set even when the
            // belt is already on.
            GetComponent<Animator>().SetBool("Running", true);
            if (_effector2D.enabled == true) return;
            _effector2D.enabled = true;
        }

        public void SwitchOff()
        {
            GetComponent<Animator>().SetBool("Running", false);
            _effector2D.enabled = false;
        }
    }
}
