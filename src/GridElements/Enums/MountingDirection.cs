/*
 * Flags enum, so Vertical and Horizontal combine to 3; None is 0.
 */
using System;

namespace Cad.PlugIns.SurfaceEditor.GridElements.Enums
{
    [Flags]
    public enum MountingDirection
    {
		None = 0,
        Vertical = 1,
        Horizontal = 2
    }
}
