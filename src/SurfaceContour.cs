/*
 * Subclasses the library's SurfaceContour so that plug-in surfaces create and clone their own
 * contour type.
 */
using System;
using System.Runtime.Serialization;
using Cad.CyCore;
using Cad.CyGUI.Base;
using Cad.CyMath.Geo3D;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.Surfaces;

namespace Cad.PlugIns.SurfaceEditor
{
	[Serializable]
	public class SurfaceContour : Cad.CyAEC.Elements.Surfaces.SurfaceContour
	{
		public SurfaceContour (Guid refGuid) : base (refGuid)
		{
		}

		public SurfaceContour (Cad.CyAEC.Elements.Surfaces.SurfaceContour source) : base (source)
		{
		}
		
		public SurfaceContour (SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}
		
		/// <summary>
		/// Goes through the copy constructor, so the clone is again this derived type.
		/// </summary>
		public object Clone ()
		{
			return new SurfaceContour (this);
		}
	}
}
