/*
 * Breaks one beam or shell builder into its properties inside a switcher component with a single
 * evaluation unit. RegisterEvaluationUnits adds eighteen outputs to that unit after the two
 * outputs the component registers itself, and it sorts some of them into collapsible Geometry,
 * Orientation and 2nd Order menus. SolveInstance_ then writes outputs by DA index, where DA index
 * n is unit output n-2. Lengths and forces pass through UnitsConversionFactory conversions whose
 * unitB labels are also built into the output names. Axis and local coordinate system become null
 * when the element has no stored points.
 */
using System;

using Grasshopper.Kernel;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Utilities;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.GHopper.CrossSections;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Joints;
using Quadaria.GHopper.Materials;
using Quadaria.GHopper.Utilities;
using Quadaria.Properties;
using Utils = Quadaria.Utilities.Utils;


namespace Quadaria.GHopper.Elements
{
	public class Component_DisassembleBeam 
		: GH_SwitcherComponent
	{
		public Component_DisassembleBeam()
			: base
			(
				"Disassemble Element (CyveBex)",
				"Disassemble", 
				"Decomposes beams and shells into their components.",
				CategoryName.name(),
				SubCategoryName.model()
			) 
			=> Hidden = true;

		public override Guid ComponentGuid 
			=> new Guid("9591ED2C-EB52-464E-BEC1-8EAAA49A491D");
		public override GH_Exposure Exposure 
			=> GH_Exposure.tertiary;
		protected override System.Drawing.Bitmap Icon 
			=> Resources.DissambleBeam;

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddParameter
			(
				new Param_Element(),
				"Element",
				"Elem",
				"Beam or shell to disassemble.",
				GH_ParamAccess.item
			);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.RegisterParam(new Param_Element(),"Element", "Elem", "Element");
			pManager.Register_StringParam
				("Element identifier", "ElemId", "Identifier of the element");
		}

