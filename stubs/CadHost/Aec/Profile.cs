// Stand-in for the CAD system (not the real SDK): profiles (cross sections) and their loader.
using System;
using System.Globalization;
using System.IO;
using Cad.CyMath;
using Cad.CyMath.Geo2D;
using Cad.CyUtil.IO;

namespace Cad.CyAEC.Elements.Profile
{
    /// <summary>A profile: the cross section of a bar (a closed 2D polygon in metres).</summary>
    [Serializable]
    public partial class Profile2
    {
        public Profile2()
        {
        }

        public Profile2(string name, Poly2 contour)
        {
            Name = name;
            Contour = contour;
        }

        public string Name { get; set; }

        public string FileName { get; set; }

        public Poly2 Contour { get; set; } = new Poly2();

        public double Width => Contour.Points.Count == 0 ? 0.0 : Contour.GetBBox().Width;

        public double Height => Contour.Points.Count == 0 ? 0.0 : Contour.GetBBox().Height;
    }

    /// <summary>
    /// Reads profile files (extension .profile): plain text, one point "x y" (metres, invariant culture)
    /// a line; empty lines and lines starting with '#' are skipped. The profile's name is the file name.
    /// </summary>
    public partial class ProfileLoader
    {
        public string Extension => ".profile";

        public object Load(string fileName)
        {
            fileName = FindFile(fileName);
            if (fileName == null)
            {
                return null;
            }
            Poly2 contour = new Poly2();
            foreach (string rawLine in File.ReadAllLines(fileName))
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
                {
                    continue;
                }
                string[] parts = line.Split(new[] { ' ', '\t', ';' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length < 2)
                {
                    continue;
                }
                contour.Points.Add(new Vector2(double.Parse(parts[0], CultureInfo.InvariantCulture),
                                               double.Parse(parts[1], CultureInfo.InvariantCulture)));
            }
            contour.Closed = true;
            return new Profile2(Path.GetFileNameWithoutExtension(fileName), contour) { FileName = fileName };
        }

        /// <summary>The file as given, or else in the default paths of the profiles.</summary>
        private static string FindFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }
            if (File.Exists(fileName))
            {
                return fileName;
            }
            if (!Path.IsPathRooted(fileName))
            {
                foreach (IOPath path in IOManager.IORegistry[CyFileType.Profile].DefaultPaths)
                {
                    string candidate = Path.Combine(path.Path, fileName);
                    if (File.Exists(candidate))
                    {
                        return candidate;
                    }
                }
            }
            return null;
        }
    }
}
