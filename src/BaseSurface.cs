/*
 * Defines a serializable surface element based on BaseSurfaceArea, along with a static helper that
 * reads this assembly's resources. Its constructors cover four cases: a default unit square,
 * contours placed in a document, copying, and deserialization. The document constructor measures
 * the first contour in its own plane to size the surface properties. The notification handler
 * makes the surface follow the objects it references, so moving, rotating or modifying them
 * updates the surface too. Display names and the dialog title are looked up through
 * ResourceHelper, whose resource managers are created once in its static constructor.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Cad.CyCore;
using Cad.CyCore.Collections;
using Cad.CyGUI.Base;
using Cad.CyMath;
using Cad.CyMath.Geo3D;
using Cad.CyMath.Collections;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.Surfaces;

namespace Cad.PlugIns.SurfaceEditor {
	[Serializable]
	public class BaseSurface : BaseSurfaceArea {
		/// <summary>
		/// Adds a contour with an empty Guid to props before registering them, then builds a closed
		/// unit square at y = 0 with corners (0,0,0), (1,0,0), (1,0,1) and (0,0,1).
		/// </summary>
		public BaseSurface (SurfaceProperties props) : base () {
			props.Contours.Add (new SurfaceContour (Guid.Empty));
			objectProps.Add (props);
			Poly3 contour = new Poly3 ();
			contour.Points.Add (new Vector3 (0, 0, 0));
			contour.Points.Add (new Vector3 (1, 0, 0));
			contour.Points.Add (new Vector3 (1, 0, 1));
			contour.Points.Add (new Vector3 (0, 0, 1));
			contour.Closed = true;
			Contours.Add (new Poly3Ex (contour));
			ShowFillPropsInSectionView = true;
		}

		/// <summary>
		/// Requires contours to be non-empty and contours[0] to hold at least one contour, because
		/// both are indexed below.
		/// </summary>
		public BaseSurface (Document doc, Poly3ExList contours, SurfaceProperties props, List<Guid> parentGuids, Plane plane) : base (doc, contours, new BasePropertiesCollList{ props }, parentGuids, plane) {
			UpdateOpenings (true);
			ShowFillPropsInSectionView = true;
			SurfaceProperties surfaceProps = objectProps.GetTypedObject (typeof (SurfaceProperties)) as SurfaceProperties;
			if (surfaceProps != null) {
				Poly3Ex localContour = new Poly3Ex (contours [0]);
				Plane contourPlane = new Plane (contours [0].Contours [0]);
				// Moving the copy by the inverse of its own plane brings it into local
				// coordinates, so the box's Width and Depth give the in-plane size; a contour
				// lying 3 by 2 in that plane yields Width 3 and Height 2.
				localContour.Transform (contourPlane.CreateInverseMatrix ());
				BBox3 bBox = localContour.GetBBox ();
				surfaceProps.Width = bBox.Width;
				surfaceProps.Height = bBox.Depth;
				surfaceProps.Materials.CloneOrInstantiateVisuMaterials ();
				surfaceProps.Material.UpdateVisuMaterials (visualizationMaterials);
			}
		}

		protected override void OnBaseObjectNotification (BaseObjectEventArgs eventArgs)
		{
			base.OnBaseObjectNotification (eventArgs);
			if (Foil == null) {
				return;
			}
			// Notifications from objects whose Guid is not in ReferencedGuids are ignored.
			if (!ReferencedGuids.Contains (eventArgs.Sender.ObjectGuid)) {
				return;
			}
			switch (eventArgs.Description) {
			case BaseObjectEventDescription.Moved:
				// Data is cast directly, so any payload other than a Vector3 throws
				// InvalidCastException.
				Move ((Vector3)eventArgs.Data, false);
				break;
			case BaseObjectEventDescription.Rotated: {
					BaseObjectEventDataRotated arg = eventArgs.Data as BaseObjectEventDataRotated;
					if (arg != null) {
						Rotate (arg.Center, arg.Axis, arg.Angle, false);
					}
					break;
				}
			case BaseObjectEventDescription.Modified:
			case BaseObjectEventDescription.AttachedObjectModified:
				// Data is reapplied only for a modified opening, or for an attached-object change
				// that carries no data.
				if (eventArgs.Data is BaseOpening || (eventArgs.Description == BaseObjectEventDescription.AttachedObjectModified && eventArgs.Data == null)) {
					OnAppliedData (null);
				}
				break;
			}
		}

		public BaseSurface (BaseSurface source) : base (source)
		{
			// The copy keeps the source's flag, while deserialization always sets it to true.
			this.ShowFillPropsInSectionView = source.ShowFillPropsInSectionView;
		}

		public BaseSurface (SerializationInfo info, StreamingContext context) : base (info, context)
		{
			ShowFillPropsInSectionView = true;
		}
		
		public override void Insert3DRep (ViewMan3D viewMan)
		{
			if (viewMan == null) {
				return;
			}
			base.Insert3DRep (viewMan);
		}

		public override string GetTypeName (TypeNameCase nameCase)
		{
			switch (nameCase) {
			case TypeNameCase.Plural:
				return ResourceHelper.GetString ("strBaseSurfacePlural");
			case TypeNameCase.Genitive:
				return ResourceHelper.GetString ("strBaseSurfaceGenitive");
			default:
				return ResourceHelper.GetString ("strBaseSurfaceSingular");
			}
		}

		public override object CloneUndo ()
		{
			return new BaseSurface (this);
		}

		public override object Clone ()
		{
			BaseSurface newSurface = new BaseSurface (this);
			// Unlike CloneUndo, which keeps the Guid for undo, Clone gives the copy a fresh
			// identity.
			newSurface.objectGuid = Guid.NewGuid ();
			return newSurface;
		}

		
		public override IList PreparePageDialog (CyDialogPageArgs args)
		{
			if (args.PageDialog == null) {
				return null;
			}
			args.PageDialog.Text = ResourceHelper.GetString ("strBaseSurfaceTitle");
			IList pages = AddDialogPages (args);
			args.PageDialog.DataEventHandling = PageEventHandlingType.CommandChangedProperty;
			return pages;
		}
		
		public override BaseSurfaceProperties Props {
			get {
				// Returns null when objectProps holds no SurfaceProperties.
				return objectProps.GetTypedObject (typeof (SurfaceProperties)) as SurfaceProperties;
			}
		}
	}

	public sealed class ResourceHelper {
		private static System.Resources.ResourceManager strings;

		private static System.Resources.ResourceManager images;
		
		private static System.Resources.ResourceManager guids;
		
		static ResourceHelper()
		{
			strings = new System.Resources.ResourceManager ("Cad.PlugIns.SurfaceEditor.Resources.Strings", typeof (ResourceHelper).Assembly);
			images = new System.Resources.ResourceManager ("Cad.PlugIns.SurfaceEditor.Resources.Images", typeof (ResourceHelper).Assembly);
			guids = new System.Resources.ResourceManager ("Cad.PlugIns.SurfaceEditor.Resources.Guids", typeof (ResourceHelper).Assembly);
		}

		public static Bitmap LoadBitmap (string name)
		{
			// Copies the resource image into a new Bitmap so the loaded image can be disposed.
			using (Image image = (Image)images.GetObject (name)) {
				return new Bitmap (image);
			}
		}

		public static string GetString (string name)
		{
			return strings.GetString (name);
		}
		
		public static Guid GetGuid (string guidName)
		{
			// Throws when the resource is missing or its text is not in Guid format.
			return new Guid (guids.GetString (guidName));
		}
	}
}