		protected override void RegisterEvaluationUnits(EvaluationUnitManager mngr)
		{
			EvaluationUnit unit = new EvaluationUnit
				("Disassemble", "Disassemble", "Disassembles elements into their components", Resources.DissambleBeam);
			mngr.RegisterUnit(unit);

			// Only the unitB text of these conversions is used here, appended to output names;
			// SolveInstance_ creates its own instances for the actual value conversions.
			UnitsConversionFactory factory = UnitsConversionFactory.Conv();
			UnitConversion LengthL = factory.cm();
			UnitConversion LengthXL = factory.m();
			UnitConversion ForceL = factory.kN();

		  unit.RegisterOutputParam
		    (new Grasshopper.Kernel.Parameters.Param_Geometry()
		    , "Axis of element", "Axis"
		    , "Longitudinal axis of beam or mesh of middle surface of shell." +
		      " Returns 'null' after model" +
		      " assembly, since from then on only node indexes are stored.");

		  unit.RegisterOutputParam
		    ( new Param_CrossSection()
		    , "Cross section", "CroSec" 
		    , "Cross section of the element" );

			unit.RegisterOutputParam
			( new Quadaria.GHopper.Joints.Param_Joint()
			, "Joint", "Joint" 
			, "Joint definition of the beam. Null indicates the absence of joint "+
				"definitions." );

			unit.RegisterOutputParam
			( new Param_FemMaterial()
			, "Material", "Mat" 
			, "Material of the element" );

			unit.RegisterOutputParam
			( new Grasshopper.Kernel.Parameters.Param_Plane()
			, "Local coordinate system", "LCoSys" 
			, "Plane oriented according to the beams local coordinate system. Returns " +
			  "'null' after model assembly, since from then on only node indexes are stored." );
			unit.RegisterOutputParam
			(new Grasshopper.Kernel.Parameters.Param_Boolean()
			, "Element is active", "Active" 
			, "True if the element is active." );
			unit.RegisterOutputParam
			(new Grasshopper.Kernel.Parameters.Param_Boolean()
			, "Bending", "Bending" 
			, "True if a beam has bending stiffness. Otherwise it is a truss.");
			unit.RegisterOutputParam
			(new Grasshopper.Kernel.Parameters.Param_Vector()
			, "Local eccentricity " + LengthL.unitB, "Ecce-loc"
			, "Part of beam eccentricity " + LengthL.unitB +
			  " which is defined in local beam coordinates.");
			unit.RegisterOutputParam
			(new Grasshopper.Kernel.Parameters.Param_Vector()
			, "Global eccentricity " + LengthL.unitB, "Ecce-glo"
			, "Part of beam eccentricity " + LengthL.unitB 
			  + " which is defined in global coordinates.");
		  unit.RegisterOutputParam
		    (new Grasshopper.Kernel.Parameters.Param_Boolean(),
		      "Consider Buckling", "Buckling",
		      "If true cross section optimization of the element is done considering buckling. " 
		      + "Deactivating buckling can be useful for simulating slender elements which " +
		        "you want to pretension in reality but not in the numerical model." );
		  unit.RegisterOutputParam
		    (new Grasshopper.Kernel.Parameters.Param_Number(), 
		      "Buckling Length Y " + LengthXL.unitB, "BklLenY",
		      "Buckling length " + LengthXL.unitB + " of beam in local Y-direction. A negative value " +
		      "indicates that the value was determined automatically.");
		  unit.RegisterOutputParam
		    (new Grasshopper.Kernel.Parameters.Param_Number(),
		      "Buckling Length Z " + LengthXL.unitB, "BklLenZ",
		      "Buckling length " + LengthXL.unitB + " of beam in local Z-direction. A negative value indicates " +
		      "that the value was determined automatically.");
		  unit.RegisterOutputParam
		    (new Grasshopper.Kernel.Parameters.Param_Number(),
		      "Buckling Length LT " + LengthXL.unitB, "BklLenLT",
		      "Buckling length " + LengthXL.unitB +
		      " of beam for lateral torsional buckling. A negative value indicates that the value was " +
		      "determined automatically.");
		  unit.RegisterOutputParam
		    (new Grasshopper.Kernel.Parameters.Param_Number(),
		      "lg " + LengthL.unitB, "lg",
		      "Distance of transverse load " + LengthL.unitB + " from the center of shear of the cross section. " +
		      "Is positive if the load points towards the shear center and acts destabilizing " +
		      "for lateral torsional buckling.");

		  unit.RegisterOutputParam
		    (new Grasshopper.Kernel.Parameters.Param_Number(),
		      "NII " + ForceL.unitB, "NII",
		      "Normal force " + ForceL.unitB + " that induces second order effects. " +
		      "Tension is positive, compression negative.");

		  unit.RegisterOutputParam
		    (new Grasshopper.Kernel.Parameters.Param_Vector(),
		      "X-Orientation", "X-ori", 
		      "Set X-Orientation of the element: Flips e.g. X-axis of the beam if " +
		      "it points in opposite direction to this vector.");
		  unit.RegisterOutputParam
		    (new Grasshopper.Kernel.Parameters.Param_Vector(),
		      "Z-Orientation", "Z-ori", 
		      "New orientation of the local Z-axis of the element.");

		  unit.RegisterOutputParam
		    (new Grasshopper.Kernel.Parameters.Param_Number(),
		      "Alpha [deg]", "Alpha", 
		      "Rotation angle about local X-axis [deg] in addition to orientation given " +
		      "by orientation vector.");


			// Menus pick outputs by their position in the unit's output list: 0 is the axis, 4 the
			// local coordinate system, and 7 and 8 the local and global eccentricities.
			GH_ExtendableMenu menu_cs =
				new GH_ExtendableMenu(0, "menu_geometry")
				{
					Name = "Geometry"
				};
			menu_cs.Collapse();
			unit.AddMenu(menu_cs);
			menu_cs.RegisterOutputPlug(unit.Outputs[0]);
		  menu_cs.RegisterOutputPlug(unit.Outputs[4]);
			menu_cs.RegisterOutputPlug(unit.Outputs[7]);
		  menu_cs.RegisterOutputPlug(unit.Outputs[8]);


		    GH_ExtendableMenu menu_orient =
		    new GH_ExtendableMenu(1, "menu_geometry")
		    {
		      Name = "Orientation"
		    };
		  menu_orient.Collapse();
		  unit.AddMenu(menu_orient);
		  // Unit outputs 15 to 17 are X-orientation, Z-orientation and Alpha, written by
		  // SolveInstance_ at DA indices 17 to 19.
		  menu_orient.RegisterOutputPlug(unit.Outputs[15]);
		  menu_orient.RegisterOutputPlug(unit.Outputs[16]);
		  menu_orient.RegisterOutputPlug(unit.Outputs[17]);



		    GH_ExtendableMenu menu_2nd =
		    new GH_ExtendableMenu(2, "menu_geometry")
		    {
		      Name = "2nd Order"

		    };
		  menu_2nd.Collapse();
		  unit.AddMenu(menu_2nd);
		  // Unit outputs 9 to 14 are the buckling flag, the three buckling lengths, lg and NII.
		  menu_2nd.RegisterOutputPlug(unit.Outputs[9]);
		  menu_2nd.RegisterOutputPlug(unit.Outputs[10]);
		  menu_2nd.RegisterOutputPlug(unit.Outputs[11]);
		  menu_2nd.RegisterOutputPlug(unit.Outputs[12]);
		  menu_2nd.RegisterOutputPlug(unit.Outputs[13]);
		  menu_2nd.RegisterOutputPlug(unit.Outputs[14]);
		}

