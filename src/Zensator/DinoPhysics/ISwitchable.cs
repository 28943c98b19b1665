namespace Zensator.DinoPhysics
{
    /// <summary>
    /// Stage objects that switches, generators, crystal balls and wires turn on.
    /// </summary>
    public interface ISwitchable
    {
        void SwitchOn();
        void SwitchOff();
    }
}
