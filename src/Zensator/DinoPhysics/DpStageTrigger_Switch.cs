/*
 * A switch that turns on when any collider enters it during play or when a bullet overlaps it.
 * SwitchOn shows the on icon, disables its own collider so later entries no longer trigger it, and
 * calls SwitchOn on each target that has an ISwitchable component. SwitchOff only swaps the icons
 * back; it neither re-enables the collider nor notifies targets.
 */
using UnityEngine;

namespace Zensator.DinoPhysics
{
    //=====================================================================================
    // DinoPhysics의 발판
    //=====================================================================================
    public class DpStageTrigger_Switch : DpStageTrigger
    {
        //-------------------------------------------------------------------------------------
        // Fields
        //-------------------------------------------------------------------------------------
        public GameObject           SwitchOnIcon;
        public GameObject           SwitchOffIcon;
        public GameObject[]         SwitchTargets;

        //-------------------------------------------------------------------------------------
        // Methods
        //-------------------------------------------------------------------------------------
        public void SwitchOn()
        {
            SwitchOnIcon.SetActive(true);
            SwitchOffIcon.SetActive(false);

            var trigger   = GetComponent<Collider2D>();
            // With the collider disabled, no further trigger entries reach OnTriggerEnter2D, so
            // the targets are normally switched only once.
            trigger.enabled = false;

            foreach (var target in SwitchTargets)
            {
                // Null entries and targets without ISwitchable are skipped.
                var switchable      = target?.GetComponent<ISwitchable>();
                if (null == switchable)
                {
                    continue;
                }

                switchable.SwitchOn();
            }
        }
        // --------------------------------------
        public void SwitchOff()
        {
            SwitchOnIcon.SetActive(false);
            SwitchOffIcon.SetActive(true );
        }

        //-------------------------------------------------------------------------------------
        // Event Methods
        //-------------------------------------------------------------------------------------
        public override void OnTriggerEnter2D(Collider2D col)
        {
            // Unlike the base trigger, this does not check for the main ball. Any collider
            // switches it on, and no GameOver or GameClear handling runs.
            if(false == DpNetDataCenter.IsGamePlaying)
            {
                return;
            }

            Debug.Log("[StageTrigger]" + TriggerType);

            SwitchOn();
        }
    }
}
