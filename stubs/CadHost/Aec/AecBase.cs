// Stand-in for the CAD system (not the real SDK): the AEC module's manager, environment, host strings, properties and element base classes.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Cad.CyAEC.Collections;
using Cad.CyAEC.Materials;
using Cad.CyAEC.Model;
using Cad.CyCore;
using Cad.CyCore.Collections;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyVisu.Collections;
using Cad.CyVisu.Public;

namespace Cad.CyAEC
{
    public enum ObjectSearchScope
    {
        Document,
        All,
        AllDocuments
    }

    /// <summary>Categories of the AEC module's catalogues (file types of the IO manager).</summary>
    public enum AECCategoryType
    {
        Undefined = 0,
        MetallRundrohre = 109
    }

    /// <summary>The AEC module: material databases, environments of the documents, subtraction elements.</summary>
    public static partial class AECManager
    {
        private static readonly AECMaterialDatabase materialDatabase = new AECMaterialDatabase();
        private static readonly UserMaterialDatabase userMaterials = new UserMaterialDatabase();
        private static readonly Dictionary<Document, BEnvironment> environments = new Dictionary<Document, BEnvironment>();

        public static AECMaterialDatabase MaterialDatabase => materialDatabase;

        public static UserMaterialDatabase UserMaterials => userMaterials;

        /// <summary>The categories of the object types that subtract from other elements (openings, surfaces).</summary>
        public static BaseObjectCategoryList SubtractionElements { get; } = new BaseObjectCategoryList();

        /// <summary>The environment (building, stories, objects) of a document; null without a document.</summary>
        public static BEnvironment GetEnvironment(Document document)
        {
            if (document == null)
            {
                return null;
            }
            if (!environments.TryGetValue(document, out BEnvironment environment))
            {
                environment = new BEnvironment(document);
                environments.Add(document, environment);
            }
            return environment;
        }
    }

    /// <summary>Host strings of the AEC module.</summary>
    public static partial class ResourceHelper
    {
        private static readonly Dictionary<string, string> strings = new Dictionary<string, string>
        {
            { "strElementFillProps", "Fill of the elements" },
            { "strElementLineProps", "Lines of the elements" },
            { "strTextureTransform", "Texture transformation" },
        };

        public static string strElementFillProps => GetString("strElementFillProps");

        public static string strElementLineProps => GetString("strElementLineProps");

        public static string GetString(string name)
        {
            return name != null && strings.TryGetValue(name, out string text) ? text : name;
        }
    }

    /// <summary>Properties of the AEC elements: they hold the element's materials.</summary>
    [Serializable]
    public partial class AECProperties : BaseProperties
    {
        protected AECMaterialList materials = new AECMaterialList();
        private Transform3DList textureTransformList = new Transform3DList();

        public AECProperties(Type elementType, int subType) : base(elementType, subType)
        {
        }

        public AECProperties(AECProperties source) : base(source)
        {
            source.CopyMaterialsTo(this);
        }

        protected AECProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            materials = (AECMaterialList)info.GetValue("materials", typeof(AECMaterialList));
            textureTransformList = (Transform3DList)info.GetValue("textureTransformList", typeof(Transform3DList));
            IgnoreMaterials = info.GetBoolean("ignoreMaterials");
        }

        public AECMaterialList Materials => materials;

        /// <summary>The transformations of the materials' textures, one a material.</summary>
        public virtual Transform3DList TextureTransformList => textureTransformList;

        /// <summary>The description of the element type the properties are for (key of the user's materials).</summary>
        public string UniqueTypeDescription => (ElementType != null ? ElementType.FullName : GetType().FullName) + ":" + SubType;

        /// <summary>While set, copies leave the materials out.</summary>
        public bool IgnoreMaterials { get; set; }

        public virtual void CreateDefaultMaterials()
        {
        }

        /// <summary>After reading: the materials get their visualization materials.</summary>
        public virtual void OnReconstructReferences()
        {
            materials.InstantiateVisuMaterials(false);
        }

