/*
 * Two values, N (0) and S (1), naming magnet poles.
 */
namespace Zensator.DinoPhysics
{
    public enum eMagnetPoleType
    {
        N = 0,
        S,
    }
}
