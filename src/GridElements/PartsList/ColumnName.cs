/*
 * Four column identifiers, numbered 0 to 3 in declared order.
 */
namespace Cad.PlugIns.SurfaceEditor.GridElements.PartsList
{
    enum ColumnName
    {
        Amount,
        UnitType,
        ArticleName,
        Dimension
    }
}
