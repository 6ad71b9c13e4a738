// Stand-in for the CAD system (not the real SDK): file types of Cad.CyUtil.IO.
namespace Cad.CyUtil.IO
{
    public enum CyFileType
    {
        Unknown,
        BITMAP,
        CyJpeg,
        Template,
        Report,
        Profile
    }
}
