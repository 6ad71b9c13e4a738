// Stand-in for the CAD system (not the real SDK): AEC materials (material, list, database, selector control).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Cad.CyAEC.Collections;
using Cad.CyVisu;
using Cad.CyVisu.Collections;
using Cad.CyVisu.Public;

namespace Cad.CyAEC.Materials
{
    public partial interface IAECMaterial : ICloneable
    {
        string Name { get; set; }

        /// <summary>The material of the visualization (scene) that stands for this material.</summary>
        IMaterial VisuMaterial { get; set; }

        /// <summary>Takes the visualization material of the same Guid from the list, or adds its own to it.</summary>
        void UpdateVisuMaterials(MaterialList visualizationMaterials);
    }

    /// <summary>A building material: a name from the material database and its visualization material.</summary>
    [Serializable]
    public partial class AECMaterial : IAECMaterial
    {
        public AECMaterial(string name)
        {
            Name = name;
        }

        public AECMaterial(AECMaterial source)
        {
            Name = source.Name;
            if (source.VisuMaterial is BaseMaterial visu)
            {
                VisuMaterial = new BaseMaterial(visu);
                SceneManager.RegisterMaterial(VisuMaterial);
            }
            else
            {
                VisuMaterial = source.VisuMaterial;
            }
        }

        public string Name { get; set; }

        public IMaterial VisuMaterial { get; set; }

        /// <summary>Makes the visualization material from the database entry of the material's name.</summary>
        public void LoadVisuMaterial()
        {
            BaseMaterial material = new BaseMaterial();
            material.Name = Name;
            material.BaseColor = Color4.FromColor(AECManager.MaterialDatabase.GetColor(Name));
            VisuMaterial = material;
            SceneManager.RegisterMaterial(material);
        }

        public void UpdateVisuMaterials(MaterialList visualizationMaterials)
        {
            if (visualizationMaterials == null)
            {
                return;
            }
            if (VisuMaterial == null)
            {
                LoadVisuMaterial();
            }
            foreach (IMaterial material in visualizationMaterials)
            {
                if (material != null && material.GUID == VisuMaterial.GUID)
                {
                    VisuMaterial = material;
                    return;
                }
            }
            visualizationMaterials.Add(VisuMaterial);
        }

        public object Clone()
        {
            return new AECMaterial(this);
        }

        public override string ToString()
        {
            return Name ?? string.Empty;
        }
    }

    /// <summary>A plain control to choose one of a list of materials.</summary>
    public partial class AECMaterialSelector : UserControl, ISupportInitialize
    {
        private readonly ComboBox comboMaterials = new ComboBox();
        private AECMaterialList materials;
        private bool initializing;

        public AECMaterialSelector()
        {
            comboMaterials.DropDownStyle = ComboBoxStyle.DropDownList;
            comboMaterials.Dock = DockStyle.Fill;
            comboMaterials.SelectedIndexChanged += OnSelectedIndexChanged;
            Controls.Add(comboMaterials);
            Height = comboMaterials.Height;
        }

        public event EventHandler MaterialChanged;

        /// <summary>The list may be changed by the user (materials added).</summary>
        public bool DynamicList { get; set; }

        public AECMaterialList Materials => materials;

        public int SelectedIndex
        {
            get { return comboMaterials.SelectedIndex; }
            set { comboMaterials.SelectedIndex = value; }
        }

        public IAECMaterial SelectedMaterial
        {
            get
            {
                int index = comboMaterials.SelectedIndex;
                return materials != null && index >= 0 && index < materials.Count ? materials[index] : null;
            }
        }

