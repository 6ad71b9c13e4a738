/*
 * Carries the properties of a plain surface. Most of its state sits in BaseSurfaceProperties; this
 * class adds a property page, a dialog-defaults hook and class version 10, which is stamped when
 * saving. The serialization constructor handles streams with DataVersion 0 by copying their
 * "Contours" entry into a fresh contour list. The copy constructor and CopyValuesTo follow the
 * same order as the sibling element class: the base copies first, then QuickCopyFrom runs, which
 * copies no fields here.
 */
namespace Cad.PlugIns.SurfaceEditor
{
    using System;
    using System.Runtime.Serialization;
    using System.Collections.Generic;

    using Cad.CyMath;
    using Cad.CyMath.Collections;
    using Cad.CyUtil;
    using Cad.CyUtil.Attributes;
    using Cad.CyGUI.Base;
    using Cad.CyAEC;
    using Cad.CyAEC.Collections;
    using Cad.CyAEC.Elements;
    using Cad.CyAEC.Elements.Surfaces;
    using Cad.CySolid;
    using Cad.CyAEC.Materials;
    using Infragistics.Win;

    [Serializable]
    [ClassVersionAttribute( 10 )]
    public class SurfaceProperties : BaseSurfaceProperties, ICyDialogPageProvider, ICyDialogDefaultsProvider
    {
        /// <summary>
        /// Matches the ClassVersionAttribute value of 10. GetObjectData assigns it to DataVersion
        /// before saving.
        /// </summary>
        private const int ClassVersion = 10;

        internal SurfaceProperties(SurfaceProperties original)
            :
            base(original)
        {
            this.QuickCopyFrom(original, this);
        }

        public SurfaceProperties()
            : base(typeof(BaseSurface), 0, AECManager.MaterialDatabase.GetDefaultMaterialName("aecMatSurface"), false)
        {
        }

        /// <summary>
        /// ctor for serialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected SurfaceProperties(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
            #region Special Case for Old Files
            // Only streams whose DataVersion is 0 take this path. For them, every entry is
            // enumerated to look for one named Contours.
            if (this.DataVersion == 0)
            {
                try
                {
                    SerializationInfoEnumerator enumerator = info.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        // Special Case: .NET problem!
                        if (enumerator.Name == "Contours")
                        {
                            var oldContours = (List<Cad.CyAEC.Elements.Surfaces.SurfaceContour>)enumerator.Value;
                            // Replaces the contours field with a new list, then adds each loaded
                            // contour to it through the Contours property.
                            this.contours = new List<Cad.CyAEC.Elements.Surfaces.SurfaceContour>();

                            foreach (SurfaceContour contour in oldContours)
                            {
                                this.Contours.Add(contour);
                            }
                        }
                    }
                }
                catch (System.Exception e)
                {
                    // Any failure is logged by message only, and construction continues with
                    // whatever contours were already set.
                    Logging.Log(this, e.Message);
                }
            }
            #endregion
        }

        #region ICyDialogData Members

        /// <summary>
        /// copies values from this Instance to the parameter.
        /// the parameter has to be of the same type as this Instance.
        /// </summary>
        /// <param name="destination"></param>
        public override void CopyValuesTo(CyDialogData destination)
        {
            if (destination == null)
            {
                throw new BaseArgumentNullException("destination");
            }

            if (destination == this)
            {
                return;
            }

            SurfaceProperties copy = destination as SurfaceProperties;

            if (copy == null)
            {
                throw new BaseArgumentException("Parameter has not type 'SurfaceProperties'.", "destination");
            }

            // zuerst Basisklasse !
            base.CopyValuesTo(copy);

            this.QuickCopyFrom(this, copy);
        }

        /// <summary>
        /// Returns a copy of this instance.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            return new SurfaceProperties(this);
        }

        #endregion

        #region ICyDialogPage Members

        public bool AddDialogPages(CyDialogPageArgs args)
        {
            if (args == null)
                return false;

            SurfacePropertiesPage page = new SurfacePropertiesPage();

            // Unlike the element properties page, the page text is not set here.
            page.SetDataReference(this);
            // special icon ...
            page.ListImage = global::Cad.PlugIns.SurfaceEditor.ResourceHelper.LoadBitmap("imgSurface32");

            // The page goes under the parent node when one is given, otherwise at the top level of
            // the page container.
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
        #endregion

        #region ISerializable Members

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Set before the base call, so the base runs with DataVersion already at 10.
            this.DataVersion = ClassVersion;
            base.GetObjectData(info, context);
        }
        #endregion

        private void QuickCopyFrom(SurfaceProperties source, SurfaceProperties target)
        {
        }

        public override bool ReadDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            base.ReadDefaults(eventArgs);
            // Only when the base defaults leave no material, the user material registered for this
            // type description at indices 0, 0 is used, falling back to a newly created default
            // surface material.
            if (materials.Count == 0)
            {
                // Default aus der UserDB holen
                AECMaterial defaultMaterial =
                    AECManager.UserMaterials[UniqueTypeDescription, 0, 0]
                    ?? AECManager.MaterialDatabase.CreateMaterial(
                        AECManager.MaterialDatabase.GetDefaultMaterialName("aecMatSurface"),
                        false, true);
                materials.Add(defaultMaterial);
            }

            // Returns true regardless of what the base ReadDefaults returned.
            return true;
        }
    }
}
