namespace Cad.PlugIns.SurfaceEditor.Resources
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Strings
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Cad.PlugIns.SurfaceEditor.Resources.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string aecMatSurface
        {
            get
            {
                return ResourceManager.GetString("aecMatSurface", resourceCulture);
            }
        }

        internal static string filArticles
        {
            get
            {
                return ResourceManager.GetString("filArticles", resourceCulture);
            }
        }

        internal static string mnuUpdateOpenings
        {
            get
            {
                return ResourceManager.GetString("mnuUpdateOpenings", resourceCulture);
            }
        }

        internal static string stCategoryEntryElements
        {
            get
            {
                return ResourceManager.GetString("stCategoryEntryElements", resourceCulture);
            }
        }

        internal static string strAllPlants
        {
            get
            {
                return ResourceManager.GetString("strAllPlants", resourceCulture);
            }
        }

        internal static string strAmount
        {
            get
            {
                return ResourceManager.GetString("strAmount", resourceCulture);
            }
        }

        internal static string strArticle
        {
            get
            {
                return ResourceManager.GetString("strArticle", resourceCulture);
            }
        }

        internal static string strArticleNumber
        {
            get
            {
                return ResourceManager.GetString("strArticleNumber", resourceCulture);
            }
        }

        internal static string strBaseSurfaceGenitive
        {
            get
            {
                return ResourceManager.GetString("strBaseSurfaceGenitive", resourceCulture);
            }
        }

        internal static string strBaseSurfacePlural
        {
            get
            {
                return ResourceManager.GetString("strBaseSurfacePlural", resourceCulture);
            }
        }

        internal static string strBaseSurfaceSingular
        {
            get
            {
                return ResourceManager.GetString("strBaseSurfaceSingular", resourceCulture);
            }
        }

        internal static string strBaseSurfaceTitle
        {
            get
            {
                return ResourceManager.GetString("strBaseSurfaceTitle", resourceCulture);
            }
        }

        internal static string strCategoryName
        {
            get
            {
                return ResourceManager.GetString("strCategoryName", resourceCulture);
            }
        }

        internal static string strCategoryProfile
        {
            get
            {
                return ResourceManager.GetString("strCategoryProfile", resourceCulture);
            }
        }

        internal static string strCategoryProfilesHorizontal
        {
            get
            {
                return ResourceManager.GetString("strCategoryProfilesHorizontal", resourceCulture);
            }
        }

        internal static string strCategoryProfilesVert
        {
            get
            {
                return ResourceManager.GetString("strCategoryProfilesVert", resourceCulture);
            }
        }

        internal static string strCategoryProfilesVertical
        {
            get
            {
                return ResourceManager.GetString("strCategoryProfilesVertical", resourceCulture);
            }
        }

        internal static string strCategoryRowElements
        {
            get
            {
                return ResourceManager.GetString("strCategoryRowElements", resourceCulture);
            }
        }

        internal static string strCategoryrProfilesHorizontal
        {
            get
            {
                return ResourceManager.GetString("strCategoryrProfilesHorizontal", resourceCulture);
            }
        }

        internal static string strColumnHelpElements
        {
            get
            {
                return ResourceManager.GetString("strColumnHelpElements", resourceCulture);
            }
        }

        internal static string strCreateRectangle
        {
            get
            {
                return ResourceManager.GetString("strCreateRectangle", resourceCulture);
            }
        }

        internal static string strDefaultElement
        {
            get
            {
                return ResourceManager.GetString("strDefaultElement", resourceCulture);
            }
        }

        internal static string strDefaultFacadeSystem
        {
            get
            {
                return ResourceManager.GetString("strDefaultFacadeSystem", resourceCulture);
            }
        }

        internal static string strEditElement
        {
            get
            {
                return ResourceManager.GetString("strEditElement", resourceCulture);
            }
        }

        internal static string strFacadeElement
        {
            get
            {
                return ResourceManager.GetString("strFacadeElement", resourceCulture);
            }
        }

        internal static string strFacadeElements
        {
            get
            {
                return ResourceManager.GetString("strFacadeElements", resourceCulture);
            }
        }

        internal static string strFacadeWalls
        {
            get
            {
                return ResourceManager.GetString("strFacadeWalls", resourceCulture);
            }
        }

        internal static string strFrontPlane
        {
            get
            {
                return ResourceManager.GetString("strFrontPlane", resourceCulture);
            }
        }

        internal static string strGridArea
        {
            get
            {
                return ResourceManager.GetString("strGridArea", resourceCulture);
            }
        }

        internal static string strGridPlane
        {
            get
            {
                return ResourceManager.GetString("strGridPlane", resourceCulture);
            }
        }

        internal static string strHorizontal
        {
            get
            {
                return ResourceManager.GetString("strHorizontal", resourceCulture);
            }
        }

        internal static string strIndividual3DAreas
        {
            get
            {
                return ResourceManager.GetString("strIndividual3DAreas", resourceCulture);
            }
        }

        internal static string strMainSurface
        {
            get
            {
                return ResourceManager.GetString("strMainSurface", resourceCulture);
            }
        }

        internal static string strMarker
        {
            get
            {
                return ResourceManager.GetString("strMarker", resourceCulture);
            }
        }

        internal static string strOpening
        {
            get
            {
                return ResourceManager.GetString("strOpening", resourceCulture);
            }
        }

        internal static string strPattern1
        {
            get
            {
                return ResourceManager.GetString("strPattern1", resourceCulture);
            }
        }

        internal static string strPattern2
        {
            get
            {
                return ResourceManager.GetString("strPattern2", resourceCulture);
            }
        }

        internal static string strPlane
        {
            get
            {
                return ResourceManager.GetString("strPlane", resourceCulture);
            }
        }

        internal static string strPlanes
        {
            get
            {
                return ResourceManager.GetString("strPlanes", resourceCulture);
            }
        }

        internal static string strPlantCounter
        {
            get
            {
                return ResourceManager.GetString("strPlantCounter", resourceCulture);
            }
        }

        internal static string strPlugInAuthor
        {
            get
            {
                return ResourceManager.GetString("strPlugInAuthor", resourceCulture);
            }
        }

        internal static string strPlugInDescription
        {
            get
            {
                return ResourceManager.GetString("strPlugInDescription", resourceCulture);
            }
        }

        internal static string strPlugInName
        {
            get
            {
                return ResourceManager.GetString("strPlugInName", resourceCulture);
            }
        }

        internal static string strPolygon
        {
            get
            {
                return ResourceManager.GetString("strPolygon", resourceCulture);
            }
        }

        internal static string strPrice
        {
            get
            {
                return ResourceManager.GetString("strPrice", resourceCulture);
            }
        }

        internal static string strProgramVersion
        {
            get
            {
                return ResourceManager.GetString("strProgramVersion", resourceCulture);
            }
        }

        internal static string strPVModuleSingular
        {
            get
            {
                return ResourceManager.GetString("strPVModuleSingular", resourceCulture);
            }
        }

        internal static string strRasterElements
        {
            get
            {
                return ResourceManager.GetString("strRasterElements", resourceCulture);
            }
        }

        internal static string strRasterElementsCategory
        {
            get
            {
                return ResourceManager.GetString("strRasterElementsCategory", resourceCulture);
            }
        }

        internal static string strRasterTool
        {
            get
            {
                return ResourceManager.GetString("strRasterTool", resourceCulture);
            }
        }

        internal static string strRectangle
        {
            get
            {
                return ResourceManager.GetString("strRectangle", resourceCulture);
            }
        }

        internal static string strRectangleTool
        {
            get
            {
                return ResourceManager.GetString("strRectangleTool", resourceCulture);
            }
        }

        internal static string strReportCurrencyToken
        {
            get
            {
                return ResourceManager.GetString("strReportCurrencyToken", resourceCulture);
            }
        }

        internal static string strReportQuickPlanningProjectName
        {
            get
            {
                return ResourceManager.GetString("strReportQuickPlanningProjectName", resourceCulture);
            }
        }

        internal static string strRequest
        {
            get
            {
                return ResourceManager.GetString("strRequest", resourceCulture);
            }
        }

        internal static string strSelectionTool
        {
            get
            {
                return ResourceManager.GetString("strSelectionTool", resourceCulture);
            }
        }

        internal static string strStatusToolChooseMultiPlane
        {
            get
            {
                return ResourceManager.GetString("strStatusToolChooseMultiPlane", resourceCulture);
            }
        }

        internal static string strSumPartsList
        {
            get
            {
                return ResourceManager.GetString("strSumPartsList", resourceCulture);
            }
        }

        internal static string strSurfaces
        {
            get
            {
                return ResourceManager.GetString("strSurfaces", resourceCulture);
            }
        }

        internal static string strSurfaceToolDescription
        {
            get
            {
                return ResourceManager.GetString("strSurfaceToolDescription", resourceCulture);
            }
        }

        internal static string strTemplateFile
        {
            get
            {
                return ResourceManager.GetString("strTemplateFile", resourceCulture);
            }
        }

        internal static string strUnitType
        {
            get
            {
                return ResourceManager.GetString("strUnitType", resourceCulture);
            }
        }

        internal static string strVertical
        {
            get
            {
                return ResourceManager.GetString("strVertical", resourceCulture);
            }
        }

        internal static string strWidth
        {
            get
            {
                return ResourceManager.GetString("strWidth", resourceCulture);
            }
        }
    }
}
