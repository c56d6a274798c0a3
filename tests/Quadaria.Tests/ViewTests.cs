using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Models.Deprecated;
using Quadaria.UIParametric;
using Rhino.Display;
using Rhino.Geometry;
using Xunit;

namespace Quadaria.Tests
{
    // The view jobs on the analysed cantilever and plate strip of ResultModels. The parametric views and the
    // older Model View are hidden from the toolbar, so they are created by their types.
    public class ViewTests
    {
        // -+ F L / Wel at the root of the cantilever [kN/cm2].
        private static readonly double S = ResultModels.F * ResultModels.L / ResultModels.Wel / 1e4;

        private static List<string> Tags(GH_Component c) =>
            c.Out("Legend T").Cast<string>().Select(t => t.Trim()).Where(t => t != "").ToList();

        // The bounding box of the single symbol in a branch of a symbol tree.
        private static BoundingBox Symbol(GH_Component c, string output, int branch)
        {
            c.Out(output);
            var data = c.Params.Output.First(p => p.NickName == output).VolatileData;
            return ((Curve)((IGH_Goo)data.get_Branch(data.Paths.First(p => p.Indices[0] == branch))[0]).ScriptVariable()).GetBoundingBox(true);
        }

        [Fact]
        public void BeamViewKeepsTheStressColoursOfTheWeldedSections()
        {
            // The older Model View draws the axes with its deformation scale (50) and hands the model on.
            GH_Component mv = new Component_ModelView_5_OBSOLETE().Wire("Model", ResultModels.Cantilever());
            Assert.Equal(-50 * ResultModels.W, ((Curve)mv.Out("defAxes").Single()).PointAtEnd.Z, 9);
            GH_Component bv = Host.Create("BeamView").Wire("Model", mv).Press("_drawColouredCrossSectionStressBasedButton");
            List<int> colours = ((Mesh)bv.Out("Mesh").Single()).VertexColors.Select(c => c.ToArgb()).Distinct().ToList();
            List<Color> legend = bv.Out("Legend C").Cast<Color>().ToList();
            // The welded mesh keeps the gradient: the root's fibres at -+S take the legend's end colours.
            Assert.True(colours.Count > 2);
            Assert.Contains(legend.First().ToArgb(), colours);
            Assert.Contains(legend.Last().ToArgb(), colours);
        }

        [Fact]
        public void ParametricShellViewColoursThePlateByTheChosenResult()
        {
            // ResProps 4 = Princ. Stress 1: sigma1 = n / t = 1 kN/cm2 on every face.
            GH_Component sv = new ShellView_pUI().Wire("Model", Host.Create("ModelView").Wire("Model", ResultModels.Tension()))
                .Set("ResProps", 4).Set("Princ. Stress 1-2", true).Set("Princ. Stress 1-2 scale", 2.0);
            List<string> tags = Tags(sv);
            Assert.Equal("stress[kN/cm2]", tags[0]);
            Assert.True(tags.Count > 1);
            Assert.All(tags.Skip(1), t => Assert.Equal(ResultModels.Sig.ToString("0.00e+00"), t));
            Assert.Single(sv.Out("Mesh"));
            // The preview draws the first principal stresses in red, 2 * sigma1 long, one per face.
            var pipeline = new DisplayPipeline();
            ((GH_Model)sv.Params.Output[0].VolatileData.AllData(true).Single()).DrawViewportWires(new GH_PreviewWireArgs(new RhinoViewport(), pipeline, Color.Black, 1));
            Line[] red = (Line[])pipeline.Drawn.Single(d => (string)d[0] == "DrawArrows" && ((Color)d[2]).ToArgb() == Color.Red.ToArgb())[1];
            Assert.Equal(16, red.Length);
            Assert.All(red, l => Assert.Equal(2 * ResultModels.Sig, l.Length, 9));
            // -1 = None: nothing drawn, no warning.
            Assert.Empty(sv.Set("ResProps", -1).Out("Mesh"));
            Assert.Empty(sv.Messages(GH_RuntimeMessageLevel.Warning));
        }

