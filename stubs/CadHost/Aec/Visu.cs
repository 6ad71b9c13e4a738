// Stand-in for the CAD system (not the real SDK): visualization objects (scene nodes, materials, textures) as plain objects, no 3D scene.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo3D;
using Cad.CyVisu.Collections;

namespace Cad.CyVisu
{
    [Serializable]
    public partial struct Color4
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color4(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color4 FromColor(Color color)
        {
            return new Color4(color.R / 255f, color.G / 255f, color.B / 255f, color.A / 255f);
        }
    }
}

namespace Cad.CyVisu.Public
{
    public enum TextureMode
    {
        ByGeometry,
        ByTransform
    }

    public enum BackgroundMode
    {
        Color,
        Gradient,
        Picture
    }

    public enum DisplayMode
    {
        Wireframe,
        Hidden,
        Shaded,
        Fancy
    }

    [Flags]
    public enum SnapFlags
    {
        None = 0,
        Points = 1,
        Edges = 2,
        Faces = 4,
        All = 7
    }

    public partial interface ITexture
    {
        string Name { get; set; }
        double PhysicalWidth { get; set; }
        double PhysicalHeight { get; set; }
        void CreateFromImage(Image image);
        Bitmap CreateBitmap();
    }

    public partial interface IMaterial
    {
        Guid GUID { get; set; }
        string Name { get; set; }
        Color4 BaseColor { get; set; }
        double DiffuseIntensity { get; set; }
        double Transparency { get; set; }
        double TextureMix { get; set; }
        ITexture BaseTexture { get; set; }
        bool LockDispose { get; set; }
    }

    public partial interface IMaterialList : IList<IMaterial>
    {
    }

    public partial interface ISceneNode
    {
        Guid GUID { get; set; }
        string Name { get; set; }
        ISceneNode Parent { get; }
        int ChildCount { get; }
        bool Visible { get; set; }
        bool Selectable { get; set; }
        bool LockDispose { get; set; }
        Transform3D LocalTransform { get; }
        ISceneNode GetChild(int index);
        void AddChild(ISceneNode child);
        Vector3 GetWorldPosition();
        void WeldGeometry();
    }

    public partial interface IGeometryNode : ISceneNode
    {
        IMaterial Material { get; set; }
        Transform3D TextureTransform { get; }
        Transform3D TransformControl { get; }
        Poly3ExList Polygons { get; }
        void AddPolygon(Poly3Ex polygon);
        void RecalcTexcoords(TextureMode mode);
        void ApplyTransformToGeometry();
    }

    /// <summary>A texture: its image and its size in the world (metres).</summary>
    [Serializable]
    public partial class BaseTexture : ITexture
    {
        [NonSerialized]
        private Bitmap image;

        public string Name { get; set; }
        public double PhysicalWidth { get; set; } = 1.0;
        public double PhysicalHeight { get; set; } = 1.0;

        public void CreateFromImage(Image image)
        {
            this.image = image == null ? null : new Bitmap(image);
        }

        public Bitmap CreateBitmap()
        {
            return image == null ? null : new Bitmap(image);
        }
    }

    [Serializable]
    public partial class BaseMaterial : IMaterial
    {
        public BaseMaterial()
        {
            GUID = Guid.NewGuid();
            BaseColor = new Color4(0.8f, 0.8f, 0.8f, 1f);
            DiffuseIntensity = 1.0;
        }

        public BaseMaterial(BaseMaterial source)
        {
            GUID = Guid.NewGuid();
            Name = source.Name;
            BaseColor = source.BaseColor;
            DiffuseIntensity = source.DiffuseIntensity;
            Transparency = source.Transparency;
            TextureMix = source.TextureMix;
            BaseTexture = source.BaseTexture;
        }

        public Guid GUID { get; set; }
        public string Name { get; set; }
        public Color4 BaseColor { get; set; }
        public double DiffuseIntensity { get; set; }
        public double Transparency { get; set; }
        public double TextureMix { get; set; }
        public ITexture BaseTexture { get; set; }
        public bool LockDispose { get; set; }

        public override string ToString()
        {
            return Name ?? string.Empty;
        }
    }

    [Serializable]
    public partial class SceneNode : ISceneNode
    {
        private readonly List<ISceneNode> children = new List<ISceneNode>();
        private ISceneNode parent;
        private readonly Transform3D localTransform = new Transform3D();

        public SceneNode()
        {
            GUID = Guid.NewGuid();
            Visible = true;
        }

        public Guid GUID { get; set; }
        public string Name { get; set; }
        public ISceneNode Parent => parent;
        public int ChildCount => children.Count;
        public bool Visible { get; set; }
        public bool Selectable { get; set; }
        public bool LockDispose { get; set; }
        public Transform3D LocalTransform => localTransform;

        public ISceneNode GetChild(int index)
        {
            return children[index];
        }

