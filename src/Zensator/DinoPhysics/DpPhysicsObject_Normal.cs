/*
 * Plain stage unit subtype; all its behavior comes from DpStageUnit.
 */
using UnityEngine;

namespace Zensator.DinoPhysics
{
    public class DpPhysicsObject_Normal : DpStageUnit
    {
    }
}
