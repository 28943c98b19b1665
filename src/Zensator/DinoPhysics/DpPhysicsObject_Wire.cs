/*
 * Switchable relay that passes SwitchOn to each ISwitchable in SwitchTargets only when
 * ConditionCheck succeeds. With no ConditionLines the check always passes. Otherwise a line passes
 * when small circles at both its endpoints find the same DpStageUnit and that unit is Iron, and
 * one passing line is enough. There is no lit-state guard, so every SwitchOn call checks again and
 * may forward again, and SwitchOff does nothing.
 */
using UnityEngine;

namespace Zensator.DinoPhysics
{
    public class DpPhysicsObject_Wire : DpStageUnit, ISwitchable
    {
        [System.Serializable]
        public class NConditionLine
        {
            public Transform Point0 = null;
            public Transform Point1 = null;
        }

        public GameObject[] SwitchTargets = null;
        public NConditionLine[] ConditionLines;

        public void SwitchOn()
        {
            if(ConditionCheck() == true)
            {
                int targetCount = SwitchTargets.Length;
                for(int i = 0; i < targetCount; i++)
                {
                    GameObject target = SwitchTargets[i];
                    ISwitchable switchable = target?.GetComponent<ISwitchable>();
                    switchable?.SwitchOn();
                }
            }
        }

        public void SwitchOff()
        {
            
        }
        
        public bool ConditionCheck()
        {
            if(ConditionLines.Length == 0) return true;

            int lineCount = ConditionLines.Length;
            for(int i = 0; i < lineCount; i++)
            {
                // Radius 0.1 around each endpoint; OverlapCircle returns a single collider and the
                // DpStageUnit is read from that collider's own object, so one iron block spanning
                // both points passes, while a wooden block or two separate iron pieces do not.
                Collider2D point0Collider = Physics2D.OverlapCircle(ConditionLines[i].Point0.position, 0.1f);
                Collider2D point1Collider = Physics2D.OverlapCircle(ConditionLines[i].Point1.position, 0.1f);

                var point0StageUnit = point0Collider?.GetComponent<DpStageUnit>();
                var point1StageUnit = point1Collider?.GetComponent<DpStageUnit>();
                if(null != point0StageUnit &&
                    null != point1StageUnit &&
                    point0StageUnit == point1StageUnit &&
                    point0StageUnit.MaterialType == ePhysicsMaterialType.Iron)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
