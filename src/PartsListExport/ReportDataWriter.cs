/*
 * Writes a parts list report for the plants chosen in a PartsListReportData. Write turns each
 * chosen plant that resolves to a SurfaceGridElement into a FacadePartsList with a front view
 * bitmap and, for items tied to a grid field, a rendered inlay image, then hands the list to the
 * base writer through genericExportList. GetExportFile asks for the target file when an export
 * starts, and CleanUpBitmaps disposes the images once writing ends or is cancelled.
 */
using Cad.CyAEC;
using Cad.CyCore;
using Cad.CyCore.Export;
using Cad.CyCore.V2D;
using Cad.CyGUI;
using Cad.CyMath;
using Cad.CyUtil;
using Cad.CyUtil.Collections;
using Cad.CyUtil.IO;
using Cad.PlugIns.SurfaceEditor.GridElements;
using Cad.PlugIns.SurfaceEditor.GridElements.Grid;
using Cad.PlugIns.SurfaceEditor.GridElements.PartsList;
using Cad.PlugIns.SurfaceEditor.GridElements.Plants;
using Cad.PlugIns.SurfaceEditor.Resources;
using Cad.PlugIns.SurfaceEditor.Tools;
using Infragistics.Win.UltraWinEditors;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace PartsListExport
{
    internal class ReportDataWriter : AECReportWriter
	{
		public ReportDataWriter(PartsListReportData reportData) : base(reportData,false)
        {
        	// A failure reading the assembly version is only logged, so the writer is still
        	// created, just without that export variable.
        	try
        	{
	            this.ExportVariables.Add(Strings.strProgramVersion, Assembly.GetExecutingAssembly().GetName().Version.ToString());
        	}
        	catch(Exception ex)
        	{
        		Cad.CyUtil.Logging.Log(this, ex);
        	}
        }

        public override ExportError Write(ExportMode exportMode)
        {
            PartsListReportData props = Props as PartsListReportData;
            if (props == null)
                return ExportError.InternalError;
            
            List<FacadePartsList> partsListList = new List<FacadePartsList>();
            foreach(PlantListItem plant in props.PlantsToExport)
            {
                // Plants whose Guid does not resolve to a SurfaceGridElement are skipped without
                // error.
                SurfaceGridElement surface = Cad.CyCore.Application.ActiveDocument.FindBaseObjectByGuid(plant.Guid) as SurfaceGridElement;
                if (surface != null)
                {
                	FacadePartsList partsList = new FacadePartsList(surface.PartsListProps.PartsList);
                	partsList.Name = surface.PartsListProps.PartsList.Name;

                	partsList.FacadeBitmap = surface.RenderFrontViewBitmap();
                	foreach(FacadePartsListItem item in partsList.ItemList)
                	{
                		// Only items with both indices set get an inlay; IndexX selects the row
                		// and IndexY the field in it, so IndexX 2 and IndexY 0 uses the first
                		// field of the third row.
                		if(item.IndexX > -1 && item.IndexY > -1)
                		{
                			SurfaceGridElementField field = surface.Rows[item.IndexX].Fields.GridFields[item.IndexY] as SurfaceGridElementField;
                			
                			// Line widths are hidden while the inlay renders, and the setting is
                			// set to true afterwards.
                			Cad.CyCore.Application.Settings.Common.ShowLineWidth = false;
                			item.Image = CreateInlayImage(field);
                			Cad.CyCore.Application.Settings.Common.ShowLineWidth = true;	
                		}
                	}
                	partsListList.Add(partsList);
                }
            }
            
            this.genericExportList = partsListList;
            // The file dialog is shown only for StartExport; cancelling it still disposes the
            // bitmaps built above.
            if (exportMode == ExportMode.StartExport && GetExportFile() == false)
            {
            	CleanUpBitmaps(partsListList);
                return ExportError.Cancelled;
            }
            ExportError exportError = base.Write(exportMode);
            // Bitmaps are disposed only after the base writer has used them.
            CleanUpBitmaps(partsListList);
            return exportError;
        }

        protected override bool GetExportFile()
        {
            CySaveFileDialog exportDialog = new CySaveFileDialog(CyFileType.Report, IOManager.IORegistry[CyFileType.Report].Writers);

            if (!string.IsNullOrEmpty(Props.ExportFile))
            {
                exportDialog.InitialFile = Props.ExportFile;
            }
            else
            {
                // Without a previous file, the name defaults to Ausgabe with the document type's
                // name as extension.
                exportDialog.InitialFile = "Ausgabe." + Props.DocType.ToString();
            }

            // Any result other than OK leaves ExportFile unchanged.
            if (exportDialog.ShowDialog() != DialogResult.OK)
                return false;
            Props.ExportFile = exportDialog.ChosenFile;
            return true;
        }
        
        private Bitmap CreateInlayImage(SurfaceGridElementField field)
		{
			FrontViewForm inlayCreator = new FrontViewForm();
        	DefaultFrontViewObject frontViewObject = new DefaultFrontViewObject(null);
            frontViewObject.DisplayList = field.ElementFacadeProps.BuildDisplayItems(Vector2.zeroVector, null, null, Color.Empty,true, field.MainSurface.Contours.GetBBox().CreatePolygon());
			
			inlayCreator.Size = new Size(900,900);
        	inlayCreator.Insert(new BaseList<IFrontViewRepresentable>() { frontViewObject },true);
        	(inlayCreator.ViewMap as FrontViewMap2D)?.ZoomAll();
        	// The view image is copied into a new Bitmap so the inlay stays usable after the form
        	// and front view object are disposed below.
        	Bitmap inlay = new Bitmap(inlayCreator.ViewMap.GetImage(900,900));
        	inlayCreator.Dispose();
        	frontViewObject.DisposeVisualizationObject(true);
        	frontViewObject.Dispose();
        	return inlay;
		}
        
		private static void CleanUpBitmaps(List<FacadePartsList> partsListList)
		{
			foreach(FacadePartsList partsList in partsListList)
			{
				partsList.FacadeBitmap?.Dispose();
				partsList.FacadeBitmap = null;
				foreach(FacadePartsListItem item in partsList.ItemList)
				{
					item.Image?.Dispose();
					item.Image = null;
				}
				// Item lists are cleared as well, so after cleanup the parts lists hold no items.
				partsList.ItemList.Clear();
			}
		}
	}
	
}
