/*
 * Report data for the parts list export, holding the parts lists and the plant items selected for
 * export. Copying and cloning both go through CopyValues, which rebuilds both lists in the
 * destination from per-item copies made with the item constructors and shares the Parent
 * reference. AddDialogPages registers a single raster report page bound to this instance. The
 * defaults methods refuse to run without a configuration category, and the constructor sets
 * TemplateFile to a path in the template folder that depends on the UI culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using Cad.CyCore;
using Cad.CyCore.Export;
using Cad.CyGUI.Base;
using Cad.CyMath.Geo3D;
using Cad.CyUtil;
using Cad.CyUtil.Configuration;
using Cad.CyUtil.IO;
using Cad.PlugIns.SurfaceEditor.GridElements.Grid;
using Cad.PlugIns.SurfaceEditor.GridElements.PartsList;

namespace PartsListExport
{
    /// <summary>
    /// ReportData for Vegetation
    /// </summary>
    internal sealed class PartsListReportData : ReportData
    {
        #region Private Members

        private List<BasePartsList> _plantsList = new List<BasePartsList>();
        private List<PlantListItem> _plantsToExport = new List<PlantListItem>();

        #endregion

        #region Constructors

        public PartsListReportData()
        {
            CyDialogDefaultsEventArgs eventArgs = new CyDialogDefaultsEventArgs();
            eventArgs.ConfigCategory = GlobalConfig.Categories[GlobalConfig.GetCategoryName(CyConfigCategoryType.UserData, this)];
            // The default template path is set at construction.
            CreateDefaultPaths();
        }

        private PartsListReportData(PartsListReportData toClone)
            : base(toClone)
        {
            // Base values are copied first, and then the lists are rebuilt from the source.
            toClone.CopyValues(this);
        }

        #endregion

        #region Public Properties

        public List<BasePartsList> PlantsList
        {
            get { return _plantsList; }
            set { _plantsList = value; }
        }

        public List<PlantListItem> PlantsToExport
        {
            get { return _plantsToExport; }
            set { _plantsToExport = value; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the necessary dialog pages for editing the data to the CyDialogPageArgs.
        /// </summary>
        /// <param name="args">Specifies the argument container that is used for transporting the necessary information.</param>
        /// <returns>Returns true on success false otherwise.</returns>
		public override bool AddDialogPages(CyDialogPageArgs args)
        {
            if (args == null)
            {
                return false;
            }

            Cad.PlugIns.SurfaceEditor.Export.RasterReportDataPage page = new Cad.PlugIns.SurfaceEditor.Export.RasterReportDataPage();
            page.ListImage = ResourceHelper.LoadBitmap("imgExport32");
            page.TreeImage = ResourceHelper.LoadBitmap("imgExport16");
            page.SetDataReference(this);

            // The page goes under the given parent node if there is one, otherwise at the top
            // level of the page container.
            if (args.ParentPageNode != null)
            {
                args.ParentPageNode.PageNodes.Add(page);
            }
            else
            {
                args.PageContainer.PageNodes.Add(page);
            }
            return true;

        }

        /// <summary>
        /// Copies the values of the instance to the destination instance.
        /// </summary>
        /// <param name="destination">Specifies a <see cref="CyDialogData"/> object.</param>
		public override void CopyValuesTo(CyDialogData destination)
        {
            if (destination == null)
            {
                throw new BaseArgumentNullException("destination");
            }

            // Copying onto itself is a no-op; CopyValues clears the destination lists first, so a
            // self copy would empty them.
            if (destination == this)
            {
                return;
            }

            PartsListReportData data = destination as PartsListReportData;
            // A destination of another type is left untouched, including its base values.
            if (data == null)
            {
                return;
            }

            base.CopyValuesTo(data);

            CopyValues(data);
        }

        /// <summary>
        /// Clones the instance into a new instance.
        /// </summary>
        /// <returns>Returns a new instance with the same field values as this instance.</returns>
        public override object Clone()
        {
            return new PartsListReportData(this);
        }

        #endregion

        #region Private Methods

        private void CopyValues(PartsListReportData destination)
        {
            destination._plantsList.Clear();
            foreach (BasePartsList itemToClone in _plantsList)
            {
                destination._plantsList.Add(new BasePartsList(itemToClone));
            }

            destination._plantsToExport.Clear();
            foreach (PlantListItem item in _plantsToExport)
            {
                destination._plantsToExport.Add(new PlantListItem(item));
            }

            // Parent is assigned, not copied, so both instances refer to the same parent.
            destination.Parent = this.Parent;
            
        }

        public override bool WriteDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            // Without a configuration category, false is returned and the base is not called.
            if (eventArgs.ConfigCategory == null)
            {
                return false;
            }

            return base.WriteDefaults(eventArgs);
        }

        public override bool ReadDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            if (eventArgs.ConfigCategory == null)
            {
                return false;
            }

            return base.ReadDefaults(eventArgs);
        }
        private void CreateDefaultPaths()
        {
            string path = string.Empty;
            CultureInfo ci = System.Windows.Forms.Application.CurrentCulture;
            // 1031 is the Windows locale ID for German (Germany), which uses the template folder
            // root. Every other culture uses a subfolder named by the English culture name before
            // any parenthesis, so "English (United States)" gives "English".
            if (ci.LCID != 1031)
            {
                path = ci.EnglishName.Split('(')[0].Trim();
            }
            // With an empty subfolder, the path stays the first default template path; that list
            // must have at least one entry.
            path = Path.Combine(IOManager.IORegistry[CyFileType.Template].DefaultPaths[0].Path, path);

            TemplateFile = Path.Combine(path, Cad.PlugIns.SurfaceEditor.Resources.Strings.strTemplateFile);
        }
        #endregion
    }
}
