/*
 * Switchable relay: switching on lights LightIcon and calls SwitchOn on the ISwitchable of each
 * SwitchTargets entry, skipping null or non-switchable ones. The early return when already lit
 * stops repeated propagation, including loops between units that target each other. SwitchOff does
 * not propagate.
 */
using UnityEngine;

namespace Zensator.DinoPhysics
{
    public class DpPhysicsObject_CrystalBall : DpStageUnit, ISwitchable
    {
        public GameObject LightIcon = null;
        public GameObject[] SwitchTargets = null;

        public void SwitchOn()
        {
            if(LightIcon.activeSelf == true)
            {
                return;
            }
            LightIcon.SetActive(true);

            int targetCount = SwitchTargets.Length;
            for(int i = 0; i < targetCount; i++)
            {
                GameObject target = SwitchTargets[i];
                ISwitchable switchable = target?.GetComponent<ISwitchable>();
                switchable?.SwitchOn();
            }
        }

        public void SwitchOff()
        {
            LightIcon.SetActive(false);
        }
    }
}