        private void CopyMaterialsTo(AECProperties destination)
        {
            destination.IgnoreMaterials = IgnoreMaterials;
            if (IgnoreMaterials)
            {
                return;
            }
            destination.materials.Clear();
            foreach (IAECMaterial material in materials)
            {
                destination.materials.Add(material == null ? null : (IAECMaterial)material.Clone());
            }
            if (destination.textureTransformList != null && !ReferenceEquals(destination.textureTransformList, textureTransformList))
            {
                destination.textureTransformList.Clear();
                foreach (Transform3D transform in textureTransformList)
                {
                    destination.textureTransformList.Add(new Transform3D(transform));
                }
            }
        }

        public override void CopyValuesTo(Cad.CyGUI.Base.CyDialogData destination)
        {
            base.CopyValuesTo(destination);
            if (destination is AECProperties properties && properties != this)
            {
                CopyMaterialsTo(properties);
            }
        }

        public override object Clone()
        {
            return new AECProperties(this);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("materials", materials);
            info.AddValue("textureTransformList", textureTransformList);
            info.AddValue("ignoreMaterials", IgnoreMaterials);
        }
    }
}

namespace Cad.CyAEC.Model
{
    /// <summary>The building of a document's environment.</summary>
    public partial class BBuilding
    {
        private readonly Document document;

        public BBuilding(Document document)
        {
            this.document = document;
        }

        public Document Document => document;

        /// <summary>The story that is worked on.</summary>
        public BStory CurrentStory
        {
            get
            {
                if (document == null)
                {
                    return null;
                }
                return document.ActiveStory ?? (document.Stories.Count > 0 ? document.Stories[0] : null);
            }
        }
    }

    /// <summary>The AEC view of a document: its building and the objects of its stories.</summary>
    public partial class BEnvironment
    {
        private readonly Document document;
        private readonly BBuilding building;

        public BEnvironment(Document document)
        {
            this.document = document;
            building = new BBuilding(document);
        }

        public Document Document => document;

        public BBuilding CurrentBuilding => building;

        /// <summary>
        /// The objects of the type (or of a type derived from it) in the document, or in all open documents;
        /// only those of the foil where one is given.
        /// </summary>
        public BaseObjectCollList GetObjects(ObjectSearchScope scope, BFoil foil, Type type, bool includeDerivedTypes = true)
        {
            BaseObjectCollList result = new BaseObjectCollList();
            IEnumerable<Document> documents = scope == ObjectSearchScope.AllDocuments
                ? (IEnumerable<Document>)Application.DocManager.Documents
                : new[] { document };
            foreach (Document current in documents)
            {
                if (current == null)
                {
                    continue;
                }
                foreach (BaseObject baseObject in current.Objects)
                {
                    if (baseObject == null || (foil != null && baseObject.Foil != foil))
                    {
                        continue;
                    }
                    bool matches = type == null
                        || (includeDerivedTypes ? type.IsInstanceOfType(baseObject) : baseObject.GetType() == type);
                    if (matches)
                    {
                        result.Add(baseObject);
                    }
                }
            }
            return result;
        }
    }
}

namespace Cad.CyAEC.Elements
{
    using Cad.CyAEC.Elements.Surfaces;

    /// <summary>Base of the AEC document objects: they have materials for their visualization and solid geometry.</summary>
    [Serializable]
    public partial class AECElement : BaseObject
    {
        protected MaterialList visualizationMaterials = new MaterialList();

        public AECElement()
        {
        }

        /// <summary>A new element of the document with copies of the properties (they belong to the element).</summary>
        public AECElement(Document document, BasePropertiesCollList properties)
        {
            objectDocument = document;
            if (properties != null)
            {
                foreach (BaseProperties property in properties)
                {
                    objectProps.Add(property == null ? null : (BaseProperties)property.Clone());
                }
            }
            SetPropertiesParent();
        }

        public AECElement(AECElement source) : base(source)
        {
            visualizationMaterials = source.visualizationMaterials == null ? new MaterialList() : source.visualizationMaterials.Copy();
            SetPropertiesParent();
        }

