namespace Zensator.DinoPhysics
{
    /// <summary>
    /// The names form asset paths (blocks, icons, eggs).
    /// </summary>
    public enum ePhysicsMaterialType
    {
        None = 0,
        Plastic,
        Glass,
        Iron,
        Rubber,
        Stone,
        Wood,
        Fire,
    }
}
