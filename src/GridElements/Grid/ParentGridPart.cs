/*
 * Five grid levels, Facade through SubField, numbered 0 to 4.
 */
namespace Cad.PlugIns.SurfaceEditor.GridElements.Grid
{
    internal enum ParentGridPart
    {
        Facade,
        Row,
        Column,
        Field,
        SubField
    }
}
