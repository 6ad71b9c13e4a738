// Stand-in for the CAD system (not the real SDK): attributes of Cad.CyUtil.Attributes (class version, assignable properties, used implicitly).
using System;

namespace Cad.CyUtil.Attributes
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
    public partial class ClassVersionAttribute : Attribute
    {
        public ClassVersionAttribute(int version)
        {
            Version = version;
        }

        public int Version { get; }
    }

    public enum AssignablePropertyType
    {
        Static,
        Filtered
    }

    [AttributeUsage(AttributeTargets.Property)]
    public partial class AssignablePropertyAttribute : Attribute
    {
        public AssignablePropertyAttribute(Type resourceType, string resourceName)
            : this(resourceType, resourceName, AssignablePropertyType.Static)
        {
        }

        public AssignablePropertyAttribute(Type resourceType, string resourceName, AssignablePropertyType propertyType)
        {
            ResourceType = resourceType;
            ResourceName = resourceName;
            PropertyType = propertyType;
        }

        public Type ResourceType { get; }

        public string ResourceName { get; }

        public AssignablePropertyType PropertyType { get; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public partial class UsedImplicitlyAttribute : Attribute
    {
    }
}
