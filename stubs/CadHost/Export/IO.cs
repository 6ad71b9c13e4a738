// Stand-in for the CAD system (not the real SDK): the IO manager of Cad.CyUtil.IO (file types with their default paths and writers, catalogue categories with their loaders).
using System;
using System.Collections.Generic;
using System.IO;
using Cad.CyAEC;
using Cad.CyAEC.Elements.Profile;

namespace Cad.CyUtil.IO
{
    public static partial class IOManager
    {
        private static readonly IORegistry registry = new IORegistry();
        private static readonly IOCategoryList categories = new IOCategoryList();

        static IOManager()
        {
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            registry[CyFileType.Template].DefaultPaths.Add(new IOPath(Path.Combine(baseDirectory, "Templates")));
            registry[CyFileType.Report].DefaultPaths.Add(new IOPath(Path.Combine(baseDirectory, "Reports")));
            registry[CyFileType.Report].Writers.Add(".txt");
            registry[CyFileType.Profile].DefaultPaths.Add(new IOPath(Path.Combine(baseDirectory, "Profiles")));
            categories[AECCategoryType.MetallRundrohre].IORegister.Register(".profile", new ProfileLoader());
        }

        public static IORegistry IORegistry => registry;

        public static IOCategoryList IOCategories => categories;
    }

    // The file types the host knows, each with its default paths and the file extensions it writes.
    public partial class IORegistry
    {
        private readonly Dictionary<CyFileType, IOFileTypeEntry> entries = new Dictionary<CyFileType, IOFileTypeEntry>();

        public IOFileTypeEntry this[CyFileType fileType]
        {
            get
            {
                if (!entries.TryGetValue(fileType, out IOFileTypeEntry entry))
                {
                    entry = new IOFileTypeEntry(fileType);
                    entries.Add(fileType, entry);
                }
                return entry;
            }
        }
    }

    public partial class IOFileTypeEntry
    {
        public IOFileTypeEntry(CyFileType fileType)
        {
            FileType = fileType;
        }

        public CyFileType FileType { get; }

        public List<IOPath> DefaultPaths { get; } = new List<IOPath>();

        public List<string> Writers { get; } = new List<string>();
    }

    public partial class IOPath
    {
        public IOPath(string path)
        {
            Path = path;
        }

        public string Path { get; set; }

        public override string ToString()
        {
            return Path;
        }
    }

    // Catalogue categories (e.g. the AEC module's profile catalogues), each with its register of loaders.
    public partial class IOCategoryList
    {
        private readonly Dictionary<Enum, IOCategory> categories = new Dictionary<Enum, IOCategory>();

        public IOCategory this[Enum category]
        {
            get
            {
                if (!categories.TryGetValue(category, out IOCategory entry))
                {
                    entry = new IOCategory(category);
                    categories.Add(category, entry);
                }
                return entry;
            }
        }
    }

    public partial class IOCategory
    {
        public IOCategory(Enum category)
        {
            Category = category;
        }

        public Enum Category { get; }

        public IORegister IORegister { get; } = new IORegister();

        public override string ToString()
        {
            return Category.ToString();
        }
    }

    // Loaders by file extension (".profile" → the profile loader).
    public partial class IORegister
    {
        private readonly Dictionary<string, object> loaders = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public void Register(string extension, object loader)
        {
            loaders[extension] = loader;
        }

        // The loader for the extension of the file name, or null.
        public object FindLoaderByExtension(string fileName)
        {
            string extension = Path.GetExtension(fileName ?? string.Empty);
            return loaders.TryGetValue(extension, out object loader) ? loader : null;
        }
    }
}