        [Fact]
        public void ParametricBeamViewResponseOneIsTheStress()
        {
            // Through a parametric Model View whose upper threshold is 30 %: the legend runs from -S to -S + 0.3 * 2 S.
            GH_Component model = ResultModels.Cantilever();
            GH_Component bv = new BeamView_pUI().Wire("Model", new ModelView_pUI().Wire("Model", model).Set("Upper Result Threshold", 30.0)).Set("ResProps", 1);
            List<string> tags = Tags(bv);
            Assert.Equal("stress[kN/cm2]", tags[0]);
            Assert.Equal((-S).ToString("0.00e+00"), tags[1]);
            Assert.Equal((-0.4 * S).ToString("0.00e+00"), tags.Last());
            // A new parametric Model View starts from the full range (0 to 100 %), not from the first one's 30 %.
            GH_Component full = new BeamView_pUI().Wire("Model", new ModelView_pUI().Wire("Model", model)).Set("ResProps", 1);
            Assert.Equal(S.ToString("0.00e+00"), Tags(full).Last());
        }

        [Fact]
        public void ParametricBeamViewDropDownSelectsWhatItsLabelNames()
        {
            GH_Component bv = new BeamView_pUI().Wire("Model", new ModelView_pUI().Wire("Model", ResultModels.Cantilever()));
            typeof(BeamView_pUI).GetMethod("ExpandValueLists", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bv, new object[] { null, EventArgs.Empty });
            GH_ValueList list = Host.Input(bv, "ResProps").Sources.OfType<GH_ValueList>().Single();
            list.SelectItem(list.ListItems.FindIndex(i => i.Name == "Axial Stress"));
            Assert.Equal("stress[kN/cm2]", Tags(bv)[0]);
        }

        [Fact]
        public void ReactionArrowsAreScaledAsTheLoadArrows()
        {
            // Tip load 10 kN down, reaction 10 kN up at the support, both at scale 0.1: arrows 1 m long, tips at the nodes.
            GH_Component rv = new RenderedView_pUI().Wire("Model", ResultModels.Cantilever())
                .Set("Loads", true).Set("Loads Scale", 0.1).Set("Reactions", true).Set("Reactions Scale", 0.1);
            BoundingBox load = Symbol(rv, "Loads", 1), reaction = Symbol(rv, "Reactions", 0);
            Assert.Equal(0, load.Min.Z, 9);
            Assert.Equal(1, load.Max.Z, 9);
            Assert.Equal(-1, reaction.Min.Z, 9);
            Assert.Equal(0, reaction.Max.Z, 9);
        }

        [Fact]
        public void BoxOfTheDrawnModelFollowsTheTransform()
        {
            // The Model View's cantilever with its preview drawn (axes, supports, load arrow) reaches below the beam.
            // Boxed at two offsets the box moves along; moved up 10 m, nothing stays at the old place.
            GH_Component mv = Host.Create("ModelView").Wire("Model", ResultModels.Cantilever());
            mv.Out("Model");
            var model = (GH_Model)mv.Params.Output[0].VolatileData.AllData(true).Single();
            model.DrawViewportWires(new GH_PreviewWireArgs(new RhinoViewport(), new DisplayPipeline(), Color.Black, 1));
            Func<double, Transform> up = z => Transform.Translation(new Vector3d(0, 0, z));
            double low = model.GetBoundingBox(up(0)).Min.Z;
            Assert.True(low < 0);
            Assert.Equal(low + 10, model.GetBoundingBox(up(10)).Min.Z, 9);
            model.Transform(up(10));
            Assert.Equal(10, model.GetBoundingBox(up(0)).Min.Z, 9);
        }

        [Fact]
        public void SimplifiedFrameIsAnalysedAsTheStraightBeam()
        {
            // L-frame (0,0)-(4,0)-(4,3), fixed at the origin, 1 kN down at (4,3). The corner has two neighbours: the
            // simplified frame is one beam of 5 m, w = F L^3 / (3 EI) + F L / (G Az) [cm].
            GH_Component frame = AnalysisModels.Frame(new[] { Chain.P(0, 0), Chain.P(4, 0), Chain.P(4, 0), Chain.P(4, 3) }, true,
                new[] { AnalysisModels.Support(AnalysisModels.Fixed, Chain.P(0, 0)) }, AnalysisModels.Load(Chain.P(4, 3), new Vector3d(0, 0, -1)));
            double L = 5, w = L * L * L / (3 * AnalysisModels.EI) + L / (AnalysisModels.G * AnalysisModels.Az);
            Assert.Equal(100 * w, Host.Create("Analyze").Wire("Model", Host.Create("Simplify").Wire("Model", frame)).D("Disp").Single(), 9);
        }
    }
}
