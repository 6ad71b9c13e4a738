// Stand-in for the CAD system (not the real SDK): Guid fix-ups of Cad.CyUtil.Serialization.
using System;

namespace Cad.CyUtil.Serialization
{
    public static partial class Util
    {
        // The Guid that stands for the given one after objects were copied or imported; the stand-in
        // replaces no Guids, so it is the given one.
        public static Guid GetFixedUpGuid(Guid guid)
        {
            return guid;
        }
    }
}
