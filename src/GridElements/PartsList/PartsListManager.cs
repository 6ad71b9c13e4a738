/*
 * Keeps a list of plants for the current document, with one entry per SurfaceGridElement, and
 * serves their parts lists. The constructor subscribes to document-manager and document events.
 * Loading, switching, closing and object changes then rebuild or edit _plants and raise
 * OrderChanged or PartsListRebuilded. RebuildPlantList puts a Guid.Empty "all plants" entry first,
 * and the loops that start at index 1 rely on that. A per-plant list comes from the facade's
 * CreatePartsList. The summary merges matching items from every plant. A static list of mounting
 * articles is loaded lazily from a CSV file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Cad.CyAEC;
using Cad.CyAEC.Model;
using Cad.CyCore;
using Cad.CyCore.Export;
using Cad.CyCore.Grids;
using Cad.CyGUI.Base;
using Cad.CyMath;
using Cad.CyUtil;
using Cad.CyUtil.Collections;
using Cad.PlugIns.SurfaceEditor.GridElements.Elements;
using Cad.PlugIns.SurfaceEditor.GridElements.Grid;
using Cad.PlugIns.SurfaceEditor.Resources;

namespace Cad.PlugIns.SurfaceEditor.GridElements.PartsList
{
    /// <summary>
    /// Manages the plants of the document and their parts lists.
    /// </summary>
    public class PartsListManager
    {
        #region fields

        /// <summary>
        /// Entry 0 is the summary placeholder with Guid.Empty. Every later entry pairs a facade's
        /// ObjectGuid with its display name.
        /// </summary>
        private readonly List<PlantListItem> _plants;

        /// <summary>
        /// This list is static, so every manager instance shares it. It stays null until
        /// AssemblySystemArticles is first read.
        /// </summary>
        private static List<FacadeMountingArticle> _assemblySystemArticles;

        private Document _document;

        #endregion

        #region static functions

        /// <summary>
        /// gets the universal mounting articles
        /// </summary>
        public static List<FacadeMountingArticle> AssemblySystemArticles
        {
            get
            {
                // The file is read only on first access. If the file is missing, the list stays
                // empty and is not reloaded, because it is no longer null.
                if (_assemblySystemArticles == null)
                {
                    _assemblySystemArticles = new List<FacadeMountingArticle>();
                    AddNotDBArticlesFromFile(_assemblySystemArticles, Strings.filArticles);
                }
                return _assemblySystemArticles;
            }
        }

        /// <summary>
        /// Parses the csv-file with the articledata.
        /// </summary>
        private static void AddNotDBArticlesFromFile(List<FacadeMountingArticle> articleList, string fileName)
        {
            // Clearing first means a second call replaces the contents instead of adding to them.
            articleList.Clear();
            var fileToLoad = Path.Combine(GlobalConfig.AppCulturePath, fileName);
            // A missing file leaves an empty list rather than throwing.
            if (!File.Exists(fileToLoad))
            {
                return;
            }

            var table = new CsvFileLoader(fileToLoad).Load();
            for (var i = 0; i < table.Rows.Count; i++)
            {
                var dataRow = table.Rows[i];
                // Rows whose first column is empty are skipped.
                if ((string) (dataRow)[0] == string.Empty)
                {
                    continue;
                }
                var articleNumber = dataRow[0].ToString();
                // When a number repeats, the first row wins and later rows with that number are
                // ignored.
                var fac = articleList.Find(item => item.ArticleNumber == articleNumber);
                if (fac == null)
                {
                    // Every article loaded here gets ArticleType.Profile.
                    fac = new FacadeMountingArticle(dataRow, ArticleType.Profile);
                    articleList.Add(fac);
                }
            }
        }

        /// <summary>
        /// Prepaires the column infos for a DataGridView.
        /// </summary>
        public static List<ColumnInfo> PrepareDataGridViewColumns()
        {
            // The first argument is the bound property name. For example, "Dimension" binds
            // FacadePartsListItem.Dimension, which yields "length x height", or the length alone
            // when the height is near 0.
            return new List<ColumnInfo>
            {
                // property, heading, visible
                new ColumnInfo("Amount", Strings.strAmount, true),
                new ColumnInfo("UnitTypeShortText", Strings.strUnitType, true),
                new ColumnInfo("ArticleName", Strings.strArticle, true),
                new ColumnInfo("Dimension", ResourceHelper.GetString("strMeshObjectDimensions"), true)
            };
        }

        #endregion

        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        internal PartsListManager()
        {
            // These handlers make one manager follow every document. ChangedObjects is attached
            // through the Document type, so its handler filters by sender.
            Application.DocManager.DocumentLoaded += DocManager_DocumentLoaded;
            Application.DocManager.ActiveDocumentChanged += DocManager_ActiveDocumentChanged;
            Application.DocManager.DocumentClosed += DocManager_DocumentClosed;
            Application.DocManager.DocumentCreated += DocumentCreated;
            Document.ChangedObjects += Document_ChangedObjects;
            _plants = new List<PlantListItem>();
        }

        internal event EventHandler OrderChanged;

        internal event EventHandler PartsListRebuilded;

        #endregion

        #region fassade parts list

        /// <summary>
        /// Get the plant list
        /// </summary>
        internal List<PlantListItem> PlantItems => _plants;

        /// <summary>
        /// Initialized the parts list based on the document.
        /// </summary>
        private void DocManager_DocumentLoaded(DocumentEventArgs e)
        {
            // Loaded and created documents get the object-modified handler, and DocumentClosed
            // removes it.
            e.Document.DocumentBaseObjectModified += Document_DocumentBaseObjectModified;
            _document = e.Document;
            // Passing true also attaches AppliedToObject to each existing facade's element
            // properties. Only loading does this, so rebuilding on a document switch does not
            // attach the handler twice.
            RebuildPlantList(true);
        }

        /// <summary>
        /// Initialized the parts list based on the document.
        /// </summary>
        private void DocManager_ActiveDocumentChanged(DocumentEventArgs e)
        {
            _document = e.Document;
            RebuildPlantList();
        }

        /// <summary>
        /// Initialized the parts list based on the document.
        /// </summary>
        private void DocumentCreated(DocumentEventArgs e)
        {
            e.Document.DocumentBaseObjectModified += Document_DocumentBaseObjectModified;
            // No rebuild happens here: facades of a new document enter the list through Insert
            // events.
            _document = e.Document;
        }

        private void Document_ChangedObjects(object sender, ChangeObjectsEventArgs e)
        {
            // Changes from documents other than the current one are ignored.
            if (sender != _document)
            {
                return;
            }

            foreach (var item in e.Objects)
            {
                if (item is SurfaceGridElement facade)
                {
                    SurfaceEditor.HandleGridElementEvent(item.Document, facade);
                }
            }
        }

        private void DocManager_DocumentClosed(DocumentEventArgs e)
        {
            e.Document.DocumentBaseObjectModified -= Document_DocumentBaseObjectModified;
            // With isClosed set, only the summary entry remains and the closed document is not
            // queried. OrderChanged is not raised on this path.
            RebuildPlantList(false, true);
            PartsListRebuilded?.Invoke(this, null);
        }
   
        /// <summary>
        /// Rebuilds the <see cref="_plants"/> list.
        /// </summary>
        private void RebuildPlantList(bool addDialogAppliedEvent = false, bool isClosed = false)
        {
            // The list is cleared and the summary entry is re-added first, so index 0 is the
            // summary again after every rebuild.
            _plants.Clear();
            _plants.Add(new PlantListItem(Guid.Empty, Strings.strAllPlants, new List<Guid>()));
            if (isClosed)
            {
                return;
            }
            var environment = AECManager.GetEnvironment(_document);
            var facades = environment.GetObjects(ObjectSearchScope.Document, null, typeof(SurfaceGridElement)).OfType<SurfaceGridElement>();
            foreach (var item in facades)
            {
                var plantName = item.ElementProps.ObjectName;
                _plants.Add(new PlantListItem(item.ObjectGuid, plantName, new List<Guid>()));
                if (addDialogAppliedEvent)
                {
                    item.ElementProps.AppliedToObject += AppliedToObject;
                }
            }
            OrderChanged?.Invoke(this, null);
        }

        /// <summary>
        /// Builds the parts list.
        /// </summary>
        internal BasePartsList BuildSummaryPartsList()
        {
            var result = new BasePartsList { Name = Strings.strSumPartsList, ID = Guid.Empty.ToString() };
            // The loop starts at 1 to skip the summary entry. Asking GetPartsListFor for
            // Guid.Empty would call this method again.
            for (var i = 1; i < _plants.Count; i++)
            {
                foreach (var item in GetPartsListFor(_plants[i].Guid).ItemList.OfType<FacadePartsListItem>())
                {
                    // is the part already in the list?
                    var found = false;
                    foreach (var compare in result.ItemList.OfType<FacadePartsListItem>())
                    {
                        // Items merge only if name, number, dimension text, contour, element parts
                        // and length, height and depth (within 1e-6) all match. For example, two
                        // plants each holding 3 and 4 pieces of the same 2000 x 1000 article give
                        // one entry of 7.
                        if (compare.ArticleName != item.ArticleName 
                            || compare.ArticleNumber != item.ArticleNumber 
                            || compare.Dimension != item.Dimension
                            || !compare.Contour.NearEqual(item.Contour)
                            || !AreEqualElementParts(compare, item)
                            || Math.Abs(compare.Article.Length - item.Article.Length) >= 1e-6 
                            || Math.Abs(compare.Article.Height - item.Article.Height) >= 1e-6
                            || Math.Abs(compare.Article.Depth - item.Article.Depth) >= 1e-6)
                        {
                            continue;
                        }
                        // if article is already in the list the amount should be added
                        compare.Amount += item.Amount;
                        found = true;
                        break;
                    }
                    // A new item is added as a copy, so the amounts summed into it later never
                    // change the plant's own list.
                    if (!found)
                    {
                        // if article is not in the list, just add it
                        result.ItemList.Add(new FacadePartsListItem(item));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Compares the element parts of two FacadeListItems
        /// </summary>
        /// <returns>A value indicating whether equal element parts</returns>
        private static bool AreEqualElementParts(FacadePartsListItem item1, FacadePartsListItem item2)
        {
            // A null item, or grids with different row or column counts, count as different.
            if (item1 == null || item2 == null || item1.ElementPartsGrid.Columns.Count != item2.ElementPartsGrid.Columns.Count
                || item1.ElementPartsGrid.Rows.Count != item2.ElementPartsGrid.Rows.Count)
            {
                return false;
            }

            // compares the element parts "unit by unit"
            for (var i = 0; i < item1.ElementPartsGrid.Rows.Count; i++)
            {
                for (var j = 0; j < item1.ElementPartsGrid.Rows[i].GridFields.Count; j++)
                {
                    var elementPart1 = item1.ElementPartsGrid.Rows[i].GridFields[j] as ElementPartField;
                    var elementPart2 = item2.ElementPartsGrid.Rows[i].GridFields[j] as ElementPartField;
                    // Two fields match when their material ids agree (an id is null for a field
                    // that is not an ElementPartField) and both materials lists have the same
                    // length. If the lists are not empty, the material names at those ids must
                    // also agree. For example, id 2 in ["A","B","C"] and in ["A","B","X"] compares
                    // "C" with "X", so the items differ.
                    if (elementPart1?.MaterialId != elementPart2?.MaterialId
                        || item1.MaterialsList.Count != item2.MaterialsList.Count
                        || (item1.MaterialsList.Count > 0 
                        && item1.MaterialsList[elementPart1.MaterialId] != item2.MaterialsList[elementPart2.MaterialId]))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Gets the parts list of the specified guid
        /// </summary>
        internal BasePartsList GetPartsListFor(Guid guid)
        {
            if (guid == Guid.Empty)
            {
                return BuildSummaryPartsList();
            }
            // A guid that is unknown, or that belongs to an object that is not a facade, yields an
            // empty list.
            var result = new BasePartsList();
            var obj = _document.FindBaseObjectByGuid(guid);
            if (obj is SurfaceGridElement facade)
            {
                // The list is regenerated before it is read. The returned object is the facade's
                // own list, and its Name is overwritten with the facade name.
                facade.CreatePartsList();
                if (facade.PartsListProps != null)
                {
                    result = facade.PartsListProps.PartsList;
                    result.Name = facade.Name;
                }
            }
            return result;
        }

        /// <summary>
        /// Updates the document for a new created facade
        /// </summary>
        private void Document_DocumentBaseObjectModified(Document document, BaseObjectEventArgs eventArgs)
        {
            if (document != _document)
            {
                return;
            }
            // Only objects that provide parts lists change the plant list.
            if (!( eventArgs.Sender is IPartsListProvider ))
            {
                return;
            }
            switch (eventArgs.Description)
            {
                case BaseObjectEventDescription.Insert:
                case BaseObjectEventDescription.PrepareSplitEvent:
                    if (eventArgs.Sender is SurfaceGridElement facade)
                    {
                        // A new facade is added to the end of the list, gets the AppliedToObject
                        // handler, has its entry name written back to its element properties, and
                        // then has its parts list built.
                        _plants.Add(new PlantListItem(facade.ObjectGuid, facade.Name, new List<Guid>()));
                        facade.ElementProps.AppliedToObject += AppliedToObject;
                        facade.ElementProps.ObjectName = _plants[_plants.Count - 1].Name;
                        GetPartsList(facade);
                    }
                    break;
                case BaseObjectEventDescription.Destroy:
                case BaseObjectEventDescription.CopiedEvent:
                    // If no entry matches, Find returns null and Remove leaves the list unchanged.
                    _plants.Remove(_plants.Find(item => item.Guid == eventArgs.Sender.ObjectGuid));
                    PartsListRebuilded?.Invoke(null, null);
                    break;
            }
        }

        /// <summary>
        /// Gets the parts list from the provider and sets the data
        /// </summary>
        private void GetPartsList(IPartsListProvider provider)
        {
            // This is a direct cast: it throws if PartsListProps holds a different properties
            // type. For a null value, the first FacadePartsListProperties in the object's
            // Properties is used instead.
            var props = (FacadePartsListProperties)provider.PartsListProps;
            if (props == null && provider is SurfaceGridElement)
            {
                props = ( (BaseObject)provider ).Properties
                    .OfType<FacadePartsListProperties>()
                    .FirstOrDefault();
            }
            if (props == null)
            {
                return;
            }

            // A failure while creating the list is logged, and processing continues with whatever
            // list the properties already hold.
            try
            {
                ( provider as SurfaceGridElement )?.CreatePartsList();
            }
            catch (Exception e)
            {
                Logging.Log(this, e);
            }
            
            var plant = props.Parent as SurfaceGridElement;
            if (plant != null)
            {
                // The list ID becomes the plant's guid string. The summary list uses the
                // Guid.Empty string.
                props.PartsList.ID = plant.ObjectGuid.ToString();
            }

            PartsListRebuilded?.Invoke(null, null);
        }

        private void AppliedToObject(object sender, object source)
        {
            // The loop starts at 1 to skip the summary entry.
            for (var i = 1; i < PlantItems.Count; i++)
            {
                var plantItem = PlantItems[i];
                var plant = _document.FindBaseObjectByGuid(plantItem.Guid) as IPartsListProvider;
                var facade = sender as SurfaceGridElement;
                // A facade sender renames its own entry from Props.ObjectName and rebuilds its
                // list; this branch does not depend on i. Any other sender refreshes the name and
                // list of each plant that is found by guid and provides a parts list.
                if (facade != null)
                {
                    var item = PlantItems.Find(m => m.Guid == facade.ObjectGuid);
                    if (item != null)
                    {
                        item.Name = facade.Props.ObjectName;
                    }
                    GetPartsList(facade);
                }
                else if (plant != null)
                {
                    var item = PlantItems.Find(m => m.Guid == plant.ObjectGuid);
                    if (item != null)
                    {
                        item.Name = plant.Name;
                    }
                    GetPartsList(plant);
                }
            }
        }
        #endregion
    }
}