        protected AECElement(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            visualizationMaterials = (MaterialList)info.GetValue("visualizationMaterials", typeof(MaterialList)) ?? new MaterialList();
        }

        public override object CloneUndo()
        {
            return new AECElement(this);
        }

        public MaterialList VisualizationMaterials => visualizationMaterials;

        /// <summary>The element's properties belong to it (their Parent).</summary>
        protected void SetPropertiesParent()
        {
            foreach (BaseProperties property in objectProps)
            {
                if (property != null)
                {
                    property.Parent = this;
                }
            }
        }

        public override void OnDeserializationFinished()
        {
            SetPropertiesParent();
            base.OnDeserializationFinished();
        }

        /// <summary>Builds the element's geometry from its data.</summary>
        public virtual void ConstructSolidGeometry()
        {
        }

        public virtual void ClearSolidGeometry()
        {
        }

        /// <summary>
        /// A material dropped on the element (ApplyMaterial): the material under the drop point, as BeforeTextureReplaced
        /// chooses it, takes on the dropped material (name, colour, texture); its Guid stays, so its holders keep it.
        /// </summary>
        public override void UpdateModified(BaseObjectEventArgs eventArgs)
        {
            base.UpdateModified(eventArgs);
            BaseObjectEventDroppedMaterial dropped = eventArgs?.Data as BaseObjectEventDroppedMaterial;
            if (dropped?.material == null || (eventArgs.Description != BaseObjectEventDescription.ApplyMaterial
                                              && eventArgs.Description != BaseObjectEventDescription.ApplyMaterialFromVisuMap))
            {
                return;
            }
            IMaterial replaced = null;
            BeforeTextureReplaced(ref replaced, dropped.dropPoint);
            if (replaced != null && replaced != dropped.material)
            {
                replaced.Name = dropped.material.Name;
                replaced.BaseColor = dropped.material.BaseColor;
                replaced.DiffuseIntensity = dropped.material.DiffuseIntensity;
                replaced.Transparency = dropped.material.Transparency;
                replaced.TextureMix = dropped.material.TextureMix;
                replaced.BaseTexture = dropped.material.BaseTexture;
            }
        }

        /// <summary>A material is dropped on the element at the point: the element may choose the material that it replaces.</summary>
        public virtual void BeforeTextureReplaced(ref IMaterial oldMaterial, Vector3 hitPosition)
        {
            BeforeMaterialReplaced(ref oldMaterial, hitPosition);
        }

        protected virtual void BeforeMaterialReplaced(ref IMaterial oldMaterial, Vector3 hitPosition)
        {
            if (oldMaterial == null && visualizationMaterials.Count > 0)
            {
                oldMaterial = visualizationMaterials[0];
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("visualizationMaterials", visualizationMaterials);
        }
    }

    /// <summary>A wall that a facade (raster element) is put on.</summary>
    [Serializable]
    public partial class FacadeWall : BConstructionalElement
    {
        public FacadeWall()
        {
        }

        public FacadeWall(FacadeWall source) : base(source)
        {
        }

        protected FacadeWall(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override object CloneUndo()
        {
            return new FacadeWall(this);
        }
    }

    /// <summary>An opening (window, door) in an element.</summary>
    [Serializable]
    public partial class BaseOpening : BConstructionalElement
    {
        public BaseOpening()
        {
        }

        public BaseOpening(BaseOpening source) : base(source)
        {
        }

        protected BaseOpening(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override object CloneUndo()
        {
            return new BaseOpening(this);
        }
    }
}

namespace Cad.CyAEC.Elements.Surfaces
{
    using Cad.CyAEC.Elements;

    /// <summary>Base of the constructional elements (walls, surfaces, raster elements, openings).</summary>
    [Serializable]
    public partial class BConstructionalElement : AECElement
    {
        public BConstructionalElement()
        {
        }

        public BConstructionalElement(Document document, BasePropertiesCollList properties) : base(document, properties)
        {
        }

        public BConstructionalElement(BConstructionalElement source) : base(source)
        {
        }

        protected BConstructionalElement(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override object CloneUndo()
        {
            return new BConstructionalElement(this);
        }
    }
}
