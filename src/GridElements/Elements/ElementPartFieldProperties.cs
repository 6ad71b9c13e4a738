/*
 * Holds the drawing and layout settings of one field of an element part: line and hatch fill
 * styles, texture, transparency, a contour polygon, row and column alignment, four border
 * distances, a field Guid and a material owner. All copying runs through CopyValuesTo into
 * CopyValues, which writes into the destination's existing line and fill objects rather than
 * replacing them, so the copy constructor, CopyValuesFrom and Clone share one path. GetObjectData
 * writes the same keys that the SerializationInfo constructor reads back. Equality and hashing
 * look only at styles, texture, transparency and contour, and MainGeometryEquals narrows that to
 * transparency and contour.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Cad.CyAEC;
using Cad.CyCore;
using Cad.CyCore.Grids;
using Cad.CyGUI.Base;
using Cad.CyGUI.Drawing;
using Cad.CyMath;
using Cad.CyMath.Geo2D;
using Cad.CyUtil;
using Cad.CyUtil.Attributes;
using Cad.CyUtil.Configuration;
using Cad.PlugIns.SurfaceEditor;
using Cad.PlugIns.SurfaceEditor.GridElements;
using Cad.PlugIns.SurfaceEditor.GridElements.Grid;

namespace Cad.PlugIns.SurfaceEditor.GridElements.Elements
{
    /// <summary>
    /// Serialized through ISerializable, so GetObjectData and the SerializationInfo constructor
    /// must agree on every key name and stored type.
    /// </summary>
    [Serializable]
    public class ElementPartFieldProperties : ICloneable, ISerializable, ICopyable<ElementPartFieldProperties>
    {
        #region private fields

        /// <summary>
        /// Readonly: the object is never swapped after construction, so copying and outside changes
        /// both go into this same instance. It starts from 0.0f and black.
        /// </summary>
        private readonly LineProperties elementLineProps = new LineProperties(0.0f, Color.Black);
        /// <summary>
        /// Starts with no fill and a transparent colour; the contour constructor switches the style
        /// to DiagCross.
        /// </summary>
        private readonly HatchFillProperties elementFillProps = new HatchFillProperties(FillStyle.NoFill, Color.Transparent);
        private string texture;
        private bool useTransparency;
        /// <summary>
        /// Stored under the key "contour". It is null in a copy-constructed instance until
        /// CopyValues creates it.
        /// </summary>
        private Poly2Ex polyEx;
        private bool empty;
        private GridAlignment rowAlignment;
        private GridAlignment colAlignment;
        private double borderX;
        private double borderRight;
        private double borderBottom;
        private double borderY;
        private Guid fieldGuid;
        private ParentGridPart materialOwner;
        #endregion

        #region construction

        /// <summary>
        /// The field initializers have already created the line and fill objects that CopyValues
        /// writes into, and polyEx is still null, so CopyValues creates it.
        /// </summary>
        internal ElementPartFieldProperties(ElementPartFieldProperties source)
        {
            source.CopyValuesTo(this);
        }

        /// <summary>
        /// Keeps its own Poly2Ex built from the given contour. Alignment, borders, the empty flag
        /// and the Guid keep their defaults (zero, false, Guid.Empty).
        /// </summary>
        internal ElementPartFieldProperties(int index, Poly2Ex contour, ParentGridPart materialOwner)
        {
            polyEx = new Poly2Ex(contour);

            // Replaces the NoFill style from the field initializer, so a field made here starts
            // with a diagonal cross hatch.
            elementFillProps.FillStyle = FillStyle.DiagCross;

            this.materialOwner = materialOwner;
        }

        /// <summary>
        /// Any exception while reading is swallowed. Fields read before the failure keep their
        /// values and the rest stay at their defaults, including the initializer style objects if
        /// their reads did not complete.
        /// </summary>
        public ElementPartFieldProperties(SerializationInfo info, StreamingContext context)
        {
            try
            {
                elementFillProps = (HatchFillProperties) info.GetValue("elementFillProps", typeof(HatchFillProperties));
                elementLineProps = (LineProperties) info.GetValue("elementLineProps", typeof(LineProperties));
                texture = info.GetString("texture");
                useTransparency = info.GetBoolean("useTransparency");
                // The "as" cast leaves polyEx null if the stored value is missing or is not a
                // Poly2Ex.
                polyEx = info.GetValue("contour", typeof(Poly2Ex)) as Poly2Ex;
                empty = info.GetBoolean("empty");

                // Alignments are read back as integers and cast to the enum.
                rowAlignment = (GridAlignment)info.GetInt32("rowAlignment");
                colAlignment = (GridAlignment) info.GetInt32("colAlignment");

                fieldGuid = (Guid) info.GetValue("fieldGuid", typeof(Guid));

                // GetObjectData writes this as an int, so it is read as Int32 and cast back.
                materialOwner = (ParentGridPart)info.GetInt32("materialOwner");
                borderX = info.GetDouble("borderX");
                borderRight = info.GetDouble("borderRight");
                borderBottom = info.GetDouble("borderBottom");
                borderY = info.GetDouble("borderY");
            }
            catch {}
        }
        #endregion

        #region copy stuff

        /// <summary>
        /// Throws on null and does nothing when the destination is this instance. Otherwise it
        /// hands over to CopyValues, which sets every field of the destination.
        /// </summary>
        public void CopyValuesTo(ElementPartFieldProperties destination)
        {
            if (destination == null)
            {
                throw new BaseArgumentNullException(nameof(destination));
            }

            if (destination == this)
            {
                return;
            }

            var typedDest = destination as ElementPartFieldProperties;

            if (typedDest == null)
            {
                throw new BaseArgumentException("Parameter has not type 'ElementPartFieldProperties'.", nameof(destination));
            }

            CopyValues(typedDest);
        }

        /// <summary>
        /// Mirror of CopyValuesTo: it runs that method on the source with this instance as the
        /// destination.
        /// </summary>
        public void CopyValuesFrom(ElementPartFieldProperties source)
        {
            if (source == null)
            {
                throw new BaseArgumentNullException(nameof(source));
            }

            if (source == this)
            {
                return;
            }

            source.CopyValuesTo(this);
        }

        /// <summary>
        /// Goes through the copy constructor, so the clone gets its own line, fill and contour
        /// objects.
        /// </summary>
        public object Clone()
        {
            return new ElementPartFieldProperties(this);
        }

        #endregion

        #region properties

        /// <summary>
        /// Equals and GetHashCode ignore this flag.
        /// </summary>
        internal bool Empty
        {
            get { return empty; }
            set { empty = value; }
        }

        /// <summary>
        /// Get-only over a readonly field, so changes can only be made on the returned object
        /// itself.
        /// </summary>
        [AssignableProperty(typeof(Cad.CyAEC.ResourceHelper), "strElementLineProps")]
        public LineProperties ElementLineProps
        {
            [UsedImplicitly]
            get { return elementLineProps; }
        }

        [AssignableProperty(typeof(Cad.CyAEC.ResourceHelper), nameof(Cad.CyAEC.ResourceHelper.strElementFillProps))]
        public HatchFillProperties ElementFillProps
        {
            [UsedImplicitly]
            get { return elementFillProps; }
        }

        public bool UseTransparency
        {
            [UsedImplicitly]
            get { return useTransparency; }
            [UsedImplicitly]
            set { useTransparency = value; }
        }

        internal GridAlignment RowAlignment
        {
            get { return rowAlignment; }
            set
            {
                rowAlignment = value;
            }
        }

        internal GridAlignment ColAlignment
        {
            get { return colAlignment; }
            set
            {
                colAlignment = value;
            }
        }

        internal double BorderY
        {
            get { return borderY; }
            set { borderY = value; }
        }

        internal double BorderX
        {
            get { return borderX; }
            set { borderX = value; }
        }

        internal double BorderRight
        {
            get { return borderRight; }
            set { borderRight = value; }
        }

        internal double BorderBottom
        {
            get { return borderBottom; }
            set { borderBottom = value; }
        }

        internal Guid FieldGuid
        {
            get { return fieldGuid; }
            set { fieldGuid = value; }
        }

        internal ParentGridPart MaterialOwner
        {
            get { return materialOwner; }
            set { materialOwner = value; }
        }
        #endregion

        #region ISerializable

        /// <summary>
        /// MaterialOwner is written as an int to match the GetInt32 read; the alignments are
        /// written as enum values.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("elementFillProps", elementFillProps);
            info.AddValue("elementLineProps", elementLineProps);
            info.AddValue("texture", texture);
            info.AddValue("useTransparency", useTransparency);
            info.AddValue("contour", polyEx);
            info.AddValue("empty", empty);
            info.AddValue("rowAlignment", rowAlignment);
            info.AddValue("colAlignment", colAlignment);

            info.AddValue("borderX", borderX);
            info.AddValue("borderRight", borderRight);
            info.AddValue("borderBottom", borderBottom);
            info.AddValue("borderY", borderY);

            info.AddValue("fieldGuid", fieldGuid);

            info.AddValue("materialOwner", (int)materialOwner);
        }
        #endregion

        /// <summary>
        /// Line and fill styles are copied into the destination's existing objects, so references
        /// to them stay the same objects. This instance's polyEx must be non-null, because its
        /// CopyValuesTo is called unconditionally; the destination's contour is created first if it
        /// is missing.
        /// </summary>
        private void CopyValues(ElementPartFieldProperties properties)
        {
            elementLineProps.CopyValuesTo(properties.elementLineProps);
            elementFillProps.CopyValuesTo(properties.elementFillProps);
            properties.empty = empty;
            properties.texture = texture;
            properties.useTransparency = useTransparency;

            if (properties.polyEx == null)
            {
                properties.polyEx = new Poly2Ex();
            }

            polyEx.CopyValuesTo(properties.polyEx);

            properties.rowAlignment = rowAlignment;
            properties.colAlignment = colAlignment;

            properties.borderX = borderX;
            properties.borderY = borderY;
            properties.borderRight = borderRight;
            properties.borderBottom = borderBottom;
            properties.fieldGuid = fieldGuid;
            properties.materialOwner = materialOwner;
        }

        #region defaults

        /// <summary>
        /// Reads texture and transparency from the dialog's config category, falling back to
        /// string.Empty and false. The line and fill objects then read their own defaults, and the
        /// method always returns true.
        /// </summary>
        public bool ReadDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            CyConfigCategory cat = eventArgs.ConfigCategory;
            texture = cat.GetValue("texture", string.Empty);
            useTransparency = cat.GetValue("useTransparency", false);

            elementLineProps.ReadDefaults(eventArgs);
            elementFillProps.ReadDefaults(eventArgs);

            return true;
        }

        /// <summary>
        /// Returns false and writes nothing when the event carries no config category.
        /// </summary>
        public bool WriteDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            CyConfigCategory cat = eventArgs.ConfigCategory;
            if (cat == null)
            {
                return false;
            }
            cat.SetValue("texture", texture);
            cat.SetValue("useTransparency", useTransparency);

            elementLineProps.WriteDefaults(eventArgs);
            elementFillProps.WriteDefaults(eventArgs);

            return true;
        }
        #endregion

        #region inherited object methods

        /// <summary>
        /// The exact runtime types must match, so a derived-class instance never equals an instance
        /// of this class.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((ElementPartFieldProperties) obj);
        }

        /// <summary>
        /// Alignment, borders, Guid, the empty flag and the material owner play no part in
        /// equality.
        /// </summary>
        protected bool Equals(ElementPartFieldProperties other)
        {
            return Equals(elementLineProps, other.elementLineProps) && Equals(elementFillProps, other.elementFillProps) && string.Equals(texture, other.texture) && useTransparency.Equals(other.useTransparency) && Equals(polyEx, other.polyEx);
        }

        /// <summary>
        /// Hashes the same five values that Equals compares, so equal objects get equal hashes.
        /// Each step multiplies the running value by 397 and XORs in the next hash, for example 397
        /// ^ fillHash after a line hash of 1. unchecked lets the product wrap on overflow.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (elementLineProps != null ? elementLineProps.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (elementFillProps != null ? elementFillProps.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (texture != null ? texture.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ UseTransparency.GetHashCode();
                hashCode = (hashCode*397) ^ (polyEx != null ? polyEx.GetHashCode() : 0);
                return hashCode;
            }
        }
        #endregion

        /// <summary>
        /// Looser than Equals: a null argument gives false, and otherwise only transparency and
        /// contour are compared, the contour with NearEqual rather than exact equality. Styles and
        /// texture are ignored.
        /// </summary>
        public bool MainGeometryEquals(ElementPartFieldProperties other)
        {
            if (other == null)
            {
                return false;
            }

            if (useTransparency != other.useTransparency || !polyEx.NearEqual(other.polyEx))
            {
                return false;
            }

            return true;
        }
    }
}
