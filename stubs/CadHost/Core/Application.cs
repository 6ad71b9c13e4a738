// Stand-in for the CAD system (not the real SDK): the application (product Guid, registered properties objects, documents, status bar text, main window), the global configuration and the host strings of Cad.CyCore.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cad.CyCore.Collections;
using Cad.CyGUI.Base;
using Cad.CyUtil.Configuration;

namespace Cad.CyCore
{
    public static partial class Application
    {
        private static string statusbarText = string.Empty;
        private static MDIParentWindow mdiParent;

        // The CAD product that this stand-in stands in for.
        public static Guid AppGuid { get; } = new Guid("{EC2BB212-3ECB-4AF3-97C3-BF1F0AFD3DC3}");

        // The properties objects (tool settings) that plug-ins register.
        public static BasePropertiesRegistry BaseProps { get; } = new BasePropertiesRegistry();

        public static DocManager DocManager { get; } = new DocManager();

        // The document the user works in (the host creates or opens it through DocManager).
        public static Document ActiveDocument
        {
            get { return DocManager.ActiveDocument; }
        }

        // The view that tool clicks go to.
        public static IView ActiveView
        {
            get { return ActiveDocument?.ActiveView; }
        }

        // The categories of the document object types.
        public static BaseObjectCategoryList Categories { get; } = new BaseObjectCategoryList();

        public static ApplicationSettings Settings { get; } = new ApplicationSettings();

        // The main window; the host sets its own, otherwise one is made on first use.
        public static MDIParentWindow MDIParent
        {
            get { return mdiParent ?? (mdiParent = new MDIParentWindow()); }
            set { mdiParent = value; }
        }

        public static event EventHandler StatusbarTextChanged;

