/*
 * Phases of a level: placing blocks, running, paused, showing result.
 */
namespace Zensator.DinoPhysics
{
    public enum eGameState
    {
        UserEdit = 0,
        Playing,
        Pause,
        Result,
    }
}
