// Stand-in for the CAD system (not the real SDK): BaseObject, the base class of all document objects (identity, properties, transformation, children, events, page dialog, serialization of its own state).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Cad.CyCore.Collections;
using Cad.CyGUI.Base;
using Cad.CyMath;
using Cad.CyCore.V2D;

namespace Cad.CyCore
{
    [Serializable]
    public partial class BaseObject : ISerializable, ICloneable
    {
        protected Guid objectGuid = Guid.NewGuid();

        [NonSerialized]
        protected Document objectDocument;

        protected BasePropertiesCollList objectProps = new BasePropertiesCollList();

        protected Transform3D transformation = new Transform3D();

        // Set while the object changes itself (e.g. a dropped material), so that it does not react to its own events.
        [NonSerialized]
        protected bool updatingObject;

        private BFoil foil;
        private List<BaseObject> children = new List<BaseObject>();

        [NonSerialized]
        private int updateDepth;

        public BaseObject()
        {
        }

        // Copy: same Guid (an undo copy); Clone gives copies a new one.
        public BaseObject(BaseObject source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            objectGuid = source.objectGuid;
            objectDocument = source.objectDocument;
            foil = source.foil;
            transformation = new Transform3D(source.transformation);
            foreach (BaseProperties properties in source.objectProps)
            {
                objectProps.Add(properties == null ? null : (BaseProperties)properties.Clone());
            }
        }

        protected BaseObject(SerializationInfo info, StreamingContext context)
        {
            objectGuid = (Guid)info.GetValue("objectGuid", typeof(Guid));
            objectProps = (BasePropertiesCollList)info.GetValue("objectProps", typeof(BasePropertiesCollList)) ?? new BasePropertiesCollList();
            transformation = (Transform3D)info.GetValue("transformation", typeof(Transform3D)) ?? new Transform3D();
            foil = (BFoil)info.GetValue("foil", typeof(BFoil));
            children = (List<BaseObject>)info.GetValue("children", typeof(List<BaseObject>)) ?? new List<BaseObject>();
        }

        public Guid ObjectGuid
        {
            get { return objectGuid; }
        }

        public Document Document
        {
            get { return objectDocument; }
            internal set { objectDocument = value; }
        }

        public BFoil Foil
        {
            get { return foil; }
            set { foil = value; }
        }

        public BasePropertiesCollList Properties
        {
            get { return objectProps; }
        }

        // Where the object's own coordinates lie in the world.
        public Transform3D Transformation
        {
            get { return transformation; }
        }

        public List<BaseObject> Children
        {
            get { return children; }
        }

        // The views to switch off while the object is updated.
        public virtual ViewManEnableToggleFlags ViewManUpdateFlags
        {
            get { return ViewManEnableToggleFlags.Selected; }
        }

        protected void AddChildElement(BaseObject child)
        {
            if (child != null && !children.Contains(child))
            {
                children.Add(child);
            }
        }

        protected void RemoveChildElement(BaseObject child)
        {
            children.Remove(child);
        }

        public virtual object Clone()
        {
            BaseObject copy = (BaseObject)CloneUndo();
            copy.objectGuid = Guid.NewGuid();
            return copy;
        }

        // A copy for undo (same Guid).
        public virtual object CloneUndo()
        {
            return new BaseObject(this);
        }

        public virtual string GetTypeName(TypeNameCase nameCase)
        {
            return GetType().Name;
        }

        public virtual bool IsMutableBy(Modifications modification)
        {
            return false;
        }

        // The page dialog of the object: the pages of PreparePageDialog; on OK the pages have taken over their data
        // and the object is told that its data were applied.
        public DialogResult ShowDialog()
        {
            using (var dialog = new CyPageDialog())
            {
                var args = new CyDialogPageArgs(dialog);
                PreparePageDialog(args);
                if (dialog.PageContainer.PageNodes.Count == 0)
                {
                    return DialogResult.Cancel;
                }

                DialogResult result = dialog.ShowDialog(Application.MDIParent);
                if (result == DialogResult.OK)
                {
                    ApplyDialogData();
                }

                return result;
            }
        }

