/*
 * Switchable unit whose only state is LightIcon's active flag; switching on again while lit does
 * nothing, and nothing is passed on to other units.
 */
using UnityEngine;

namespace Zensator.DinoPhysics
{
    public class DpPhysicsObject_Coil : DpStageUnit, ISwitchable
    {
        public GameObject LightIcon = null;
        public void SwitchOn()
        {
            if(LightIcon.activeSelf == true)
            {
                return;
            }
            LightIcon.SetActive(true);
        }

        public void SwitchOff()
        {
            LightIcon.SetActive(false);
        }
    }
}
