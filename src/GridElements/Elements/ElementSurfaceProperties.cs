/*
 * Holds the settings of a segmented surface element: its grid of parts, panel limits, texture,
 * line and fill styles, text, article and usage. The settings survive saving through GetObjectData
 * and the deserializing constructor, which pair up by key name, and dialog defaults are read and
 * written through a configuration category. Copying goes through the copy constructor or
 * CopyValuesTo, and both end in CloneValuesTo. The same parts grid feeds two outputs: 2D
 * front-view display items (BuildDisplayItems, also used to render a bitmap) and a 3D scene node
 * of extruded solids. Both outputs create the parts lazily when the grid is empty or degenerate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Diagnostics.CodeAnalysis;

// source GridElements assembly
using Cad.PlugIns.SurfaceEditor.GridElements.Grid;

//// source CyCAD base assemblies
using Cad.CyAEC;
using Cad.CyAEC.Elements.Surfaces;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Materials;

using Cad.CyGUI.Drawing;
using Cad.CyGUI;
using Cad.CyGUI.Base;

using Cad.CyCore;
using Cad.CyCore.V2D;

using Cad.CyMath;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Collections;

using Cad.CyUtil.Attributes;
using CyUtil = Cad.CyUtil;
using Cad.CyUtil.Collections;
using Cad.CyUtil.Configuration;

using Cad.Preview;
using Cad.PlugIns.SurfaceEditor.GridElements.PartsList;
using Cad.CyVisu.Public;
using Cad.CySolid;
using Cad.CyCore.Grids;
using Cad.CyCore.Graphics2D;
using Cad.CyVisu;
using Cad.CyVisu.Collections;

namespace Cad.PlugIns.SurfaceEditor.GridElements.Elements
{
  /// <summary>
  /// Beschreibt die Eigenschaften eines segmentierten Schichtelements.
  /// </summary>
  [Serializable()]
  public partial class ElementSurfaceProperties : BaseSurfaceProperties, ICyDialogPageProvider, ICyDialogDefaultsProvider
  {
    /// <summary>
    /// Saved as its integer value under "usageType", so reordering or inserting members changes how
    /// existing files are read back.
    /// </summary>
    public enum ElementUsage
    {
      OnElement,
      InElement,
      Surface,
      SubCover
    }

    #region Private Variables

    /// <summary>
    /// Übergeordnetes Gridteil des Elementes
    /// </summary>
    private ParentGridPart _ownerGridPart;

    /// <summary>
    /// Grid mit den Teilen des Elementes
    /// </summary>
    private ElementPartsGrid _partsGrid;

    /// <summary>
    /// Farbe der Verglasungsfläche bzw. Textur
    /// </summary>
    private Color _fillColor = Color.FromArgb(0, 222, 209, 215);

    /// <summary>
    /// Linienformatierung Konturlinien der Verglasunsfläche
    /// </summary>
    private readonly LineProperties _elementLineProps = new LineProperties(0, Color.Black);

    /// <summary>
    /// Füllprogramm für die Konstruktins- und Abwickelungsansichten
    /// </summary>
    private readonly HatchFillProperties _elementFillProps = new HatchFillProperties(FillStyle.Undefined, Color.Transparent);

    /// <summary>
    /// Pfad zur Textur
    /// </summary>
    private string _texture;

    /// <summary>
    /// Anzahl der Zeilen im Segment
    /// </summary>
    private int _rows = 1;

    /// <summary>
    /// Anzahl der Spalten im Segment
    /// </summary>
    private int _columns = 1;

    /// <summary>
    /// Preview control reached through Preview3D; it is not written by GetObjectData.
    /// </summary>
    CadPreview _previewCtl;

    // max. Breite für Plattenteilung
    private double _maxwidth;

    /// <summary>
    /// Counterpart of _maxwidth; both start at 2 and 3.675 in the main constructor and in
    /// ReadDefaults.
    /// </summary>
    private double _maxheight;

    // Vorschau

    /// <summary>
    /// Nutzungsart für die Vorschau des Elementes
    /// </summary>
    private ElementUsage _elementUsage;

    /// <summary>
    /// Text, der im Element dargestellt wird
    /// </summary>
    private TextData _textInfo;

    /// <summary>
    /// Position eines Bausteintyps im Individuelle-Typen-Format
    /// </summary>
    private int _typeIndex;

    /// <summary>
    /// Öffnungen beim Zuschnitt ignorieren
    /// </summary>
    private bool _ignoreOpenings = false;

    /// <summary>
    /// Bezeichnung des Bausteins
    /// </summary>
    private FacadeElementArticle _article;

    /// <summary>
    /// Transformationsdaten der Textur auf den Platten
    /// </summary>
    private Transform3DList _texTransform;

    /// <summary>
    /// Eigenschaften im Punktzuschnitt verbergen
    /// </summary>
    private bool _hideFields = false;

    #endregion

    //
    // Konstruktoren
    internal ElementSurfaceProperties(ElementSurfaceProperties properties)
      : base(properties)
    {
      // The grid is set before CloneValuesTo runs, so this object never reaches that call with a
      // null grid.
      _partsGrid = new ElementPartsGrid();
      // Klonen der Parametergridkomponenten

      properties.CloneValuesTo(this);
    }

    /// <summary>
    /// Main constructor. The base gets the database's default material for "aecMatGridCommon"
    /// unless ignoreMaterials is set.
    /// </summary>
    internal ElementSurfaceProperties(Type elementType, int subType, ElementUsage usedFor, bool ignoreMaterials = false)
      : base(elementType, subType, AECManager.MaterialDatabase.GetDefaultMaterialName("aecMatGridCommon"), ignoreMaterials)
    {
      // Usage is fixed here; the Usage property has no setter, so afterwards only deserialization
      // changes it.
      _elementUsage = usedFor;
      _partsGrid = new ElementPartsGrid();
      _maxwidth = 2;
      _maxheight = 3.675;
      _textInfo = new TextData();
      _textInfo.WorldHeight = 0.2;
      _article = new FacadeElementArticle(ArticleType.Module);
      // Initial thickness; the Article setter later replaces it with the article's depth.
      Thickness = 0.030;
      _texTransform = new Transform3DList();
      // One transform is added up front so that TextureTransformList[0] exists for material 0,
      // which BuildDisplayItems indexes by MaterialId.
      _texTransform.Add(new Transform3D());
    }

    /// <summary>
    /// Der Deserialisierungskonstruktor wird aufgerufen, wenn die
    /// Elementdaten aus der Beschreibungsdatei geladen werden.
    /// </summary>
    /// <param name="info">SekundärinbalbsDaten</param>
    /// <param name="context">unsere Kontextvariable</param>
    public ElementSurfaceProperties(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      // Values are read one key at a time. GetValue and the typed getters throw when a key is
      // absent, so a missing key stops the reading at that point. Fields read before it keep their
      // loaded values, and later fields keep their initializers or stay default.
      try
      {
        _elementFillProps = (HatchFillProperties)info.GetValue("elementFillProps", typeof(HatchFillProperties));
        _partsGrid = info.GetValue("grid", typeof(ElementPartsGrid)) as ElementPartsGrid;
        _elementLineProps = (LineProperties)info.GetValue("elementLineProps", typeof(LineProperties));
        _fillColor = (Color)info.GetValue("glassColor", typeof(Color));
        _texture = info.GetString("texture");
        _rows = info.GetInt32("rowsCount");
        _columns = info.GetInt32("columnsCount");
        _maxwidth = info.GetDouble("maxWidth");
        _maxheight = info.GetDouble("maxHeight");
        _textInfo = (TextData)info.GetValue("infoTextData", typeof(TextData));
        _ignoreOpenings = info.GetBoolean("ignoreOpenings");
        _elementUsage = (ElementUsage)info.GetInt32("usageType");
        _typeIndex = info.GetInt32("typeIndex");
        _article = (FacadeElementArticle)info.GetValue("article", typeof(FacadeElementArticle));
        _ownerGridPart = (ParentGridPart)info.GetInt32("materialOwner");
        _texTransform = (Transform3DList)info.GetValue("TextureTransform", typeof(Transform3DList));
        _hideFields = info.GetBoolean("hideFields");
      }
      catch
      {
        // After a failed read only these two fields are repaired, because display and texture code
        // dereference them; other unread reference fields such as _partsGrid or _article may
        // remain null.
        if (_textInfo == null)
          _textInfo = new TextData();
        if (_texTransform == null)
        {
          _texTransform = new Transform3DList();
          _texTransform.Add(new Transform3D());
        }
      }
    }

    /// <summary>
    /// Standardkonstruktor für die Fenster-Eigenschaften ElementSurfaceProperties
    /// mit einer Breite von 0.0 und einum Aufbau für allgemeine Elemente.
    /// </summary>
    internal ElementSurfaceProperties()
      : this(typeof(SurfaceGridElement), 0, ElementUsage.OnElement)
    { }

    /// <summary>
    /// Same as the parameterless constructor, but passes ignoreMaterials on to the base so the
    /// default material lookup can be skipped.
    /// </summary>
    internal ElementSurfaceProperties(bool ignoreMaterials)
      : this(typeof(SurfaceGridElement), 0, ElementUsage.OnElement, ignoreMaterials)
    { }

    #region Public IDialogData-Members
    /// <summary>
    /// Kopiert die eigenen Daten in die übergebende SurfaceProperties.
    /// </summary>
    public override void CopyValuesTo(CyDialogData destination)
    { // Parameterüberprüfung
      // Copies base values first, then this class's own values through CloneValuesTo. Copying onto
      // itself returns at once without touching anything.
      if (destination == null)
        throw new CyUtil.BaseArgumentNullException("destination");

      // sind die Zielparameter die eigenen werden sind sie bereits korrekt initialisiert
      if (destination == this)
        return;

      // Parameter in SurfaceProperties casten
      ElementSurfaceProperties properties = (ElementSurfaceProperties)destination;

      // sollte der Parameter nicht vom Typ SurfaceProperties sein, wird eine Ausnahme ausgelöst
      if (properties == null)
        throw new CyUtil.BaseArgumentException("Parameter has not type 'SurfaceProperties'.", "destination");

      // The base part must be copied before CloneValuesTo so the base fields are already set when
      // the own fields are written.
      base.CopyValuesTo(properties);
      // jetzt nur noch die eigenen Daten ins Ziel schreiben
      CloneValuesTo((ElementSurfaceProperties)destination);
    }

    /// <summary>
    /// Erzeugt eine Kopie der eigenen Daten.
    /// </summary>
    public override object Clone()
    {
      // Cloning is the copy constructor, which runs the same CloneValuesTo path as CopyValuesTo.
      return new ElementSurfaceProperties(this);
    }
    #endregion

    #region Properties

    /// <summary>
    /// Grid mit den Teilen des Elementes
    /// </summary>
    internal ElementPartsGrid PartsGrid
    {
      // Read-only reference; callers change the grid in place rather than replacing it.
      get { return _partsGrid; }
    }

    // Textur

    /// <summary>
    /// Pfad der Textur
    /// </summary>
    internal string TexturePath
    {
      get { return _texture; }
      set
      {
        // Null or empty values are ignored, so an existing path cannot be cleared through this
        // setter.
        if (string.IsNullOrEmpty(value))
          return;
        // The comparison ignores case, so changing "Wood.png" to "wood.PNG" neither stores the new
        // spelling nor reloads the image.
        if (_texture == null || (value.ToLower() != _texture.ToLower()))
        {
          _texture = value;
          // The image is loaded only when at least one material exists and the file is present.
          // Otherwise just the path is kept.
          if (Materials.Count > 0 && _texture != null && File.Exists(_texture))
          {
            // The bitmap goes into the first material's base texture, which is created on demand.
            // The bitmap is disposed right after CreateFromImage.
            Bitmap bitmap = Image.FromFile(_texture) as Bitmap;
            if (Materials[0].VisuMaterial.BaseTexture == null)
              Materials[0].VisuMaterial.BaseTexture = SceneManager.CreateBaseTexture();
            Materials[0].VisuMaterial.BaseTexture.CreateFromImage(bitmap);
            bitmap?.Dispose();
          }
        }
      }
    }

    /// <summary>
    /// No range check. The value is saved as "columnsCount".
    /// </summary>
    internal int ColumnsCount
    {
      get { return _columns; }
      set { _columns = value; }
    }

    /// <summary>
    /// No range check. The value is saved as "rowsCount".
    /// </summary>
    internal int RowsCount
    {
      get { return _rows; }
      set { _rows = value; }
    }

    /// <summary>
    /// Vater der Surface Properties.
    /// </summary>
    internal object Parent
    {
      // Forwards to the base Parent. AddDialogPages checks it for SurfaceGridElement.
      get { return base.Parent; }
      set { base.Parent = value; }
    }

    /// <summary>
    /// Read-only view of the usage chosen at construction or loaded from "usageType".
    /// </summary>
    internal ElementUsage Usage
    {
      get { return _elementUsage; }
    }

    /// <summary>
    /// Saved as "ignoreOpenings"; false unless set.
    /// </summary>
    internal bool IgnoreOpenings
    {
      get { return _ignoreOpenings; }
      set { _ignoreOpenings = value; }
    }

    /// <summary>
    /// Saved as "hideFields"; false unless set.
    /// </summary>
    internal bool HideFields
    {
      get { return _hideFields; }
      set { _hideFields = value; }
    }

    //  Eigenschaften des Vaters der Oberfläche (Lage im Profilverlauf)
    // Ohne ParentGridPart am Element
    internal ParentGridPart OwnerGridPart
    {
      // Saved as an integer under "materialOwner" and cast back to the enum on load.
      get { return _ownerGridPart; }
      set { _ownerGridPart = value; }
    }

    internal FacadeElementArticle Article
    {
      // The setter dereferences the new article, so it must not be null.
      get { return _article; }
      set
      {
        _article = value;
        // Thickness always follows the article depth, so setting an article overrides any
        // thickness set earlier.
        Thickness = _article.Depth;
      }
    }

    /// <summary>
    /// Filtert die Transformation auf 
    /// verschiednen Texturen bei Verlegung in der Fassade.
    /// </summary>
    [AssignableProperty(typeof(ResourceHelper), "strTextureTransform", AssignablePropertyType.Filtered)]
    public override Transform3DList TextureTransformList
    {
      // One transform per material index. BuildDisplayItems decomposes the entry at a field's
      // MaterialId to size and rotate its texture fill.
      get { return _texTransform; }
    }

    #region IDialogVP<BaseSurfaceProperties> Members

    /// <summary>
    /// Derfiniert die Zeichenattribute für den Rahmen.
    /// </summary>
    [AssignableProperty(typeof(ResourceHelper), "strElementLineProps", AssignablePropertyType.Static)]
    public LineProperties ElementLineProps
    {
      // Returns the readonly instance itself; edits by callers and ReadDefaults change this
      // object's line style directly.
      get { return _elementLineProps; }
    }

    /// <summary>
    /// Returns the readonly instance itself; BuildDisplayItems starts from it for every part's
    /// fill.
    /// </summary>
    [AssignableProperty(typeof(ResourceHelper), "strElementFillProps", AssignablePropertyType.Static)]
    public HatchFillProperties ElementFillProps
    {
      get { return _elementFillProps; }
    }

    #endregion

    /// <summary>
    /// Maximum panel width for panel division. No validation; saved as "maxWidth" and kept as a
    /// dialog default.
    /// </summary>
    public double MaxWidth
    {
      get { return _maxwidth; }
      set { _maxwidth = value; }
    }

    /// <summary>
    /// Maximum panel height, handled the same way as MaxWidth under "maxHeight".
    /// </summary>
    public double MaxHeight
    {
      get { return _maxheight; }
      set { _maxheight = value; }
    }

    #region ICyDialogPageProvider Members

    /// <summary>
    /// Adds no pages and returns false when args is null or the parent is a SurfaceGridElement.
    /// Otherwise it adds a properties page and a display page bound to this object and returns
    /// true.
    /// </summary>
    public virtual bool AddDialogPages(CyDialogPageArgs args)
    {
      // Bei fehlendem Zuweisungsargumenten
      if (args == null || Parent is SurfaceGridElement)
        return false;

      ElementSurfacePropertiesPage elementSurfaceProps = new ElementSurfacePropertiesPage();
      elementSurfaceProps.SetDataReference(this);
      elementSurfaceProps.ListImage = ResourceHelper.LoadBitmap("imgFacade32");

      // Pages go under the given parent node when there is one, otherwise directly into the page
      // container.
      if (args.ParentPageNode != null)
        args.ParentPageNode.PageNodes.Add(elementSurfaceProps);
      else
        args.PageContainer.PageNodes.Add(elementSurfaceProps);

      ElementSurfaceDisplayPropertiesPage elementDisplayProps = new ElementSurfaceDisplayPropertiesPage();
      elementDisplayProps.SetDataReference(this);
      elementDisplayProps.ListImage = ResourceHelper.LoadBitmap("imgElement2D32");
      elementDisplayProps.TreeImage = ResourceHelper.LoadBitmap("imgElement2D32");

      if (args.ParentPageNode != null)
        args.ParentPageNode.PageNodes.Add(elementDisplayProps);
      else
        args.PageContainer.PageNodes.Add(elementDisplayProps);

      return true;
    }

    #endregion 

    #endregion

    #region GetObjectData

    /// <summary>
    /// Gibt die eigenen Werte in das
    /// SerializationInfo welches beim Speichern der Gesamtdatei
    /// übergeben wird zurück.
    /// Jede Elternklasse muß ihre eigenen darstellenden
    /// Elemente hinzufügen.
    /// </summary>
    /// <param name="info">Speicherstruktur für die Anfrage</param>
    /// <param name="context">Kontextvariable für die Anfrage</param>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // Each key here must match the one read in the deserializing constructor. Order does not
      // matter because values are looked up by name; note that _fillColor uses the key
      // "glassColor".
      base.GetObjectData(info, context);
      // spezielle zusätzliche Werte eintragen.
      info.AddValue("grid", _partsGrid);
      info.AddValue("glassColor", _fillColor);
      info.AddValue("elementFillProps", _elementFillProps);
      info.AddValue("elementLineProps", _elementLineProps);
      info.AddValue("texture", _texture);
      info.AddValue("columnsCount", _columns);
      info.AddValue("rowsCount", _rows);
      info.AddValue("maxHeight", _maxheight);
      info.AddValue("maxWidth", _maxwidth);
      info.AddValue("typeIndex", _typeIndex);
      info.AddValue("usageType", (int)_elementUsage);
      info.AddValue("infoTextData", _textInfo);
      info.AddValue("ignoreOpenings", _ignoreOpenings);
      info.AddValue("article", _article);
      info.AddValue("materialOwner", (int)_ownerGridPart);
      info.AddValue("TextureTransform", _texTransform);
      info.AddValue("hideFields", _hideFields);
    }

    #endregion // Serialization Stuff

    #region ICyDialogTransfer Members

    /// <summary>
    /// Nothing of this class is read when the base reports failure. The fallback values equal the
    /// main constructor's initial values.
    /// </summary>
    public override bool ReadDefaults(CyDialogDefaultsEventArgs eventArgs)
    {
      if (!base.ReadDefaults(eventArgs))
        return false;

      // Zugriff auf den eigenen Konfigurationstoken
      CyConfigCategory category = eventArgs.ConfigCategory;
      // lesen der Werte aus der Konfiguration (jeweils mit Standardwert als Parameter)
      _fillColor = category.GetValue<Color>("glassColor", Color.FromArgb(0, 222, 209, 215));
      // Assigned to the field directly, bypassing TexturePath, so no image is loaded into the
      // material here.
      _texture = category.GetValue<string>("texture", string.Empty);
      _elementLineProps.ReadDefaults(eventArgs);
      _elementFillProps.ReadDefaults(eventArgs);
      _maxwidth = category.GetValue<double>("maxWidth", 2);
      _maxheight = category.GetValue<double>("maxHeight", 3.675);
      return true;
    }

    /// <summary>
    /// Returns false without touching the base when there is no category. Otherwise it writes its
    /// own values first and then returns the base's result.
    /// </summary>
    public override bool WriteDefaults(CyDialogDefaultsEventArgs eventArgs)
    {
      // Zugriff auf den eigenen Konfigurationstoken
      CyConfigCategory category = eventArgs.ConfigCategory;
      if (category == null)
        return false;
      // schreiben der Werte in die Konfiguration (mit entsprechenden Bezeichnungen)
      category.SetValue("glassColor", _fillColor);
      category.SetValue("texture", _texture);
      _elementLineProps.WriteDefaults(eventArgs);
      _elementFillProps.WriteDefaults(eventArgs);
      category.SetValue("maxWidth", _maxwidth);
      category.SetValue("maxHeight", _maxheight);
      return base.WriteDefaults(eventArgs);
    }

    #endregion

    /// <summary>
    /// Not saved or copied in this class; it only carries a preview control reference.
    /// </summary>
    public CadPreview Preview3D
    {
      get { return _previewCtl; }
      set { _previewCtl = value; }
    }

    /// <summary>
    /// Text shown in the element. Its world height starts at 0.2 in the main constructor.
    /// </summary>
    public TextData TextData { get { return _textInfo; } set { _textInfo = value; } }

    /// <summary>
    /// Position eines Bausteintyps im Individuelle-Typen-Format
    /// </summary>
    public int TypeIndex
    {
      // Saved as "typeIndex".
      get { return _typeIndex; }
      set { _typeIndex = value; }
    }

    /// <summary>
    /// Bild des Modularen Elementes im Abwicklungsformat
    /// </summary>
    internal Bitmap RenderFrontView(FrontViewForm form)
    {
      // Builds a front-view object with outline display items sized to the contour's bounding box,
      // plus a measuring representation.
      DefaultFrontViewObject elementObj = new DefaultFrontViewObject(null);

      elementObj.DisplayList = BuildDisplayItems(Vector2.zeroVector, null, elementObj, Color.LightSteelBlue, false);
      elementObj.DisplaySize = _partsGrid.Contour.GetBBox();
      elementObj.MeasureDisplayList = this.CreateFrontViewElementRepresentation(true, false);

      // The first size uses the box's Width over Depth with a fixed height of 480. For example,
      // width 2 and depth 3 give a ratio of 0.667 and a form of 320 by 480.
      double ratio = elementObj.DisplaySize.Width / elementObj.DisplaySize.Depth;
      form.Size = new Size((int)(480 * ratio), 480);
      form.Insert(new BaseList<IFrontViewRepresentable>() { elementObj }, true);

      // After insertion the size is recomputed from the view's overall rectangle, so the image
      // matches what the view actually contains.
      BBox2 overall = form.ViewMap.GetOverallRect();
      ratio = overall.Width / overall.Height;
      form.ViewMap.ZoomAll();
      form.Size = new Size((int)(480 * ratio), 480);
      Bitmap bitmap = (Bitmap)form.ViewMap.GetImage(form.Width, form.Height);
      // The view is cleared after the image is taken, leaving the form empty for the next
      // rendering.
      form.ClearView();
      return bitmap;
    }

    internal List<FrontViewDisplayItem> GetDisplayItems()
    {
      // No offset, no view manager and no visual fills, so every part keeps the Undefined fill
      // style of the copied fill properties.
      return BuildDisplayItems(Vector2.zeroVector, null, null, Color.SteelBlue, false);
    }

    internal List<FrontViewDisplayItem> BuildDisplayItems(Vector2 translation, ViewManFrontView geoman, BaseObject obj, Color color, bool visual, Poly2 lagekontur = null)
    {
      // When the grid has no rows, CreateParts(false, null) fills it first, so callers get items
      // even before parts exist.
      if (_partsGrid.Rows.Count == 0)
      {
        CreateParts(false, null);
      }

      List<FrontViewDisplayItem> partList = new List<FrontViewDisplayItem>();
      // Starts from the element fill settings with the style forced to Undefined. In visual mode
      // this object is changed per field and carries its settings into the next field.
      HatchFillProperties hatchFill = new HatchFillProperties(_elementFillProps);
      hatchFill.FillStyle = FillStyle.Undefined;

      if (lagekontur != null)
      {
        // The shared LineProps is set to light gray for the location contour and reset to black
        // before the parts are drawn.
        LineProps.LineColor = Color.LightGray;
        // The passed contour is moved in place so that its centre sits at the origin; the caller's
        // polygon is changed.
        lagekontur.Translate(-lagekontur.GetCenter());
        FrontViewDisplayItem diLage = new FrontViewDisplayItem(
          new V2DPolygon(lagekontur, new HatchFillProperties(hatchFill), new LineProperties(LineProps),
          V2DObjectBehaviorFlags.Selectable | V2DObjectBehaviorFlags.Visible), true);
        partList.Add(diLage);
      }

      LineProps.LineColor = Color.Black;

      Dictionary<int, Image> materialImages = new Dictionary<int, Image>();

      for (int i = 0; i < _partsGrid.Rows.Count; i++)
      {
        GridRowBase row = _partsGrid.Rows[i];
        for (int j = 0; j < row.GridFields.Count; j++)
        {
          // Fields that are not ElementPartField, or whose state is not Active, are skipped and
          // produce no item.
          ElementPartField partField = row.GridFields[j] as ElementPartField;

          // hier werden alle Teile ohne Zuschnitt rausgefiltert
          if (partField != null && partField.State == CyCore.Grids.FieldState.Active)
          {
            // Translation is applied to a copy so the field's MainSurface stays where it is.
            Poly2Ex polygonCopy = new Poly2Ex(partField.MainSurface);

            polygonCopy.Translate(new Vector2(translation.x, translation.y));

            FrontViewDisplayItem display;
            if (visual)
            {
              ITexture tex = null;
              if (Materials.Count > 0 && this.Materials[partField.MaterialId].VisuMaterial != null &&
                  this.Materials[partField.MaterialId].VisuMaterial.BaseTexture != null)
              {
                tex = SceneManager.LoadTexture(this.Materials[partField.MaterialId].VisuMaterial.BaseTexture.Name);

                // Each material's bitmap is created once and reused for later fields with the same
                // MaterialId.
                if (!materialImages.ContainsKey(partField.MaterialId))
                  materialImages.Add(partField.MaterialId, tex == null ? null : tex.CreateBitmap());

                Vector3 scale = new Vector3();
                Vector3 shear = new Vector3();
                Vector3 rot = new Vector3();
                Vector3 trans = new Vector3();

                // The texture size is the reciprocal of the scale. For example, scale.x 0.5 gives
                // a texture width of 2, and the z rotation becomes the fill rotation.
                Matrix4.Decompose(TextureTransformList[partField.MaterialId].Matrix, scale, shear, rot, trans);
                hatchFill.TextureDimensions = new Vector2(1 / scale.x, 1 / scale.y);
                hatchFill.Rotation = rot.z;

                if (tex != null)
                {
                  hatchFill.Image = materialImages[partField.MaterialId];
                  hatchFill.FillStyle = FillStyle.Texture;
                }
                else
                  hatchFill.FillStyle = FillStyle.Undefined;

              }
              else if (Materials.Count > 0 && this.Materials != null && this.Materials[partField.MaterialId].VisuMaterial != null && this.Materials[partField.MaterialId].VisuMaterial.BaseTexture == null)
              {
                CyVisu.Color4 cycolor = this.Materials[partField.MaterialId].VisuMaterial.BaseColor;
                // Color4 channels in 0..1 are scaled to 0..255 and truncated. For example, r = 0.5
                // becomes 127.
                Color syscolor = Color.FromArgb((int)(255 * cycolor.a), (int)(255 * cycolor.r), (int)(255 * cycolor.g), (int)(255 * cycolor.b));
                hatchFill.FillStyle = FillStyle.Solid;
                hatchFill.FillColor = syscolor;
              }
            }

            V2DPolygon polygon = new V2DPolygon(polygonCopy, new HatchFillProperties(hatchFill), LineProps,
              V2DObjectBehaviorFlags.Selectable | V2DObjectBehaviorFlags.Visible);
            display = new FrontViewDisplayItem(polygon, true);

            // The tags link polygon to display item and display item to field, so a picked polygon
            // leads back to its part.
            display.Tag = partField;
            polygon.Tag = display;

            if (geoman != null)
            {
              // With a view manager, the field's own fill color is overwritten with the passed
              // color.
              partField.PartFieldProperties.ElementFillProps.FillColor = color;
            }

            partList.Add(display);

            if (geoman != null)
              geoman.InsertV2DObjectList(obj, new V2DObjectList());
          }
        }
      }
      return partList;
    }

    internal void WeldSceneNode(bool aec, ISceneNode parentNode, Transform3D worldTransform)
    {
      // Only welds the geometry of parentNode.
      parentNode.WeldGeometry();
    }

    internal ISceneNode CreateSceneNode()
    {
      ISceneNode visualizationObject = SceneManager.CreateGeometryNode();

      IMaterialList list = new MaterialList();
      foreach (IAECMaterial mat in base.Materials)
      {
        list.Add(mat.VisuMaterial);
      }

      // The grid is regenerated with CreateParts(true, null) when the first field's area is below
      // 0.00001. The first field must be an ElementPartField, or the cast throws.
      if (PartsGrid.Rows.Count > 0 && PartsGrid.Columns.Count > 0 && ((ElementPartField)PartsGrid.Rows[0].GridFields[0]).MainSurface.Area < 0.00001)
        CreateParts(true, null);

      foreach (GridRowBase row in PartsGrid.Rows)
      {
        foreach (ElementPartField field in row.GridFields.OfType<ElementPartField>())
        {
          if (field.State == CyCore.Grids.FieldState.Active)
          {
            // Each active field becomes a solid extruded by Thickness along z and gets the
            // material at its MaterialId.
            Solid solid = field.GetSolid(new Vector3(0, 0, this.Thickness));
            solid.VisualizationObject(new MaterialList() { this.Materials[field.MaterialId].VisuMaterial });
            visualizationObject.AddChild(solid.VisualizationObject(new MaterialList() { this.Materials[field.MaterialId].VisuMaterial }));
          }

        }
      }
      return visualizationObject;
    }

    public override void OnDeserializationFinished()
    {
      // Adds nothing beyond the base step.
      base.OnDeserializationFinished();
    }
  }
}