        private void ApplyDialogData()
        {
            var applying = new ApplyingDataCancelEventArgs();
            OnApplyingData(applying);
            if (applying.Cancel)
            {
                return;
            }

            foreach (BaseProperties properties in objectProps)
            {
                properties?.OnAppliedToObject(this);
            }

            OnAppliedData(null);
        }

        public virtual IList PreparePageDialog(CyDialogPageArgs args)
        {
            return AddDialogPages(args);
        }

        // Adds the pages of the object's properties objects; returns the pages added.
        public virtual IList AddDialogPages(CyDialogPageArgs args)
        {
            var added = new ArrayList();
            if (args == null)
            {
                return added;
            }

            IList before = args.PageContainer.GetPages();
            foreach (BaseProperties properties in objectProps)
            {
                if (properties != null)
                {
                    args.AddPages(properties);
                }
            }

            foreach (object page in args.PageContainer.GetPages())
            {
                if (!before.Contains(page))
                {
                    added.Add(page);
                }
            }

            return added;
        }

        // Before the dialog's data are applied; Cancel keeps them from being applied.
        protected virtual void OnApplyingData(ApplyingDataCancelEventArgs eventArgs)
        {
        }

        // The object's data were applied (dialog OK, or a change of an object it refers to).
        protected virtual void OnAppliedData(object data)
        {
            SendEvent(BaseObjectEventDescription.Modified, data);
            objectDocument?.UpdateAllViews(ViewUpdateReason.Change, this);
        }

        // Another object of the document sent an event.
        protected virtual void OnBaseObjectNotification(BaseObjectEventArgs eventArgs)
        {
        }

        internal void NotifyBaseObjectEvent(BaseObjectEventArgs eventArgs)
        {
            OnBaseObjectNotification(eventArgs);
        }

        // A change from outside (e.g. a dropped material): the object updates itself.
        public virtual void UpdateModified(BaseObjectEventArgs eventArgs)
        {
            if (eventArgs != null && eventArgs.Sender == this)
            {
                SendEvent(BaseObjectEventDescription.Modified, eventArgs.Data);
            }
        }

        // Sends an event of this object to its document (and so to the other objects), once it is inserted there.
        protected void SendEvent(BaseObjectEventDescription description, object data)
        {
            if (objectDocument != null && objectDocument.Objects.Contains(this))
            {
                objectDocument.OnBaseObjectModified(new BaseObjectEventArgs(this, description, data));
            }
        }

        public virtual void Move(Vector3 delta, bool undo)
        {
            transformation.Move(delta);
            SendEvent(BaseObjectEventDescription.Moved, new Vector3(delta));
        }

        public virtual void Rotate(Vector3 center, Vector3 axis, double angle, bool undo)
        {
            transformation.Transform(Matrix4.Translation(-center.x, -center.y, -center.z));
            transformation.Transform(Matrix4.Rotation(axis, angle));
            transformation.Transform(Matrix4.Translation(center.x, center.y, center.z));
            SendEvent(BaseObjectEventDescription.Rotated, new BaseObjectEventDataRotated(center, axis, angle));
        }

        public virtual void Reshape(BaseObjectEventDataReshaped reshapeData, bool createUndoEntry)
        {
            SendEvent(BaseObjectEventDescription.Reshaped, reshapeData);
        }

        // Brackets a change of the object: at the end the document is told that it was modified.
        public void InitializeUpdate()
        {
            if (updateDepth++ == 0)
            {
                InitializeUpdateUndo();
            }
        }

        public void FinalizeUpdate()
        {
            if (updateDepth == 0)
            {
                return;
            }

            if (--updateDepth == 0)
            {
                FinalizeUpdateUndo();
                SendEvent(BaseObjectEventDescription.Modified, null);
            }
        }

        protected virtual void InitializeUpdateUndo()
        {
        }

        protected virtual void FinalizeUpdateUndo()
        {
        }

        // Called by Document.Insert before FinalizeInsert: the object inserts the objects it is made of.
        public virtual void InsertChildrenToDocument(Document.UndoMode undoMode, bool reactive)
        {
        }

