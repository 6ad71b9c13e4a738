// Stand-in for the CAD system (not the real SDK): Guid fix-ups of Cad.CyUtil.Serialization (Guids replaced while objects are copied or imported).
using System;
using System.Collections.Generic;

namespace Cad.CyUtil.Serialization
{
    public static partial class Util
    {
        private static readonly Dictionary<Guid, Guid> fixUps = new Dictionary<Guid, Guid>();

        // Registers that objects saved with oldGuid now carry newGuid.
        public static void AddFixUp(Guid oldGuid, Guid newGuid)
        {
            fixUps[oldGuid] = newGuid;
        }

        public static void ClearFixUps()
        {
            fixUps.Clear();
        }

        // The Guid that stands for the given one now (the given one if it was not replaced).
        public static Guid GetFixedUpGuid(Guid guid)
        {
            Guid fixedUp;
            return fixUps.TryGetValue(guid, out fixedUp) ? fixedUp : guid;
        }
    }
}
