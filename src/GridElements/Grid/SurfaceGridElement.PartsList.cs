using System.Linq;
using Cad.CyAEC.Elements;
using Cad.CyCore.Grids;
using Cad.CyMath;
using Cad.CyMath.Geo2D;
using Cad.PlugIns.SurfaceEditor.GridElements.Elements;
using Cad.PlugIns.SurfaceEditor.GridElements.PartsList;
using Cad.PlugIns.SurfaceEditor.GridElements.Plants;
using Cad.PlugIns.SurfaceEditor.Resources;

namespace Cad.PlugIns.SurfaceEditor.GridElements.Grid
{
	public partial class SurfaceGridElement
	{
		/// <summary>
		/// Fills the element's parts list: one module per field (its element article, with the field's
		/// indexes) and, where the element's profile files belong to a mounting system, that system's
		/// profiles in the pieces that the rows' and columns' lengths need.
		/// </summary>
		internal void CreatePartsList()
		{
			// Only facade parts list properties are filled; otherwise nothing changes.
			FacadePartsListProperties props = PartsListProps as FacadePartsListProperties;
			if (props == null)
			{
				return;
			}
			props.PartsList.Name = Name;
			// Columns and items are rebuilt on every call, so repeated calls add no duplicates.
			props.PartsList.Columns.Clear();
			props.PartsList.Columns.AddRange(PartsListManager.PrepareDataGridViewColumns());
			props.PartsList.ItemList.Clear();
			foreach (BaseGridRowElement row in base.Rows)
			{
				foreach (SurfaceGridElementField field in row.Fields.GridFields.OfType<SurfaceGridElementField>())
				{
					// Each field gets its own article copy sized to the field, and the field keeps
					// that copy in its info.
					FacadeElementArticle article = new FacadeElementArticle(field.ElementFacadeProps.Article);
					article.Length = field.ElementFacadeProps.Width;
					article.Height = field.ElementFacadeProps.Height;
					field.FieldInfo.ElementArticle = article;
					// One item per field, with amount 1 and the field's grid indexes.
					props.PartsList.ItemList.Add(new FacadePartsListItem(article)
					{
						Amount = 1,
						IndexX = field.IndexX,
						IndexY = field.IndexY,
						Contour = new Poly2Ex(field.MainSurface),
						ElementPartsGrid = field.ElementFacadeProps.PartsGrid
					});
				}
			}
			// A system adds a profile item only where it has a matching profile and the element
			// uses that direction.
			foreach (BaseMountingSystem system in SurfaceEditor.MountingSystems)
			{
				MountingProfileItem horizontal = FindHorizontalProfile(system);
				if (horizontal != null && ElementProps.UseHorizontalProfiles)
				{
					// Total length is the sum over all rows, e.g. three rows of 2.5 give 7.5.
					double length = base.Rows.Cast<BaseGridRowElement>().Sum(GetHorizontalProfileLength);
					props.PartsList.ItemList.Add(CreatePartsListItem(horizontal, length, Strings.strCategoryrProfilesHorizontal));
				}
				MountingProfileItem vertical = FindVerticalProfile(system);
				if (vertical != null && ElementProps.UseVerticalProfiles)
				{
					double length = base.Columns.Cast<BaseGridColumnElement>().Sum(GetVerticalProfileLength);
					props.PartsList.ItemList.Add(CreatePartsListItem(vertical, length, Strings.strCategoryProfilesVert));
				}
			}
		}

		/// <summary>
		/// Finds the field and the element part at a world point (the field's parts are made where it has none yet); null where no field holds it.
		/// </summary>
		internal SurfaceGridElementField FindFieldAt(Vector3 point, out ElementPartField elementPart, out SurfaceGridElementField hitField)
		{
			elementPart = null;
			hitField = null;
			Vector3 local = new Vector3(point);
			// Fields are tested in the element's local plane, so the world point goes through the
			// inverse placement and z is dropped.
			local.Transform(transformation.Matrix.Inverse());
			Vector2 local2 = new Vector2(local.x, local.y);
			foreach (BaseGridRowElement row in base.Rows)
			{
				foreach (SurfaceGridElementField field in row.Fields.GridFields.OfType<SurfaceGridElementField>())
				{
					// The first field containing the point wins; later overlapping fields are not
					// tested.
					if (!field.MainSurface.IsPointInside(local2))
					{
						continue;
					}
					hitField = field;
					// Parts are created on demand for a field that has none, so this lookup can
					// change the field.
					if (field.ElementFacadeProps.PartsGrid.Rows.Count == 0)
					{
						field.ElementFacadeProps.CreateParts(false, null);
					}
					BBox2 box = field.MainSurface.GetBBox();
					// Part contours are relative to the field's bounding-box corner: point (5,3)
					// in a box starting at (4,1) is tested as (1,2).
					Vector2 partPoint = new Vector2(local2.x - box.min.x, local2.y - box.min.y);
					foreach (GridRowBase partRow in field.ElementFacadeProps.PartsGrid.Rows)
					{
						foreach (ElementPartField part in partRow.GridFields.OfType<ElementPartField>())
						{
							// No break, so where parts overlap the last one containing the point
							// is returned.
							if (part.MainSurface.IsPointInside(partPoint))
							{
								elementPart = part;
							}
						}
					}
					// The field is returned even when no part contains the point; elementPart then
					// stays null.
					return field;
				}
			}
			return null;
		}

		/// <summary>
		/// Shows or hides the row and column elements (the profiles) of the raster element.
		/// </summary>
		internal void ChangeRowVisibility(bool visible)
		{
			foreach (BaseGridRowElement row in base.Rows)
			{
				row.GetVisualizationObject().Visible = visible;
			}
			foreach (BaseGridColumnElement column in base.Columns)
			{
				column.GetVisualizationObject().Visible = visible;
			}
		}
	}
}
