// Stand-in for the CAD system (not the real SDK): the plug-in interfaces, the plug-in host that records what a plug-in registers (tool categories, menu entries, properties objects, object types), and the tool and menu data of Cad.CyCore.PlugIn / Cad.CyPlugIn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cad.CyCore;
using Cad.CyCore.PlugIn;

namespace Cad.CyPlugIn
{
    public partial interface IPlugIn : IDisposable
    {
        string Name { get; }

        string Description { get; }

        string Author { get; }

        string Version { get; }

        void Initialize(IPlugInHost plugInHost);
    }

    // A plug-in that is told when the program has started.
    public partial interface IStartupPlugIn
    {
        bool ShowOnStartup { get; }

        void OnStartup();
    }

    public partial interface IPlugInHost
    {
        void CategoryAddTools(CategoryToolsData categoryData, ApplicationRibbonTabs ribbonTabs, string ribbonGroup);

        void MenuAddEntry(PlugInMenuEntry entry);

        void RegisterBasePropertiesObject(BaseProperties properties);

        void RegisterBaseObjectType(BaseObjectCategory category, Type objectType, string name, bool listed);

        void RegisterConfigCategory(IPlugIn plugIn);
    }

    // Thrown by a plug-in that is loaded into another program than its own.
    public partial class InvalidHostAppException : Exception
    {
        public InvalidHostAppException()
            : base("The plug-in does not belong to this program.")
        {
        }

        public InvalidHostAppException(string message)
            : base(message)
        {
        }
    }

    public enum MenuCategories
    {
        File,
        Edit,
        View,
        Insert,
        Tools,
        Reports,
        Help
    }

    public enum SubMenuCategories
    {
        None,
        ReportsReports,
        ReportsLists
    }

    public delegate void PlugInMenuEventHandler(IView view, string data);

    // A menu entry that a plug-in adds.
    public partial class PlugInMenuEntry
    {
        public PlugInMenuEntry(IPlugIn plugIn, string text, MenuCategories category, SubMenuCategories subCategory, PlugInMenuEventHandler handler)
        {
            PlugIn = plugIn;
            Text = text;
            Category = category;
            SubCategory = subCategory;
            Handler = handler;
        }

        public IPlugIn PlugIn { get; }

        public string Text { get; set; }

        public MenuCategories Category { get; }

        public SubMenuCategories SubCategory { get; }

        public PlugInMenuEventHandler Handler { get; set; }

        // Text handed to the handler.
        public string Data { get; set; }

        public void PerformClick(IView view)
        {
            Handler?.Invoke(view, Data);
        }
    }

    // The host side of the plug-in interface: it loads plug-ins and records what they register.
    public partial class PlugInHost : IPlugInHost
    {
        public List<IPlugIn> PlugIns { get; } = new List<IPlugIn>();

        public List<CategoryToolsData> Categories { get; } = new List<CategoryToolsData>();

        public List<PlugInMenuEntry> MenuEntries { get; } = new List<PlugInMenuEntry>();

        public List<IPlugIn> ConfigCategoryPlugIns { get; } = new List<IPlugIn>();

        // Loads the assembly, creates each public IPlugIn class of it, calls Initialize, then OnStartup of the
        // IStartupPlugIn ones. Returns the plug-ins created.
        public List<IPlugIn> LoadPlugIns(string assemblyFile)
        {
            if (!resolverInstalled)
            {
                // Binary serialization (open) finds the plug-in's types in the assemblies loaded here.
                AppDomain.CurrentDomain.AssemblyResolve += ResolveLoadedAssembly;
                resolverInstalled = true;
            }

            Assembly assembly = Assembly.LoadFrom(assemblyFile);
            var created = new List<IPlugIn>();
            foreach (Type type in assembly.GetExportedTypes())
            {
                if (type.IsAbstract || !typeof(IPlugIn).IsAssignableFrom(type))
                {
                    continue;
                }

                var plugIn = (IPlugIn)Activator.CreateInstance(type);
                plugIn.Initialize(this);
                PlugIns.Add(plugIn);
                created.Add(plugIn);
            }

            foreach (IStartupPlugIn startup in created.OfType<IStartupPlugIn>())
            {
                startup.OnStartup();
            }

            return created;
        }

        private static bool resolverInstalled;

        private static Assembly ResolveLoadedAssembly(object sender, ResolveEventArgs e)
        {
            string simpleName = new AssemblyName(e.Name).Name;
            Assembly[] loaded = AppDomain.CurrentDomain.GetAssemblies();
            return loaded.FirstOrDefault(a => a.FullName == e.Name) ?? loaded.FirstOrDefault(a => a.GetName().Name == simpleName);
        }

        public void CategoryAddTools(CategoryToolsData categoryData, ApplicationRibbonTabs ribbonTabs, string ribbonGroup)
        {
            categoryData.RibbonTabs = ribbonTabs;
            categoryData.RibbonGroup = ribbonGroup;
            Categories.Add(categoryData);
        }

