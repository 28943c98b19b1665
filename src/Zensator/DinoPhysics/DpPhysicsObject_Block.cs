/*
 * Stage unit that DpMainBall can break on impact, by material rules.
 */
using UnityEngine;

namespace Zensator.DinoPhysics
{
    public class DpPhysicsObject_Block : DpStageUnit
    {
        public void fun()
        {

        }
    }
}
