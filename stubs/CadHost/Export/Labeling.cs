// Stand-in for the CAD system (not the real SDK): labels of Cad.CyCore.Labeling.
namespace Cad.CyCore.Labeling
{
    // A label of a document object (src names the type only).
    public partial class Label
    {
    }
}
