/*
 * Writes an error message to the Unity console via Debug.LogError.
 */
using UnityEngine;
using Zensator;

namespace Zensator
{
    public static class JLogger
    {
        public static void WriteError(string message)
        {
            Debug.LogError(message);
        }
    }
}