        public static string StatusbarText
        {
            get { return statusbarText; }
            set
            {
                statusbarText = value ?? string.Empty;
                StatusbarTextChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        // Tools whose options control the program shows (tool type -> description).
        public static Dictionary<Type, string> OptionsControlTools { get; } = new Dictionary<Type, string>();

        public static void RegisterOptionsControlTool(Type toolType, string description)
        {
            OptionsControlTools[toolType] = description;
        }
    }

    public partial class ApplicationSettings
    {
        public CommonSettings Common { get; } = new CommonSettings();
    }

    public partial class CommonSettings
    {
        public bool ShowLineWidth { get; set; } = true;
    }

    // The properties objects registered by the plug-ins, found by the object type they are for.
    public partial class BasePropertiesRegistry
    {
        private readonly List<BaseProperties> registered = new List<BaseProperties>();

        public event EventHandler Registered;

        public IList<BaseProperties> All
        {
            get { return registered.AsReadOnly(); }
        }

        public void Register(BaseProperties properties)
        {
            if (properties == null)
            {
                throw new ArgumentNullException(nameof(properties));
            }

            registered.Add(properties);
            Registered?.Invoke(properties, EventArgs.Empty);
        }

        // Copies of the registered properties objects for that object type and sub type, in the order registered.
        public BasePropertiesCollList FindBasePropertiesList(Type objectType, int subType)
        {
            var result = new BasePropertiesCollList();
            foreach (BaseProperties properties in registered)
            {
                if (properties.ElementType == objectType && properties.SubType == subType)
                {
                    result.Add((BaseProperties)properties.Clone());
                }
            }

            return result;
        }

        // Each registered object reads its defaults from its settings category (the host does it at start).
        public void ReadDefaults()
        {
            foreach (BaseProperties properties in registered)
            {
                properties.ReadDefaults(new CyDialogDefaultsEventArgs(GlobalConfig.GetCategory(CyConfigCategoryType.UserData, properties)));
            }
        }

        // The object writes its defaults into its settings category, and the settings file is saved
        // (the host does it when its tool settings dialog closes with OK).
        public void WriteDefaults(BaseProperties properties)
        {
            properties.WriteDefaults(new CyDialogDefaultsEventArgs(GlobalConfig.GetCategory(CyConfigCategoryType.UserData, properties)));
            GlobalConfig.SaveSettings();
        }

        // The registered object of that properties class (by full or short class name), or null.
        public BaseProperties FindRegistered(string className)
        {
            return registered.FirstOrDefault(p => p.GetType().FullName == className)
                ?? registered.FirstOrDefault(p => p.GetType().Name == className);
        }
    }

    // The main window: the toolbox items that plug-ins add. The host shows them.
    public partial class MDIParentWindow : Form
    {
        private readonly List<ToolboxItemData> toolboxItems = new List<ToolboxItemData>();

        public MDIParentWindow()
        {
            Text = "CAD";
        }

        public event EventHandler ToolboxItemsChanged;

        public IList<ToolboxItemData> ToolboxItems
        {
            get { return toolboxItems.AsReadOnly(); }
        }

        public void AddToolboxItem(ToolboxItemData item)
        {
            toolboxItems.Add(item);
            ToolboxItemsChanged?.Invoke(this, EventArgs.Empty);
        }

        public void ShowToolboxItem(string key)
        {
            SetToolboxItemVisible(key, true);
        }

        public void HideToolboxItem(string key)
        {
            SetToolboxItemVisible(key, false);
        }

        private void SetToolboxItemVisible(string key, bool visible)
        {
            foreach (ToolboxItemData item in toolboxItems.Where(i => i.Key == key))
            {
                item.Visible = visible;
            }

            ToolboxItemsChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    // A panel of the toolbox (e.g. a plug-in's list control).
    public partial class ToolboxItemData
    {
        public ToolboxItemData(Control control, string text, Image image)
        {
            Control = control;
            Text = text;
            Image = image;
            Key = Guid.NewGuid().ToString();
        }

        public string Key { get; }

        public Control Control { get; }

        public string Text { get; set; }

        public Image Image { get; set; }

        public bool Visible { get; set; } = true;
    }

    // A category of document object types (e.g. for lists and subtraction elements).
    public partial class BaseObjectCategory
    {
        public BaseObjectCategory(string name)
        {
            Name = name;
        }

        // A category under parent (a top-level one of Application.Categories where parent is null).
        public BaseObjectCategory(BaseObjectCategory parent, string name, bool visible, bool selectable, bool listed)
            : this(name)
        {
            Visible = visible;
            Selectable = selectable;
            Listed = listed;
            if (parent != null)
            {
                parent.AddCategory(this);
            }
            else
            {
                Application.Categories.AddCategory(this);
            }
        }

        public string Name { get; set; }

        public bool Visible { get; set; } = true;

        public bool Selectable { get; set; } = true;

        public bool Listed { get; set; } = true;

        public BaseObjectCategory Parent { get; private set; }

        public BaseObjectCategoryList SubCategories { get; } = new BaseObjectCategoryList();

        // Object type -> display name.
        public Dictionary<Type, string> BaseObjectTypes { get; } = new Dictionary<Type, string>();

        // Object type -> names of its sub types (index = sub type).
        public Dictionary<Type, string[]> BaseObjectSubTypes { get; } = new Dictionary<Type, string[]>();

        public void AddCategory(BaseObjectCategory category)
        {
            category.Parent = this;
            SubCategories.AddCategory(category);
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public partial class BaseObjectCategoryList : List<BaseObjectCategory>
    {
        public void AddCategory(BaseObjectCategory category)
        {
            if (!Contains(category))
            {
                Add(category);
            }
        }

        public BaseObjectCategory FindCategoryByName(string name, bool recursive)
        {
            foreach (BaseObjectCategory category in this)
            {
                if (category.Name == name)
                {
                    return category;
                }
            }

            if (recursive)
            {
                foreach (BaseObjectCategory category in this)
                {
                    BaseObjectCategory found = category.SubCategories.FindCategoryByName(name, true);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return null;
        }
    }

    // The configuration of the program: the facade configuration file and the categories of the settings.
    public static partial class GlobalConfig
    {
        private static string dataPath;
        private static string appCulturePath;
        private static CyConfigCategory facadeConfig;

        // Folder of the program's data; by default the folder of CadHost.exe.
        public static string DataPath
        {
            get { return dataPath ?? Path.GetDirectoryName(typeof(GlobalConfig).Assembly.Location); }
            set
            {
                dataPath = value;
                facadeConfig = null;
            }
        }

        // Folder of the culture's data (catalogues, articles); by default DataPath.
        public static string AppCulturePath
        {
            get { return appCulturePath ?? DataPath; }
            set { appCulturePath = value; }
        }

        // File of the facade configuration in DataPath.
        public static string FacadeConfigFile { get; set; } = "FacadeConfig.xml";

        // The facade configuration, read from FacadeConfigFile on first use (empty where there is no file).
        public static CyConfigCategory FacadeConfig
        {
            get
            {
                if (facadeConfig == null)
                {
                    string file = Path.Combine(DataPath, FacadeConfigFile);
                    facadeConfig = File.Exists(file) ? CyConfigCategory.Load(file) : new CyConfigCategory("FacadeConfig");
                }

                return facadeConfig;
            }
            set { facadeConfig = value; }
        }

        public static CyConfigCategory Root { get; } = new CyConfigCategory("Config");

        public static CyConfigCategoryCollection Categories
        {
            get { return Root.Categories; }
        }

        // File of the user's settings (the categories of Root): CadHost.settings.xml beside CadHost.exe,
        // or the file that the environment variable CADHOST_SETTINGS names.
        public static string SettingsFile { get; set; } = Environment.GetEnvironmentVariable("CADHOST_SETTINGS")
            ?? Path.Combine(Path.GetDirectoryName(typeof(GlobalConfig).Assembly.Location), "CadHost.settings.xml");

        // Reads the categories of SettingsFile (where it exists) into Root, in place of those of the same name.
        public static void LoadSettings()
        {
            if (!File.Exists(SettingsFile))
            {
                return;
            }

            foreach (CyConfigCategory category in CyConfigCategory.Load(SettingsFile).Categories)
            {
                CyConfigCategory old = Categories[category.ItemName];
                if (old != null)
                {
                    Categories.Remove(old);
                }

                Categories.Add(category);
            }
        }

        public static void SaveSettings()
        {
            Root.Save(SettingsFile);
        }

        // The settings category of an object (its class) of that kind; made where there is none yet.
        public static CyConfigCategory GetCategory(CyConfigCategoryType type, object owner)
        {
            string name = GetCategoryName(type, owner);
            return Categories[name] ?? Categories.Add(name);
        }

        // Name of the settings category of an object (its class) of that kind.
        public static string GetCategoryName(CyConfigCategoryType type, object owner)
        {
            string ownerName = owner == null ? string.Empty : (owner as Type ?? owner.GetType()).FullName;
            return type + "." + ownerName;
        }
    }

    // The host's own strings.
    public static partial class ResourceHelper
    {
        private static readonly Dictionary<string, string> strings = new Dictionary<string, string>
        {
            { "strStatusToolChoosePlane", "Choose a plane." },
            { "strViewPointDefaultName", "View point" },
            { "msgViewPointExists", "The view point \"{0}\" exists already. Overwrite it?" },
            { "strOverWriteViewPoint", "Overwrite view point" },
            { "msgEmptyViewPointName", "Please enter a name for the view point." },
        };

        public static string GetString(string name)
        {
            string text;
            return name != null && strings.TryGetValue(name, out text) ? text : name;
        }

        // The host's images are blank placeholders: 32 x 32 where the name ends with "32", else 16 x 16.
        public static Bitmap LoadBitmap(string name)
        {
            int size = name != null && name.EndsWith("32", StringComparison.Ordinal) ? 32 : 16;
            return new Bitmap(size, size);
        }
    }
}
