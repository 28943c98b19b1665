namespace Zensator.DinoPhysics
{
    /// <summary>
    /// The names form asset paths such as "04. MapObjects/Blocks/Block_Wood_Medium".
    /// </summary>
    public enum ePhysicsObjectType
    {
        None = 0,
        Normal,
        Block,
        Ball,
        Item,
        Cannon,
        Coil,
        ConveyorBelt,
        CrystalBall,
        Fan,
        Gate,
        Generator,
        Lever,
        Magnet,
        Wire,
    }
}
