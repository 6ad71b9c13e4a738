// Stand-in for the CAD system (not the real SDK): the host program. `mono CadHost.exe PLUGIN.dll` loads the plug-in,
// shows the main window and runs the commands read from standard input, one a line, on the window's thread.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Cad.CyAEC;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.Grids;
using Cad.CyAEC.Elements.Surfaces;
using Cad.CyCore;
using Cad.CyCore.Grids;
using Cad.CyAEC.Materials;
using Cad.CyCore.PlugIn;
using Cad.CyCore.Tools;
using Cad.CyGUI.Base;
using Cad.CyMath;
using Cad.CyMath.Geo3D;
using Cad.CyPlugIn;
using Cad.CyUtil.IO;
using Cad.CyVisu.Public;
using Application = Cad.CyCore.Application;

namespace Cad.Host
{
    public static class Program
    {
        private static PlugInHost host;
        private static MainWindow window;

        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: mono CadHost.exe PLUGIN.dll");
                return 2;
            }
            string plugInFile = Path.GetFullPath(args[0]);
            string plugInDir = Path.GetDirectoryName(plugInFile);
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                string file = Path.Combine(plugInDir, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
            System.Windows.Forms.Application.EnableVisualStyles();
            // An exception on the window's thread (a dialog, the panel, a tool) is printed as a command's is.
            System.Windows.Forms.Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            System.Windows.Forms.Application.ThreadException += (sender, e) => PrintError(e.Exception);
            window = new MainWindow();
            Application.MDIParent = window;
            window.Shown += (sender, e) => Start(plugInFile, plugInDir);
            System.Windows.Forms.Application.Run(window);
            return 0;
        }

        private static void Start(string plugInFile, string plugInDir)
        {
            GlobalConfig.DataPath = Path.Combine(plugInDir, "Data");
            IOManager.IORegistry[CyFileType.Profile].DefaultPaths.Add(new IOPath(Path.Combine(GlobalConfig.DataPath, "Profiles")));
            host = new PlugInHost();
            try
            {
                host.LoadPlugIns(plugInFile);
            }
            catch (Exception e)
            {
                Console.WriteLine("plug-in refused: " + (e.InnerException ?? e).GetType().Name);
                window.Close();
                return;
            }
            GlobalConfig.LoadSettings();
            Application.BaseProps.ReadDefaults();
            Application.DocManager.NewDocument();
            Console.WriteLine("loaded " + string.Join(", ", host.PlugIns.Select(p => p.Name)));
            new Thread(ReadCommands) { IsBackground = true }.Start();
        }

