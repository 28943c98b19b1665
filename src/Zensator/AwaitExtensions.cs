using System;
using System.Threading.Tasks;
using UnityEngine;
using Zensator;

namespace Zensator
{
    public static class AwaitExtensions
    {
        /// <summary>
        /// For tasks that are not awaited: the exception is logged instead of being lost.
        /// Not async itself, so callers that drop the result get no CS4014.
        /// </summary>
        public static Task WrapErrors(this Task task)
        {
            return wrapErrors(task);
        }

        private static async Task wrapErrors(Task task)
        {
            try
            {
                await task;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
