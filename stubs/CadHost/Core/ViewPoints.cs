// Stand-in for the CAD system (not the real SDK): view points (saved camera positions) of a document, the groups (foils) holding them and the render settings of Cad.CyCore.Settings.
using System;
using System.Runtime.Serialization;
using Cad.CyGUI.Base;

namespace Cad.CyCore
{
    // What every document object is.
    public partial interface IBaseObject
    {
        Guid ObjectGuid { get; }

        Document Document { get; }
    }

    public partial class BaseObject : IBaseObject
    {
    }

    // A foil that groups objects (e.g. the view points of a document).
    [Serializable]
    public partial class BGroup : BFoil
    {
        public BGroup(string name)
            : base(name)
        {
        }

        // Removes the object of this group from its document.
        public void RemoveBaseObject(BaseObject baseObject)
        {
            if (baseObject != null && baseObject.Foil == this)
            {
                baseObject.Document?.Remove(baseObject);
            }
        }
    }

    // A saved view point.
    [Serializable]
    public partial class BViewPoint : BaseObject
    {
        public BViewPoint(ViewPointProperties properties)
        {
            objectProps.Add(properties ?? new ViewPointProperties());
        }

        public BViewPoint(BViewPoint source)
            : base(source)
        {
        }

        protected BViewPoint(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public ViewPointProperties Props
        {
            get { return (ViewPointProperties)objectProps.GetTypedObject(typeof(ViewPointProperties), true); }
        }

        public override object CloneUndo()
        {
            return new BViewPoint(this);
        }
    }

    [Serializable]
    public partial class ViewPointProperties : BaseProperties
    {
        public ViewPointProperties()
            : base(typeof(BViewPoint), 0)
        {
        }

        public ViewPointProperties(ViewPointProperties source)
            : base(source)
        {
        }

        protected ViewPointProperties(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override object Clone()
        {
            return new ViewPointProperties(this);
        }
    }
}

namespace Cad.CyCore.Settings
{
    // Settings of a rendered picture (the file it is written to).
    [Serializable]
    public partial class RenderSettings : CyDialogData
    {
        public string FileName { get; set; } = string.Empty;
    }
}
