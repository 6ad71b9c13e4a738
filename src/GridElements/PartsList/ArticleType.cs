/*
 * Article categories with explicit values 0 to 15, so each number stays fixed whatever order the
 * members are written in.
 */
namespace Cad.PlugIns.SurfaceEditor.GridElements.PartsList
{
    public enum ArticleType
    {
        MidClamp = 0,
        EndClamp = 1,
        RoofHook = 2,
        Profile = 3,
        Plate = 4,
        Module = 5,
        Inverter = 6,
        GAK = 7,
        Other = 8,
        Connector = 9,
        EndTray = 10,
        Tray = 11,
        Stand = 12,
        EndStand = 13,
        CrossConnector = 14,
        SlideProtection = 15,
    }
}
