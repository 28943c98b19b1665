using System;
using Zensator;

namespace Zensator
{
    /// <summary>
    /// Base of the data exchanged with the server.
    /// </summary>
    [Serializable]
    public class JNetData
    {
    }
}
