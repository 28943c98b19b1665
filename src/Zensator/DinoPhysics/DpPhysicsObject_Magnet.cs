/*
 * Stage unit holding references to its S and N DpMagnetPole components.
 */
using UnityEngine;

namespace Zensator.DinoPhysics
{
    public class DpPhysicsObject_Magnet : DpStageUnit
    {
        public DpMagnetPole MagnetPoleS = null;
        public DpMagnetPole MagnetPoleN = null;
    }
}