        public virtual void FinalizeInsert(bool sendEvents)
        {
            if (sendEvents)
            {
                SendEvent(BaseObjectEventDescription.Insert, null);
            }
        }

        public virtual void FinalizeRemove(bool sendEvents, BFoil foil)
        {
            if (sendEvents)
            {
                SendEvent(BaseObjectEventDescription.Destroy, foil);
            }
        }

        // A story was inserted below the object's story: the object moves up by offset.
        public virtual void OnNewStoryInserted(BStory story, double offset)
        {
        }

        public virtual void Insert3DRep(ViewMan3D viewMan)
        {
            viewMan?.AddObject(this);
        }

        public virtual void Insert2DRep(ViewMan2D viewMan)
        {
        }

        // After a document has been read: first the deserialization hook, then references, then geometry.
        public virtual void OnDeserializationFinished()
        {
            foreach (BaseProperties properties in objectProps)
            {
                properties?.OnDeserializationFinished();
            }
        }

        public virtual void OnReconstructReferences()
        {
            foreach (BaseProperties properties in objectProps)
            {
                properties?.OnReconstructReferences();
            }
        }

        public virtual void OnReconstructSolidGeometry()
        {
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("objectGuid", objectGuid);
            info.AddValue("objectProps", objectProps);
            info.AddValue("transformation", transformation);
            info.AddValue("foil", foil);
            info.AddValue("children", children);
        }

        public override string ToString()
        {
            return GetTypeName(TypeNameCase.Singular) + " " + objectGuid;
        }
    }

    public enum TypeNameCase
    {
        Singular,
        Nominative = Singular,
        Plural,
        Genitive,
        GenericSingular,
        GenericPlural,
        GenericGenitive
    }

    // Kinds of change that an object may allow.
    public enum Modifications
    {
        None,
        Move,
        Rotate,
        Mirror,
        Reshape,
        Mutation
    }

    public enum BaseObjectEventDescription
    {
        Insert,
        Destroy,
        Modified,
        AttachedObjectModified,
        Moved,
        Rotated,
        Reshaped,
        ApplyMaterial,
        ApplyMaterialFromVisuMap,
        CopiedEvent,
        PrepareSplitEvent
    }

    public partial class BaseObjectEventArgs : EventArgs
    {
        public BaseObjectEventArgs(BaseObject sender, BaseObjectEventDescription description)
            : this(sender, description, null)
        {
        }

        public BaseObjectEventArgs(BaseObject sender, BaseObjectEventDescription description, object data)
        {
            Sender = sender;
            Description = description;
            Data = data;
        }

        public BaseObject Sender { get; }

        public BaseObjectEventDescription Description { get; }

        // Moved: the Vector3 moved by; Rotated: BaseObjectEventDataRotated; ApplyMaterial: BaseObjectEventDroppedMaterial.
        public object Data { get; set; }
    }

    public partial class BaseObjectEventDataRotated
    {
        public BaseObjectEventDataRotated(Vector3 center, Vector3 axis, double angle)
        {
            Center = center;
            Axis = axis;
            Angle = angle;
        }

        public Vector3 Center { get; }

        public Vector3 Axis { get; }

        public double Angle { get; }
    }

    public partial class BaseObjectEventDataReshaped
    {
        public BaseObjectEventDataReshaped(Matrix4 matrix)
        {
            Matrix = matrix;
        }

        public Matrix4 Matrix { get; }
    }

    // A material dropped on an object at dropPoint (world coordinates).
    public partial class BaseObjectEventDroppedMaterial
    {
        public BaseObjectEventDroppedMaterial(Cad.CyVisu.Public.IMaterial material, Vector3 dropPoint)
        {
            this.material = material;
            this.dropPoint = dropPoint;
        }

        public Cad.CyVisu.Public.IMaterial material;

        public Vector3 dropPoint;

        // Set by the object where the texture's size is to be taken over.
        public bool applyTextureDimensions;
    }

    public partial class ApplyingDataCancelEventArgs : CancelEventArgs
    {
    }
}
