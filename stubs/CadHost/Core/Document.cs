// Stand-in for the CAD system (not the real SDK): the document (objects, foils and stories, views, tool stack, events, binary save and open), the document manager and their event arguments.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Cad.CyCore.Collections;
using Cad.CyCore.Tools;

namespace Cad.CyCore
{
    public delegate void DocumentEventHandler(DocumentEventArgs e);

    public delegate void DocumentBaseObjectModifiedEventHandler(Document document, BaseObjectEventArgs eventArgs);

    public enum ViewUpdateReason
    {
        Redraw,
        Change,
        NewItems,
        RebuildGeometry,
        EndInput
    }

    [Flags]
    public enum ViewManEnableToggleFlags
    {
        None = 0,
        Selected = 1,
        OnlyElementBorders = 2,
        All = Selected | OnlyElementBorders
    }

    public partial class Document : IDisposable
    {
        private readonly BaseObjectCollList objects = new BaseObjectCollList();
        private readonly List<BFoil> foils = new List<BFoil>();
        private readonly List<BStory> stories = new List<BStory>();
        private readonly List<IView> views = new List<IView>();
        private bool viewMansEnabled = true;

        public enum UndoMode
        {
            CreateUndo,
            NoUndo
        }

        // A new document: one story with one foil, and one 3D view.
        public Document()
        {
            ToolStack = new ToolStack(this);
            var story = new BStory("Story 1");
            stories.Add(story);
            ActiveStory = story;
            var foil = new BFoil("Foil 1");
            foils.Add(foil);
            ActiveFoil = foil;
            var view = new View(this);
            views.Add(view);
            ActiveView = view;
        }

        // Raised for every event of an object of the document (insert, destroy, modified, moved, ...).
        public event DocumentBaseObjectModifiedEventHandler DocumentBaseObjectModified;

        // Raised (sender: the document) when objects of any document were inserted, removed or modified.
        public static event EventHandler<ChangeObjectsEventArgs> ChangedObjects;

        // Raised by UpdateAllViews.
        public event EventHandler<ViewUpdateEventArgs> ViewsUpdated;

        public string FileName { get; set; }

        public bool IsDisposed { get; private set; }

        public BaseObjectCollList Objects
        {
            get { return objects; }
        }

        public List<BFoil> Foils
        {
            get { return foils; }
        }

        public BFoil ActiveFoil { get; set; }

        public List<BStory> Stories
        {
            get { return stories; }
        }

        public BStory ActiveStory { get; set; }

        public List<IView> Views
        {
            get { return views; }
        }

        public IView ActiveView { get; set; }

        public ToolStack ToolStack { get; }

        public bool ViewMansEnabled
        {
            get { return viewMansEnabled; }
        }

        public void Insert(BaseObject baseObject, BFoil foil)
        {
            Insert(baseObject, foil, null);
        }

        // Inserts the object (then the objects it is made of) on the foil and tells everybody.
        public void Insert(BaseObject baseObject, BFoil foil, string undoText)
        {
            if (baseObject == null)
            {
                throw new ArgumentNullException(nameof(baseObject));
            }

            if (objects.Contains(baseObject))
            {
                return;
            }

            baseObject.Document = this;
            baseObject.Foil = foil ?? ActiveFoil;
            objects.Add(baseObject);
            baseObject.InsertChildrenToDocument(UndoMode.CreateUndo, false);
            baseObject.FinalizeInsert(true);
            ViewManInsert(baseObject);
            RaiseChangedObjects(baseObject);
            UpdateAllViews(ViewUpdateReason.NewItems, baseObject);
        }

        // Removes the object and the objects it is made of.
        public void Remove(BaseObject baseObject)
        {
            if (baseObject == null || !objects.Contains(baseObject))
            {
                return;
            }

            foreach (BaseObject child in baseObject.Children.ToList())
            {
                Remove(child);
            }

            ViewManRemove(baseObject);
            baseObject.FinalizeRemove(true, baseObject.Foil);
            objects.Remove(baseObject);
            RaiseChangedObjects(baseObject);
            UpdateAllViews(ViewUpdateReason.Change, baseObject);
        }

