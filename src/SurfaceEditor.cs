/*
 * Registers a CAD plug-in that adds a surface-editing category, raster-element tools, property
 * pages, object categories, a report menu entry and a parts-list toolbox panel to the host. The
 * constructor fills a static image list and records image indices, and Initialize reads those
 * indices while it builds the tool tree. Each tool click handler pushes a chain of tools onto the
 * active document's tool stack, and the order of the pushes sets which step comes after which.
 * Static helpers flatten a 3D outline to 2D, cut and offset it, and return an anticlockwise
 * contour. MountingSystems reads mounting profiles and systems from global configuration on first
 * access and caches them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;
using System.Data;

using Cad.CyUtil;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;
using Cad.CyCore;
using Cad.CyCore.Export;
using Cad.CyCore.Tools;
using Cad.CyCore.PlugIn;
using Cad.CyPlugIn;
using Cad.CyAEC;
using Cad.CyAEC.Elements.Wall;
using Cad.CyAEC.Elements.Surfaces;
using Cad.CyAEC.Model;
using Cad.CyUtil.Configuration;
using Cad.PlugIns.SurfaceEditor.Tools;
using Cad.PlugIns.SurfaceEditor.GridElements.Plants;
using Cad.PlugIns.SurfaceEditor.GridElements.Grid;
using Cad.PlugIns.SurfaceEditor.GridElements.Elements;
using Cad.PlugIns.SurfaceEditor.GridElements.Tools;
using Cad.PlugIns.SurfaceEditor.GridElements.PartsList;
using Cad.PlugIns.SurfaceEditor.GridElements.Enums;
using Cad.CyGUI.Base;
using Cad.PlugIns.SurfaceEditor.Resources;
using PlaneSelection;
using PartsListExport;
using Application = Cad.CyCore.Application;

namespace Cad.PlugIns.SurfaceEditor
{
  public class SurfaceEditor : IPlugIn, IStartupPlugIn
  {
    #region static images

    /// <summary>
    /// Shared by every instance and handed to the host as the category's image list; the
    /// constructor clears and refills it, so the stored indices always match the latest fill.
    /// </summary>
    static readonly ImageList mImageList = new ImageList();
        /// <summary>
        /// Static, so every caller of MaterialAllocation reads and writes the same mode; it starts
        /// at ActualField until something sets it.
        /// </summary>
        private static SurfaceEditor.MaterialAllocationEnum materialAllocation = SurfaceEditor.MaterialAllocationEnum.ActualField;
        /// <summary>
        /// Positions in mImageList, set from the return value of Images.Add in the constructor;
        /// Initialize copies them onto the category and tools, so construction must come first.
        /// </summary>
        private static int creationToolImageIndex;
    private static int selectionToolImageIndex;
    private static int singleImageIndex;
    private static int polygonImageIndex;
    private static int multiImageIndex;
    private static int rasterToolIndex;
    private static int frontPlacementIndex;
    private static int editElementImageIndex;

    /// <summary>
    /// Created in Initialize and then wrapped in the toolbox panel; stays null before Initialize
    /// runs.
    /// </summary>
    internal static PartsListHandlingControl partsListControl;
    /// <summary>
    /// Cache behind MountingSystems; stays null until the first read, then holds the list built
    /// from configuration.
    /// </summary>
    private static List<BaseMountingSystem> mountingSystems;

    #endregion

    /// <summary>
    /// toolboxControl_VisibleChanged resizes the panel's container only while this flag is false;
    /// toolboxControl_Enter sets it back to false.
    /// </summary>
    private bool _isActualized;

    /// <summary>
    /// Resource strings are read once per instance when the field initialisers run, and the
    /// matching properties return them unchanged.
    /// </summary>
    private readonly string mPlugInName = ResourceHelper.GetString("strPlugInName");
    private readonly string mPlugInDescription = ResourceHelper.GetString("strPlugInDescription");
    private readonly string mPlugInAuthor = ResourceHelper.GetString("strPlugInAuthor");
    /// <summary>
    /// The plug-in version is taken from the executing assembly's version number, not from a
    /// resource.
    /// </summary>
    private readonly string mPlugInVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

    #region construction

    /// <summary>
    /// Clearing the list before adding keeps a second construction from appending duplicates to the
    /// static list. Each Add returns the image's position, so with this order the creation tool is
    /// 0, the raster tool 1, the selection tool 2, and so on up to the edit-element image at 7.
    /// </summary>
    public SurfaceEditor()
    {
      mImageList.TransparentColor = Color.Magenta;
      mImageList.Images.Clear();

      // This image is used both as the category icon and, through creationToolImageIndex, nowhere
      // else in Initialize.
      creationToolImageIndex = mImageList.Images.Add(ResourceHelper.LoadBitmap("imgSurfaceEditor"),
                                        mImageList.TransparentColor);
      rasterToolIndex = mImageList.Images.Add(ResourceHelper.LoadBitmap("imgGrid16"),
                                                mImageList.TransparentColor);
      selectionToolImageIndex = mImageList.Images.Add(ResourceHelper.LoadBitmap("imgSelectionTool"),
                                        mImageList.TransparentColor);
      singleImageIndex = mImageList.Images.Add(ResourceHelper.LoadBitmap("imgSelectAreaHow1"),
                                        mImageList.TransparentColor);
      polygonImageIndex = mImageList.Images.Add(ResourceHelper.LoadBitmap("imgSelectAreaHow2"),
                                        mImageList.TransparentColor);
      multiImageIndex = mImageList.Images.Add(ResourceHelper.LoadBitmap("imgSelectAreaHow3"),
                                        mImageList.TransparentColor);
      // This image comes from the typed Images resource class, while the others are loaded by name
      // through ResourceHelper.
      frontPlacementIndex = mImageList.Images.Add(Images.imgFrontTool16, mImageList.TransparentColor);
      editElementImageIndex = mImageList.Images.Add(ResourceHelper.LoadBitmap("imgEditElement"),
                                       mImageList.TransparentColor);
    }

    #endregion

    #region IPlugIn Members

    /// <summary>
    /// Builds the whole tool tree, then registers menus, property objects, object categories and
    /// the toolbox panel with the host. ToolBoxKey is set here, so OnStartup depends on this having
    /// run.
    /// </summary>
    public void Initialize(IPlugInHost plugInHost)
    {
      // Loading stops with InvalidHostAppException unless the running application's GUID equals
      // this fixed value, so nothing below is registered in any other host.
      if (!Application.AppGuid.Equals(new Guid("{EC2BB212-3ECB-4AF3-97C3-BF1F0AFD3DC3}")))
        throw new InvalidHostAppException();

      // The category GUID and name come from resources. DocumentRelated is set to false.
      CategoryToolsData categoryData = new CategoryToolsData(ResourceHelper.GetGuid("ObjSurfaceEditor"));
      categoryData.CategoryPlugIn = this;
      categoryData.CategoryAndToolsImageList = mImageList;
      categoryData.CategoryImageIndex = creationToolImageIndex;
      categoryData.CategoryName = ResourceHelper.GetString("strCategoryName");
      categoryData.CategoryToolTipText = categoryData.CategoryName;
      categoryData.DocumentRelated = false;

      // create tools
      categoryData.CategoryTools = new ToolsDataList();

      //----------------
      // selection tools
      //----------------
      ToolsData selectionTool = new ToolsData(
                                    ResourceHelper.GetGuid("SelectionTool"));
      // The selection tool has no click handler of its own; its rectangle, polygon and plane
      // sub-tools carry the handlers.
      selectionTool.ToolName = ResourceHelper.GetString("strSelectionTool");
      selectionTool.ToolType = ToolsData.TypeOfTool.TwoClick;
      selectionTool.ToolImageIndex = selectionToolImageIndex;
      selectionTool.ToolTipText = selectionTool.ToolName;
      selectionTool.SubOrHowTools = new ToolsDataList();
      // Ties the selection tool to the BaseSurface object type with sub-type index 0.
      selectionTool.AttachToBaseObjectType(typeof(BaseSurface), 0);
      categoryData.CategoryTools.Add(selectionTool);

      ToolsData toolsData = new ToolsData(
                                ResourceHelper.GetGuid("RectangleTool"));
      toolsData.ToolName = ResourceHelper.GetString("strRectangle");
      toolsData.ToolType = ToolsData.TypeOfTool.TwoClick;
      toolsData.ToolImageIndex = singleImageIndex;
      toolsData.ToolTipText = toolsData.ToolName;
      // These handlers are static and share the image indices that the raster sub-tools also use
      // for rectangle, polygon and multi-plane.
      toolsData.ToolClickHandler +=
                        new ToolClickEventHandler(createRectToolbox_ToolClickHandler);
      selectionTool.SubOrHowTools.Add(toolsData);

      toolsData = new ToolsData(ResourceHelper.GetGuid("PolygonTool"));
      toolsData.ToolName = ResourceHelper.GetString("strPolygon");
      toolsData.ToolType = ToolsData.TypeOfTool.TwoClick;
      toolsData.ToolImageIndex = polygonImageIndex;
      toolsData.ToolTipText = toolsData.ToolName;
      toolsData.ToolClickHandler +=
                        new ToolClickEventHandler(createPolygonToolbox_ToolClickHandler);
      selectionTool.SubOrHowTools.Add(toolsData);

      toolsData = new ToolsData(ResourceHelper.GetGuid("PlaneTool"));
      toolsData.ToolName = ResourceHelper.GetString("strPlane");
      toolsData.ToolType = ToolsData.TypeOfTool.TwoClick;
      toolsData.ToolImageIndex = multiImageIndex;
      toolsData.ToolTipText = toolsData.ToolName;
      toolsData.ToolClickHandler +=
                        new ToolClickEventHandler(createPlaneToolbox_ToolClickHandler);
      selectionTool.SubOrHowTools.Add(toolsData);

      //------------
      // new raster
      //------------
      ToolsData rasterTool = new ToolsData(ResourceHelper.GetGuid("RasterTool"));
      // The raster tool and its sub-tools take their names from the typed Strings class instead of
      // ResourceHelper lookups.
      rasterTool.ToolName = Strings.strRasterTool;
      rasterTool.ToolType = ToolsData.TypeOfTool.TwoClick;
      rasterTool.ToolImageIndex = rasterToolIndex;
      rasterTool.ToolTipText = rasterTool.ToolName;
      rasterTool.SubOrHowTools = new ToolsDataList();

      // The raster sub-tools use fixed GUID literals as identifiers. Each of the five is distinct,
      // so the host can tell the sub-tools apart.
      ToolsData subRasterTool = new ToolsData(new Guid("095B0E40-E1BD-4739-97E8-0ABF79EDD72A"));
      subRasterTool.ToolName = Strings.strRectangle;
      subRasterTool.ToolType = ToolsData.TypeOfTool.TwoClick;
      subRasterTool.ToolImageIndex = singleImageIndex;
      subRasterTool.ToolTipText = subRasterTool.ToolName;
      subRasterTool.ToolClickHandler = new ToolClickEventHandler(createRasterWithRect);
      rasterTool.SubOrHowTools.Add(subRasterTool);
      subRasterTool = new ToolsData(new Guid("C38A8D7E-E44B-4B3F-BD95-11112147ED40"));
      subRasterTool.ToolName = Strings.strPolygon;
      subRasterTool.ToolType = ToolsData.TypeOfTool.TwoClick;
      subRasterTool.ToolImageIndex = polygonImageIndex;
      subRasterTool.ToolTipText = subRasterTool.ToolName;
      subRasterTool.ToolClickHandler += new ToolClickEventHandler(CreateRasterWithPolygon);
      rasterTool.SubOrHowTools.Add(subRasterTool);

      subRasterTool = new ToolsData(new Guid("7E4CC3FB-EDD7-4E0A-8E23-FA93C5C2A62E"));
      subRasterTool.ToolName = Strings.strGridPlane;
      subRasterTool.ToolType = ToolsData.TypeOfTool.TwoClick;
      subRasterTool.ToolImageIndex = multiImageIndex;
      // The grid-plane and front-plane sub-tools show only their images, and no tooltip text is
      // set for these two.
      subRasterTool.DisplayStyle = ToolsData.ToolStyle.ImageOnly;
      subRasterTool.ToolClickHandler = new ToolClickEventHandler(createRasterWithPlane);
      rasterTool.SubOrHowTools.Add(subRasterTool);

      subRasterTool = new ToolsData(new Guid("D97A989D-66F3-4C2C-81EC-EDC1599304BC"));
      subRasterTool.ToolName = Strings.strFrontPlane; 
      subRasterTool.ToolType = ToolsData.TypeOfTool.TwoClick;
      subRasterTool.ToolImageIndex = frontPlacementIndex;
      subRasterTool.DisplayStyle = ToolsData.ToolStyle.ImageOnly;
      subRasterTool.ToolClickHandler = new ToolClickEventHandler(createRasterWithFrontPlane);
      rasterTool.SubOrHowTools.Add(subRasterTool);

      subRasterTool = new ToolsData(new Guid("CC856EB4-FB15-46E6-8B30-231E620CDDD7"));
      subRasterTool.ToolName = Strings.strEditElement;
      subRasterTool.ToolType = ToolsData.TypeOfTool.TwoClick;
      subRasterTool.ToolImageIndex = editElementImageIndex;
      subRasterTool.ToolTipText = subRasterTool.ToolName;
      subRasterTool.DisplayStyle = ToolsData.ToolStyle.ImageOnly;
      subRasterTool.ToolClickHandler = new ToolClickEventHandler(editRasterField);
      rasterTool.SubOrHowTools.Add(subRasterTool);

      //---------------
      //Report
      //---------------
      var reportEntry = new PlugInMenuEntry(this, Strings.strRasterElements, MenuCategories.Reports,
        SubMenuCategories.ReportsReports, onReportHandler);
      // Adds a Reports menu entry whose callback, onReportHandler, runs the raster-element report.
      plugInHost.MenuAddEntry(reportEntry);

      // The raster tool is added after its sub-tool list is complete, so the category holds the
      // selection tool first and the raster tool second.
      categoryData.CategoryTools.Add(rasterTool);

      // The category appears on all ribbon tabs, inside the group named after the SurfaceEditor
      // value.
      plugInHost.CategoryAddTools(categoryData, ApplicationRibbonTabs.All,
        ConstructionRibbonGroups.SurfaceEditor.ToString());

      // register tools to have their tool settings editable by the user
      plugInHost.RegisterBasePropertiesObject(new SurfaceProperties());
      // Property objects registered here let the user edit tool settings. Three of them are bound
      // to SurfaceGridElement with sub-type index 0.
      plugInHost.RegisterBasePropertiesObject(
        new ElementSurfaceProperties(typeof(SurfaceGridElement), 0,
          ElementSurfaceProperties.ElementUsage.OnElement, false));
      plugInHost.RegisterBasePropertiesObject(
        new SurfaceGridElementProperties(typeof(SurfaceGridElement), 0));
      plugInHost.RegisterBasePropertiesObject(
        new FacadePartsListProperties(typeof(SurfaceGridElement), 0));
      plugInHost.RegisterBasePropertiesObject(
        new FacadeRowElementProperties());
      plugInHost.RegisterBasePropertiesObject(
        new SurfaceGridColumnElementProperties());

      // Register element insertion tool
      string catName = Strings.strCategoryName;
      // An existing category with this name is reused; otherwise a new one is constructed with no
      // parent.
      BaseObjectCategory catBaseObject = Application.Categories.FindCategoryByName(catName, false);

      if (catBaseObject == null)
        catBaseObject = new BaseObjectCategory(null, catName, true, true, true);

      plugInHost.RegisterBaseObjectType(catBaseObject, typeof(BaseSurface),
                                        Strings.strIndividual3DAreas, true);

      // Subtraction categories follow the same pattern of reuse or create, but a newly created one
      // is added to AECManager.SubtractionElements explicitly.
      BaseObjectCategory subtractionCategory = AECManager.SubtractionElements.FindCategoryByName(catName, false);

      if (subtractionCategory == null)
      {
        subtractionCategory = new BaseObjectCategory(catName);
        AECManager.SubtractionElements.AddCategory(subtractionCategory);
      }

      // Both individual 3D surfaces and raster elements are made available as subtraction element
      // types under the same category name.
      subtractionCategory.BaseObjectTypes.Add(typeof(BaseSurface), Strings.strIndividual3DAreas);
      subtractionCategory.BaseObjectTypes.Add(typeof(SurfaceGridElement), Strings.strRasterElements);

      BaseObjectCategory rasterElementsCategory = new BaseObjectCategory(catBaseObject,
                                                       Strings.strRasterElements, true, true, true);

      // add base object types to category
      plugInHost.RegisterBaseObjectType(rasterElementsCategory, typeof(SurfaceGridElement),
                                        Strings.strRasterElementsCategory, true);
      // The horizontal and vertical profile sub-types of SurfaceGridElement are attached to the
      // parent category, while the row and column sub-types below are attached to the
      // raster-elements category itself.
      rasterElementsCategory.Parent.BaseObjectSubTypes.Add(typeof(SurfaceGridElement),
                                         new string[] { Strings.strCategoryrProfilesHorizontal,
                                                        Strings.strCategoryProfilesVert });

      // add base object types to category
      plugInHost.RegisterBaseObjectType(rasterElementsCategory, typeof(SurfaceGridRowElement),
                                        Strings.strCategoryRowElements, true);
      // Row elements get two sub-types, a marker and horizontal profiles; column elements get a
      // marker and vertical profiles.
      rasterElementsCategory.BaseObjectSubTypes.Add(typeof(SurfaceGridRowElement),
                                    new string[] {Strings.strMarker, Strings.strCategoryrProfilesHorizontal });

      plugInHost.RegisterBaseObjectType(rasterElementsCategory, typeof(SurfaceGridColumnElement),
                                        Strings.strColumnHelpElements, true);

      rasterElementsCategory.BaseObjectSubTypes.Add(typeof(SurfaceGridColumnElement),
                                    new string[] {Strings.strMarker, Strings.strCategoryProfilesVert});

      // create document option panel
      partsListControl = new PartsListHandlingControl();

      // add option panel to view type
      ToolboxItemData toolboxItem = new ToolboxItemData(partsListControl,
          Strings.strRasterElements, Images.imgEditElement);
      // The key returned for this panel is kept in ToolBoxKey so that OnStartup can hide the panel
      // again.
      Application.MDIParent.AddToolboxItem(toolboxItem);
      ToolBoxKey = toolboxItem.Key;
      // Entering the panel resets _isActualized, and each visibility change may widen the panel's
      // container to fit the control.
      toolboxItem.Control.Enter += toolboxControl_Enter;
      toolboxItem.Control.VisibleChanged += toolboxControl_VisibleChanged;

      // Registers the options control used by the polygon surface tool, with a resource
      // description.
      Application.RegisterOptionsControlTool(typeof(ToolSurfacePolygon),
                                  ResourceHelper.GetString("strSurfaceToolDescription"));

      // register config category
      plugInHost.RegisterConfigCategory(this);
    }

    #endregion

    #region IDisposable Members

    /// <summary>
    /// Nothing is released here; the static image list and parts-list control stay alive after
    /// disposal.
    /// </summary>
    public void Dispose()
    {
    }

    #endregion

    #region properties

    public string Description
    {
      get { return mPlugInDescription; }
    }

    public string Author
    {
      get { return mPlugInAuthor; }
    }

    public string Name
    {
      get { return mPlugInName; }
    }

    public string Version
    {
      get { return mPlugInVersion; }
    }

    #endregion

    /// <summary>
    /// Static, so all instances and tools share one allocation mode; setting it has no side effect
    /// beyond storing the value.
    /// </summary>
    static internal MaterialAllocationEnum MaterialAllocation
    {
      get { return materialAllocation; }
      set { materialAllocation = value; }
    }

    /// <summary>
    /// Set in Initialize from the toolbox item's key; null until then.
    /// </summary>
    static internal string ToolBoxKey { get; set; }

    #region methods

    #region CategoryTools

    /// <summary>
    /// Responds only when the host passes the selection tool's GUID and the view is a graphic view
    /// with a document. It pushes the rectangle tool and then the plane chooser, and both get the
    /// same caption.
    /// </summary>
    static void createRectToolbox_ToolClickHandler(IView aview, Guid aUid)
    {
      if (aUid == ResourceHelper.GetGuid("SelectionTool") && aview != null
          && aview.IsGraphicView && aview.Document != null)
      {
        // create tool
        Tool tool = new ToolSurfaceRectangle(aview.Document, aview.ActiveFoil,
                                  ResourceHelper.GetString("strCreateRegtangle"), null);
        aview.Document.ToolStack.Push(tool, true);
        tool = new PlaneChooserTool(aview.Document, aview.ActiveFoil,
                                       ResourceHelper.GetString("strCreateRegtangle"));
        aview.Document.ToolStack.Push(tool, true);
      }
    }

    /// <summary>
    /// Same pattern as the rectangle handler: it pushes a polygon tool in exclusive surface mode,
    /// then a plane chooser with the same caption.
    /// </summary>
    static void createPolygonToolbox_ToolClickHandler(IView aview, Guid aUid)
    {
      if (aUid == ResourceHelper.GetGuid("SelectionTool") && aview != null
        && aview.IsGraphicView && aview.Document != null)
      {
        // create tool
        Tool tool = new ToolSurfacePolygon(aview.Document, aview.ActiveFoil,
                                ResourceHelper.GetString("strPolygon"), null,
                                Tool.ExclusiveMode.Enable, ToolPolygon.PolyType.Surface);
        aview.Document.ToolStack.Push(tool, true);
        tool = new PlaneChooserTool(aview.Document, aview.ActiveFoil,
                                       ResourceHelper.GetString("strPolygon"));
        aview.Document.ToolStack.Push(tool, true);
      }
    }

    /// <summary>
    /// Unlike the two handlers above, this one checks no GUID and pushes a single tool. It passes
    /// true to ToolChooseMultiPlane, whereas createRasterWithPlane passes false.
    /// </summary>
    static void createPlaneToolbox_ToolClickHandler(IView aview, Guid aUid)
    {
      if (aview != null && aview.IsGraphicView && aview.Document != null)
      {
        // create surface editor tool
        Tool tool = new ToolChooseMultiPlane(aview.Document, aview.ActiveFoil,
                                         ResourceHelper.GetString("strPlane"), true);
        aview.Document.ToolStack.Push(tool, true);
      }
    }

    /// <summary>
    /// Pushes the grid-element insertion tool first and then a wall-plane selection tool, so the
    /// plane step goes on the stack after the insertion step.
    /// </summary>
    void createRasterWithFrontPlane(IView aview, Guid aUid)
    {
      if (aview != null && aview.IsGraphicView && aview.Document != null)
      {
        // create surface editor tool
        var rasterTool = new ToolInsertGridElement(aview.Document, aview.ActiveFoil,
          Strings.strPlane);
        aview.Document.ToolStack.Push(rasterTool, true);
        // stack drawing plane
        var planeTool = new MultiWallPlaneTool(aview.Document, aview.ActiveFoil,
                                                Strings.strPlane);
        aview.Document.ToolStack.Push(planeTool, true);
      }
    }

    /// <summary>
    /// Pushes the grid-element insertion tool, then a multi-plane chooser created with false.
    /// </summary>
    void createRasterWithPlane(IView aview, Guid aUid)
    {
      if (aview != null && aview.IsGraphicView && aview.Document != null)
      {
        // create surface editor tool
        var rasterTool = new ToolInsertGridElement(aview.Document, aview.ActiveFoil,
                         Strings.strPlane);
        aview.Document.ToolStack.Push(rasterTool, true);
        if (aview != null && aview.IsGraphicView && aview.Document != null)
        {
          // create tool
          Tool tool = new ToolChooseMultiPlane(aview.Document, aview.ActiveFoil,
                                            ResourceHelper.GetString("strPlane"), false);
          aview.Document.ToolStack.Push(tool, true);
        }
      }
    }

    /// <summary>
    /// The guard returns early instead of nesting the body. The three pushes are the insertion
    /// tool, a facade polygon in exclusive surface mode, and a tool that chooses a plane and
    /// element.
    /// </summary>
    void CreateRasterWithPolygon(IView aview, Guid aUid)
    {
      if (aview == null || aview.Document == null || !aview.IsGraphicView)
        return;
      //Create element
      var rasterTool = new ToolInsertGridElement(aview.Document, aview.ActiveFoil,
        Strings.strPlane);
      aview.Document.ToolStack.Push(rasterTool, true);
      //Create polygon
      Tool tool = new ToolFacadePolygon(aview.Document, aview.ActiveFoil,
        Strings.strPolygon, null, Tool.ExclusiveMode.Enable, ToolPolygon.PolyType.Surface);
      aview.Document.ToolStack.Push(tool, true);
      //Select plane
      Tool planeTool = new ToolChoosePlaneAndElement(aview.Document, aview.ActiveFoil, Strings.strPolygon);
      aview.Document.ToolStack.Push(planeTool, true);
    }

    /// <summary>
    /// Same three-step chain as CreateRasterWithPolygon, but with a facade rectangle tool in place
    /// of the polygon tool.
    /// </summary>
    void createRasterWithRect(IView aview, Guid aUid)
    {
      if (aview != null && aview.IsGraphicView && aview.Document != null)
      {
        //Create element
        var rasterTool = new ToolInsertGridElement(aview.Document, aview.ActiveFoil,
          Strings.strPlane);
        aview.Document.ToolStack.Push(rasterTool, true);
        // create FacadeElement, rectangle
        Tool tool = new ToolFacadeRectangle(aview.Document, aview.ActiveFoil,
                                Strings.strCreateRectangle, null);
        aview.Document.ToolStack.Push(tool, true);
        //Select plane
        Tool planeTool = new ToolChoosePlaneAndElement(aview.Document, aview.ActiveFoil,
                                                       Strings.strCreateRectangle);
        aview.Document.ToolStack.Push(planeTool, true);
      }
    }

    /// <summary>
    /// Pushes only the grid-field edit tool, created with false; no plane step is stacked.
    /// </summary>
    void editRasterField(IView aview, Guid aUid)
    {
      if (aview == null || aview.Document == null || !aview.IsGraphicView)
        return;
      var rasterTool = new ToolEditGridField(aview.Document, aview.ActiveFoil, false);
      aview.Document.ToolStack.Push(rasterTool, true);
    }

    /// <summary>
    /// Ignores the view and the data string and always runs the report.
    /// </summary>
    private void onReportHandler(IView aview, string data)
    {
      PrintRasterElementsReport();
    }

    #endregion

    /// <summary>
    /// creates surface from given Poly3ExList
    /// </summary>
    /// <param name="atool">tool who called this</param>
    /// <param name="basePoly3List">polygons to insert</param>
    /// <param name="alSelectedObjectIDs">item guid</param>
    /// <param name="oPlane">plane</param>
    static internal void InsertSurface(Tool atool, Poly3ExList basePoly3List, List<Guid> alSelectedObjectIDs, Plane oPlane)
    {
      // View managers are disabled while the surface is built and the dialog is open. The finally
      // block re-enables them only if this call reports that it disabled them, so views another
      // caller turned off are left alone.
      bool viewsDisabled = atool.Document.DisableAllViewMans(
                                        ViewManEnableToggleFlags.Selected);
      try
      {
        SurfaceProperties properties;

        //get tool properties
        properties = atool.Properties.Count == 0 ? new SurfaceProperties() :
                     (SurfaceProperties)atool.Properties[0];

        BaseSurface newSurface = new BaseSurface(
                                          atool.Document,
                                          basePoly3List,
                                          properties,
                                          alSelectedObjectIDs,
                                          oPlane);

        // The surface is inserted only when its dialog closes with OK. The target is the
        // application's active document, on the calling tool's foil, with a resource string as the
        // action text.
        if (newSurface.ShowDialog() == DialogResult.OK)
          Application.ActiveDocument.Insert(newSurface, atool.Foil,
                                             ResourceHelper.GetString("strInsertSurface"));
      }
      catch (Exception ex)
      {
        // Any exception is logged and not rethrown, so callers never learn that the insert failed.
        // The finally block still runs after this return.
        Logging.Log(null, ex);
        return;
      }
      finally 
      {
        if (viewsDisabled)
          atool.Document.EnableAllViewMans(true);
      }
    }

    #region mounting profile

    /// <summary>
    /// Takes polygon number index from the first entry of poly3ExList and drops its z values. For
    /// index 0 it also subtracts the first polygon of every later entry. It then starts the outline
    /// at its lowest-left point, sets clockwise winding, applies any contour borders, and merges
    /// the result back with the unbordered outline. The return value is a Poly3 that is
    /// anticlockwise whenever it has more than two points.
    /// </summary>
    static internal Poly3 BuildContourPolygon(
                                     SurfaceContour surfaceContour, Poly3ExList poly3ExList, int index)
    {
      Poly3 polyGround = new Poly3();
      poly3ExList[0][index].CopyValuesTo(polyGround);
      Poly2 poly2 = new Poly2();

      foreach (Vector3 vector3 in polyGround.Points)
        poly2.Points.Add(new Vector2(vector3.x, vector3.y));

      // A copy is made so that poly2 stays the plain flattened outline, which the later clip steps
      // use as reference.
      Poly2 base2DPoly2 = new Poly2(poly2);

      if (index == 0)
      {
        for (int index1 = 1; index1 < poly3ExList.Count; ++index1)
        {
          Poly3 oPolyCheckAgainst = new Poly3(poly3ExList[index1][0]);
          Poly2 oPolyCheckAgainst2 = new Poly2();

          foreach (Vector3 vector3 in oPolyCheckAgainst.Points)
            oPolyCheckAgainst2.Points.Add(new Vector2(vector3.x, vector3.y));

          // Only the first piece of each difference is kept, so if a cut splits the outline, the
          // other pieces are dropped.
          base2DPoly2 = Poly2Clipper.Clip(Poly2Clipper.OperationType.Difference,
                                          base2DPoly2, oPolyCheckAgainst2)[0];
        }
      }

      base2DPoly2.Closed = true;
      
      base2DPoly2 = StartPolygonAtLowestPoint(base2DPoly2);

      // Clockwise winding is set before the borders are applied. ApplyContourBorders picks the
      // border for each edge from its direction, and on a clockwise outline the upward edges lie
      // on the left and the rightward edges on top.
      base2DPoly2.Winding = Util.WindingRule.Clock;
      base2DPoly2.RemoveUnnecessaryPoints();
      Poly2List poly2List = new Poly2List();
      // poly2List starts as the unbordered outline, so if both clip steps are skipped, the result
      // is built from poly2.
      poly2List.Add(poly2);

      // Offsetting is skipped when all four borders are zero, which leaves the outline as it is.
      if (surfaceContour.LeftBorder != 0.0 || surfaceContour.RightBorder != 0.0 ||
          surfaceContour.LowerBorder != 0.0 || surfaceContour.UpperBorder != 0.0)
        ApplyContourBorders(base2DPoly2, surfaceContour);

      //check original surface
      if (base2DPoly2.Points.Count > 2)
        poly2List = Poly2Clipper.Clip(Poly2Clipper.OperationType.Difference, base2DPoly2, poly2);
      
      //check grid
      if (base2DPoly2.Points.Count > 2)
        poly2List = Poly2Clipper.Clip(Poly2Clipper.OperationType.Union, base2DPoly2, poly2List[0]);

      // The height values read at the start are not carried through the 2D work. Only the x and y
      // of the first list entry, or of poly2, survive.
      polyGround = poly2List == null ? new Poly3(new Poly3(poly2)) : new Poly3(new Poly3(poly2List[0]));
      polyGround.RemoveUnnecessaryPoints();

      // Reverting a clockwise result makes it anticlockwise. Results with two points or fewer are
      // left unchanged.
      if (polyGround.Points.Count > 2 && polyGround.Winding == Util.WindingRule.Clock)
        polyGround.Revert();

      return polyGround;
    }

    /// <summary>
    /// corrects the calculated profile
    /// </summary>
    static internal Poly2 StartPolygonAtLowestPoint(Poly2 inputPoly)
    {
      inputPoly.Winding = Util.WindingRule.Anticlock;
      Vector2 minPoint = new Vector2(double.MaxValue, double.MaxValue);

      for (int i = 0; i < inputPoly.Points.Count; i++)
      {
        // A strict comparison keeps the first point found when several share the minimum x
        // exactly.
        if (inputPoly.Points[i].x < minPoint.x)
          minPoint = inputPoly.Points[i];
      }
      for (int j = 0; j < inputPoly.Points.Count; j++)
      {
        // Rounding to 4 decimals treats x values that differ only by tiny amounts as one column.
        // minPoint is updated as the loop goes, so the loop ends on the lowest y in that column.
        if (Util.Round(inputPoly.Points[j].y, 4) < Util.Round(minPoint.y, 4)
          && Util.Round(inputPoly.Points[j].x, 4) == Util.Round(minPoint.x, 4))
          minPoint = inputPoly.Points[j];
      }
      // IndexOf finds the first point equal to minPoint, and the two loops below rotate the list
      // so that it starts there.
      int index = inputPoly.Points.IndexOf(minPoint);
      Poly2 newPoly = new Poly2();
      for (int k = index; k < inputPoly.Points.Count; k++)
        newPoly.Points.Add(inputPoly.Points[k]);
      for (int l = 0; l < index; l++)
        newPoly.Points.Add(inputPoly.Points[l]);
      newPoly.Closed = true;
      return newPoly;
    }

    /// <summary>
    /// corrects borders
    /// </summary>
    internal static void ApplyContourBorders(Poly2 poly2, SurfaceContour surfaceContour)
    {
      if (poly2.EdgeCount < 1)
        return;
      Line2 line2 = new Line2();
      double[] borderOffsets = new double[poly2.EdgeCount];
      for (int index = 0; index < poly2.EdgeCount; ++index)
      {
        poly2.GetEdge(index, line2);
        double dx = line2.p2.x - line2.p1.x;
        double dy = line2.p2.y - line2.p1.y;
        // Example: the edge (0,0)->(0,2) has dx 0 and dy 2 and matches here, so it gets the left
        // border. The edge (0,0)->(3,0) falls to the second test and gets the upper border. An
        // exact 45-degree edge such as (0,0)->(1,1) fails all three tests and gets the lower
        // border.
        if (dx < 0.0 && dy > 0.0 && dy > Util.Abs(dx) || dx >= 0.0 && dy > 0.0 && dy > dx)
          borderOffsets[index] = !surfaceContour.Inverted ? (surfaceContour.InnerContour ?
                        -surfaceContour.LeftBorder : surfaceContour.LeftBorder) : (surfaceContour.InnerContour ?
                        -surfaceContour.RightBorder : surfaceContour.RightBorder);
        else if (dx > 0.0 && dy > 0.0 && dx > dy || dx > 0.0 && dy <= 0.0 && dx > Util.Abs(dy))
          borderOffsets[index] = !surfaceContour.Inverted ? (surfaceContour.InnerContour ?
                        -surfaceContour.UpperBorder : surfaceContour.UpperBorder) : (surfaceContour.InnerContour ?
                        -surfaceContour.LowerBorder : surfaceContour.LowerBorder);
        else if (dx > 0.0 && dy < 0.0 && dx < Util.Abs(dy) || dx <= 0.0 && dy < 0.0 && Util.Abs(dx) < Util.Abs(dy))
          borderOffsets[index] = !surfaceContour.Inverted ? (surfaceContour.InnerContour ?
                        -surfaceContour.RightBorder : surfaceContour.RightBorder) : (surfaceContour.InnerContour ?
                        -surfaceContour.LeftBorder : surfaceContour.LeftBorder);
        else
          borderOffsets[index] = !surfaceContour.Inverted ? (surfaceContour.InnerContour ?
                        -surfaceContour.LowerBorder : surfaceContour.LowerBorder) : (surfaceContour.InnerContour ?
                        -surfaceContour.UpperBorder : surfaceContour.UpperBorder);

      }
      // All offsets are applied in one call, so each edge moves by its own value. borderOffsets
      // has one entry per edge, in edge order.
      poly2.MoveEdgesParallelEx(borderOffsets);
    }

    /// <summary>
    /// Builds the list on the first read and returns the same cached list afterwards. Configuration
    /// changes made after that first read are not picked up.
    /// </summary>
    static internal List<BaseMountingSystem> MountingSystems
    {
      get
      {
        if (mountingSystems == null)
        {
          mountingSystems = new List<BaseMountingSystem>();

          // The Mounting category must exist in the facade configuration. Its Profiles child holds
          // the available profiles, and its Systems child holds the systems that refer to them by
          // name.
          CyConfigCategory mounting = GlobalConfig.FacadeConfig.Categories["Mounting"];

          /* Profiles */
          CyConfigCategory profileConfigs = mounting.Categories["Profiles"];
          List<MountingSystemItem> possibleProfiles = new List<MountingSystemItem>();
          foreach (CyConfigCategory profileConfig in profileConfigs.Categories)
          {
            // Each profile's option values are cast straight to the expected types, so a missing
            // option or a value of the wrong type throws here.
            MountingProfileItem profile = new MountingProfileItem((string)profileConfig.Options["ProductId"].Value);
            profile.Name = profileConfig.Options["Name"].Value.ToString();
            profile.ItemFile = (string)profileConfig.Options["ItemFile"].Value;
            profile.Offset = (Vector3)profileConfig.Options["Offset"].Value;
            profile.MountingDirection = (MountingDirection)profileConfig.Options["MountingDirection"].Value;

            possibleProfiles.Add(profile);
          }

          /* Systems */
          CyConfigCategory systemsConfig = mounting.Categories["Systems"];

          for (int i = 0; i < systemsConfig.Categories.Count; i++)
          {
            CyConfigCategory system = systemsConfig.Categories[i];

            string name = system.GetValue<string>("Name", system.ItemName);
            // The system's identifier is its configuration item name, and its display name
            // defaults to that item name when no Name value is present.
            BaseMountingSystem mSys = new BaseMountingSystem(system.ItemName);
            mSys.Name = system.GetValue<string>("Name", system.ItemName);

            // A system may omit any of the three profile sections, and a missing section adds
            // nothing. Each option's item name is matched against a profile Identifier, and names
            // with no match are skipped.
            var profileFiles = system.Categories["SingleProfiles"];
            if (profileFiles != null)
            {
              for (int j = 0; j < profileFiles.Options.Count; j++)
              {
                MountingProfileItem profileItem = possibleProfiles.Find(
                delegate(MountingSystemItem item)
                  {
                    // Find calls this delegate right away, inside the loop, so j is the current
                    // option index. With duplicate identifiers, the first profile wins.
                    return item.Identifier == profileFiles.Options[j].ItemName;
                  }
                ) as MountingProfileItem;

                if (profileItem != null)
                  mSys.SingleProfiles.Add(profileItem);
              }
            }

            // Horizontal profile references are resolved the same way as the single profiles, into
            // ProfilesH.
            var profileFilesH = system.Categories["ProfileFilesH"];
            if (profileFilesH != null)
            {
              for (int j = 0; j < profileFilesH.Options.Count; j++)
              {
                MountingProfileItem profileItem = possibleProfiles.Find(
                delegate(MountingSystemItem item)
                  {
                    return item.Identifier == profileFilesH.Options[j].ItemName;
                  }
                ) as MountingProfileItem;

                if (profileItem != null)
                  mSys.ProfilesH.Add(profileItem);
              }
            }

            // Vertical profile references are resolved the same way, into ProfilesV.
            var profileFilesV = system.Categories["ProfileFilesV"];
            if (profileFilesV != null)
            {
              for (int j = 0; j < profileFilesV.Options.Count; j++)
              {
                MountingProfileItem profileItem = possibleProfiles.Find(
                delegate(MountingSystemItem item)
                  {
                    return item.Identifier == profileFilesV.Options[j].ItemName;
                  }
                ) as MountingProfileItem;


                if (profileItem != null)
                  mSys.ProfilesV.Add(profileItem);
              }
            }
            // Every system is added, even when none of its profile references resolved.
            mountingSystems.Add(mSys);
          }
        }

        return mountingSystems;
      }
    }
    #endregion

    #region configurations for parts list

    static internal void HandleGridElementEvent(Document document, SurfaceGridElement rasterElement)
    {
    }

    #endregion

    /// <summary>
    /// While _isActualized is false and the panel is visible, the panel's container two levels up
    /// is set to the panel's width plus 5. Example: a 300-pixel-wide panel makes its container 305
    /// pixels wide.
    /// </summary>
    private void toolboxControl_VisibleChanged(object sender, EventArgs e)
    {
      var toolboxItem = sender as Control;
      if (_isActualized)
        return;
      if (toolboxItem != null && toolboxItem.Parent != null && toolboxItem.Parent.Parent != null && toolboxItem.Visible)
        toolboxItem.Parent.Parent.Width = toolboxItem.Width + 5;
    }

    private void toolboxControl_Enter(object sender, EventArgs e)
    {
      _isActualized = false;
    }

    #region ReportMethods

    /// <summary>
    /// prints elements report after user dialog
    /// </summary>
    static public void PrintRasterElementsReport()
    {
      var environment = AECManager.GetEnvironment(Cad.CyCore.Application.ActiveDocument);
      if (environment == null)
        return;
      var objectList = environment.GetObjects(ObjectSearchScope.AllDocuments, null,
        typeof(SurfaceGridElement));
      if (objectList.Count == 0)
        return;

      var reportPreferences = new PartsListReportData();
      var reportExport = new ReportDataWriter(reportPreferences);
      if (reportPreferences.ShowDialog(Cad.CyCore.Application.MDIParent) == DialogResult.OK)
        reportExport.Write();
    }

    #endregion ReportMethods

    #endregion

    #region IStartupPlugIn Members

    /// <summary>
    /// Depends on Initialize having stored ToolBoxKey, so the panel registered there is hidden when
    /// the application starts.
    /// </summary>
    public void OnStartup()
    {
      // user not allowed to see element editing toolbox until start next tool
      Application.MDIParent.HideToolboxItem(ToolBoxKey);
    }

    /// <summary>
    /// Returns true, so the host always calls OnStartup.
    /// </summary>
    public bool ShowOnStartup
    {
      get { return true; }
    }

    #endregion
        /// <summary>
        /// The explicit values 0 to 3 fix each member's number. MaterialAllocation starts at
        /// ActualField.
        /// </summary>
        internal enum MaterialAllocationEnum
        {
            ActualField = 0,
            ActualRow = 1,
            ActualColumn = 2,
            All = 3
        }
  }

}
