/*
 * Stage trigger kinds: game clear (0), game over (1), fire.
 */
namespace Zensator.DinoPhysics
{
    public enum eStageTriggerType
    {
        GameClear = 0,
        GameOver = 1,
        Fire,
    }
}
