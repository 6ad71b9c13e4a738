/*
 * Models a planar surface that is divided into a grid of rows, columns and fields, and produces
 * its solid geometry, 2D and front-view drawings, 3D visualization and serialized state. Every
 * constructor records the surface type, wall flag and offset and subscribes to DocumentWritten;
 * all except the deserializing one build geometry at once. Rebuild runs ConstructSolidGeometry and
 * then either rebuilds the existing rows and columns or calls ApplyProfiles, which loads the
 * horizontal and vertical profiles and pushes profile, offset and material settings to each row
 * and column. GetObjectData appends field materials to visualizationMaterials before base
 * serialization, and OnDocumentWritten strips them off again afterwards, so these two must stay
 * paired.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Cad.CyAEC;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.Profile;
using Cad.CyAEC.Elements.Surfaces;
using Cad.CyAEC.Materials;
using Cad.CyAEC.Model;
using Cad.CyCore;
using Cad.CyCore.Collections;
using Cad.CyCore.Export;
using Cad.CyCore.Graphics2D;
using Cad.CyCore.Grids;
using Cad.CyCore.V2D;
using Cad.CyGUI.Base;
using Cad.CyGUI.Drawing;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;
using Cad.CySolid;
using Cad.CyUtil.Collections;
using Cad.CyUtil.IO;
using Cad.CyVisu.Collections;
using Cad.CyVisu.Public;
using Cad.PlugIns.SurfaceEditor.GridElements.Elements;
using Cad.PlugIns.SurfaceEditor.GridElements.PartsList;
using Cad.PlugIns.SurfaceEditor.GridElements.Plants;
namespace Cad.PlugIns.SurfaceEditor.GridElements.Grid
{
	[Serializable]
	public partial class SurfaceGridElement : BaseGridElement, ISurfaceAreaDisplayElement, ISolidCursorProvider, IFrontViewRepresentable, IPartsListProvider
	{
		/// <summary>
		/// Serialized under "surfaceType" and also read and written through SurfaceKind.
		/// </summary>
		private SurfaceType surfaceType;
		/// <summary>
		/// Assigned only in constructors; serialized under "isWall".
		/// </summary>
		private readonly bool isWallSurface;
		/// <summary>
		/// Loaded by ApplyProfiles from ElementProps.ProfileFileH and given to every row; if no
		/// profile loader is registered it keeps its previous value, which starts as null.
		/// </summary>
		private Profile2 horizontalProfile;
		/// <summary>
		/// Loaded by ApplyProfiles from ElementProps.ProfileFileV and given to every column, with
		/// the same fallback as horizontalProfile.
		/// </summary>
		private Profile2 verticalProfile;
		/// <summary>
		/// Created on first use and cleared on later calls by GetDisplayList.
		/// </summary>
		private List<FrontViewDisplayItem> displayList;
		/// <summary>
		/// Backing store for InsertionObject, and the owner of the 2D objects inserted into front
		/// views.
		/// </summary>
		private DefaultFrontViewObject frontViewObject;
		/// <summary>
		/// True only while Rebuild runs in update-only mode; it makes the undo bracketing overrides
		/// skip the base calls.
		/// </summary>
		private bool rebuildingUpdateOnly;
		/// <summary>
		/// Offset already applied to the contours. ConstructSolidGeometry shifts by Props.Offset
		/// minus this value and then stores Props.Offset, so with a stored 0.1 and Props.Offset
		/// 0.25 the contours move by 0.15 and 0.25 is kept.
		/// </summary>
		private double surfaceOffset;
		/// <summary>
		/// Assigned only when the deserializing constructor finds an "insertionObjectGuid" entry.
		/// </summary>
		private readonly Guid insertionObjectGuid;
		private BViewFront2D viewFoil;
		/// <summary>
		/// Scratch list that GetObjectData refills and appends to visualizationMaterials;
		/// OnDocumentWritten removes that tail again and empties the list.
		/// </summary>
		private MaterialList fieldMaterials;
		internal SurfaceGridElement(Document document, Poly3ExList contour, BasePropertiesCollList collList, List<Guid> referencedGuids, Plane plane, SurfaceType type, bool isWall = false, bool createFields = false) : base(document, contour, collList, referencedGuids, plane)
		{
			// With createFields set, openings are updated before the type and wall flag are
			// stored.
			if (createFields)
			{
				UpdateOpenings(true);
			}
			Application.DocManager.DocumentWritten += OnDocumentWritten;
			surfaceType = type;
			isWallSurface = isWall;
			// Every material's VisuMaterial is collected before ConstructSolidGeometry runs.
			foreach (IAECMaterial material in Props.Materials)
			{
				visualizationMaterials.Add(material.VisuMaterial);
			}
			ConstructSolidGeometry();
		}

		/// <summary>
		/// Builds a copy of source, then overwrites the copy's own properties with the values of
		/// previewProps. Props must be a SurfaceGridElementProperties, or the cast throws.
		/// </summary>
		public SurfaceGridElement(SurfaceGridElement source, SurfaceGridElementProperties previewProps) : base(source)
		{
			SurfaceGridElementProperties surfaceGridElementProps = (SurfaceGridElementProperties)Props;
			surfaceType = source.surfaceType;
			isWallSurface = source.isWallSurface;
			surfaceOffset = source.surfaceOffset;
			// Values flow from previewProps into this copy's properties, so previewProps itself is
			// read, not changed.
			previewProps.CopyValuesTo(surfaceGridElementProps);
			Application.DocManager.DocumentWritten += OnDocumentWritten;
			ConstructSolidGeometry();
		}

		/// <summary>
		/// Copy constructor used by Clone and CloneUndo; the copied contours are processed again by
		/// ConstructSolidGeometry before the handler is attached.
		/// </summary>
		public SurfaceGridElement(SurfaceGridElement source) : base(source)
		{
			surfaceType = source.surfaceType;
			isWallSurface = source.isWallSurface;
			surfaceOffset = source.surfaceOffset;
			ConstructSolidGeometry();
			Application.DocManager.DocumentWritten += OnDocumentWritten;
		}

		/// <summary>
		/// Reads every serialized entry and ignores unknown names. An entry that is absent leaves
		/// its default, for example an offset of 0. Geometry is not built here;
		/// OnReconstructSolidGeometry does that later.
		/// </summary>
		public SurfaceGridElement(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			SerializationInfoEnumerator enumerator = info.GetEnumerator();
			while (enumerator.MoveNext())
			{
				switch (enumerator.Name)
				{
					case "insertionObjectGuid":
						insertionObjectGuid = (Guid)enumerator.Value;
						break;
					case "offset":
						surfaceOffset = (double)enumerator.Value;
						break;
					case "surfaceType":
						surfaceType = (SurfaceType)enumerator.Value;
						break;
					case "isWall":
						isWallSurface = (bool)enumerator.Value;
						break;
				}
			}
			Application.DocManager.DocumentWritten += OnDocumentWritten;
		}

		public override bool IsMutableBy(Modifications modification)
		{
			// Only plain mutation is accepted; every other modification kind returns false.
			return modification == Modifications.Mutation;
		}

		public override void Insert2DRep(ViewMan2D viewMan)
		{
			// Non-front views get the base drawing plus the mesh. A front view gets only the
			// per-field polygons.
			if (!(viewMan is ViewManFrontView))
			{
				base.Insert2DRep(viewMan);
			}
			InsertViewRepresentation(viewMan, viewMan is ViewManFrontView);
		}

		private void InsertViewRepresentation(ViewMan2D viewMan, bool forFrontView)
		{
			// A request for the mesh drawing inside a front view inserts nothing.
			if (!forFrontView && viewMan is ViewManFrontView)
			{
				return;
			}
			if (forFrontView)
			{
				// Front-view path: one filled polygon per Guideline field, all inserted as one
				// list.
				V2DObjectList v2DObjectList = new V2DObjectList();
				for (int i = 0; i < Rows.Count; i++)
				{
					SurfaceGridRowElement row = (SurfaceGridRowElement)Rows[i];
					for (int j = 0; j < row.Fields.GridFields.Count; j++)
					{
						SurfaceGridElementField surfaceGridElementField = (SurfaceGridElementField)row.Fields.GridFields[j];
						// Only fields in the Guideline state are drawn.
						if (surfaceGridElementField.State != FieldState.Guideline && surfaceGridElementField.State != FieldState.Guideline)
						{
							continue;
						}
						if (viewMan is ViewManFrontView)
						{
							// The line color is set on the shared ElementSurfaceProps, so it stays
							// LightSteelBlue after this call.
							ElementSurfaceProps.ElementLineProps.LineColor = Color.LightSteelBlue;
							surfaceGridElementField.ElementFacadeProps.BuildDisplayItems(surfaceGridElementField.MainSurface[0].GetCenter(), (ViewManFrontView)viewMan, frontViewObject, Color.LightSteelBlue, false, null);
						}
						// Works on a copy of the field surface. Outside a front view it is moved
						// into world coordinates with Transformation.Matrix; in a front view it
						// stays in element coordinates.
						Poly3Ex poly3Ex = new Poly3Ex(surfaceGridElementField.MainSurface);
						if (!(viewMan is ViewManFrontView))
						{
							poly3Ex.Transform(Transformation.Matrix);
						}
						Poly2Ex poly2Ex = new Poly2Ex();
						foreach (Poly3 contour in poly3Ex.Contours)
						{
							Poly2 poly2 = new Poly2();
							// Each 3D point is projected through WCtoViewManC into the view
							// manager's 2D coordinates.
							foreach (Vector3 point in contour.Points)
							{
								poly2.AddPoint(new Vector2(viewMan.WCtoViewManC(point)));
							}
							poly2.Closed = contour.Closed;
							poly2Ex.Contours.Add(poly2);
						}
						V2DPolygon item = new V2DPolygon(poly2Ex, ElementSurfaceProps.ElementFillProps, surfaceGridElementField.ElementFacadeProps.LineProps, V2DObjectBehaviorFlags.Selectable | V2DObjectBehaviorFlags.Visible | V2DObjectBehaviorFlags.Snappable);
						v2DObjectList.Add(item);
					}
				}
				// In front views the polygons belong to frontViewObject instead of this element.
				viewMan.InsertV2DObjectList(viewMan is ViewManFrontView ? ((BaseObject)frontViewObject) : this, v2DObjectList);
				return;
			}
			try
			{
				// Mesh path: the visualization object is projected with the inverse view
				// transform. Any exception is caught and ignored, and the element then gets no
				// mesh object in that view.
				V2DMeshObject v2DMeshObject = new V2DMeshObject(GetVisualizationObject(), visualizationObject.GetWorldPosition(), viewMan.Transform.Inverse(), ElementSurfaceProps.ElementLineProps, V2DObjectBehaviorFlags.Selectable | V2DObjectBehaviorFlags.Visible | V2DObjectBehaviorFlags.Snappable, viewMan.RepresentationFlags);
				v2DMeshObject.FillProps = ElementSurfaceProps.ElementFillProps;
				viewMan.InsertV2DObject(this, v2DMeshObject);
			}
			catch
			{
			}
		}

		/// <summary>
		/// The list it returns is always empty. For Guideline fields in a front view it only lets
		/// the field build its items into frontViewObject.
		/// </summary>
		private List<FrontViewDisplayItem> BuildFieldDisplayItems(SurfaceGridElementField field, ViewMan2D viewMan)
		{
			List<FrontViewDisplayItem> list = new List<FrontViewDisplayItem>();
			if (field.State != FieldState.Guideline)
			{
				return list;
			}
			if (viewMan is ViewManFrontView)
			{
				ElementSurfaceProps.ElementLineProps.LineColor = Color.LightSteelBlue;
				field.ElementFacadeProps.BuildDisplayItems(field.MainSurface[0].GetCenter(), (ViewManFrontView)viewMan, frontViewObject, Color.LightSteelBlue, false, null);
			}
			return list;
		}

		public override void Insert3DRep(ViewMan3D viewMan)
		{
			// A null view manager is skipped instead of being passed to the base class.
			if (viewMan != null)
			{
				base.Insert3DRep(viewMan);
			}
		}

		public override void Rotate(Vector3 center, Vector3 axis, double angle, bool undo)
		{
			base.Rotate(center, axis, angle, undo);
		}

		public override string GetTypeName(TypeNameCase nameCase)
		{
			return nameCase switch
			{
				TypeNameCase.GenericPlural => Resources.Strings.strBaseSurfacePlural, 
				TypeNameCase.GenericGenitive => Resources.Strings.strBaseSurfaceGenitive, 
				_ => Resources.Strings.strBaseSurfaceSingular, 
			};
		}

		protected override void OnApplyingData(ApplyingDataCancelEventArgs eventArgs)
		{
			base.OnApplyingData(eventArgs);
		}

		public override void FinalizeRemove(bool sendEvents, BFoil foil)
		{
			// Referenced facade walls are hidden while this surface is inserted (see
			// FinalizeInsert), so they are made visible again before base removal.
			foreach (Guid referencedGuid in ReferencedGuids)
			{
				if (base.Document.FindBaseObjectByGuid(referencedGuid) is FacadeWall facadeWall)
				{
					facadeWall.GetVisualizationObject().Visible = true;
				}
			}
			base.FinalizeRemove(sendEvents, foil);
		}

		public override void FinalizeInsert(bool sendEvents)
		{
			// Base insertion runs first; then each referenced FacadeWall found in the document has
			// its visualization hidden.
			base.FinalizeInsert(sendEvents);
			foreach (Guid referencedGuid in ReferencedGuids)
			{
				if (base.Document.FindBaseObjectByGuid(referencedGuid) is FacadeWall facadeWall)
				{
					facadeWall.GetVisualizationObject().Visible = false;
				}
			}
		}

		/// <summary>
		/// The undo copy keeps this element's ObjectGuid; each row and column of the copy gets the
		/// copy as its Parent.
		/// </summary>
		public override object CloneUndo()
		{
			SurfaceGridElement surfaceGridElement = new SurfaceGridElement(this);
			foreach (BaseGridRowElement row in surfaceGridElement.Rows)
			{
				row.Parent = surfaceGridElement;
			}
			foreach (BaseGridColumnElement column in surfaceGridElement.Columns)
			{
				column.Parent = surfaceGridElement;
			}
			return surfaceGridElement;
		}

		public override object Clone()
		{
			SurfaceGridElement surfaceGridElement = new SurfaceGridElement(this);
			// Unlike CloneUndo, a clone receives a new guid, so it is a separate object in the
			// document.
			surfaceGridElement.objectGuid = Guid.NewGuid();
			foreach (BaseGridRowElement row in surfaceGridElement.Rows)
			{
				row.Parent = surfaceGridElement;
			}
			foreach (BaseGridColumnElement column in surfaceGridElement.Columns)
			{
				column.Parent = surfaceGridElement;
			}
			return surfaceGridElement;
		}

		public override IList PreparePageDialog(CyDialogPageArgs args)
		{
			// Without a page dialog there is nothing to fill, and null is returned.
			if (args.PageDialog == null)
			{
				return null;
			}
			args.PageDialog.Text = Resources.Strings.strBaseSurfaceTitle;
			IList list = AddDialogPages(args);
			args.PageDialog.DataEventHandling = PageEventHandlingType.ExcludeAll;
			return list;
		}

		/// <summary>
		/// Asks the first 3D view manager among the document's views whether the given subtype is
		/// visible. When there is no document or no 3D view, it returns true.
		/// </summary>
		internal bool IsVisibleInViewMan(int type)
		{
			ViewMan3D viewMan3D = null;
			if (objectDocument != null)
			{
				foreach (IView view in objectDocument.Views)
				{
					viewMan3D = (view.ViewMap.ViewMan as ViewMan3D);
					if (viewMan3D != null)
					{
						break;
					}
				}
			}
			return viewMan3D == null || viewMan3D.ViewVisibilities.IsObjectSubTypeVisible(this, type);
		}

		public sealed override void ConstructSolidGeometry()
		{
			// Matrix from the first contour's polygon plane. The contours are moved into that
			// frame so they can be compared as flat 2D outlines along Z.
			Matrix4 matrix = base.Contours[0].GetPolygonPlane().CreateInverseMatrix();
			if (base.Contours.Count > 1)
			{
				foreach (Poly3Ex contour in base.Contours)
				{
					contour.Transform(matrix);
				}
				// Merges contours. When contour i's outer ring and another contour's outer ring
				// pass IsInside or IsIntersecting, i's ring is added to the other contour and i is
				// removed. Because of i--, the loop then checks the next contour, which has moved
				// into index i. Example: if contour 1 matches contour 0, it becomes a ring of
				// contour 0, and the old contour 2 is checked next as index 1.
				for (int i = 0; i < base.Contours.Count; i++)
				{
					Poly3Ex contour = base.Contours[i];
					for (int j = 0; j < base.Contours.Count; j++)
					{
						Poly3Ex otherContour = base.Contours[j];
						if (j == i || otherContour.Contours.Count <= 0 || contour.Contours.Count <= 0)
						{
							continue;
						}
						Poly2 outline = new Poly2(contour.Contours[0], Util.AxisType.Z);
						Poly2 otherOutline = new Poly2(otherContour.Contours[0], Util.AxisType.Z);
						if (outline.IsInside(otherOutline) || outline.IsIntersecting(otherOutline))
						{
							otherContour.Contours.Add(new Poly3(outline));
							base.Contours.Remove(contour);
							i--;
							break;
						}
					}
				}
				foreach (Poly3Ex contour in base.Contours)
				{
					// Moves the merged contours back from the plane frame to their original
					// placement.
					contour.Transform(matrix.Inverse());
				}
			}
			ClearSolidGeometry();
			foreach (Poly3Ex contour in base.Contours)
			{
				foreach (Poly3 poly in contour.Contours)
				{
					// Rounds each coordinate in place to three decimals (1.23449 becomes 1.234)
					// before RemoveUnnecessaryPoints runs on the rounded points.
					foreach (Vector3 point in poly.Points)
					{
						point.x = Util.Round(point.x, 3);
						point.y = Util.Round(point.y, 3);
						point.z = Util.Round(point.z, 3);
					}
				}
			}
			foreach (Poly3Ex contour in base.Contours)
			{
				foreach (Poly3 poly in contour.Contours)
				{
					poly.RemoveUnnecessaryPoints();
					// Every ring is forced closed after redundant points are removed.
					poly.Closed = true;
				}
			}
			// Only the first contour enters the plane frame, so the shift below acts along its
			// plane normal. Any other contours are shifted along plain Z.
			base.Contours[0].Transform(matrix);
			// Applies only the change in offset. Props.Offset is then stored, so running this
			// again without an offset change shifts by zero.
			surfaceOffset = Props.Offset - surfaceOffset;
			base.Contours.Translate(new Vector3(0.0, 0.0, surfaceOffset));
			surfaceOffset = Props.Offset;
			base.Contours[0].Transform(matrix.Inverse());
			// Decides whether to flip the element: the bounding box's Z midpoint is below zero, or
			// else its Y midpoint in the plane frame is below -1e-5. Example: Z from -3 to 1 gives
			// a sum of -2, so it flips.
			bool turnOver = false;
			BBox3 bBox = base.Contours.GetBBox();
			if (bBox.max.z + bBox.min.z < 0.0)
			{
				turnOver = true;
			}
			else
			{
				bBox.Transform(matrix);
				if (bBox.max.y + bBox.min.y < -1E-05)
				{
					turnOver = true;
				}
			}
			// Rebuilds the transformation from scratch: an optional half turn about X and then
			// about Y, followed by the matrix of the first contour's plane.
			transformation.Reset();
			if (turnOver)
			{
				transformation.RotateX(Math.PI);
				transformation.RotateY(Math.PI);
			}
			transformation.Transform(base.Contours[0].GetPolygonPlane().CreateInverseMatrix().Inverse());
			// Plane is synced to the final first contour so that later calls start from the
			// current plane.
			base.Plane.CopyValuesFrom(base.Contours[0].GetPolygonPlane());
		}

		/// <summary>
		/// Null when the properties hold no SurfaceGridElementProperties.
		/// </summary>
		internal SurfaceGridElementProperties ElementProps => objectProps.GetTypedObject(typeof(SurfaceGridElementProperties)) as SurfaceGridElementProperties;

		public override void Rebuild(bool updateOnly)
		{
			// Set before InitializeUpdate so the overridden undo bracketing already sees
			// update-only mode; reset near the end.
			rebuildingUpdateOnly = updateOnly;
			if (updateOnly)
			{
				InitializeUpdate();
			}
			base.Rebuild(updateOnly);
			ConstructSolidGeometry();
			// A full rebuild recreates fields and profiles through ApplyProfiles. An update-only
			// rebuild asks the existing rows and columns to rebuild themselves.
			if (!updateOnly)
			{
				ApplyProfiles(createFields: true);
			}
			else
			{
				foreach (BaseGridRowElement row in base.Rows)
				{
					row.Rebuild();
				}
				foreach (BaseGridColumnElement column in base.Columns)
				{
					column.Rebuild();
				}
			}
			CreateVisualizationObject();
			if (updateOnly)
			{
				FinalizeUpdate();
			}
			rebuildingUpdateOnly = false;
			base.Document.UpdateAllViews(ViewUpdateReason.RebuildGeometry, null);
		}

		/// <summary>
		/// Returns all data needed for serialization.</summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The list is reused across writes and refilled from scratch each time.
			if (fieldMaterials == null)
			{
				fieldMaterials = new MaterialList();
			}
			else
			{
				fieldMaterials.Clear();
			}
			foreach (BaseGridRowElement row in base.Rows)
			{
				foreach (BaseGridField gridField in row.Fields.GridFields)
				{
					if (!(gridField is SurfaceGridElementField surfaceGridElementField))
					{
						continue;
					}
					// Only Field and SubField parts contribute their visualization materials.
					switch (surfaceGridElementField.ParentPart)
					{
						case ParentGridPart.SubField:
						case ParentGridPart.Field:
						{
							foreach (IMaterial visualizationMaterial in surfaceGridElementField.VisualizationMaterials)
							{
								fieldMaterials.Add(visualizationMaterial);
							}
							break;
						}
					}
				}
			}
			// Field materials are appended at the tail before base serialization writes
			// visualizationMaterials. OnDocumentWritten removes exactly this many items from the
			// end.
			visualizationMaterials.AddRange(fieldMaterials);
			base.GetObjectData(info, context);
			info.AddValue("surfaceType", surfaceType);
			info.AddValue("isWall", isWallSurface);
			info.AddValue("offset", surfaceOffset);
			// The guid is written only when an insertion object is set; otherwise no entry exists
			// and loading leaves the default.
			if (InsertionObject != null)
			{
				info.AddValue("insertionObjectGuid", (InsertionObject != null) ? InsertionObject.ObjectGuid : Guid.Empty);
			}
		}

		public override void OnReconstructReferences()
		{
			base.OnReconstructReferences();
			// After loading, the visu materials of both property sets are recreated and matched
			// against the deserialized visualizationMaterials.
			Props.Materials.InstantiateVisuMaterials(reinitialize: true);
			Props.Materials.UpdateVisuMaterials(visualizationMaterials);
			ElementSurfaceProps.Materials.InstantiateVisuMaterials(reinitialize: true);
			ElementSurfaceProps.Materials.UpdateVisuMaterials(visualizationMaterials);
		}

		public override void OnReconstructSolidGeometry()
		{
			base.OnReconstructSolidGeometry();
			ConstructSolidGeometry();
			// Geometry is rebuilt first, then the grid layout is refreshed without creating new
			// fields.
			ElementProps.UpdateGridLayout(createFields: false);
		}

		internal SurfaceType SurfaceKind
		{
			get
			{
				return surfaceType;
			}
			set
			{
				surfaceType = value;
			}
		}

		public override void DisposeVisualizationObject(bool disposeVisualizationMaterials)
		{
			// Clears LockDispose across the whole scene tree before base disposal, so locked child
			// nodes are released too.
			if (visualizationObject != null)
			{
				UnlockDispose(visualizationObject);
			}
			base.DisposeVisualizationObject(disposeVisualizationMaterials);
		}

		/// <summary>
		/// Recursive depth-first walk that sets LockDispose to false on the node and on every
		/// descendant.
		/// </summary>
		private void UnlockDispose(ISceneNode node)
		{
			node.LockDispose = false;
			for (int i = 0; i < node.ChildCount; i++)
			{
				UnlockDispose(node.GetChild(i));
			}
		}

		public override void OnNewStoryInserted(BStory story, double offset)
		{
			base.OnNewStoryInserted(story, offset);
			// After a story is inserted, geometry is rebuilt, moved up by the story offset and
			// re-visualized, and the rows are hidden.
			ConstructSolidGeometry();
			transformation.Move(new Vector3(0.0, 0.0, offset));
			CreateVisualizationObject();
			ChangeRowVisibility(visible: false);
		}

		public override void Reshape(BaseObjectEventDataReshaped reshapeData, bool createUndoEntry)
		{
			base.Reshape(reshapeData, createUndoEntry);
			// Full rebuild inside an update bracket. rebuildingUpdateOnly is false here, so the
			// undo bracketing overrides call their base versions.
			InitializeUpdate();
			Rebuild(updateOnly: false);
			FinalizeUpdate();
		}

		public override void BeforeTextureReplaced(ref IMaterial oldMaterial, Vector3 hitPosition)
		{
			// Texture replacement is handled the same way as material replacement.
			BeforeMaterialReplaced(ref oldMaterial, hitPosition);
		}

		/// <summary>
		/// Makes the field's material and texture-transform lists match the grid properties:
		/// overwrite by index, append extras, then trim the tail. Example: with 2 grid materials
		/// and 4 on the field, indices 0 and 1 are overwritten and the last two are removed.
		/// </summary>
		private void CopyMaterialsToField(SurfaceGridElementField field, GridElementProperties gridElementProps)
		{
			for (int i = 0; i < gridElementProps.Materials.Count; i++)
			{
				IAECMaterial material = gridElementProps.Materials[i];
				if (field.ElementFacadeProps.Materials.Count > i)
				{
					field.ElementFacadeProps.Materials[i] = material;
				}
				else
				{
					field.ElementFacadeProps.Materials.Add(material);
				}
			}
			while (gridElementProps.Materials.Count < field.ElementFacadeProps.Materials.Count)
			{
				field.ElementFacadeProps.Materials.Remove(field.ElementFacadeProps.Materials[field.ElementFacadeProps.Materials.Count - 1]);
			}
			for (int j = 0; j < gridElementProps.TextureTransformList.Count; j++)
			{
				Transform3D textureTransform = gridElementProps.TextureTransformList[j];
				if (field.ElementFacadeProps.TextureTransformList.Count > j)
				{
					field.ElementFacadeProps.TextureTransformList[j] = textureTransform;
				}
				else
				{
					field.ElementFacadeProps.TextureTransformList.Add(textureTransform);
				}
			}
			while (gridElementProps.TextureTransformList.Count < field.ElementFacadeProps.TextureTransformList.Count)
			{
				field.ElementFacadeProps.TextureTransformList.Remove(field.ElementFacadeProps.TextureTransformList[field.ElementFacadeProps.TextureTransformList.Count - 1]);
			}
		}

		protected override void InitializeUpdateUndo()
		{
			// Undo capture is skipped during an update-only Rebuild.
			if (!rebuildingUpdateOnly)
			{
				base.InitializeUpdateUndo();
			}
		}

		protected override void FinalizeUpdateUndo()
		{
			if (!rebuildingUpdateOnly)
			{
				base.FinalizeUpdateUndo();
			}
		}

		public override void UpdateModified(BaseObjectEventArgs eventArgs)
		{
			base.UpdateModified(eventArgs);
			try
			{
				// Only dropped-material events are handled; all other events stop here after the
				// base update.
				if (eventArgs.Description != BaseObjectEventDescription.ApplyMaterial && eventArgs.Description != BaseObjectEventDescription.ApplyMaterialFromVisuMap)
				{
					return;
				}
				updatingObject = true;
				BaseObjectEventDroppedMaterial baseObjectEventDroppedMaterial = eventArgs.Data as BaseObjectEventDroppedMaterial;
				ElementPartField elementPart = null;
				SurfaceGridElementField hitField = null;
				((BaseObjectEventDroppedMaterial)eventArgs.Data).applyTextureDimensions = true;
				// Finds the field, and the part inside it, under the drop point; the part's
				// MaterialId selects the material slot.
				SurfaceGridElementField surfaceGridElementField = FindFieldAt(baseObjectEventDroppedMaterial.dropPoint, out elementPart, out hitField);
				IMaterial material;
				Transform3DList transform3DList;
				// The editor-wide allocation mode decides where the dropped material is read from:
				// the field, its row (indexed by IndexX), its column (indexed by IndexY), or the
				// whole surface. The row and column cases also push the material to every field of
				// that row or column.
				switch (SurfaceEditor.MaterialAllocation)
				{
					case SurfaceEditor.MaterialAllocationEnum.ActualField:
					{
						material = surfaceGridElementField.ElementFacadeProps.Materials[elementPart.MaterialId].VisuMaterial;
						transform3DList = surfaceGridElementField.ElementFacadeProps.TextureTransformList;
						break;
					}
					case SurfaceEditor.MaterialAllocationEnum.ActualRow:
					{
						SurfaceGridRowElement surfaceGridRowElement = (SurfaceGridRowElement)base.Rows[surfaceGridElementField.IndexX];
						material = surfaceGridRowElement.GridElementProps.Materials[elementPart.MaterialId].VisuMaterial;
						transform3DList = surfaceGridRowElement.GridElementProps.TextureTransformList;
						surfaceGridRowElement.ChangeVisuMaterial(material, elementPart.MaterialId);
						break;
					}
					case SurfaceEditor.MaterialAllocationEnum.ActualColumn:
					{
						SurfaceGridColumnElement surfaceGridColumnElement = (SurfaceGridColumnElement)base.Columns[surfaceGridElementField.IndexY];
						material = surfaceGridColumnElement.GridElementProps.Materials[elementPart.MaterialId].VisuMaterial;
						transform3DList = surfaceGridColumnElement.GridElementProps.TextureTransformList;
						surfaceGridColumnElement.ChangeVisuMaterial(material, elementPart.MaterialId);
						break;
					}
					default:
						material = ElementSurfaceProps.Materials[elementPart.MaterialId].VisuMaterial;
						transform3DList = ElementSurfaceProps.TextureTransformList;
						break;
				}
				// Rebuilds the texture transform so one texture repeat matches the texture's
				// physical size, keeping the old Z rotation and X/Y translation and dropping the
				// old scale and shear. Example: a 2.0 × 0.5 texture gives a scale of 0.5 × 2.0.
				if (material != null && material.BaseTexture != null)
				{
					int index = elementPart.MaterialId;
					if (index >= 0 && index < transform3DList.Count)
					{
						Vector3 scale = new Vector3();
						Vector3 translation = new Vector3();
						Vector3 rotation = new Vector3();
						Vector3 shear = new Vector3();
						Matrix4.Decompose(transform3DList[index].Matrix, scale, translation, rotation, shear);
						transform3DList[index].Reset();
						transform3DList[index].Scale(1.0 / material.BaseTexture.PhysicalWidth, 1.0 / material.BaseTexture.PhysicalHeight);
						transform3DList[index].Rotate(rotation.z);
						transform3DList[index].Move(translation.x, translation.y);
					}
				}
				// Views are disabled while the element is removed and reinserted with its new
				// visualization. They are re-enabled only if this call disabled them.
				bool viewMansDisabled = base.Document.DisableAllViewMans(base.ViewManUpdateFlags);
				try
				{
					objectDocument.ViewManRemove(this);
					UpdateVisualizationObject();
					objectDocument.ViewManInsert(this);
				}
				finally
				{
					if (viewMansDisabled)
					{
						base.Document.EnableAllViewMans();
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				// Any exception above is ignored, and the updating flag is always cleared.
				updatingObject = false;
			}
		}

		public override void InsertChildrenToDocument(Document.UndoMode undoMode, bool reactive)
		{
			// Rows and columns are recreated before they are inserted into the document on this
			// element's foil.
			ApplyProfiles(createFields: true);
			foreach (BaseGridRowElement row in base.Rows)
			{
				base.Document.Insert(row, Foil);
				// Removing an existing child link before adding it keeps each row and column in
				// Children only once.
				if (base.Children.Contains(row))
				{
					RemoveChildElement(row);
				}
				AddChildElement(row);
			}
			foreach (BaseGridColumnElement column in base.Columns)
			{
				base.Document.Insert(column, Foil);
				if (base.Children.Contains(column))
				{
					RemoveChildElement(column);
				}
				AddChildElement(column);
			}
		}

		/// <summary>
		/// Nominal rectangle from the origin to ElementWidth × ElementHeight at Z = 0, independent
		/// of the actual contours. Example: 3 × 2 gives (0,0), (3,0), (3,2), (0,2).
		/// </summary>
		public Poly3ExList Contour
		{
			get
			{
				Poly3 poly = new Poly3();
				poly.Points.Add(new Vector3(0.0, 0.0, 0.0));
				poly.Points.Add(new Vector3(ElementProps.ElementWidth, 0.0, 0.0));
				poly.Points.Add(new Vector3(ElementProps.ElementWidth, ElementProps.ElementHeight, 0.0));
				poly.Points.Add(new Vector3(0.0, ElementProps.ElementHeight, 0.0));
				poly.Closed = true;
				Poly3ExList poly3ExList = new Poly3ExList();
				poly3ExList.Add(new Poly3Ex(poly));
				return poly3ExList;
			}
		}

		/// <summary>
		/// Creates the parts-list properties if they are not assigned yet.
		/// </summary>
		public PartsListProperties PartsListProps => base.Properties.GetTypedObject(typeof(PartsListProperties), createIfUnassigned: true) as PartsListProperties;

		public string Name => Props.ObjectName;

		/// <summary>
		/// Extrudes the first ring of the first contour: a copy is moved into element coordinates,
		/// raised by ElementDepth along Z, moved back, and joined to the original by PolyBox.
		/// Example: with a depth of 0.2 the solid is 0.2 thick along the element normal.
		/// </summary>
		public Solid CreateSolid()
		{
			Poly3 poly = new Poly3(base.Contours[0][0]);
			poly.Transform(transformation.Matrix.Inverse());
			poly.Translate(new Vector3(0.0, 0.0, ElementProps.ElementDepth));
			poly.Transform(transformation.Matrix);
			Solid solid = new Solid();
			solid.PolyBox(new Poly3(base.Contours[0][0]), poly);
			return solid;
		}

		/// <summary>
		/// Builds a child geometry node for each Guideline field that has a FieldTexture. Each node
		/// shows the texture on a semi-transparent material placed just in front of the element.
		/// </summary>
		private ISceneNode CreatePictureNode()
		{
			IGeometryNode geometryNode = SceneManager.CreateGeometryNode();
			geometryNode.Name = "MainFacadePicture";
			geometryNode.Selectable = true;
			geometryNode.RecalcTexcoords(TextureMode.ByGeometry);
			for (int i = 0; i < Rows.Count; i++)
			{
				GridRowBase fields = Rows[i].Fields;
				for (int j = 0; j < fields.GridFields.Count; j++)
				{
					GridField gridField = fields.GridFields[j];
					if (gridField == null || gridField.FieldTexture == null || gridField.State != FieldState.Guideline)
					{
						continue;
					}
					IGeometryNode partNode = SceneManager.CreateGeometryNode();
					// Materials are found or created by a name built from the object guid, row and
					// cell, so repeated calls reuse one material per cell.
					IMaterial iMaterial = SceneManager.FindMaterial(base.ObjectGuid.ToString() + " Row " + i + "- Cell " + j);
					if (iMaterial == null)
					{
						iMaterial = SceneManager.CreateBaseMaterial();
					}
					iMaterial.Name = base.ObjectGuid.ToString() + " Row " + i + "- Cell " + j;
					iMaterial.DiffuseIntensity = 0.5;
					iMaterial.Transparency = 0.8;
					iMaterial.TextureMix = 0.5;
					ITexture iTexture = SceneManager.CreateBaseTexture();
					iTexture.CreateFromImage(gridField.FieldTexture);
					iMaterial.BaseTexture = iTexture;
					// Side effect: the field's own visualization material is switched to full
					// texture mix.
					gridField.VisuObject.Material.TextureMix = 1.0;
					partNode.Material = iMaterial;
					Poly3Ex surface = new Poly3Ex(gridField.MainSurface);
					surface.Translate(new Vector3(0.0, 0.0, geometryNode.GetWorldPosition().z));
					// Centers the texture on the field and scales it to the field's flat width and
					// height, so the texture image spans the field once.
					partNode.TextureTransform.MoveTo((0.0 - surface[0].FlatWidth) / 2.0, (0.0 - surface[0].FlatHeight) / 2.0);
					partNode.TextureTransform.Scale(1.0 / surface[0].FlatWidth, 1.0 / surface[0].FlatHeight);
					surface[0].Closed = true;
					Poly3Ex centeredSurface = new Poly3Ex(surface);
					Vector3 center = centeredSurface[0].GetCenter();
					centeredSurface.Translate(-center);
					partNode.AddPolygon(centeredSurface);
					// A second polygon with opposite winding, raised 0.0005 along Z, is added next
					// to the first.
					Poly3Ex reversedSurface = new Poly3Ex(centeredSurface);
					reversedSurface[0].Winding = ((surface[0].Winding == Util.WindingRule.Inner) ? Util.WindingRule.Outer : Util.WindingRule.Inner);
					reversedSurface.Translate(new Vector3(0.0, 0.0, 0.0005));
					partNode.AddPolygon(reversedSurface);
					partNode.RecalcTexcoords(TextureMode.ByGeometry);
					partNode.TransformControl.MoveTo(center);
					// Each part is moved to the field center and pushed out by ElementDepth plus
					// 0.001, just past the front face of the extruded solid.
					partNode.TransformControl.MoveBy(0.0, 0.0, ElementProps.ElementDepth + 0.001);
					partNode.ApplyTransformToGeometry();
					partNode.Name = "PicturePart Row " + i + "Column " + j;
					geometryNode.AddChild(partNode);
				}
			}
			geometryNode.GetWorldPosition();
			// The whole picture node is placed with the element transformation.
			geometryNode.LocalTransform.Transform(transformation.Matrix);
			return geometryNode;
		}

		/// <summary>
		/// One hatch polygon, without a front line, for each contour of each Guideline field.
		/// </summary>
		private List<FrontViewDisplayItem> CreateFrontViewDisplayItems()
		{
			List<FrontViewDisplayItem> list = new List<FrontViewDisplayItem>();
			foreach (BaseGridRowElement row in base.Rows)
			{
				foreach (SurfaceGridElementField field in from it in row.Fields.GridFields.OfType<SurfaceGridElementField>()
					where it.State == FieldState.Guideline
					select it)
				{
					foreach (Poly2 contour in field.MainSurface.Contours)
					{
						V2DPolygon polygon = new V2DPolygon(new Poly2(contour), new HatchFillProperties(), new LineProperties(), V2DObjectBehaviorFlags.Selectable | V2DObjectBehaviorFlags.Visible);
						list.Add(new FrontViewDisplayItem(polygon, showFrontLine: false));
					}
				}
			}
			return list;
		}

		internal void ApplyProfiles(bool createFields)
		{
			// Surface width and height are synced from the element properties before rows and
			// columns read them.
			ElementSurfaceProperties elementSurfaceProperties = ElementSurfaceProps;
			elementSurfaceProperties.Width = ElementProps.ElementWidth;
			elementSurfaceProperties.Height = ElementProps.ElementHeight;
			SurfaceGridElementProperties surfaceGridElementProperties = Props as SurfaceGridElementProperties;
			// The profile loader is looked up by the ".profile" extension in the round-tube
			// category.
			ProfileLoader profileLoader = IOManager.IOCategories[AECCategoryType.MetallRundrohre].IORegister.FindLoaderByExtension("test.profile") as ProfileLoader;
			if (profileLoader != null)
			{
				horizontalProfile = (profileLoader.Load(ElementProps.ProfileFileH) as Profile2);
				verticalProfile = (profileLoader.Load(ElementProps.ProfileFileV) as Profile2);
			}
			for (int i = 0; i < base.Rows.Count; i++)
			{
				SurfaceGridRowElement surfaceGridRowElement = (SurfaceGridRowElement)base.Rows[i];
				surfaceGridRowElement.ProfileH = horizontalProfile;
				// The offset is reset to zero, then taken from the first mounting system with a
				// horizontal profile whose file name without directory and extension matches
				// ProfileFileH. Example: item "P40.dat" matches "P40.profile".
				surfaceGridRowElement.Props.ProfileOffset = new Vector3(0.0, 0.0, 0.0);
				foreach (BaseMountingSystem system in from it in SurfaceEditor.MountingSystems
					where it.ProfilesH.Count > 0
					select it)
				{
					MountingProfileItem mountingProfileItem = system.ProfilesH.FirstOrDefault((MountingProfileItem profileItem) => Path.GetFileNameWithoutExtension(profileItem.ItemFile) == Path.GetFileNameWithoutExtension(ElementProps.ProfileFileH));
					if (mountingProfileItem != null)
					{
						surfaceGridRowElement.Props.ProfileOffset = new Vector3(mountingProfileItem.Offset);
						break;
					}
				}
				surfaceGridRowElement.Props.ProfileScale = new Vector3(1.0, 1.0, 1.0);
				surfaceGridRowElement.UpdateFields();
				// Only a full field recreation copies the surface materials and texture transforms
				// into each row.
				if (createFields)
				{
					surfaceGridRowElement.SetMaterials(elementSurfaceProperties.Materials);
					surfaceGridRowElement.GridElementProps.TextureTransformList.CopyValuesFrom(elementSurfaceProperties.TextureTransformList);
				}
				// With SurfaceGridElementProperties present, the profile file and on/off flag are
				// copied, and the row's geometry and visualization (named "Row i") are rebuilt.
				if (surfaceGridElementProperties != null)
				{
					surfaceGridRowElement.Props.ProfileFileH = surfaceGridElementProperties.ProfileFileH;
					surfaceGridRowElement.Props.CreateProfiles = surfaceGridElementProperties.UseHorizontalProfiles;
					surfaceGridRowElement.ConstructSolidGeometry();
					surfaceGridRowElement.CreateVisualizationObject().Name = "Row " + i;
				}
				foreach (BaseGridField gridField in surfaceGridRowElement.Fields.GridFields)
				{
					// Casts each field; a field that is not a SurfaceGridElementField throws here.
					_ = (SurfaceGridElementField)gridField;
				}
			}
			// Columns mirror the row handling but use the vertical profile, ProfileFileV and
			// UseVerticalProfiles.
			for (int j = 0; j < base.Columns.Count; j++)
			{
				SurfaceGridColumnElement surfaceGridColumnElement = (SurfaceGridColumnElement)base.Columns[j];
				surfaceGridColumnElement.ProfileV = verticalProfile;
				surfaceGridColumnElement.Props.ProfileOffset = new Vector3(0.0, 0.0, 0.0);
				foreach (BaseMountingSystem system in from it in SurfaceEditor.MountingSystems
					where it.ProfilesV.Count > 0
					select it)
				{
					MountingProfileItem mountingProfileItem = system.ProfilesV.FirstOrDefault((MountingProfileItem profileItem) => Path.GetFileNameWithoutExtension(profileItem.ItemFile) == Path.GetFileNameWithoutExtension(ElementProps.ProfileFileV));
					if (mountingProfileItem != null)
					{
						surfaceGridColumnElement.Props.ProfileOffset = new Vector3(mountingProfileItem.Offset);
						break;
					}
				}
				surfaceGridColumnElement.Props.ProfileScale = new Vector3(1.0, 1.0, 1.0);
				if (createFields)
				{
					surfaceGridColumnElement.SetMaterials(elementSurfaceProperties.Materials);
					surfaceGridColumnElement.GridElementProps.TextureTransformList.CopyValuesFrom(elementSurfaceProperties.TextureTransformList);
				}
				if (surfaceGridElementProperties != null)
				{
					surfaceGridColumnElement.Props.ProfileFileV = surfaceGridElementProperties.ProfileFileV;
					surfaceGridColumnElement.Props.CreateProfiles = surfaceGridElementProperties.UseVerticalProfiles;
					surfaceGridColumnElement.ConstructSolidGeometry();
					surfaceGridColumnElement.CreateVisualizationObject().Name = "Column" + j;
				}
			}
			base.Document.UpdateAllViews(ViewUpdateReason.RebuildGeometry, null);
			// Parent is set on the surface properties after all rows and columns are updated.
			elementSurfaceProperties.Parent = this;
		}

		/// <summary>
		/// Draws the Guideline-field polygons on an off-screen 900 × 900 form into a bitmap. The
		/// form is disposed; the caller owns the returned bitmap.
		/// </summary>
		internal Bitmap RenderFrontViewBitmap()
		{
			FrontViewForm frontViewForm = new FrontViewForm();
			DefaultFrontViewObject defaultFrontViewObject = new DefaultFrontViewObject(null);
			defaultFrontViewObject.DisplayList = CreateFrontViewDisplayItems();
			frontViewForm.Size = new Size(900, 900);
			frontViewForm.Insert(new BaseList<IFrontViewRepresentable> { defaultFrontViewObject });
			Bitmap bitmap = new Bitmap(900, 900);
			frontViewForm.DrawToBitmap(bitmap, frontViewForm.ClientRectangle);
			frontViewForm.Dispose();
			return bitmap;
		}

		/// <summary>
		/// Clears displayList and inserts the field polygons straight into viewMan through
		/// InsertViewRepresentation. The list it returns is a new, empty one.
		/// </summary>
		public List<FrontViewDisplayItem> GetDisplayList(ViewManFrontView viewMan)
		{
			if (displayList == null)
			{
				displayList = new List<FrontViewDisplayItem>();
			}
			else
			{
				displayList.Clear();
			}
			InsertViewRepresentation(viewMan, forFrontView: true);
			return new List<FrontViewDisplayItem>();
		}

		/// <summary>
		/// Bounding box of the nominal width × height rectangle from Contour, not of the actual
		/// contours.
		/// </summary>
		public BBox3 DisplaySize => Contour.GetBBox();

		public List<MeasureDisplayItem> MeasureDisplayList => new List<MeasureDisplayItem>();

		public BaseObject InsertionObject
		{
			get
			{
				return frontViewObject;
			}
			set
			{
				// Any value that is not a DefaultFrontViewObject is stored as null.
				frontViewObject = (value as DefaultFrontViewObject);
			}
		}

		public string PlaneName => Props.ObjectName;

		public BViewFront2D ViewFoil
		{
			get
			{
				return viewFoil;
			}
			set
			{
				viewFoil = value;
			}
		}

		/// <summary>
		/// Looked up under the GridElementProperties type key.
		/// </summary>
		internal ElementSurfaceProperties ElementSurfaceProps => objectProps.GetTypedObject(typeof(GridElementProperties)) as GridElementProperties;

		/// <summary>
		/// Copies the assembly-system article whose number equals the mounting item's identifier,
		/// names it "item name (profile name)", and sets the piece count from CountProfilePieces.
		/// </summary>
		private static FacadePartsListItem CreatePartsListItem(MountingProfileItem mountingProfileItem, double totalLength, string profileName)
		{
			FacadeMountingArticle facadeMountingArticle = new FacadeMountingArticle(PartsListManager.AssemblySystemArticles.FirstOrDefault((FacadeMountingArticle it) => it.ArticleNumber == mountingProfileItem.Identifier));
			facadeMountingArticle.ArticleName = mountingProfileItem.Name + " (" + profileName + ")";
			return new FacadePartsListItem(facadeMountingArticle)
			{
				Amount = CountProfilePieces(totalLength, facadeMountingArticle.Length),
				Contour = new Poly2Ex(),
				ElementPartsGrid = new ElementPartsGrid()
			};
		}

		/// <summary>
		/// Number of stock pieces needed to cover totalLength. Any remainder above zero after
		/// rounding to four decimals costs one more piece. Example: 10 / 3 gives floor 3 with
		/// remainder 1, so 4; 9 / 3 gives 3; 9.00001 / 3 leaves 0.00001, which rounds to 0, so 3.
		/// </summary>
		private static int CountProfilePieces(double totalLength, double profileLength)
		{
			int pieces = (int)Math.Floor(totalLength / profileLength);
			if (Util.Round(totalLength - (double)pieces * profileLength, 4) > 0.0)
			{
				pieces++;
			}
			return pieces;
		}

		private void OnDocumentWritten(DocumentEventArgs e)
		{
			// Undoes GetObjectData's append by removing exactly fieldMaterials.Count items from
			// the end. Clearing the list means a second write event removes nothing.
			if (Foil != null && visualizationMaterials != null && fieldMaterials != null && fieldMaterials.Count > 0)
			{
				visualizationMaterials.RemoveRange(visualizationMaterials.Count - fieldMaterials.Count, fieldMaterials.Count);
				fieldMaterials.Clear();
			}
		}

		/// <summary>
		/// Compares file names without directory or extension, so the same profile stored under
		/// another path or extension still matches.
		/// </summary>
		private bool MatchesHorizontalProfile(MountingProfileItem profileItem)
		{
			return Path.GetFileNameWithoutExtension(profileItem.ItemFile) == Path.GetFileNameWithoutExtension(ElementProps.ProfileFileH);
		}

		private bool MatchesVerticalProfile(MountingProfileItem profileItem)
		{
			return Path.GetFileNameWithoutExtension(profileItem.ItemFile) == Path.GetFileNameWithoutExtension(ElementProps.ProfileFileV);
		}

		private MountingProfileItem FindHorizontalProfile(BaseMountingSystem system)
		{
			return system.ProfilesH.FirstOrDefault((MountingProfileItem profileItem) => Path.GetFileNameWithoutExtension(profileItem.ItemFile) == Path.GetFileNameWithoutExtension(ElementProps.ProfileFileH));
		}

		private bool IsHorizontalProfileItem(MountingProfileItem profileItem)
		{
			return Path.GetFileNameWithoutExtension(profileItem.ItemFile) == Path.GetFileNameWithoutExtension(ElementProps.ProfileFileH);
		}

		/// <summary>
		/// Sums the row's border lengths, each rounded to four decimals. Borders whose start Y
		/// equals BorderLines[1]'s start Y (within 1e-5) are left out except in the last row.
		/// Example: borders of 2.0 at y = 0 and 2.0 at that Y give 2.0, or 4.0 for the last row.
		/// </summary>
		private double GetHorizontalProfileLength(BaseGridRowElement row)
		{
			return row.Fields.FieldBorders.Cast<Line3>().Where((Line3 l) => !(Math.Abs(l.p1.y - row.Fields.BorderLines[1].p1.y) < 1E-05) || Rows[Rows.Count - 1] == row).Select((Line3 l) => Util.Round(l.Length, 4)).Sum();
		}

		private MountingProfileItem FindVerticalProfile(BaseMountingSystem system)
		{
			return system.ProfilesV.FirstOrDefault((MountingProfileItem profileItem) => Path.GetFileNameWithoutExtension(profileItem.ItemFile) == Path.GetFileNameWithoutExtension(ElementProps.ProfileFileV));
		}

		private bool IsVerticalProfileItem(MountingProfileItem profileItem)
		{
			return Path.GetFileNameWithoutExtension(profileItem.ItemFile) == Path.GetFileNameWithoutExtension(ElementProps.ProfileFileV);
		}

		/// <summary>
		/// Column counterpart of GetHorizontalProfileLength: it compares X against BorderLines[0],
		/// and the first column keeps all of its borders.
		/// </summary>
		private double GetVerticalProfileLength(BaseGridColumnElement column)
		{
			return column.Column.FieldBorders.Cast<Line3>().Where((Line3 l) => !(Math.Abs(l.p1.x - column.Column.BorderLines[0].p1.x) < 1E-05) || Columns[0] == column).Select((Line3 l) => Util.Round(l.Length, 4)).Sum();
		}
	}
}
