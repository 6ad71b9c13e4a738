/*
 * Grid field for one part of an element parts grid; it carries a properties object and an
 * identifying Guid on top of the base field geometry. The main constructor places the field at the
 * center of its 2D surface at z = 0, gives it a new Guid, stores the surface as MainSurface and
 * makes it Active. The copy constructor, and so Clone, builds a separate properties object but
 * keeps the source's Guid, so a clone keeps the same identity. CopyValuesTo copies the base values
 * and clones the properties but leaves the destination's Guid alone. GetObjectData and the
 * deserialization constructor write and read the same two keys.
 */
using System;
using System.Runtime.Serialization;
using Cad.CyAEC.Elements.Surfaces;
using Cad.CyCore;
using Cad.CyCore.Grids;
using Cad.CyGUI;
using Cad.CyGUI.Base;
using Cad.CyPlugIn;
using Cad.CyUtil;
using Cad.CyCore.V2D;
using Cad.CyMath.Geo2D;
using Cad.CyMath;

namespace Cad.PlugIns.SurfaceEditor.GridElements.Elements
{
    /// <summary>
    /// Implements the element part field of element parts grid
    /// </summary>
    [Serializable]
    public  class ElementPartField : GridField
    {
        #region Fields
        /// <summary>
		/// Element properties
		/// </summary>
		private ElementPartFieldProperties partFieldProperties;

		/// <summary>
        /// The element field guid
        /// </summary>
		private Guid fieldGuid;
		#endregion

        #region Properties
        /// <summary>
		/// The element field properties
		/// </summary>
		internal ElementPartFieldProperties PartFieldProperties
		{
			get { return this.partFieldProperties; }
			set { this.partFieldProperties = value; }
		}

        /// <summary>
        /// The element field guid
        /// </summary>
		internal Guid FieldGuid
		{
			get { return this.fieldGuid; }
			set { this.fieldGuid = value; }
		}
        #endregion

        #region Constructors
        /// <summary>
		/// Part of the parts grid with its surface, in row and column.
		/// </summary>
		internal ElementPartField(ElementPartFieldProperties properties, Poly2Ex surface, double width, double height, int row, int column)
			: base(width, height, new Vector3(surface.GetCenter().x, surface.GetCenter().y, 0.0), new double[2], new double[2], row, column)
		{
			this.partFieldProperties = properties;
			// Only this constructor creates a Guid; the copy constructor and the deserialization
			// constructor take the existing one over.
			this.fieldGuid = Guid.NewGuid();
			// The surface passed in is stored as is; its center also fixed the field position in
			// the base call.
			this.MainSurface = surface;
			this.State = FieldState.Active;
		}

		/// <summary>
		/// Deserialization constructor.
		/// </summary>
		protected ElementPartField(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// These key names must match the ones written in GetObjectData, or reading the field
			// throws.
			this.partFieldProperties = (ElementPartFieldProperties)info.GetValue("partFieldProperties", typeof(ElementPartFieldProperties));
			this.fieldGuid = (Guid)info.GetValue("fieldGuid", typeof(Guid));
		}

        /// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="source">The source object.</param>
		public ElementPartField(ElementPartField source)
			: base(source)
		{
			// The copy gets its own properties instance, built from the source's, so editing one
			// field's properties does not change the other's.
			this.partFieldProperties = new ElementPartFieldProperties(source.partFieldProperties);
            // The Guid is taken over, so a copy and its source report the same FieldGuid.
            this.fieldGuid = source.fieldGuid;
		}
        #endregion

        #region Clone methods

        /// <inheritdoc />
		public override void CopyValuesTo(GridField destination)
		{
			if (destination == null)
			{
				throw new BaseArgumentNullException("destination");
			}
            
			// Copying onto itself would clone its own properties for nothing, so it returns at
			// once.
			if (destination == this)
			{
				return;
			}

			base.CopyValuesTo(destination);

			// A destination that is a plain GridField gets only the base values; properties are
			// copied only between ElementPartField objects.
			ElementPartField partField = destination as ElementPartField;
			if (partField != null)
			{
				OnCopyValuesTo(partField);
			}
		}

		private void OnCopyValuesTo(ElementPartField destination)
		{
			// The destination receives a clone of the properties, but its FieldGuid stays as it
			// was.
			destination.partFieldProperties = this.partFieldProperties.Clone() as ElementPartFieldProperties;
		}
	
		/// <inheritdoc />
		public override void CopyValuesFrom(GridField source)
		{
			if (source == null)
			{
				throw new BaseArgumentNullException("source");
			}
            
			if (source == this)
			{
				return;
			}

			// The copy runs through the source's own CopyValuesTo, so what gets copied depends on
			// the source's runtime type.
			source.CopyValuesTo(this);
		}

        /// <inheritdoc />
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // Both values are stored under the keys that the deserialization constructor reads
            // back.
            info.AddValue("partFieldProperties", this.partFieldProperties);
            info.AddValue("fieldGuid", this.fieldGuid);
        }
		/// <inheritdoc />
		public override object Clone()
		{
			// Built through the copy constructor, so the clone keeps this field's Guid.
			return new ElementPartField(this);
		}
		#endregion
    }
}
