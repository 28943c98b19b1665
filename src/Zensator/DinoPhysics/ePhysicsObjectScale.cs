namespace Zensator.DinoPhysics
{
    /// <summary>
    /// The names form asset paths such as "01. Gui/Icons/Block_Wood_Medium".
    /// </summary>
    public enum ePhysicsObjectScale
    {
        Small = 0,
        Medium,
        Large,
    }
}