        // Reads the commands; the next line is taken once the commands before it have finished,
        // or one of them waits in a modal dialog.
        private static void ReadCommands()
        {
            var pending = new List<ManualResetEvent>();
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                if (line == "quit")
                {
                    break;
                }
                var done = new ManualResetEvent(false);
                pending.Add(done);
                string command = line;
                window.BeginInvoke((Action)(() =>
                {
                    try
                    {
                        Run(command);
                    }
                    catch (Exception e)
                    {
                        PrintError(e);
                    }
                    finally
                    {
                        done.Set();
                    }
                }));
                while (true)
                {
                    pending.RemoveAll(p => p.WaitOne(0));
                    if (pending.Count == 0 || ModalForm() != null)
                    {
                        break;
                    }
                    Thread.Sleep(20);
                }
            }
            WaitHandle.WaitAll(pending.Count > 0 ? pending.ToArray() : new WaitHandle[] { new ManualResetEvent(true) }, 2000);
            window.BeginInvoke((Action)(() => window.Close()));
        }

        private static void PrintError(Exception e)
        {
            Console.WriteLine("error: " + (e.InnerException ?? e).Message);
        }

        private static Form ModalForm()
        {
            return (Form)window.Invoke((Func<Form>)(() =>
                System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && f.DialogResult == DialogResult.None)));
        }

        private static void Run(string line)
        {
            string[] words = line.Split(new[] { ' ' }, 2);
            string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
            Document document = Application.ActiveDocument;
            switch (words[0])
            {
                case "tools":
                    host.GetToolPaths().ForEach(Console.WriteLine);
                    break;
                case "menus":
                    host.MenuEntries.ForEach(m => Console.WriteLine(m.Text));
                    break;
                case "tool":
                    ToolsData topLevel;
                    ToolsData tool = host.FindTool(rest, out topLevel);
                    if (tool == null)
                    {
                        Console.WriteLine("no tool " + rest);
                        break;
                    }
                    Console.WriteLine("tool " + rest);
                    tool.PerformClick(Application.ActiveView, topLevel.Guid);
                    PrintToolState();
                    break;
                case "menu":
                    PlugInMenuEntry entry = host.MenuEntries.FirstOrDefault(m => m.Text == rest);
                    if (entry == null)
                    {
                        Console.WriteLine("no menu " + rest);
                        break;
                    }
                    Console.WriteLine("menu " + rest);
                    entry.PerformClick(Application.ActiveView);
                    break;
                case "point":
                    Vector3 point = ParsePoint(rest);
                    Console.WriteLine("point " + Format(point));
                    document.ToolStack.Click(point, SnapAt(document, point));
                    PrintToolState();
                    break;
                case "move":
                    Vector3 moved = ParsePoint(rest);
                    Tool moving = document.ToolStack.ActiveTool;
                    document.ToolStack.MouseMove(moved);
                    Console.WriteLine("move " + Format(moved) + "; status: " + Application.StatusbarText);
                    PrintCursor(document, moving);
                    break;
                case "key":
                    Console.WriteLine("key " + rest);
                    document.ToolStack.KeyDown((Keys)Enum.Parse(typeof(Keys), rest, true));
                    PrintToolState();
                    break;
                case "done":
                    Console.WriteLine("done");
                    document.ToolStack.Done();
                    PrintToolState();
                    break;
                case "ok":
                case "cancel":
                    CloseDialog(words[0] == "ok");
                    break;
                case "objects":
                    foreach (BaseObject baseObject in document.Objects)
                    {
                        Console.WriteLine(Describe(baseObject));
                    }
                    break;
                case "save":
                    Application.DocManager.SaveDocument(document, rest);
                    Console.WriteLine("saved " + rest);
                    break;
                case "open":
                    Application.DocManager.OpenDocument(rest);
                    Console.WriteLine("opened " + rest + ": " + Application.ActiveDocument.Objects.Count + " objects");
                    break;
                case "settings":
                    BaseProperties properties = Application.BaseProps.FindRegistered(rest);
                    if (properties == null)
                    {
                        Console.WriteLine("no settings " + rest);
                        break;
                    }
                    Console.WriteLine("settings " + rest);
                    DialogResult result = properties.ShowDialog(window);
                    if (result == DialogResult.OK)
                    {
                        Application.BaseProps.WriteDefaults(properties);
                    }
                    Console.WriteLine("settings " + rest + ": " + result);
                    break;
                case "drop":
                    Drop(document, rest.Split(' '));
                    break;
                default:
                    Console.WriteLine("unknown command " + words[0]);
                    break;
            }
        }

        private static void PrintToolState()
        {
            Tool active = Application.ActiveDocument.ToolStack.ActiveTool;
            Console.WriteLine("active tool: " + (active == null ? "none" : active.GetType().Name)
                              + "; status: " + Application.StatusbarText);
        }

        // The box of what the tool's cursor drew beside its crosswire; nothing where it drew nothing else.
        private static void PrintCursor(Document document, Tool tool)
        {
            var viewMap = document.ActiveView?.ViewMap as ViewMap3D;
            if (tool == null || viewMap == null)
            {
                return;
            }
            List<Vector3> drawn = viewMap.VisuObjects.SelectMany(v => Drawn(v, tool.CurrentPoint)).ToList();
            if (drawn.Count > 0)
            {
                BBox3 box = BBox3.FromPoints(drawn);
                Console.WriteLine("cursor: " + Format(box.min) + ".." + Format(box.max));
            }
        }

        // The points of the lines and faces drawn, less the crosswire's lines (length 2 CrosswireSize, centred on it).
        private static IEnumerable<Vector3> Drawn(VisuObject3D visuObject, Vector3 crosswire)
        {
            IEnumerable<Vector3> points = visuObject.Lines3D
                .Where(l => ((l.p1 + l.p2) / 2.0 - crosswire).Length > 1E-09 || Math.Abs(l.Length - 2 * Cad.CyCore.Cursors.Cursor.CrosswireSize) > 1E-09)
                .SelectMany(l => new[] { l.p1, l.p2 });
            if (visuObject is VisuFaces3D faces)
            {
                points = points.Concat(faces.Vertices);
            }
            return points.Concat(visuObject.Children.SelectMany(c => Drawn(c, crosswire)));
        }

        // Presses OK or Cancel of the open modal dialog, as its buttons would.
        private static void CloseDialog(bool ok)
        {
            Form dialog = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && f.DialogResult == DialogResult.None);
            if (dialog == null)
            {
                Console.WriteLine("no dialog open");
                return;
            }
            Console.WriteLine((ok ? "ok: " : "cancel: ") + dialog.Text);
            CyPageDialog pageDialog = dialog as CyPageDialog;
            if (pageDialog != null)
            {
                if (ok)
                {
                    pageDialog.PressOk();
                }
                else
                {
                    pageDialog.PressCancel();
                }
            }
            else if ((ok ? dialog.AcceptButton : dialog.CancelButton) is IButtonControl button)
            {
                button.PerformClick();
            }
            else
            {
                dialog.DialogResult = ok ? DialogResult.OK : DialogResult.Cancel;
            }
        }

        // The document's surfaces that hold the point; nothing there: the tool offers the plane through the point.
        private static SnapInfo SnapAt(Document document, Vector3 point)
        {
            var snapInfo = new SnapInfo();
            foreach (BaseSurfaceArea surface in document.Objects.OfType<BaseSurfaceArea>())
            {
                foreach (Poly3Ex contour in surface.Contours)
                {
                    if (contour.Contours.Count == 0)
                    {
                        continue;
                    }
                    Plane plane = contour[0].GetPolygonPlane();
                    if (Math.Abs(plane.Distance(point)) < 1E-06 && contour[0].IsPointInside(point, true, true))
                    {
                        snapInfo.Add(new SnapInfoItem(surface.GetVisualizationObject(), plane, contour.Triangulate(), 0));
                    }
                }
            }
            return snapInfo;
        }

        // The host's part of a drag and drop: material NAME with a W x H m texture, dropped at the point.
        private static void Drop(Document document, string[] args)
        {
            Vector3 point = ParsePoint(string.Join(" ", args.Skip(3)));
            SnapInfo snap = SnapAt(document, point);
            BaseObject target = snap.Select(s => document.FindBaseObjectByGuid(s.SnapObject3D.GUID)).LastOrDefault(o => o != null);
            if (target == null)
            {
                Console.WriteLine("drop: no object at " + Format(point));
                return;
            }
            AECMaterial material = AECManager.MaterialDatabase.CreateMaterial(args[0], false, true);
            material.VisuMaterial.BaseTexture = SceneManager.CreateBaseTexture();
            material.VisuMaterial.BaseTexture.Name = args[0];
            material.VisuMaterial.BaseTexture.PhysicalWidth = double.Parse(args[1], CultureInfo.InvariantCulture);
            material.VisuMaterial.BaseTexture.PhysicalHeight = double.Parse(args[2], CultureInfo.InvariantCulture);
            target.UpdateModified(new BaseObjectEventArgs(target, BaseObjectEventDescription.ApplyMaterial,
                                                          new BaseObjectEventDroppedMaterial(material.VisuMaterial, point)));
            Console.WriteLine("drop " + args[0] + " on " + target.GetType().Name);
        }

        private static string Describe(BaseObject baseObject)
        {
            string text = baseObject.GetType().Name;
            BaseSurfaceArea surface = baseObject as BaseSurfaceArea;
            if (surface == null)
            {
                return text;
            }
            BBox3 box = surface.Contours.GetBBox();
            text += " name=\"" + surface.Props.ObjectName + "\" area=" + Format(surface.Contours.Area)
                    + " bbox=" + Format(box.min) + ".." + Format(box.max);
            BaseGridElement grid = surface as BaseGridElement;
            if (grid != null)
            {
                List<GridField> fields = grid.Rows.SelectMany(r => r.Fields.GridFields).ToList();
                return text + " rows=" + grid.Rows.Count + " columns=" + grid.Columns.Count + " fields=" + fields.Count
                       + " materials=" + string.Join(",", fields.Select(f => (f as AECGridField)?.VisualizationMaterials.FirstOrDefault()?.Name));
            }
            return text + " width=" + Format(surface.Props.Width) + " height=" + Format(surface.Props.Height)
                   + " thickness=" + Format(surface.Props.Thickness);
        }

        private static Vector3 ParsePoint(string text)
        {
            double[] v = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                             .Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(v[0], v[1], v[2]);
        }

        private static string Format(double value)
        {
            return Math.Round(value, 4).ToString(CultureInfo.InvariantCulture);
        }

        private static string Format(Vector3 v)
        {
            return "(" + Format(v.x) + " " + Format(v.y) + " " + Format(v.z) + ")";
        }
    }
}
