using System;
using System.Collections.Generic;
using System.Linq;
using Cad.CyCore.Grids;
using Cad.CyCore.V2D;
using Cad.CyGUI.Drawing;
using Cad.PlugIns.SurfaceEditor.GridElements.PartsList;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;

namespace Cad.PlugIns.SurfaceEditor.GridElements.Elements
{
  public partial class ElementSurfaceProperties
  {
    /// <summary>
    /// Copies the element's own values (not those of the base class) into the destination.
    /// </summary>
    private void CloneValuesTo(ElementSurfaceProperties destination)
    {
      destination._ownerGridPart = _ownerGridPart;
      // The parts grid is copied, so edits to the destination's parts leave the source unchanged.
      destination._partsGrid = new ElementPartsGrid(_partsGrid);
      destination._fillColor = _fillColor;
      // The line and fill properties are readonly, so their values are copied into the
      // destination's own instances.
      _elementLineProps.CopyValuesTo(destination._elementLineProps);
      _elementFillProps.CopyValuesTo(destination._elementFillProps);
      destination._texture = _texture;
      destination._rows = _rows;
      destination._columns = _columns;
      destination._maxwidth = _maxwidth;
      destination._maxheight = _maxheight;
      destination._elementUsage = _elementUsage;
      destination._textInfo = _textInfo == null ? null : new TextData(_textInfo);
      destination._typeIndex = _typeIndex;
      destination._ignoreOpenings = _ignoreOpenings;
      destination._article = _article == null ? null : new FacadeElementArticle(_article);
      // The destination always gets its own transform list, which is empty when the source has
      // none.
      destination._texTransform = new Transform3DList();
      if (_texTransform != null)
        destination._texTransform.CopyValuesFrom(_texTransform);
      destination._hideFields = _hideFields;
    }

    /// <summary>
    /// Builds the parts grid of the element: rows × columns parts of equal size over width and height
    /// (or over the given contour), more where a part would exceed MaxWidth / MaxHeight; each part shrinks
    /// by its field borders. With keepPartProperties the parts keep the properties of the part at the same place.
    /// </summary>
    internal void CreateParts(bool keepPartProperties, Poly3ExList contour)
    {
      double width = Width;
      double height = Height;
      if (contour != null && contour.Count > 0)
      {
        BBox3 box = contour.GetBBox();
        width = box.Width;
        // Only the contour's extents are used, with Depth taken as the height. The parts still
        // start at the origin.
        height = box.Depth;
      }
      // Counts below 1 are treated as 1.
      int columns = Math.Max(1, _columns);
      int rows = Math.Max(1, _rows);
      if (_maxwidth > 0.0 && width / columns > _maxwidth)
        columns = (int)Math.Ceiling(width / _maxwidth - 1E-09);
      if (_maxheight > 0.0 && height / rows > _maxheight)
        rows = (int)Math.Ceiling(height / _maxheight - 1E-09);
      double partWidth = width / columns;
      double partHeight = height / rows;

      ElementPartsGrid parts = new ElementPartsGrid();
      for (int i = 0; i < rows; i++)
      {
        ElementRow row = new ElementRow();
        for (int j = 0; j < columns; j++)
        {
          ElementPartField old = null;
          // An old part exists only where its row and column still fit into the previous grid.
          if (keepPartProperties && i < _partsGrid.Rows.Count && j < _partsGrid.Rows[i].GridFields.Count)
            old = _partsGrid.Rows[i].GridFields[j] as ElementPartField;
          // The old part's properties are copied so that changes to the new part do not reach it.
          // New parts get no borders.
          ElementPartFieldProperties props = old != null ? new ElementPartFieldProperties(old.PartFieldProperties) : null;
          // The borders shrink the surface, while the cell size passed to the part stays partWidth
          // × partHeight.
          double left = j * partWidth + (props != null ? props.BorderX : 0.0);
          double right = (j + 1) * partWidth - (props != null ? props.BorderRight : 0.0);
          double bottom = i * partHeight + (props != null ? props.BorderBottom : 0.0);
          double top = (i + 1) * partHeight - (props != null ? props.BorderY : 0.0);
          Poly2Ex surface = new Poly2Ex(Poly2.CreateRectangle(new Vector2(left, bottom), new Vector2(right, top)));
          if (props == null)
            props = new ElementPartFieldProperties(j + i * columns, surface, _ownerGridPart);
          ElementPartField part = new ElementPartField(props, surface, partWidth, partHeight, i, j);
          if (old != null)
            part.MaterialId = old.MaterialId;
          row.GridFields.Add(part);
        }
        parts.Rows.Add(row);
      }
      // The grid is rebuilt before it replaces the current one.
      parts.Rebuild();
      _partsGrid = parts;
    }

    /// <summary>
    /// Measure lines of the front view: the element's total width and height and, with details,
    /// the width of each column and the height of each row of its parts.
    /// </summary>
    internal List<MeasureDisplayItem> CreateFrontViewElementRepresentation(bool details, bool withTranslation)
    {
      List<MeasureDisplayItem> measures = new List<MeasureDisplayItem>();
      // The parts' cells lie side by side from the origin (their surfaces are smaller by the borders).
      double width = _partsGrid.Rows.Count > 0 ? _partsGrid.Rows[0].GridFields.Sum(field => field.Width) : 0.0;
      double height = _partsGrid.Rows.Sum(row => row.GridFields.Count > 0 ? row.GridFields[0].Height : 0.0);
      // Centering puts the origin at half the size, e.g. a 4 × 3 element gives (-2, -1.5).
      Vector2 origin = withTranslation ? new Vector2(-width / 2.0, -height / 2.0) : new Vector2(0.0, 0.0);
      // The offset keeps the measure lines outside the contour: totals go below and left, details
      // go above and right.
      double offset = 0.2;
      measures.Add(new MeasureDisplayItem(new Vector2(origin.x, origin.y - offset), new Vector2(origin.x + width, origin.y - offset)));
      measures.Add(new MeasureDisplayItem(new Vector2(origin.x - offset, origin.y), new Vector2(origin.x - offset, origin.y + height)));
      if (details && _partsGrid.Rows.Count > 0)
      {
        double x = origin.x;
        foreach (GridField field in _partsGrid.Rows[0].GridFields)
        {
          measures.Add(new MeasureDisplayItem(new Vector2(x, origin.y + height + offset), new Vector2(x + field.Width, origin.y + height + offset)));
          x += field.Width;
        }
        double y = origin.y;
        foreach (GridRowBase row in _partsGrid.Rows)
        {
          double rowHeight = row.GridFields.Count > 0 ? row.GridFields[0].Height : 0.0;
          measures.Add(new MeasureDisplayItem(new Vector2(origin.x + width + offset, y), new Vector2(origin.x + width + offset, y + rowHeight)));
          y += rowHeight;
        }
      }
      return measures;
    }
  }
}
