// Stand-in for the CAD system (not the real SDK): the interactive tools of Cad.CyCore.Tools (tool base class, tool stack that the host drives, point, rectangle, polygon and plane tools, point constraints).
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Cad.CyCore.Collections;
using Cad.CyMath;
using Cad.CyMath.Geo3D;

namespace Cad.CyCore.Tools
{
    [Flags]
    public enum ToolFlags
    {
        None = 0,
        NoOpenGLForThisTool = 1
    }

    // An interactive tool. The host drives it through the document's ToolStack (Click, MouseMove, KeyDown, Done).
    public partial class Tool
    {
        // Several names of the SDK's versions stand for one value each.
        public enum Result
        {
            Updated = 0,
            Continue = 0,
            Finished = 1,
            Done = 1,
            FinishedAndDataPending = 2,
            Finish = 2,
            Aborted = 3
        }

        public enum ExclusiveMode
        {
            Exclusive,
            NonExclusive,
            Enable
        }

        protected Document document;
        protected BFoil foil;
        protected string undoText;
        protected Cad.CyCore.Cursors.Cursor cursor;
        protected ExclusiveMode exclusiveMode;

        // Where set, clicked points are put onto the working plane (z = 0) unless a constraint places them.
        protected bool restrictToWorkingPlane = true;
        protected ToolFlags flags;

        // Control with the tool's options; the host shows it while the tool is active.
        protected Control optionsControl;

        // What the tool hands on to the tool below it when it ends with FinishedAndDataPending.
        protected object resultingObject;

        // The last point clicked or moved to (after the constraints) and its view.
        protected Vector3 currentPoint;
        protected IViewMapGeo currentViewMap;

        private readonly ToolConstraintStack toolConstraintStack = new ToolConstraintStack();

        public Tool(Document document, BFoil foil, string undoText, Cad.CyCore.Cursors.Cursor cursor, ExclusiveMode exclusiveMode)
        {
            this.document = document;
            this.foil = foil;
            this.undoText = undoText;
            this.cursor = cursor;
            this.exclusiveMode = exclusiveMode;
        }

        public Document Document
        {
            get { return document; }
        }

        public BFoil Foil
        {
            get { return foil; }
        }

        public string UndoText
        {
            get { return undoText; }
        }

        public Cad.CyCore.Cursors.Cursor Cursor
        {
            get { return cursor; }
        }

        public ExclusiveMode Mode
        {
            get { return exclusiveMode; }
        }

        public ToolFlags Flags
        {
            get { return flags; }
        }

        public Control OptionsControl
        {
            get { return optionsControl; }
        }

        public object ResultingObject
        {
            get { return resultingObject; }
            set { resultingObject = value; }
        }

        // What the last click hit; the host sets it with the click.
        public SnapInfo SnapInfo { get; set; } = new SnapInfo();

        public Vector3 CurrentPoint
        {
            get { return currentPoint; }
        }

        public ToolConstraintStack ToolConstraintStack
        {
            get { return toolConstraintStack; }
        }

        // The properties objects (settings) the tool works with.
        public virtual BasePropertiesCollList Properties
        {
            get { return new BasePropertiesCollList(); }
        }

        // A point of the user (after the constraints).
        protected virtual Result TransferPoint(Vector3 point)
        {
            return Result.Updated;
        }

        public virtual Result OnMouseMove(object sender, MouseEventArgs e, IViewMapGeo viewMap)
        {
            return Result.Updated;
        }

