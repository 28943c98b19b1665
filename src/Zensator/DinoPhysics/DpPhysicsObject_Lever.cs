/*
 * Stage unit subtype that adds no members of its own to DpStageUnit.
 */
using UnityEngine;

namespace Zensator.DinoPhysics
{
    public class DpPhysicsObject_Lever : DpStageUnit
    {
        
        
    }
}
