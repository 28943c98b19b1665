/*
 * Switchable power source: the first SwitchOn lights LightIcon and then switches on every
 * ISwitchable found on SwitchTargets, skipping null entries. While lit, further SwitchOn calls
 * return at once, which keeps chains or cycles of linked units from re-triggering. SwitchOff only
 * turns the light off.
 */
using UnityEngine;

namespace Zensator.DinoPhysics
{
    public class DpPhysicsObject_Generator : DpStageUnit, ISwitchable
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