	  protected override void SolveInstance
		  (IGH_DataAccess DA, EvaluationUnit unit)
	  {
		  // Work happens only when an evaluation unit is active; with a null unit no output is
		  // set.
		  if (unit != null)
			  SolveInstance_(DA);
	  }

	  protected void SolveInstance_(IGH_DataAccess DA)
		{
			UnitsConversionFactory factory = UnitsConversionFactory.Conv();
			UnitConversion LengthL = factory.cm();
			UnitConversion LengthXL = factory.m();
			UnitConversion ForceL = factory.kN();

			GH_Element ghElement = null;

			if (!DA.GetData(0, ref ghElement)) return;

			BuilderElement element = ghElement.Value;			
			
			Quadaria.Geometry.Line3? axis = null;
			IMesh mesh = null;
			GH_CrossSection cs = new GH_CrossSection(element.crosec);
			GH_Joint joint = null;

			if (element is BuilderBeam builder_beam)
			{
				// Only beams carry a joint, so for other elements, and for beams without one, the
				// Joint output receives null.
				Quadaria.Joints.Joint j = builder_beam.joint;
				if (j is {})
					joint = new GH_Joint(j);
			}

			
			GH_FemMaterial mat = null;
			mat = new GH_FemMaterial(element.crosec.material);

			// Eccentricities are converted with LengthL, the same conversion whose label appears
			// in these outputs' names.
			Quadaria.Geometry.Vector3 ecce_loc = LengthL.toUnit(element.ecce_loc);
			Quadaria.Geometry.Vector3 ecce_glo = LengthL.toUnit(element.ecce_glo);

			// CooSys is evaluated at parameter 0, and its first two axes are the direction
			// arguments of the Plane3 placed at the element's first point.
			var cos = element.Ori.CooSys(element.Pos, 0);
			Quadaria.Geometry.Vector3 ax = cos[0];
			Quadaria.Geometry.Vector3 ax1 = cos[1];

			var points = element.Pos.Points();

			if (points.Count > 0)
			{
				var plane = new Quadaria.Geometry.Plane3(points[0], ax, ax1);
				DA.SetData(6, new GH_Plane(ToRhino.Convert(plane)));
			}
			else
				DA.SetData(6, null);

			// These zeros are output for any element that is not a BuilderElementStraightLine; hi
			// holds the lg value.
			double lg = 0;
			double BklLenY = 0;
		  double BklLenZ = 0;
		  double BklLenLT = 0;
		  double hi = 0;
			if (element is BuilderElementStraightLine bel)
			{
				Quadaria.Geometry.Vector3? xOri = null;
				Quadaria.Geometry.Vector3? zOri = null;
				double alpha=0;

				// hi feeds the lg output at DA index 15, converted with LengthL.
				hi = LengthL.toUnit(bel.lg);
				xOri = bel.Ori.XOri;
				zOri = bel.Ori.ZOri;
				alpha = Utils.ToDeg(bel.Ori.Alpha);
				// An orientation vector without a value leaves its output empty, while Alpha is
				// always written, converted to degrees.
				if (xOri.HasValue)
					DA.SetData(17, new GH_Vector(ToRhino.Convert(xOri.Value)));
				if (zOri.HasValue)
					DA.SetData(18, new GH_Vector(ToRhino.Convert(zOri.Value)));
				DA.SetData(19, new GH_Number(alpha));

				// Buckling lengths are written without passing through LengthXL, even though their
				// output names carry its label.
				BklLenY = bel.BucklingLength(BuilderElementStraightLine.BucklingDir.y);
			  BklLenZ = bel.BucklingLength(BuilderElementStraightLine.BucklingDir.z);
			  BklLenLT = bel.BucklingLength(BuilderElementStraightLine.BucklingDir.lt);

			  // A line needs at least two points; with a single point the element still gets a
			  // plane but no axis.
			  if (points.Count > 1)
					axis = new Quadaria.Geometry.Line3(points);
			}

			// Shells write per-element lists of orientation values to the same DA indices 17 to 19
			// used by straight-line elements, and they supply the mesh for the Axis output.
			if (element is BuilderShell shell)
			{
				mesh = shell.mesh;
				DA.SetDataList(17, ToGH.Values(shell.Ori.XOriList));
				DA.SetDataList(18, ToGH.Values(shell.Ori.ZOriList));
				DA.SetDataList(19, ToGH.Values(shell.Ori.AlphaList));
			}

			DA.SetData(0, ghElement);
			DA.SetData(1, new GH_String(element.id));
			
			// The Axis output prefers the line, and the mesh is used only when no line was built.
			if (points.Count > 0)
			{
				if (axis.HasValue)
					DA.SetData(2, new GH_Line(ToRhino.Convert(axis.Value)));
				else if (mesh is {})
					DA.SetData(2, new GH_Mesh(ToRhino.Convert(mesh)));
				var plane = new Quadaria.Geometry.Plane3(points[0], ax, ax1);
				DA.SetData(6, new GH_Plane(ToRhino.Convert(plane)));

			}
			else
			{
				DA.SetData(2, null);
				DA.SetData(6, null);
			}

			// The remaining outputs are written for every element kind; NII is converted with
			// ForceL.
			DA.SetData(3, cs);
			DA.SetData(4, joint);
			DA.SetData(5, mat);
			DA.SetData(7, new GH_Boolean(element.is_active));
			DA.SetData(8, new GH_Boolean(element.bending_stiff));
			DA.SetData(9, new GH_Vector(ToRhino.Convert(ecce_loc)));
			DA.SetData(10, new GH_Vector(ToRhino.Convert(ecce_glo)));
			DA.SetData(11, new GH_Boolean(element.canBuckle));
			DA.SetData(12,new GH_Number(BklLenY));
		  DA.SetData(13, new GH_Number(BklLenZ));
		  DA.SetData(14, new GH_Number(BklLenLT));
			DA.SetData(15, new GH_Number(hi));
			DA.SetData(16, new GH_Number(ForceL.toUnit(element.nII)));

		}
	}
}
