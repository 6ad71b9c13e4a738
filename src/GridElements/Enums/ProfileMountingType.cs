/*
 * Two profile orientations: Horizontal is 0, Vertical is 1.
 */
namespace Cad.PlugIns.SurfaceEditor.GridElements.Enums
{
    public enum ProfileMountingType
    {
        Horizontal,
        Vertical
    }
}
