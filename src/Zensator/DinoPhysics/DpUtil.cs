/*
 * Rules for how two physics material types interact, with the first argument as source and the
 * second as target, so the order of the pair matters.
 */
using UnityEngine;

namespace Zensator.DinoPhysics
{
    public static class DpUtil
    {
        public static bool IsBrokenMaterial(ePhysicsMaterialType srcMtrlType, ePhysicsMaterialType destMtrlType)
        {
            // Glass breaks on iron or stone, and stone breaks on iron. The reverse pairs, such as
            // iron against glass, return false.
            if(srcMtrlType == ePhysicsMaterialType.Glass)
            {
                if(destMtrlType == ePhysicsMaterialType.Iron || destMtrlType == ePhysicsMaterialType.Stone)
                {
                    return true;
                }
            }

            if (srcMtrlType == ePhysicsMaterialType.Stone)
            {
                if (destMtrlType == ePhysicsMaterialType.Iron)
                {
                    return true;
                }
            }

            return false;
        }

        public static bool IsBurnMaterial(ePhysicsMaterialType srcMtrlType, ePhysicsMaterialType destMtrlType)
        {
            // Only fire burns anything, and only wood, rubber or plastic.
            if (srcMtrlType == ePhysicsMaterialType.Fire)
            {
                if (destMtrlType == ePhysicsMaterialType.Wood || destMtrlType == ePhysicsMaterialType.Rubber || destMtrlType == ePhysicsMaterialType.Plastic)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