        public void AddChild(ISceneNode child)
        {
            if (child == null)
            {
                return;
            }
            if (child is SceneNode node)
            {
                node.parent = this;
            }
            children.Add(child);
        }

        public Vector3 GetWorldPosition()
        {
            Vector3 position = new Vector3(0.0, 0.0, 0.0);
            position.Transform(localTransform.Matrix);
            if (parent != null)
            {
                Vector3 parentPosition = parent.GetWorldPosition();
                position = new Vector3(position.x + parentPosition.x, position.y + parentPosition.y, position.z + parentPosition.z);
            }
            return position;
        }

        public virtual void WeldGeometry()
        {
            foreach (ISceneNode child in children)
            {
                child.WeldGeometry();
            }
        }
    }

    [Serializable]
    public partial class GeometryNode : SceneNode, IGeometryNode
    {
        private readonly Transform3D textureTransform = new Transform3D();
        private readonly Transform3D transformControl = new Transform3D();
        private readonly Poly3ExList polygons = new Poly3ExList();

        public IMaterial Material { get; set; }
        public Transform3D TextureTransform => textureTransform;
        public Transform3D TransformControl => transformControl;
        public Poly3ExList Polygons => polygons;
        public TextureMode TexcoordMode { get; private set; }

        public void AddPolygon(Poly3Ex polygon)
        {
            polygons.Add(new Poly3Ex(polygon));
        }

        public void RecalcTexcoords(TextureMode mode)
        {
            TexcoordMode = mode;
        }

        public void ApplyTransformToGeometry()
        {
            foreach (Poly3Ex polygon in polygons)
            {
                polygon.Transform(transformControl.Matrix);
            }
            transformControl.Reset();
        }
    }

    /// <summary>The host's material and texture database: plain dictionaries.</summary>
    public static partial class SceneManager
    {
        private static readonly Dictionary<string, IMaterial> materialsByName = new Dictionary<string, IMaterial>();
        private static readonly Dictionary<Guid, IMaterial> materialsByGuid = new Dictionary<Guid, IMaterial>();
        private static readonly Dictionary<string, ITexture> textures = new Dictionary<string, ITexture>(StringComparer.OrdinalIgnoreCase);

        public static IGeometryNode CreateGeometryNode()
        {
            return new GeometryNode();
        }

        public static ISceneNode CreateSceneNode()
        {
            return new SceneNode();
        }

        public static IMaterial CreateBaseMaterial()
        {
            BaseMaterial material = new BaseMaterial();
            materialsByGuid[material.GUID] = material;
            return material;
        }

        public static void RegisterMaterial(IMaterial material)
        {
            if (material == null)
            {
                return;
            }
            materialsByGuid[material.GUID] = material;
            if (!string.IsNullOrEmpty(material.Name))
            {
                materialsByName[material.Name] = material;
            }
        }

        public static IMaterial FindMaterial(string name)
        {
            if (name == null)
            {
                return null;
            }
            if (materialsByName.TryGetValue(name, out IMaterial material))
            {
                return material;
            }
            foreach (IMaterial candidate in materialsByGuid.Values)
            {
                if (candidate.Name == name)
                {
                    materialsByName[name] = candidate;
                    return candidate;
                }
            }
            return null;
        }

        public static IMaterial FindMaterial(Guid guid)
        {
            materialsByGuid.TryGetValue(guid, out IMaterial material);
            return material;
        }

        public static void DisposeMaterial(IMaterial material)
        {
            if (material == null || material.LockDispose)
            {
                return;
            }
            materialsByGuid.Remove(material.GUID);
            if (material.Name != null && materialsByName.TryGetValue(material.Name, out IMaterial named) && named == material)
            {
                materialsByName.Remove(material.Name);
            }
        }

        public static ITexture CreateBaseTexture()
        {
            return new BaseTexture();
        }

        public static void RegisterTexture(ITexture texture)
        {
            if (texture != null && !string.IsNullOrEmpty(texture.Name))
            {
                textures[texture.Name] = texture;
            }
        }

        public static ITexture LoadTexture(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            if (textures.TryGetValue(name, out ITexture texture))
            {
                return texture;
            }
            if (System.IO.File.Exists(name))
            {
                BaseTexture loaded = new BaseTexture { Name = name };
                using (Image image = Image.FromFile(name))
                {
                    loaded.CreateFromImage(image);
                }
                textures[name] = loaded;
                return loaded;
            }
            return null;
        }
    }
}

namespace Cad.CyVisu.Collections
{
    using Cad.CyVisu.Public;

    [Serializable]
    public partial class MaterialList : List<IMaterial>, IMaterialList
    {
        public MaterialList()
        {
        }

        public MaterialList(IEnumerable<IMaterial> materials) : base(materials)
        {
        }

        public MaterialList Copy()
        {
            return new MaterialList(this);
        }
    }
}
