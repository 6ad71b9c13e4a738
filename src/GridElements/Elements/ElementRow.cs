/*
 * Grid row type for element grids that adds nothing to GridRowBase except its own class version.
 */
using System;
using System.Runtime.Serialization;
using Cad.CyCore.Grids;
using Cad.CyGUI.Base;
using Cad.CyUtil.Attributes;
using Exception = System.Exception;

namespace Cad.PlugIns.SurfaceEditor.GridElements.Elements
{
    [Serializable]
    [ClassVersion(CurrentVersion)]
    public class ElementRow : GridRowBase
    {
        private const int CurrentVersion = 1;

        public ElementRow() { }

        public ElementRow(ElementRow source) : base(source) { }

        public ElementRow(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Built through the copy constructor, so a clone stays an ElementRow rather than a base
        /// row.
        /// </summary>
        public override object Clone()
        {
            return new ElementRow(this);
        }
    }
}
