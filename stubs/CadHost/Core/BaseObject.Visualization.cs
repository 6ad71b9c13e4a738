// Stand-in for the CAD system (not the real SDK): the visualization object (scene node) of the document objects (part of BaseObject).
using Cad.CyVisu.Public;

namespace Cad.CyCore
{
    public partial class BaseObject
    {
        [System.NonSerialized]
        protected ISceneNode visualizationObject;

        /// <summary>The object's scene node (made on first use).</summary>
        public ISceneNode GetVisualizationObject()
        {
            return visualizationObject ?? CreateVisualizationObject();
        }

        /// <summary>Makes the object's scene node anew (a node named by the object's Guid); derived objects add their geometry.</summary>
        public virtual ISceneNode CreateVisualizationObject()
        {
            ISceneNode node = SceneManager.CreateSceneNode();
            node.GUID = objectGuid;
            node.Name = GetType().Name;
            visualizationObject = node;
            return node;
        }

        public void UpdateVisualizationObject()
        {
            bool visible = visualizationObject == null || visualizationObject.Visible;
            DisposeVisualizationObject(false);
            CreateVisualizationObject().Visible = visible;
        }

        public virtual void DisposeVisualizationObject(bool disposeVisualizationMaterials)
        {
            visualizationObject = null;
        }

        /// <summary>Frees the object's visualization.</summary>
        public virtual void Dispose()
        {
            DisposeVisualizationObject(true);
        }
    }
}