        public BaseObject FindBaseObjectByGuid(Guid guid)
        {
            return objects.FindByGuid(guid);
        }

        // The objects of type T (on foil where one is given).
        public List<T> FindBaseObjectsByType<T>(bool selectedOnly, BFoil foil)
            where T : BaseObject
        {
            return objects.OfType<T>().Where(o => foil == null || o.Foil == foil).ToList();
        }

        // Sends an object's event: to the document's listeners, then to the other objects.
        public void OnBaseObjectModified(BaseObjectEventArgs eventArgs)
        {
            DocumentBaseObjectModified?.Invoke(this, eventArgs);
            foreach (BaseObject other in objects.ToList())
            {
                if (other != eventArgs.Sender)
                {
                    other.NotifyBaseObjectEvent(eventArgs);
                }
            }

            if (eventArgs.Description == BaseObjectEventDescription.Modified && eventArgs.Sender != null)
            {
                RaiseChangedObjects(eventArgs.Sender);
            }
        }

        private void RaiseChangedObjects(BaseObject baseObject)
        {
            ChangedObjects?.Invoke(this, new ChangeObjectsEventArgs(new BaseObjectCollList { baseObject }));
        }

        public void UpdateAllViews(ViewUpdateReason reason)
        {
            UpdateAllViews(reason, null);
        }

        public void UpdateAllViews(ViewUpdateReason reason, object hint)
        {
            if (viewMansEnabled)
            {
                ViewsUpdated?.Invoke(this, new ViewUpdateEventArgs(reason, hint));
            }
        }

        // Switches the views off; true where they were on (then the caller switches them on again).
        public bool DisableAllViewMans(ViewManEnableToggleFlags flags)
        {
            if (!viewMansEnabled)
            {
                return false;
            }

            viewMansEnabled = false;
            return true;
        }

        public void EnableAllViewMans()
        {
            EnableAllViewMans(true);
        }

        public void EnableAllViewMans(bool redraw)
        {
            viewMansEnabled = true;
            if (redraw)
            {
                UpdateAllViews(ViewUpdateReason.Redraw);
            }
        }

        // Puts the object into the views' representations.
        public void ViewManInsert(BaseObject baseObject)
        {
            foreach (IView view in views)
            {
                ViewMan viewMan = view.ViewMap?.ViewMan;
                if (viewMan is ViewMan3D viewMan3D)
                {
                    baseObject.Insert3DRep(viewMan3D);
                }
                else if (viewMan is ViewMan2D viewMan2D)
                {
                    baseObject.Insert2DRep(viewMan2D);
                }
            }
        }

        public void ViewManRemove(BaseObject baseObject)
        {
            foreach (IView view in views)
            {
                (view.ViewMap?.ViewMan as ViewMan3D)?.RemoveObject(baseObject);
            }
        }

        // Writes the document (foils, stories, objects) with binary serialization.
        public void Save(string fileName)
        {
            var data = new DocumentData
            {
                Foils = foils.ToList(),
                Stories = stories.ToList(),
                Objects = objects.ToList()
            };
            using (FileStream stream = File.Create(fileName))
            {
                new BinaryFormatter().Serialize(stream, data);
            }

            FileName = fileName;
        }

        // Reads a document written by Save; the objects are told that they were read.
        public static Document Load(string fileName)
        {
            DocumentData data;
            using (FileStream stream = File.OpenRead(fileName))
            {
                data = (DocumentData)new BinaryFormatter().Deserialize(stream);
            }

            var document = new Document();
            document.FileName = fileName;
            document.foils.Clear();
            document.foils.AddRange(data.Foils);
            document.stories.Clear();
            document.stories.AddRange(data.Stories);
            document.ActiveFoil = document.foils.FirstOrDefault();
            document.ActiveStory = document.stories.FirstOrDefault();
            foreach (BaseObject baseObject in data.Objects)
            {
                baseObject.Document = document;
                document.objects.Add(baseObject);
            }

            foreach (BaseObject baseObject in data.Objects)
            {
                baseObject.OnDeserializationFinished();
            }

            foreach (BaseObject baseObject in data.Objects)
            {
                baseObject.OnReconstructReferences();
            }

            foreach (BaseObject baseObject in data.Objects)
            {
                baseObject.OnReconstructSolidGeometry();
            }

            foreach (BaseObject baseObject in data.Objects)
            {
                document.ViewManInsert(baseObject);
            }

            return document;
        }

