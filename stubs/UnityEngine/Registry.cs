// Stand-in internals (no Unity counterpart): the live engine components that the loop ticks or queries scan.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Registry<T> where T : Behaviour
    {
        // A snapshot of the live instances that are enabled on an active object, in creation order.
        internal static List<T> Active()
        {
            return Object.AllLive<T>().FindAll(c => c.isActiveAndEnabled);
        }
    }
}