        // Return ends the input (Finished), Escape aborts the tool (Finish(true)).
        public virtual Result OnKeyDown(object sender, KeyEventArgs e, IViewMapGeo viewMap)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    return Result.Finished;
                case Keys.Escape:
                    return Finish(true);
                default:
                    return Result.Updated;
            }
        }

        // Ends the input; aborted: the tool is cancelled.
        public virtual Result Finish(bool aborted)
        {
            return aborted ? Result.Aborted : Result.Finished;
        }

        // The tool's "done" menu entry: ends the input and the tool.
        public virtual void Menu_DoneClick(object sender, EventArgs e)
        {
            Result result = Finish(false);
            if (result != Result.Updated && document != null && document.ToolStack.ActiveTool == this)
            {
                document.ToolStack.Pop(result);
            }
        }

        // The tool below handed on its ResultingObject (set before this is called).
        public virtual void OnDataReceived(Result result)
        {
        }

        // The tool became the active one (pushed, or the tool above it ended).
        public virtual void OnActivate()
        {
            SetStatusbarText();
        }

        // The tool was taken from the stack.
        public virtual void OnDeactivate(Result result)
        {
        }

        public virtual void SetStatusbarText()
        {
            Application.StatusbarText = undoText ?? string.Empty;
        }

        // The cursor is about to be drawn anew in the view.
        public virtual void ModifyCursorOnReplace(IViewMapGeo viewMap)
        {
        }

        public void UpdateAllViews(ViewUpdateReason reason)
        {
            document?.UpdateAllViews(reason);
        }

        protected virtual void CreateDefaultCursor(bool withFaces)
        {
            cursor = new Cad.CyCore.Cursors.Cursor(this);
        }

        // The point as the tool takes it: constraints first, else the working plane where restricted.
        internal Vector3 ConstrainPoint(Vector3 point)
        {
            if (toolConstraintStack.Count > 0)
            {
                return toolConstraintStack.Apply(point);
            }

            return restrictToWorkingPlane ? new Vector3(point.x, point.y, 0.0) : new Vector3(point);
        }

        // The normal of the plane the tool's points are put on: its plane constraint's, else +Z.
        internal Vector3 PlaneNormal
        {
            get { return (toolConstraintStack.Top as ToolConstraintPlane)?.Plane?.Normal ?? new Vector3(0, 0, 1); }
        }

        internal void SetCurrent(Vector3 point, IViewMapGeo viewMap)
        {
            currentPoint = point;
            currentViewMap = viewMap;
        }

        internal Result InvokeTransferPoint(Vector3 point)
        {
            return TransferPoint(point);
        }
    }

    // The active tools of a document; the top one gets the input. The host drives the tools through it.
    public partial class ToolStack
    {
        private readonly List<Tool> tools = new List<Tool>();

        public ToolStack(Document document)
        {
            Document = document;
        }

        // Raised when another tool became the active one (or the last one ended).
        public event EventHandler ActiveToolChanged;

        public Document Document { get; }

        public int Count
        {
            get { return tools.Count; }
        }

        public Tool ActiveTool
        {
            get { return tools.Count > 0 ? tools[tools.Count - 1] : null; }
        }

        public IList<Tool> Tools
        {
            get { return tools.AsReadOnly(); }
        }

        // Puts the tool on top; activate: it gets the input now.
        public void Push(Tool tool, bool activate)
        {
            if (tool == null)
            {
                throw new ArgumentNullException(nameof(tool));
            }

            tools.Add(tool);
            if (activate)
            {
                tool.OnActivate();
            }

            ActiveToolChanged?.Invoke(this, EventArgs.Empty);
        }

        // Takes the top tool off. FinishedAndDataPending: its ResultingObject goes to the tool below
        // (ResultingObject set, then OnDataReceived).
        public Tool Pop(Tool.Result result)
        {
            Tool tool = ActiveTool;
            if (tool == null)
            {
                return null;
            }

            tools.RemoveAt(tools.Count - 1);
            tool.OnDeactivate(result);
            Tool below = ActiveTool;
            if (below != null)
            {
                if (result == Tool.Result.FinishedAndDataPending)
                {
                    below.ResultingObject = tool.ResultingObject;
                    below.OnDataReceived(result);
                }

                if (ActiveTool == below)
                {
                    below.OnActivate();
                }
            }
            else
            {
                Application.StatusbarText = string.Empty;
            }

            ActiveToolChanged?.Invoke(this, EventArgs.Empty);
            return tool;
        }

        // Aborts all tools.
        public void Clear()
        {
            while (tools.Count > 0)
            {
                Pop(Tool.Result.Aborted);
            }
        }

        // A click at the world point (snapInfo: what it hit). Returns the tool's answer.
        public Tool.Result Click(Vector3 point, SnapInfo snapInfo)
        {
            return Click(DefaultViewMap, point, snapInfo);
        }

        public Tool.Result Click(IViewMapGeo viewMap, Vector3 point, SnapInfo snapInfo)
        {
            Tool tool = ActiveTool;
            if (tool == null)
            {
                return Tool.Result.Updated;
            }

            tool.SnapInfo = snapInfo ?? new SnapInfo();
            Vector3 constrained = tool.ConstrainPoint(point);
            tool.SetCurrent(constrained, viewMap);
            Tool.Result result = tool.InvokeTransferPoint(new Vector3(constrained));
            HandleResult(tool, result);
            return result;
        }

        // The cursor moved to the world point.
        public Tool.Result MouseMove(Vector3 point)
        {
            return MouseMove(DefaultViewMap, point);
        }

        public Tool.Result MouseMove(IViewMapGeo viewMap, Vector3 point)
        {
            Tool tool = ActiveTool;
            if (tool == null)
            {
                return Tool.Result.Updated;
            }

            Vector3 constrained = tool.ConstrainPoint(point);
            tool.SetCurrent(constrained, viewMap);
            Tool.Result result = tool.OnMouseMove(this, new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0), viewMap);
            if (ActiveTool == tool)
            {
                (viewMap as ViewMap3D)?.ClearVisuObjects();
                tool.ModifyCursorOnReplace(viewMap);
                tool.Cursor?.Draw3D(viewMap, constrained);
            }

            HandleResult(tool, result);
            return result;
        }

        public Tool.Result KeyDown(Keys key)
        {
            return KeyDown(DefaultViewMap, key);
        }

        public Tool.Result KeyDown(IViewMapGeo viewMap, Keys key)
        {
            Tool tool = ActiveTool;
            if (tool == null)
            {
                return Tool.Result.Updated;
            }

            Tool.Result result = tool.OnKeyDown(this, new KeyEventArgs(key), viewMap);
            HandleResult(tool, result);
            return result;
        }

        // The "done" menu entry of the active tool.
        public void Done()
        {
            ActiveTool?.Menu_DoneClick(this, EventArgs.Empty);
        }

        // A tool that ended (Finished, FinishedAndDataPending, Aborted) is taken off, if it is still on top.
        public void HandleResult(Tool tool, Tool.Result result)
        {
            if (result != Tool.Result.Updated && tool != null && ActiveTool == tool)
            {
                Pop(result);
            }
        }

        private IViewMapGeo DefaultViewMap
        {
            get { return Document?.ActiveView?.ViewMap; }
        }
    }

    // A tool that takes a number of points.
    public partial class ToolNPoints : Tool
    {
        private readonly List<Vector3> points = new List<Vector3>();

        public ToolNPoints(Document document, BFoil foil, string undoText, Cad.CyCore.Cursors.Cursor cursor, ExclusiveMode exclusiveMode, int numberOfPoints)
            : base(document, foil, undoText, cursor, exclusiveMode)
        {
            NumberOfPoints = numberOfPoints;
            if (cursor == null)
            {
                CreateDefaultCursor(false);
            }
        }

        public int NumberOfPoints { get; }

        public List<Vector3> Points
        {
            get { return points; }
        }

        // The number of points taken so far.
        public int Count
        {
            get { return points.Count; }
        }

        // Takes the point; Finished once all points are there.
        protected override Result TransferPoint(Vector3 point)
        {
            points.Add(new Vector3(point));
            return points.Count >= NumberOfPoints ? Result.Finished : Result.Updated;
        }
    }

    public partial class ToolOnePoint : ToolNPoints
    {
        public ToolOnePoint(Document document, BFoil foil, string undoText, Cad.CyCore.Cursors.Cursor cursor, ExclusiveMode exclusiveMode)
            : base(document, foil, undoText, cursor, exclusiveMode, 1)
        {
        }
    }

    // A rectangle by two corners.
    public partial class ToolRectangle : ToolNPoints
    {
        public enum RectType
        {
            None,
            Arbitrary
        }

        public ToolRectangle(Document document, BFoil foil, string undoText, Cad.CyCore.Cursors.Cursor cursor, ExclusiveMode exclusiveMode, int numberOfPoints, RectType rectType)
            : base(document, foil, undoText, cursor, exclusiveMode, numberOfPoints)
        {
            RectangleType = rectType;
        }

        public RectType RectangleType { get; }

        // A second corner that spans no area with the first is not taken: the tool waits for another.
        protected override Result TransferPoint(Vector3 point)
        {
            if (Points.Count == 1 && !Poly3.CreateShapeRectangular(Points[0], point, PlaneNormal).IsValid)
            {
                return Result.Updated;
            }

            return base.TransferPoint(point);
        }

        protected override void CreateDefaultCursor(bool withFaces)
        {
            cursor = new Cad.CyCore.Cursors.CursorRectangle(this, withFaces);
        }
    }

    // A polygon, point by point: it ends when a point is clicked on its first point, with Return, or "done",
    // once its points span an area; until then it waits for points.
    public partial class ToolPolygon : Tool
    {
        public enum PolyType
        {
            Surface,
            Polyline
        }

        private Poly3 poly = new Poly3();

        // The plane the polygon is drawn in (set by the tools that choose one).
        protected Plane referencePlane;

        public ToolPolygon(Document document, BFoil foil, string undoText, Cad.CyCore.Cursors.Cursor cursor, ExclusiveMode exclusiveMode, PolyType polyType)
            : base(document, foil, undoText, cursor, exclusiveMode)
        {
            Type = polyType;
        }

        public PolyType Type { get; }

        public Poly3 Poly
        {
            get { return poly; }
        }

        public Plane ReferencePlane
        {
            get { return referencePlane; }
        }

        public int Count
        {
            get { return poly.Points.Count; }
        }

        protected override Result TransferPoint(Vector3 point)
        {
            if (poly.Points.Count > 0 && (point - poly.Points[0]).Length < 1e-6)
            {
                if (!poly.IsValid)
                {
                    return Result.Updated;
                }

                poly.Closed = Type == PolyType.Surface;
                return Result.Finished;
            }

            if (poly.Points.Count > 0 && (point - poly.Points[poly.Points.Count - 1]).Length < 1e-9)
            {
                return Result.Updated;
            }

            poly.Points.Add(new Vector3(point));
            return Result.Updated;
        }

        public override Result OnKeyDown(object sender, KeyEventArgs e, IViewMapGeo viewMap)
        {
            Result result = base.OnKeyDown(sender, e, viewMap);
            if (result == Result.Finished)
            {
                if (!poly.IsValid)
                {
                    return Result.Updated;
                }

                poly.Closed = Type == PolyType.Surface;
            }

            return result;
        }

        public override void Menu_DoneClick(object sender, EventArgs e)
        {
            if (poly.IsValid)
            {
                base.Menu_DoneClick(sender, e);
            }
        }

        public override Result Finish(bool aborted)
        {
            if (!aborted)
            {
                poly.Closed = Type == PolyType.Surface;
            }

            return base.Finish(aborted);
        }

        protected override void CreateDefaultCursor(bool withFaces)
        {
            cursor = new Cad.CyCore.Cursors.CursorPolygon(this);
        }
    }

    // Chooses a plane: that of the surface clicked (SnapInfo), else the plane through the point with normal +Z.
    // The plane is the ResultingObject, handed on to the tool below.
    public partial class ToolChoosePlane : Tool
    {
        public ToolChoosePlane(Document document, BFoil foil, string undoText)
            : base(document, foil, undoText, null, ExclusiveMode.NonExclusive)
        {
            restrictToWorkingPlane = false;
            cursor = new Cad.CyCore.Cursors.CursorChoosePlane(this);
        }

        public Plane ChosenPlane { get; protected set; }

        protected override Result TransferPoint(Vector3 point)
        {
            Plane plane = null;
            SnapInfo snapInfo = SnapInfo;
            if (snapInfo != null)
            {
                foreach (SnapInfoItem item in snapInfo)
                {
                    if (item.SnapPlane != null)
                    {
                        plane = new Plane(item.SnapPlane);
                        break;
                    }
                }
            }

            if (plane == null && point == null)
            {
                return Result.Updated;
            }

            ChosenPlane = plane ?? new Plane(new Vector3(0, 0, 1), new Vector3(point));
            ResultingObject = ChosenPlane;
            return Result.FinishedAndDataPending;
        }
    }

    // Places the points of a tool (see Tool.ToolConstraintStack).
    public abstract partial class ToolConstraint
    {
        public abstract Vector3 Apply(Vector3 point);
    }

    // Points land on the plane (perpendicular projection).
    public partial class ToolConstraintPlane : ToolConstraint
    {
        public ToolConstraintPlane(Plane plane)
        {
            Plane = plane;
        }

        public Plane Plane { get; }

        public override Vector3 Apply(Vector3 point)
        {
            return Plane == null ? new Vector3(point) : Plane.Project(point);
        }
    }

    // Points land on the plane of a surface of the document.
    public partial class ToolConstraintSurfacePlane : ToolConstraintPlane
    {
        public ToolConstraintSurfacePlane(Plane plane, Document document)
            : base(plane)
        {
            Document = document;
        }

        public Document Document { get; }
    }

    public partial class ToolConstraintStack
    {
        private readonly List<ToolConstraint> constraints = new List<ToolConstraint>();

        public int Count
        {
            get { return constraints.Count; }
        }

        public ToolConstraint Top
        {
            get { return constraints.Count > 0 ? constraints[constraints.Count - 1] : null; }
        }

        public void Push(ToolConstraint constraint)
        {
            constraints.Add(constraint);
        }

        public ToolConstraint Pop()
        {
            if (constraints.Count == 0)
            {
                return null;
            }

            ToolConstraint top = constraints[constraints.Count - 1];
            constraints.RemoveAt(constraints.Count - 1);
            return top;
        }

        public void Clear()
        {
            constraints.Clear();
        }

        // The point after all constraints, the bottom one first.
        public Vector3 Apply(Vector3 point)
        {
            Vector3 result = new Vector3(point);
            foreach (ToolConstraint constraint in constraints)
            {
                result = constraint.Apply(result);
            }

            return result;
        }
    }
}
