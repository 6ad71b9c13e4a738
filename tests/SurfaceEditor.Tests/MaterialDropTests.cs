/*
 * Tests dropping a material on a raster element, once through the host program's commands and
 * twice in process. InProcess builds a 4 x 3 element as the insertion tool does and sends the drop
 * as an ApplyMaterial modification event. A drop on a field gives that field's part the material
 * and rescales its texture transform. A drop outside every field leaves all materials and scales
 * as they were.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cad.CyAEC;
using Cad.CyAEC.Materials;
using Cad.CyCore;
using Cad.CyCore.Tools;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo3D;
using Cad.CyVisu.Public;
using Cad.PlugIns.SurfaceEditor;
using Cad.PlugIns.SurfaceEditor.GridElements.Elements;
using Cad.PlugIns.SurfaceEditor.GridElements.Grid;
using Cad.PlugIns.SurfaceEditor.GridElements.Tools;
using PlaneSelection;
using Xunit;

namespace SurfaceEditor.Tests
{
    public class MaterialDropTests
    {
        [Fact]
        public void DropOnARasterElementGoesToTheElementAndOffItToNothing()
        {
            // Inserts a 4 x 3 element by command lines, then drops Brick at (3 1 0), inside it,
            // and at (30 1 0), outside it; each drop also carries the same 0.5 and 0.25 that
            // InProcess.Drop gives the texture.
            string output = CadHostRun.Run("tool Surface editor/Raster/Rectangle", "point 0 0 0", "point 0 0 0", "point 4 3 0",
                                           "point 2 1 0", "ok", "drop Brick 0.5 0.25 3 1 0", "drop Brick 0.5 0.25 30 1 0");

            Assert.Contains("drop Brick on SurfaceGridElement", output);
            Assert.Contains("drop: no object at (30 1 0)", output);
        }

        [Fact]
        public void DropOnTheSecondFieldGivesItsPartTheMaterialAndScalesItsTextureToTheTextureSize()
        {
            SurfaceGridElement element = InProcess.NewRasterElement();

            InProcess.Drop(element, new Vector3(3.0, 1.0, 0.0));

            // Besides the field, FindFieldAt gives through out the part under the point, whose
            // MaterialId indexes the field's facade materials and texture transforms.
            SurfaceGridElementField field = element.FindFieldAt(new Vector3(3.0, 1.0, 0.0), out ElementPartField part, out _);
            Assert.Equal(1, field.IndexY);
            IMaterial material = field.ElementFacadeProps.Materials[part.MaterialId].VisuMaterial;
            Assert.Equal("Brick", material.Name);
            Assert.Equal(0.5, material.BaseTexture.PhysicalWidth);
            // The scales 2 and 4 equal 1 / 0.5 and 1 / 0.25, the reciprocals of the texture's
            // physical width and height.
            Assert.Equal(new[] { 2.0, 4.0 }, TextureScale(field, part.MaterialId));
        }

        [Fact]
        public void DropOffEveryFieldChangesNothing()
        {
            SurfaceGridElement element = InProcess.NewRasterElement();
            // DistanceLeft 0.5 leaves a strip along the left edge with no field; rebuilding the
            // grid and the element puts (0.25, 1.5) in that strip.
            element.ElementProps.DistanceLeft = 0.5;
            element.ElementProps.BuildCrossGrid();
            element.Rebuild(true);
            // The fields are collected before the drop, so their materials and texture scales can
            // be checked after it.
            List<SurfaceGridElementField> fields = element.Rows.SelectMany(r => r.Fields.GridFields.OfType<SurfaceGridElementField>()).ToList();

            InProcess.Drop(element, new Vector3(0.25, 1.5, 0.0));

            Assert.Null(element.FindFieldAt(new Vector3(0.25, 1.5, 0.0), out _, out _));
            Assert.DoesNotContain(element.VisualizationMaterials.Concat(fields.SelectMany(f => f.VisualizationMaterials)), m => m.Name == "Brick");
            // A unit scale on texture 0 of every field shows that no texture transform was
            // changed.
            Assert.All(fields, f => Assert.Equal(new[] { 1.0, 1.0 }, TextureScale(f, 0)));
        }

        /// <summary>
        /// Decompose fills the scale vector passed in, which is read afterwards; the translation
        /// and rotation vectors are thrown away.
        /// </summary>
        private static double[] TextureScale(SurfaceGridElementField field, int index)
        {
            Vector3 scale = new Vector3();
            Matrix4.Decompose(field.ElementFacadeProps.TextureTransformList[index].Matrix, scale, new Vector3(), new Vector3(), new Vector3());
            return new[] { Math.Round(scale.x, 6), Math.Round(scale.y, 6) };
        }
    }

    /// <summary>
    /// In-process: the properties objects as the plug-in's Initialize registers them, a raster element over
    /// (0 0 0)..(4 3 0) as the insertion tool and SurfaceGridInserter build it, and a material dropped as the host sends it.
    /// </summary>
    internal static class InProcess
    {
        /// <summary>
        /// The three properties objects are registered only if the requested type's name is not yet
        /// found, so repeated calls reuse the first registration.
        /// </summary>
        internal static T Registered<T>() where T : BaseProperties
        {
            if (Application.BaseProps.FindRegistered(typeof(T).Name) == null)
            {
                Application.BaseProps.Register(new SurfaceProperties());
                Application.BaseProps.Register(new ElementSurfaceProperties(typeof(SurfaceGridElement), 0, ElementSurfaceProperties.ElementUsage.OnElement));
                Application.BaseProps.Register(new SurfaceGridElementProperties(typeof(SurfaceGridElement), 0));
            }
            return (T)Application.BaseProps.FindRegistered(typeof(T).Name);
        }

        /// <summary>
        /// Reuses the active document, or makes a new one when there is none.
        /// </summary>
        internal static Document Document => Application.ActiveDocument ?? Application.DocManager.NewDocument();

        /// <summary>
        /// The tool receives the rectangle as its chosen plane and runs one step, so its Properties
        /// are filled as for an insertion; the element is then built from them.
        /// </summary>
        internal static SurfaceGridElement NewRasterElement()
        {
            Registered<SurfaceGridElementProperties>();
            var polygons = new Poly3ExList { new Poly3Ex(Poly3.CreateShapeRectangular(new Vector3(0, 0, 0), new Vector3(4, 3, 0), Vector3.unitZ)) };
            var tool = new ToolInsertGridElement(Document, Document.ActiveFoil, string.Empty);
            tool.ResultingObject = new ChosenPlaneResult(polygons[0].GetPolygonPlane(), new List<Guid>(), polygons);
            tool.OnDataReceived(Tool.Result.Continue);
            var element = new SurfaceGridElement(Document, polygons, tool.Properties, new List<Guid>(), polygons[0].GetPolygonPlane(), SurfaceType.Plane);
            element.ElementProps.BuildCrossGrid();
            element.Rebuild(true);
            return element;
        }

        /// <summary>
        /// Each call creates a new Brick material with a 0.5 x 0.25 texture and sends it with the
        /// point as a dropped material through UpdateModified.
        /// </summary>
        internal static void Drop(BaseObject target, Vector3 point)
        {
            AECMaterial brick = AECManager.MaterialDatabase.CreateMaterial("Brick", false, true);
            brick.VisuMaterial.BaseTexture = SceneManager.CreateBaseTexture();
            brick.VisuMaterial.BaseTexture.PhysicalWidth = 0.5;
            brick.VisuMaterial.BaseTexture.PhysicalHeight = 0.25;
            target.UpdateModified(new BaseObjectEventArgs(target, BaseObjectEventDescription.ApplyMaterial,
                                                          new BaseObjectEventDroppedMaterial(brick.VisuMaterial, point)));
        }
    }
}
