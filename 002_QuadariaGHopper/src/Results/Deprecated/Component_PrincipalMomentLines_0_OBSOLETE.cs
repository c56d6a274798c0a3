/*
 * Traces principal moment lines across a shell from user-given sources, in a Grasshopper component
 * hidden from the toolbar. SolveInstance turns each source into a Line3: lines are used directly,
 * and points are mapped to a nearby intersecting line through a VicinityMesh built from the model.
 * The segment length is converted to base units and the angle tolerance to radians, and a
 * per-element segment cap is read from the INI settings. These go to PrincipalMomentLines.solve.
 * Its nested result is split into one line tree per principal direction, with branches
 * Element/Line under the iteration's target path.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.Models;
using Quadaria.Properties;
using Quadaria.Results;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;

namespace Quadaria.GHopper.Results.Deprecated
{
    public class Component_PrincipalMomentLines_0_OBSOLETE : GH_Component
    {
        /// <summary>
        /// Defaults: segment length in the display length unit, and maximum angle between segments
        /// in degrees.
        /// </summary>
        static double default_dLtol = 0.5;
        static double default_dAtol = 5;

        public Component_PrincipalMomentLines_0_OBSOLETE()
          : base("Principal Moment Lines on Shells (CyveBex)", 
                 "PMomentLine",
                 "Returns principal moment lines at intersection point of given line with shell. The considered loadcase is that set at the nearest upstream ModelView-component.", 
                 CategoryName.name(),
                 SubCategoryName.results())
        { }

        public override Guid ComponentGuid => new Guid("{EE7E1F3B-513C-4798-8087-9C766974DAE4}");

        public override GH_Exposure Exposure => GH_Exposure.hidden;
    protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Resources.PrincipleMomentLines;
            }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Used here only to put the length unit's label into the Seg-L description.
            UnitConversion cnvLength = UnitsConversionFactory.Conv().m();

            pManager.AddParameter(new Param_Model(), "Analyzed model", "Model", "Model with calculated displacements", GH_ParamAccess.item);
            // A generic parameter, so one input can take both lines and points; SolveInstance
            // sorts them by trying conversions.
            pManager.AddGenericParameter("List of sources of force flow lines (Lines|Points)", "Sources", "List of lines that intersect the shell or points close to it that define the source of a principal moment line.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Segment Length", "Seg-L", "Approximate length of the segments of the principal moment lines " + cnvLength.unitB + ".", GH_ParamAccess.item, default_dLtol);
            pManager.AddNumberParameter("dA", "dA", "Approximate maximum angle between the segments of the principal moment lines [deg].", GH_ParamAccess.item, default_dAtol);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(new Param_Model(), "Analyzed model", "Model", "Model with calculated displacements");
            pManager.Register_LineParam("Lines1", "Lines1", "Pairs of lines tangent to the first principal direction. They meet pairwise at the intersection point.");
            pManager.Register_LineParam("Lines2", "Lines2", "Pairs of lines tangent to the second principal direction.They meet pairwise at the intersection point.");
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            UnitsConversionFactory fact = UnitsConversionFactory.Conv();
            UnitConversion fromLength = fact.m();

           GH_Model ghmodel = null;
            // With no model connected the iteration ends and no output is set.
            DA.GetData(0, ref ghmodel);
            if (ghmodel == null)
                return;

            List<IGH_Goo> sources = new List<IGH_Goo>();
            if (!DA.GetDataList(1, sources))
                return;

            List<Quadaria.Geometry.Line3> lines = new List<Quadaria.Geometry.Line3>();
            // Built once per solve from the model, then reused for every point source.
            VicinityMesh vicmesh = new VicinityMesh(ghmodel.Value);
            foreach (IGH_Goo source in sources)
            {

                Quadaria.Geometry.Point3 ptu = new Quadaria.Geometry.Point3();
                Quadaria.Geometry.Line3 lnu = new Quadaria.Geometry.Line3();
                // The line conversion is tried first, so a value that converts to both a line and
                // a point is treated as a line.
                if (GHUtils.convert(source, ref lnu))
                {
                    lines.Add(lnu);
                    continue;
                }
                else if (GHUtils.convert(source, ref ptu))
                {
                    // A point for which IntersectionLine returns false adds nothing and raises no
                    // message; the loop goes on with the next source.
                    if (vicmesh.IntersectionLine(ptu, out lnu)) // if the point is not too far away from the mesh, the closest intersecting line is added
                    {
                        lines.Add(lnu);
                        continue;
                    }
                }
                else
                {
                    // A source that is neither a line nor a point aborts the whole iteration, so
                    // earlier valid sources are not used either.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                        "Value " + DA.Iteration.ToString() + ": Input plug Source: could not convert value to point or line.");
                    return;
                }
            }
            
            // length of straight line segments
            double dLtol = default_dLtol;
            DA.GetData(2, ref dLtol);
            // Turns the value given in the display length unit into the base length unit that
            // solve works in.
            dLtol = fromLength.toBase(dLtol);

            // angular mesh-ness
            double dAtol = default_dAtol;
            DA.GetData(3, ref dAtol);
            // Degrees to radians; the default of 5 degrees becomes about 0.0873.
            dAtol = Quadaria.Utilities.Utils.ToRad(dAtol);
            
            // maximum number of line segments per finite element
            int maxValue = INIReader.Instance().asInt("maximum_mesh_lines_per_element", 500);
           


            // deformed model
            Quadaria.Models.Model mdl = ghmodel.Value;

            // Indexed as [direction][j][k] and then a list of segments; j and k become path
            // elements of the output trees.
            List<List<List<List<Quadaria.Geometry.Line3>>>> principalLines;
            try
            {
                PrincipalMomentLines.solve(mdl, 
                                            ghmodel.Value.lc_super_model_results, 
                                            lines, 
                                            dLtol, 
                                            dAtol,
                                            maxValue, 
                                            out principalLines);
            }
            catch (Exception e)
            {
                string excMsg = "Model of iteration #" + DA.Iteration.ToString() + ": " + e.Message;
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, excMsg);
                return;
            }
            List<DataTree<GH_Line>> principles = new List<DataTree<GH_Line>>();

            // Exactly two directions are read, so solve must return at least two outer lists:
            // index 0 feeds Lines1 and index 1 feeds Lines2.
            for (int i = 0; i < 2; ++i)
            {
                principles.Add(new DataTree<GH_Line>());
                GH_Path current_path = DA.ParameterTargetPath(0);
                for (int j = 0; j < principalLines[i].Count; ++j)
                {
                    GH_Path elem_path = current_path.AppendElement(j);
                    for (int k = 0; k < principalLines[i][j].Count; ++k)
                    {
                        // For example, the segments in principalLines[0][2][1] land in branch
                        // {path;2;1} of the Lines1 tree.
                        GH_Path line_path = elem_path.AppendElement(k);
                        foreach (Quadaria.Geometry.Line3 ln in principalLines[i][j][k])
                        {
                            principles[i].Add(new GH_Line(ln.Convert()), line_path);
                        }
                    }
                }
            }
             

            // The input model is passed through so components further downstream can keep using
            // it.
            DA.SetData(0, new GH_Model(mdl));
            DA.SetDataTree(1, principles[0]);
            DA.SetDataTree(2, principles[1]);
        }
    }
}