        public void MenuAddEntry(PlugInMenuEntry entry)
        {
            MenuEntries.Add(entry);
        }

        public void RegisterBasePropertiesObject(BaseProperties properties)
        {
            Cad.CyCore.Application.BaseProps.Register(properties);
        }

        public void RegisterBaseObjectType(BaseObjectCategory category, Type objectType, string name, bool listed)
        {
            category.BaseObjectTypes[objectType] = name;
        }

        public void RegisterConfigCategory(IPlugIn plugIn)
        {
            ConfigCategoryPlugIns.Add(plugIn);
        }

        // The tool at "Category/Tool/SubTool" (names as registered), or null; topLevel: the tool of the category that holds it.
        public ToolsData FindTool(string path, out ToolsData topLevel)
        {
            topLevel = null;
            string[] parts = path.Split('/');
            CategoryToolsData category = Categories.FirstOrDefault(c => c.CategoryName == parts[0]);
            if (category == null || parts.Length < 2)
            {
                return null;
            }

            ToolsDataList list = category.CategoryTools;
            ToolsData found = null;
            for (int i = 1; i < parts.Length && list != null; i++)
            {
                found = list.FirstOrDefault(t => t.ToolName == parts[i]);
                if (found == null)
                {
                    return null;
                }

                if (i == 1)
                {
                    topLevel = found;
                }

                list = found.SubOrHowTools;
            }

            return found;
        }

        // All tool paths "Category/Tool[/SubTool]".
        public List<string> GetToolPaths()
        {
            var paths = new List<string>();
            foreach (CategoryToolsData category in Categories)
            {
                AddToolPaths(paths, category.CategoryName, category.CategoryTools);
            }

            return paths;
        }

        private static void AddToolPaths(List<string> paths, string prefix, ToolsDataList tools)
        {
            if (tools == null)
            {
                return;
            }

            foreach (ToolsData tool in tools)
            {
                string path = prefix + "/" + tool.ToolName;
                paths.Add(path);
                AddToolPaths(paths, path, tool.SubOrHowTools);
            }
        }
    }
}

namespace Cad.CyCore.PlugIn
{
    using Cad.CyPlugIn;

    public delegate void ToolClickEventHandler(IView view, Guid toolGuid);

    public enum ApplicationRibbonTabs
    {
        None,
        Construction,
        All
    }

    public enum ConstructionRibbonGroups
    {
        Walls,
        Roofs,
        Stairs,
        SurfaceEditor
    }

    // A category of the toolbox with its tools, added by a plug-in.
    public partial class CategoryToolsData
    {
        public CategoryToolsData(Guid guid)
        {
            Guid = guid;
        }

        public Guid Guid { get; }

        public IPlugIn CategoryPlugIn { get; set; }

        public ImageList CategoryAndToolsImageList { get; set; }

        public int CategoryImageIndex { get; set; }

        public string CategoryName { get; set; }

        public string CategoryToolTipText { get; set; }

        public bool DocumentRelated { get; set; }

        public ToolsDataList CategoryTools { get; set; }

        public ApplicationRibbonTabs RibbonTabs { get; set; }

        public string RibbonGroup { get; set; }
    }

    // A tool of the toolbox (or a way of it, SubOrHowTools).
    public partial class ToolsData
    {
        public enum TypeOfTool
        {
            OneClick,
            TwoClick
        }

        public enum ToolStyle
        {
            ImageAndText,
            ImageOnly,
            TextOnly
        }

        public ToolsData(Guid guid)
        {
            Guid = guid;
        }

        public Guid Guid { get; }

        public string ToolName { get; set; }

        public TypeOfTool ToolType { get; set; }

        public int ToolImageIndex { get; set; }

        public string ToolTipText { get; set; }

        public ToolStyle DisplayStyle { get; set; }

        public ToolsDataList SubOrHowTools { get; set; }

        // Called when the tool is clicked: the view and the Guid of the top-level tool that holds it.
        public ToolClickEventHandler ToolClickHandler { get; set; }

        // Object types (and sub types) whose selection offers the tool.
        public List<KeyValuePair<Type, int>> AttachedBaseObjectTypes { get; } = new List<KeyValuePair<Type, int>>();

        public void AttachToBaseObjectType(Type objectType, int subType)
        {
            AttachedBaseObjectTypes.Add(new KeyValuePair<Type, int>(objectType, subType));
        }

        // What the toolbox does on a click: the tools of the view's document end, then the handler runs.
        public void PerformClick(IView view, Guid topLevelToolGuid)
        {
            view?.Document?.ToolStack.Clear();
            ToolClickHandler?.Invoke(view, topLevelToolGuid);
        }

        public override string ToString()
        {
            return ToolName;
        }
    }

    public partial class ToolsDataList : List<ToolsData>
    {
    }
}
