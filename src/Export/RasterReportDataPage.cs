/*
 * Dialog page where the user picks which plants and sub-plants go into a parts list report,
 * working on the PartsListReportData held in Data. OnInitDialogPage fills a checkbox tree from the
 * parts list manager's plant items with every node checked, and UpdateDialogData copies the
 * checked state back into PlantsToExport. The shared updatingDialogData flag makes
 * UpdateDialogData return Unchanged while the tree is being filled or while a call is already
 * running. Controls are built either in the constructor or later through PostInitialize.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Cad.PlugIns.SurfaceEditor;
using Cad.CyGUI.Base;
using Cad.CyGUI.Controls;
using Cad.CyCore;
using Cad.CyUtil.Collections;
using Cad.PlugIns.SurfaceEditor.Resources;
using Cad.CyUtil;
using Cad.CyUtil.IO;
using Cad.CyCore.Export;
using System.Text;
using Cad.CyMath;
using Cad.PlugIns.SurfaceEditor.GridElements.Grid;
using Cad.PlugIns.SurfaceEditor.GridElements.PartsList;
using Cad.PlugIns.SurfaceEditor.GridElements;
using Cad.PlugIns.SurfaceEditor.GridElements.Elements;
using Cad.CyCore.Grids;
using Cad.CyCore.V2D;
using Cad.CyCore.Collections;
using Cad.CyAEC;
using PartsListExport;

namespace Cad.PlugIns.SurfaceEditor.Export
{
	public partial class RasterReportDataPage : CyUserDialogPage
	{
		public RasterReportDataPage() : this(false)
		{
		}
		
		/// <summary>
		/// With preInitialize set, only the page size and title are read from the resources and no
		/// controls are created; PostInitialize builds them later.
		/// </summary>
		public RasterReportDataPage(bool preInitialize)
		{
			if (preInitialize)
			{
				preInitialized = true;
				System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RasterReportDataPage));
				preInitSize = (System.Drawing.Size)resources.GetObject("$this.Size");
				preInitText = resources.GetString("$this.Text");
			}
			else
				InitializeDialogPage();
		}

        protected override UpdateDialogDataResult UpdateDialogData(bool updateDialogData)
        {
            // Re-entry guard: a nested call, or one made while OnInitDialogPage fills the tree,
            // changes nothing.
            if (updatingDialogData) 
                return UpdateDialogDataResult.Unchanged;
            updatingDialogData = true;
            PartsListReportData dlgData = Data as PartsListReportData;
            if (dlgData == null)
            {
                // The flag must be reset before this early return, or every later call would
                // return Unchanged.
                updatingDialogData = false;
                return UpdateDialogDataResult.IncorrectData;
            }

            UpdateDialogDataResult result;
            if (updateDialogData)
            {
                // PlantsToExport is rebuilt from the tree. Each checked plant becomes a new item
                // whose sub-plant list holds only the Guids of its checked child nodes; children
                // of an unchecked plant are ignored even when checked.
                dlgData.PlantsToExport.Clear();
                foreach(TreeNode node in treePlants.Nodes)
                {
                    if(node.Checked)
                    {
                        PlantListItem plant = (PlantListItem)node.Tag;
                        PlantListItem item = new PlantListItem(plant.Guid, plant.Name, new List<Guid>());
                        dlgData.PlantsToExport.Add(item);
                        foreach(TreeNode subNode in node.Nodes)
                        {
                            if(subNode.Checked)
                            {
                                item.SubPlants.Add((Guid)subNode.Tag);
                            }
                        }
                    }
                }

                result = UpdateDialogDataResult.Updated;
            }
            else
            {
                result = UpdateDialogDataResult.Unmodified;   
            }
			updatingDialogData = false;
			reportDataControl.UpdateTemplateFile();
            return result;
        }

        private void InitializeDialogPage()
        {
            // Controls are built only once, since both the constructor and PostInitialize can
            // reach this.
            if (this.Controls.Count == 0)
            {
                this.InitializeComponent();
            }
        }

        public override void PostInitialize()
        {
            base.PostInitialize();
            this.InitializeDialogPage();
        }

        protected override void OnInitDialogPage(object sender, CyInitDialogEventArgs e)
        {
        	PartsListReportData dlgData = Data as PartsListReportData;
			updatingDialogData = true;

			if (dlgData != null)
			{
				reportDataControl.ReportSettings = dlgData;
				// Starts at index 1, so the first entry of PlantItems gets no node and is not
				// added; with three plant items only items 1 and 2 appear.
				for (int i = 1; i < SurfaceEditor.partsListControl.PartsListManager.PlantItems.Count; ++i)
				{
					PlantListItem plantItem = SurfaceEditor.partsListControl.PartsListManager.PlantItems[i];
					dlgData.PlantsToExport.Add(plantItem);
					TreeNode plantNode = new TreeNode(plantItem.Name);
					plantNode.Tag = plantItem;
					plantNode.Checked = true;
					// Sub-plant Guids that don't resolve to an IPartsListProvider in the active
					// document get no node. Plant nodes carry the PlantListItem in Tag and
					// sub-nodes the Guid, which is what UpdateDialogData casts them back to.
					foreach(Guid subGuid in plantItem.SubPlants)
					{
						IPartsListProvider subPlant = Cad.CyCore.Application.ActiveDocument.FindBaseObjectByGuid(subGuid) as IPartsListProvider;
						if(subPlant != null)
						{
							TreeNode subNode = new TreeNode(subPlant.Name);
							subNode.Name = subPlant.ObjectGuid.ToString();
							subNode.Checked = true;
							plantNode.Nodes.Add(subNode);
							subNode.Tag = subPlant.ObjectGuid;
						}
					}
					
					treePlants.Nodes.Add(plantNode);
				}
				treePlants.ExpandAll();
			}
			reportDataControl.ReportSettings = dlgData;
			updatingDialogData = false;
            
            base.OnInitDialogPage(sender, e);
        }
	}
}