        public void Dispose()
        {
            ToolStack.Clear();
            IsDisposed = true;
        }

        [Serializable]
        private sealed class DocumentData
        {
            public List<BFoil> Foils;
            public List<BStory> Stories;
            public List<BaseObject> Objects;
        }
    }

    public partial class ViewUpdateEventArgs : EventArgs
    {
        public ViewUpdateEventArgs(ViewUpdateReason reason, object hint)
        {
            Reason = reason;
            Hint = hint;
        }

        public ViewUpdateReason Reason { get; }

        public object Hint { get; }
    }

    // The open documents; the host creates, opens, saves and closes documents through it.
    public partial class DocManager
    {
        private readonly List<Document> documents = new List<Document>();
        private Document activeDocument;

        public event DocumentEventHandler DocumentCreated;

        public event DocumentEventHandler DocumentLoaded;

        public event DocumentEventHandler DocumentWritten;

        public event DocumentEventHandler DocumentClosed;

        public event DocumentEventHandler ActiveDocumentChanged;

        public IList<Document> Documents
        {
            get { return documents.AsReadOnly(); }
        }

        public Document ActiveDocument
        {
            get { return activeDocument; }
            set
            {
                if (value == activeDocument)
                {
                    return;
                }

                activeDocument = value;
                ActiveDocumentChanged?.Invoke(new DocumentEventArgs(value));
            }
        }

        public Document NewDocument()
        {
            var document = new Document();
            documents.Add(document);
            DocumentCreated?.Invoke(new DocumentEventArgs(document));
            ActiveDocument = document;
            return document;
        }

        public Document OpenDocument(string fileName)
        {
            Document document = Document.Load(fileName);
            documents.Add(document);
            DocumentLoaded?.Invoke(new DocumentEventArgs(document));
            ActiveDocument = document;
            return document;
        }

        public void SaveDocument(Document document, string fileName)
        {
            document.Save(fileName);
            DocumentWritten?.Invoke(new DocumentEventArgs(document));
        }

        public void CloseDocument(Document document)
        {
            if (!documents.Remove(document))
            {
                return;
            }

            document.Dispose();
            DocumentClosed?.Invoke(new DocumentEventArgs(document));
            if (activeDocument == document)
            {
                ActiveDocument = documents.LastOrDefault();
            }
        }
    }

    public partial class DocumentEventArgs : EventArgs
    {
        public DocumentEventArgs(Document document)
        {
            Document = document;
        }

        public Document Document { get; }
    }

    public partial class ChangeObjectsEventArgs : EventArgs
    {
        public ChangeObjectsEventArgs(BaseObjectCollList objects)
        {
            Objects = objects ?? new BaseObjectCollList();
        }

        public BaseObjectCollList Objects { get; }
    }

    // A foil (layer) of a document.
    [Serializable]
    public partial class BFoil
    {
        public BFoil(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public bool Visible { get; set; } = true;

        public override string ToString()
        {
            return Name;
        }
    }

    // A story of a building.
    [Serializable]
    public partial class BStory
    {
        public BStory(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public BStoryProperties Props { get; } = new BStoryProperties();

        public override string ToString()
        {
            return Name;
        }
    }

    [Serializable]
    public partial class BStoryProperties
    {
        // Level of the story's floor and its height, metres.
        public double Elevation { get; set; }

        public double Height { get; set; } = 3.0;
    }
}
