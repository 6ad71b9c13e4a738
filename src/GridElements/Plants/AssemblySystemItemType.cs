/*
 * Holds a single item kind, Profile, with value 0.
 */
namespace Cad.PlugIns.SurfaceEditor.GridElements.Plants
{
    public enum AssemblySystemItemType
    {
        Profile
    }
}
