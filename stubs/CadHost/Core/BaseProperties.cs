// Stand-in for the CAD system (not the real SDK): BaseProperties, the base class of all properties objects (tool settings and the data of document objects), and the lists of Cad.CyCore.Collections.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Cad.CyCore.Collections;
using Cad.CyGUI.Base;

namespace Cad.CyCore
{
    public delegate void AppliedToObjectEventHandler(object sender, object source);

    [Serializable]
    public partial class BaseProperties : CyDialogData, ISerializable
    {
        // The object type the properties are for, and its sub type.
        protected Type type;
        protected int subType;
        private string objectName = string.Empty;
        private int dataVersion;

        public BaseProperties()
        {
        }

        // Properties of the objects of elementType (and its sub type).
        public BaseProperties(Type elementType, int subType)
        {
            type = elementType;
            this.subType = subType;
        }

        public BaseProperties(BaseProperties source)
            : base(source)
        {
            if (source != null)
            {
                type = source.type;
                subType = source.subType;
                objectName = source.objectName;
                dataVersion = source.dataVersion;
            }
        }

        protected BaseProperties(SerializationInfo info, StreamingContext context)
        {
            type = (Type)info.GetValue("elementType", typeof(Type));
            subType = info.GetInt32("subType");
            objectName = info.GetString("objectName") ?? string.Empty;
            foreach (SerializationEntry entry in info)
            {
                // Data of old versions has none: 0.
                if (entry.Name == "dataVersion")
                {
                    dataVersion = (int)entry.Value;
                }
            }
        }

        // Raised when the properties were applied to an object (sender: these properties, source: the object).
        [field: NonSerialized]
        public event AppliedToObjectEventHandler AppliedToObject;

        public Type ElementType
        {
            get { return type; }
        }

        public int SubType
        {
            get { return subType; }
        }

        // Names the object type the properties are for (e.g. the key of its user defaults).
        public string UniqueTypeDescription
        {
            get { return type != null ? type.FullName : GetType().FullName; }
        }

        public string ObjectName
        {
            get { return objectName; }
            set { objectName = value ?? string.Empty; }
        }

        // Version of the data as written by the class (ClassVersion); 0 for data without it.
        public int DataVersion
        {
            get { return dataVersion; }
            set { dataVersion = value; }
        }

        public virtual void OnAppliedToObject(object source)
        {
            AppliedToObject?.Invoke(this, source);
        }

        public override void CopyValuesTo(CyDialogData destination)
        {
            base.CopyValuesTo(destination);
            var properties = destination as BaseProperties;
            if (properties != null && properties != this)
            {
                properties.type = type;
                properties.subType = subType;
                properties.objectName = objectName;
            }
        }

        // After a document has been read.
        public virtual void OnDeserializationFinished()
        {
        }

        // After a document has been read, once all objects are there: references (e.g. materials) are restored.
        public virtual void OnReconstructReferences()
        {
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("elementType", type, typeof(Type));
            info.AddValue("subType", subType);
            info.AddValue("objectName", objectName);
            info.AddValue("dataVersion", dataVersion);
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(objectName) ? GetType().Name : objectName;
        }
    }
}

namespace Cad.CyCore.Collections
{
    [Serializable]
    public partial class BasePropertiesCollList : List<BaseProperties>
    {
        public BasePropertiesCollList()
        {
        }

        public BasePropertiesCollList(IEnumerable<BaseProperties> items)
            : base(items)
        {
        }

        // The first properties object of that type (or derived from it), or null.
        public BaseProperties GetTypedObject(Type type)
        {
            return GetTypedObject(type, false);
        }

        // As GetTypedObject(type); where there is none and createIfUnassigned is set, one is made and added.
        public BaseProperties GetTypedObject(Type type, bool createIfUnassigned)
        {
            foreach (BaseProperties properties in this)
            {
                if (properties != null && type.IsInstanceOfType(properties))
                {
                    return properties;
                }
            }

            if (!createIfUnassigned || type.IsAbstract)
            {
                return null;
            }

            var created = (BaseProperties)Activator.CreateInstance(type, true);
            Add(created);
            return created;
        }
    }

    [Serializable]
    public partial class BaseObjectCollList : List<BaseObject>
    {
        public BaseObjectCollList()
        {
        }

        public BaseObjectCollList(IEnumerable<BaseObject> items)
            : base(items)
        {
        }

        public BaseObject FindByGuid(Guid guid)
        {
            return Find(o => o != null && o.ObjectGuid == guid);
        }
    }

    [Serializable]
    public partial class GuidCollList : List<Guid>
    {
        public GuidCollList()
        {
        }

        public GuidCollList(IEnumerable<Guid> items)
            : base(items)
        {
        }
    }
}