        /// <summary>Shows the materials of the list and selects the one at the index.</summary>
        public void InitializeSelection(AECMaterialList materials, int selectedIndex)
        {
            initializing = true;
            try
            {
                this.materials = materials;
                comboMaterials.Items.Clear();
                if (materials != null)
                {
                    foreach (IAECMaterial material in materials)
                    {
                        comboMaterials.Items.Add(material == null ? string.Empty : material.Name ?? string.Empty);
                    }
                }
                comboMaterials.SelectedIndex = selectedIndex >= 0 && selectedIndex < comboMaterials.Items.Count ? selectedIndex : -1;
            }
            finally
            {
                initializing = false;
            }
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            if (!initializing)
            {
                MaterialChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

namespace Cad.CyAEC.Collections
{
    using Cad.CyAEC.Materials;

    [Serializable]
    public partial class AECMaterialList : List<IAECMaterial>
    {
        public AECMaterialList()
        {
        }

        public AECMaterialList(IEnumerable<IAECMaterial> materials) : base(materials)
        {
        }

        /// <summary>Makes the visualization material of each material that has none (or of all, to reinitialize).</summary>
        public void InstantiateVisuMaterials(bool reinitialize)
        {
            foreach (IAECMaterial material in this)
            {
                if (material is AECMaterial aecMaterial && (reinitialize || aecMaterial.VisuMaterial == null))
                {
                    IMaterial old = aecMaterial.VisuMaterial;
                    aecMaterial.LoadVisuMaterial();
                    if (old != null)
                    {
                        aecMaterial.VisuMaterial.GUID = old.GUID;
                        aecMaterial.VisuMaterial.BaseTexture = old.BaseTexture;
                    }
                }
            }
        }

        /// <summary>Gives each material a visualization material of its own: a copy of the one it has, or a new one.</summary>
        public void CloneOrInstantiateVisuMaterials()
        {
            foreach (IAECMaterial material in this)
            {
                if (material == null)
                {
                    continue;
                }
                if (material.VisuMaterial is BaseMaterial visu)
                {
                    material.VisuMaterial = new BaseMaterial(visu);
                    SceneManager.RegisterMaterial(material.VisuMaterial);
                }
                else if (material is AECMaterial aecMaterial)
                {
                    aecMaterial.LoadVisuMaterial();
                }
            }
        }

        public void UpdateVisuMaterials(MaterialList visualizationMaterials)
        {
            foreach (IAECMaterial material in this)
            {
                material?.UpdateVisuMaterials(visualizationMaterials);
            }
        }

        public void DisposeVisuMaterials()
        {
            foreach (IAECMaterial material in this)
            {
                if (material?.VisuMaterial != null)
                {
                    SceneManager.DisposeMaterial(material.VisuMaterial);
                    material.VisuMaterial = null;
                }
            }
        }
    }
}

namespace Cad.CyAEC
{
    using Cad.CyAEC.Materials;

    /// <summary>The host's material database: the names of the materials, their colours and the default materials of the element types.</summary>
    public partial class AECMaterialDatabase
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>(StringComparer.OrdinalIgnoreCase)
        {
            { "Default", Color.LightGray },
            { "Plaster white", Color.WhiteSmoke },
            { "Glass", Color.LightSteelBlue },
            { "Aluminium", Color.Silver },
            { "Wood oak", Color.BurlyWood },
            { "Concrete", Color.Gray },
            { "Brick red", Color.Firebrick },
        };

        private readonly Dictionary<string, string> defaultNames = new Dictionary<string, string>
        {
            { "aecMatSurface", "Plaster white" },
            { "aecMatGridCommon", "Glass" },
            { "aecMatStairSteps", "Wood oak" },
            { "aecMatStairFlightpanel", "Concrete" },
        };

        public IEnumerable<string> MaterialNames => colors.Keys;

        public bool Contains(string name)
        {
            return name != null && colors.ContainsKey(name);
        }

        public string GetDefaultMaterialName(string key)
        {
            return key != null && defaultNames.TryGetValue(key, out string name) ? name : "Default";
        }

        public Color GetColor(string name)
        {
            return name != null && colors.TryGetValue(name, out Color color) ? color : colors["Default"];
        }

        /// <summary>A material of the database (with its visualization material when asked for).</summary>
        public AECMaterial CreateMaterial(string name, bool userMaterial, bool loadVisuMaterial)
        {
            AECMaterial material = new AECMaterial(string.IsNullOrEmpty(name) ? "Default" : name);
            if (loadVisuMaterial)
            {
                material.LoadVisuMaterial();
            }
            return material;
        }
    }

    /// <summary>The materials that the user chose for element types: [type description, sub type, index].</summary>
    public partial class UserMaterialDatabase
    {
        private readonly Dictionary<string, AECMaterial> materials = new Dictionary<string, AECMaterial>();

        private static string Key(string typeDescription, int subType, int index)
        {
            return (typeDescription ?? string.Empty) + "|" + subType + "|" + index;
        }

        public AECMaterial this[string typeDescription, int subType, int index]
        {
            get
            {
                materials.TryGetValue(Key(typeDescription, subType, index), out AECMaterial material);
                return material == null ? null : new AECMaterial(material);
            }
            set
            {
                materials[Key(typeDescription, subType, index)] = value;
            }
        }
    }
}
