/*
 * Writes a structural model as the text of a DSTV .stp exchange file, appending lines of the form
 * #n=INSTRUCTION(...) to one shared StringBuilder. addInstruction hands out the numbers n. Maps
 * from model indices to those numbers (nodes, materials, cross sections, load cases, elements) let
 * later instructions refer back to earlier ones as #n. Because of these lookups, newProduct must
 * run first, then materials, cross sections, nodes and load cases, then the elements and supports
 * that use them, then element loads, and finishProduct last. Lengths, forces, moments and stresses
 * are scaled to mm- and N-based values, and the version string switches a few RSTAB-specific
 * conventions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quadaria.Utilities;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.CrossSections;
using Quadaria.Models;
using Quadaria.Loads;
using Quadaria.Loads.Beam;
using Quadaria.Supports;
using Quadaria.Loads.Combinations;
using Quadaria.Materials;
using Quadaria.Nodes;
using Quadaria.Joints;

namespace Quadaria.Exporters
{
  /// <summary>
  /// This class defines the interaction pattern of methods of a ExportBuilder 
  /// designed to build a DSTV *.stp-file. It handles instructions that occur
  /// across a structural model's elements. For instance, an instruction could
  /// be a boundary condition of given value on a node index.
  /// </summary>
  public abstract class BuilderDSTV : ExportBuilder
  {
    /// <summary>
    /// Each factor is what the named unit conversion returns for the value shown. Every later
    /// export multiplies model values by these factors, so they must be ready before any build
    /// method runs.
    /// </summary>
    public BuilderDSTV(LCCombiCollector lc_indexer)
    {
      this.lc_indexer_ = lc_indexer;
      UnitsConversionFactory uf = UnitsConversionFactory.Conv();
      UnitConversion mc = uf.conversion["m"];
      this.to_mm = mc.toUnit(1000.0);
      UnitConversion pc = uf.conversion["kN/m2"];
      this.to_N_mm2 = pc.toUnit(0.001);
      UnitConversion dc = uf.conversion["kN/m3"];
      this.to_N_mm3 = dc.toUnit(0.000001);
      UnitConversion fc = uf.conversion["kN"];
      this.to_N = fc.toUnit(1000.0);
      UnitConversion tc = uf.conversion["kNm"];
      this.to_Nmm = tc.toUnit(1000000.0);
      UnitConversion dfc = uf.conversion["kN/m"];
      this.to_N_mm = dfc.toUnit(1.0);
    }

    /// <summary>
    /// Gives the load-case lookup used by point loads and supports. Element loads use the model's
    /// own lc_combinator instead.
    /// </summary>
    protected LCCombiCollector lcIndexer { get { return lc_indexer_; } }

    public override void buildCroSec(
      CroSec crosec)
    {
      // The new cross section is numbered by how many were registered before it, so the first one
      // gets 0.
      int crosec_num = _crosec_inst.Count;
      List<string> dstv_stand_cs_spec = null;
      // An alias entry marks a standard section. Its first string is written as the designation,
      // and an optional second string is written as the rolled-profile name.
      if (_alias_CSName.TryGetValue(crosec.name, out dstv_stand_cs_spec))
      {
        string tag = String.Empty;
        // Only these five shape codes can be exported as standard sections. Any other shape is
        // logged, and nothing is registered for it.
        switch (crosec.shape())
        {
          case "I":
            tag = ".I.";
            break;
          case "T":
            tag = ".T.";
            break;
          case "[]":
            tag = ".M.";
            break;
          case "V":
            tag = ".B.";
            break;
          case "O":
            tag = ".RO.";
            break;
          default:
            logErrorMsg(
              $"Could not export cross section of shape {crosec.shape()}.");
            return;
        }

        // Only supported in BSC
        string rolled_profile = "$";
        // "$" is the empty-field marker in this format, so a spec with one entry leaves the
        // rolled-profile field empty.
        if (dstv_stand_cs_spec.Count > 1)
          rolled_profile = "'" + dstv_stand_cs_spec[1] + "'";

        // The instruction number is stored under the section's guid, which is where buildElement
        // looks it up.
        _crosec_inst[crosec.guid] = addInstruction(
          "CROSS_SECTION("
          + crosec_num.ToString() + "," + tag + ",$,'"
          + dstv_stand_cs_spec[0] + "'," + rolled_profile + ",$,$,$," 
          + "$,$,$,$,$,$,$,$,$,$"
          + ",$,$,$,$,$,$,$,$,$,$,"
          + "$,$,$,$,$,$,$,$,$,$,"
          + "$,$,$,$,$,$,$,$,$,$,"
          + "$,$);");

      }
      else
      {
        // Sections without an alias are written by the abstract buildNonStandardCroSec overloads.
        // CroSec_Trapezoid is tested before CroSec_Box, so the trapezoid overload is the one
        // chosen for a trapezoid.
        string crosec_inst = string.Empty;
        if (crosec is CroSec_Beam)
        {
          if (crosec is CroSec_Box)
          {
            if (crosec is CroSec_Trapezoid)
            {
              crosec_inst = buildNonStandardCroSec(
                (CroSec_Trapezoid)crosec, crosec_num);
            }
            else
            {
              crosec_inst = buildNonStandardCroSec(
                (CroSec_Box)crosec, crosec_num);
            }
          }
          else if (crosec is CroSec_Circle)
          {
            crosec_inst = buildNonStandardCroSec(
              (CroSec_Circle)crosec, crosec_num);
          }
          else if (crosec is CroSec_I)
          {
            crosec_inst = buildNonStandardCroSec(
              (CroSec_I)crosec, crosec_num);
          }
          else
          {
            logErrorMsg(
              $"Could not export crosssection of " +
              $"type {crosec.GetType()}.");
            return;
          }
        }

        else if (crosec is CroSec_Spring)
        {
          crosec_inst = buildNonStandardCroSec(
              (CroSec_Spring)crosec, crosec_num);
        }

        else // SHELL, ...
        {
          logErrorMsg(
            $"Could not export cross section of " 
            +$"type {crosec.GetType()}.");
          return;
        }

        // This is reached only when one of the overloads produced a line, because every
        // unsupported type returns early.
        _crosec_inst[crosec.guid] = addInstruction(crosec_inst);
      }
    }

    public override void buildElement(ModelElement e, Model model)
    {
      List<int> node_inx;
      // The element is dropped as soon as any of its nodes has no NODE instruction.
      // getNodalInstrIndex has already logged it by then.
      if (!getNodalInstrIndex(e, out node_inx)) return;
      int mat_inst = 0;
      // Springs skip the material lookup and keep mat_inst at 0. Every other element needs its
      // material index in _mat_inst, so buildMaterial must have run for it.
      if (!(e is ModelSpring) && !_mat_inst.TryGetValue(
          model.material_ind(e.crosec.material), out mat_inst))
      {
        logErrorMsg($"Material not found for element [{e.id}].");
        return;
      }
      int crosec_inst;
      if (!_crosec_inst.TryGetValue(e.crosec.guid, out crosec_inst))
      {
        logErrorMsg($"Cross section not found for element [{e.id}].");
        return;
      }

      // Stays null here, so addElementInstr writes the roll angle from this value, and a null
      // double? formats as an empty string.
      double? alpha = null;

      // Straight elements get a third VERTEX, a reference point on the local z-axis. That makes
      // three entries in node_inx, and addElementInstr writes the third one as the orientation
      // vertex.
      if (e is ModelElementStraightLine)
        // DSTV exporter currently does not export the elements' roll angles
        node_inx.Add(addVertex(e.referencePointOnZAxis(model)));

      // Beams go through addBeam so their joints and eccentricities are written too. Springs and
      // trusses get only the ELEMENT line.
      if (e is ModelBeam)
        addBeam(e as ModelBeam, model, node_inx, alpha, crosec_inst, mat_inst);
      else if (e is ModelSpring)
      {
        logErrorMsg(
          $"Element '{e.id}' is of non-exportable type SPRING. "
          +$"Will be exported as BEAM.");
        addElementInstr(
                   ".BEAM.", e.id, e.ind, node_inx, alpha, crosec_inst, mat_inst);
      }
      else if (e is ModelTruss)
        addElementInstr(
                    ".TRUSS.", e.id, e.ind, node_inx, alpha, crosec_inst, mat_inst);
      else
        logErrorMsg(
            $"Could not export element of type {e.GetType()}.");
    }

    public override void buildElementLoad(ModelElement elem, Model model)
    {
      // Each load is dispatched by its runtime type, and the first matching branch wins. A type
      // that matches none of them is logged, and the other loads on the element still get
      // exported.
      foreach (ElementLoad el in elem.Elem_loads)
      {
        if (el is StrainLoad ptl)
          buildElementPretensionLoad(ptl, elem, model);
        else if (el is UniformlyDistLoad_OLD udl)
          buildElementUniformlyDistributedLoad(udl, elem, model);
        else if (el is ConcentratedLoad cdl)
          buildElementConcentratedLoad(cdl, elem, model);
        else if (el is DistributedLoad ddl)
          buildElementDistributedLoad(ddl, elem, model);
        else
          logErrorMsg(
            $"Could not export load of type {el.GetType()}.");
      }
    }

    public override void buildLoadCase(int lc_ind, Model model)
    {
      // If no gravity entry belongs to this load case, a zero vector is written.
      Vector3 grav_force = new Vector3(0, 0, 0);
      foreach (var g_load in model.gravities.Values)
      {
        // When several gravity entries map to this load case, the last one enumerated overwrites
        // the earlier ones.
        if (model.lc_combinator.lc_inds(g_load.LcName).Contains(lc_ind))
          grav_force = g_load.force;
      }

      // The load case is named LC_<index> and numbered index+1. Example: lc_ind 0 gives 'LC_0'
      // with number 1, and the load-case id from the combinator goes in the last field.
      int lc_inst = addInstruction(
        "ACTION('LC_" + lc_ind.ToString() + "'," + (lc_ind+1).ToString() + ",'',.PERMANENT.,"
        + grav_force.X.ToStringInv() + ","
        + grav_force.Y.ToStringInv() + ","
        + grav_force.Z.ToStringInv()
        + ",1.000000000,'" + model.lc_combinator.load_case_ids[lc_ind] + "');");
      // Dictionary.Add throws if the same load-case index is built twice.
      _loadcase_inst.Add(lc_ind, lc_inst);
    }

    public override void buildMaterial(FemMaterial material, int material_ind)
    {
      // Moduli and strength use to_N_mm2, and density uses to_N_mm3. The thermal expansion
      // coefficient is written unscaled. All values are taken at argument 0.
      int mat_inst = addInstruction(
        "MATERIAL($,'" + material.name + "',"
        + (material.E(0)*to_N_mm2).ToStringInv() + ","     // E-modulus
        + (material.G3(0)*to_N_mm2).ToStringInv() + ","     // Shear-modulus
        + (material.gamma() * to_N_mm3).ToStringInv() + "," +   //Density
        (material.alphaT(0)).ToStringInv() + "," +     //thermal exp.
        (material.ft(0)*to_N_mm2).ToStringInv() + // tensile yield strenght
        ",$,$,$);");
      // Keyed by the model's material index, which buildElement gets from model.material_ind.
      _mat_inst.Add (material_ind, mat_inst);
    }

    public override void buildPointLoad(PointLoad p)
    {
      // The support's node must already have a NODE instruction from buildVertex.
      if (!_node_inst.ContainsKey(p.node_ind))
      {
        logErrorMsg(
          $"Error when exporting point load: node[{p.node_ind}] was not found.");
        return;
      }

      int node_inst = _node_inst[p.node_ind];

      // One set of NODAL_ACTION lines is written for each load-case index that the load's LcName
      // maps to.
      foreach (int lc in lcIndexer.lc_inds (p.LcName))
      {
        if (!_loadcase_inst.ContainsKey(lc))
        {
          logErrorMsg(
            $"Error when exporting point load: load-case[{lc}] was not found.");
          // A missing load case ends the whole method, so load cases later in the list get nothing
          // either.
          return;
        }

        int lc_inst = _loadcase_inst[lc];

        // Zero components are skipped, so a load with only Z force writes one line per load case.
        // Forces are scaled with to_N, and the moments below with to_Nmm.
        if (p.force.X != 0) addInstruction(
          "NODAL_ACTION($,(#" + node_inst.ToString() + "),#"
          + lc_inst.ToString() + ",.WCS.,.UX.,.FORCE.,"
          + (p.force.X * to_N).ToStringInv() + ");");

        if (p.force.Y != 0) addInstruction(
          "NODAL_ACTION($,(#" + node_inst.ToString() + "),#"
          + lc_inst.ToString() + ",.WCS.,.UY.,.FORCE.,"
          + (p.force.Y * to_N).ToStringInv() + ");");

        if (p.force.Z != 0) addInstruction(
          "NODAL_ACTION($,(#" + node_inst.ToString() + "),#"
          + lc_inst.ToString() + ",.WCS.,.UZ.,.FORCE.,"
          + (p.force.Z * to_N).ToStringInv() + ");");

        if (p.moment.X != 0) addInstruction(
          "NODAL_ACTION($,(#" + node_inst.ToString() + "),#"
          + lc_inst.ToString() + ",.WCS.,.MX.,.FORCE.,"
          + (p.moment.X * to_Nmm).ToStringInv() + ");");

        if (p.moment.Y != 0) addInstruction(
          "NODAL_ACTION($,(#" + node_inst.ToString() + "),#"
          + lc_inst.ToString() + ",.WCS.,.MY.,.FORCE.,"
          + (p.moment.Y * to_Nmm).ToStringInv() + ");");

        if (p.moment.Z != 0) addInstruction(
          "NODAL_ACTION($,(#" + node_inst.ToString() + "),#"
          + lc_inst.ToString() + ",.WCS.,.MZ.,.FORCE.,"
          + (p.moment.Z * to_Nmm).ToStringInv() + ");");
      }
    }

    public override void buildSupport(Support s)
    {
      if (!_node_inst.ContainsKey(s.node_ind))
      {
        logErrorMsg(
          $"Error when exporting support: node[{s.node_ind}] was not found.");
        return;
      }

      int node_inst = _node_inst[s.node_ind];

      // Build BOUNDARY_CONDITION instruction
      string conditions = string.Empty;
      // The six condition flags give six entries in order, each CONSTRAINED when the flag is set
      // and FREE otherwise.
      for (int i = 0; i < 6; i++)
      {
        conditions +=
          s.Condition[i]
            ? "LAGER_TYP(.CONSTRAINED.),"
            : "LAGER_TYP(.FREE.),";
      }

      Vector3 rot = s.globalRotationsDeg();
      // For RSTAB8 the support's rotation angles are written with the opposite sign.
      if (version == "RSTAB8") rot = -rot;

      addInstruction(
        "BOUNDARY_CONDITION($,#" + node_inst.ToString() + ","
        + rot.X.ToStringInv() + ","
        + rot.Y.ToStringInv() + ","
        + rot.Z.ToStringInv() + ","
        + conditions + "$);");

      // NODAL_ACTION(s) of type DISPLACEMENT for support
      int nact_instruction_count = 1;

      string[] displ_str =
      { "UX", "UY", "UZ", "MX", "MY", "MZ" };

      for (int i = 0; i < 6; i++)
      {
        // Only a constrained DOF with a non-zero prescribed displacement gets an action. A free
        // DOF's displacement is ignored.
        if (s.Condition[i] && s._displacement[i] != 0)
        {
          foreach (int lc in lcIndexer.lc_inds(s.LcName))
          {
            // As in buildPointLoad, a load case that was not built is logged and stops the
            // remaining entries of this support.
            if (!_loadcase_inst.ContainsKey(lc))
            {
              logErrorMsg(
                $"Error when exporting support: load-case[{lc}] was not found.");
              return;
            }

            int lc_inst = _loadcase_inst[lc];

            // Indices 3 to 5 are rotations and are converted with Utils.ToDeg. Indices 0 to 2 are
            // translations and are scaled to mm.
            if (i >= 3)
              addInstruction(
                "NODAL_ACTION(" + (nact_instruction_count++).ToString()
                + ",(#" + node_inst.ToString()
                + "),#" + lc_inst.ToString()
                + ",.WCS.,." + displ_str[i]
                + ".,.DISPLACEMENT.,"
                + Utils.ToDeg(s._displacement[i]).ToStringInv() + ");");

            else
            {
              double max_disp = s._displacement[i];

              max_disp *= to_mm;

              addInstruction(
                "NODAL_ACTION(" + (nact_instruction_count++).ToString()
                + ",(#" + node_inst.ToString()
                + "),#" + lc_inst.ToString()
                + ",.WCS.,." + displ_str[i]
                + ".,.DISPLACEMENT.,"
                + max_disp.ToStringInv() + ");");
            }
          }
        }
      }
    }

    public override void buildVertex(Node v)
    {
      // The node's VERTEX is written just before its NODE, and the NODE refers to it by number.
      int vertex_inst = addVertex(v.pos);

      // Refers to the SUBSTRUCTURE number stored by newProduct, so nodes can only be built after
      // it. Node index 4 becomes 'Node_4' with number 5.
      int node_inst = addInstruction(
        "NODE('Node_" + v.ind.ToString() + "',"
        + (v.ind + 1).ToString() + ",'',#"
        + _substruct_id.ToString() + ",#"
        + vertex_inst.ToString() + ");");

      // Dictionary.Add throws if a node index is built twice.
      _node_inst.Add(v.ind, node_inst);
    }

    public override void finishProduct()
    {
      // Closes the DATA section opened in newProduct and ends the exchange structure, so it must
      // come after every other build call.
      _product.AppendLine("ENDSEC;");
      _product.AppendLine("END-ISO-10303-21;");
    }

    public StringBuilder getProduct()
    {
      return _product;
    }

    /// <summary>
    /// Creates an empty structural model in the DSTV format (.stp).
    /// </summary>
    public override void newProduct()
    {
      // Resets numbering, so the first instruction written after the header is #1.
      _instruct_count = 1;

      // The header records the time of writing and the license version string.
      _product.AppendLine(
        "ISO-10303-21;\n" +
        "HEADER;\n" +
        "FILE_DESCRIPTION(('PSS_2000_04'),'2(IN)/2(OUT)');\n" +
        "FILE_NAME('export.stp','" + timeStemp() +
        "',('Author'),('Company'),'" + Licenses.License.version() +
        "');\n" +
        "FILE_SCHEMA(('PSS_2000_04'));\n" +
        "ENDSEC;"
     );

      _product.AppendLine("DATA;");

      // These three VERTEX lines are always #1, #2 and #3 (origin, a point on x, a point on z).
      // The SUBSTRUCTURE that uses them as its axes becomes #4.
      int ind0 = addInstruction("VERTEX($,0.0,0.0,0.0,$);");
      int ind1 = addInstruction("VERTEX($,1.0,0.0,0.0,$);");
      int ind2 = addInstruction("VERTEX($,0.0,0.0,1.0,$);");

      _substruct_id = addInstruction(
        "SUBSTRUCTURE(1,.THREE_DIM.,'',#"
        + ind0.ToString() + ",#"
        + ind1.ToString() + ",#"
        + ind2.ToString() + ");");
    }

    /// <summary>
    /// Replaces the whole alias table that buildCroSec uses, so it has to be called before the
    /// cross sections are built to have any effect.
    /// </summary>
    public void setCroSecAliasNames(
      Dictionary<string, List<string>> alias_CSName)
    {
      _alias_CSName = alias_CSName;
    }

    #region protected methods and properties
    /// <summary>
    /// Scaling factors set once in the constructor. The names give the target unit the code uses
    /// them for.
    /// </summary>
    protected readonly double to_mm;
    protected readonly double to_N_mm2;
    protected readonly double to_N_mm3;
    protected readonly double to_N_mm;
    protected readonly double to_N;
    protected readonly double to_Nmm;

    /// <summary>
    /// Each overload returns the complete CROSS_SECTION text for its section type. croSecDataLine
    /// and croSecDesignation are there to help build that text.
    /// </summary>
    protected abstract string
    buildNonStandardCroSec(CroSec_Circle cr, int crosec_num);

    protected abstract string
    buildNonStandardCroSec(CroSec_Trapezoid cr, int crosec_num);

    protected abstract string
    buildNonStandardCroSec(CroSec_Box cr, int crosec_num);

    protected abstract string
    buildNonStandardCroSec(CroSec_I cr, int crosec_num);

    protected abstract string
    buildNonStandardCroSec(CroSec_Spring cr, int crosec_num);

    /// <summary>
    /// Adds a beam element to my _product given its element number (elem_no),
    /// its index list to nodes(vi), rolling angle around its local z-axis
    /// (alpha), the index (cr_id) to the already written MEMBER_SECTION, and
    /// the material (mat) of kind MEMBER_SECTION.
    /// </summary>
    protected void addBeam(
      ModelBeam beam, Model model, List<int> vi, double? alpha, int cr_inst, int mat_inst)
    {
      // The ELEMENT line is written first because the joint and eccentricity lines refer to its
      // number.
      int elem_inst = addElementInstr(
        ".BEAM.", beam.id, beam.ind, vi, alpha, cr_inst, mat_inst);

      Joint jt = beam.joint;
      if (jt != null)
      {
        // i counts the two beam ends, 0 then 1.
        for (int i = 0; i < 2; i++)
        {
          List<double?> jt_c_cond = jt.c_condition(i);
          string cond = string.Empty;
          bool non_free = false;
          foreach (double? jc in jt_c_cond)
          {
            // A null entry means constrained, 0 means free, and any other value is written as a
            // spring with value times to_mm.
            if (jc != null)
            {
              non_free = true;
              cond +=
                jc == 0 ? "LAGER_TYP(.FREE.)," :
                "FEDER_TYP(" + (jc.Value * to_mm).ToStringInv() + "),";
            }
            else
            {
              cond += "LAGER_TYP(.CONSTRAINED.),";
            }
          }
          // A line is written only if at least one entry at this end is not null, so a fully
          // constrained end is left implicit.
          if (non_free)
          {
            // For RSTAB6 the end nodes are swapped, matching the reversed node order from
            // getNodalInstrIndex.
            int n_inst = (version == "RSTAB6") ?
              _node_inst[beam.node_inds[1 - i]] :
              _node_inst[beam.node_inds[i]];

            addInstruction(
              "ELEMENT_NODE_CONNECTIVITY($,#" +
              elem_inst.ToString() + ",#" + n_inst + ",.ECS.," + cond + "$);");
          }
        }
      }

      // Beams without eccentricity end here.
      if (!beam.hasEccent) return;

      // The same total eccentricity goes to both ends. vi[0] and vi[1] are the end NODE numbers,
      // and for RSTAB6 they are in reversed order.
      Vector3 ecc = beam.totalEccentricity(model);
      addInstruction(
        "ELEMENT_ECCENTRICITY($,.SCS.,#" +
        elem_inst.ToString() + ",#" + vi[0].ToString() + "," +
        (ecc.X * to_mm).ToStringInv() + "," +
        (ecc.Y * to_mm).ToStringInv() + "," +
        (ecc.Z * to_mm).ToStringInv() + ");");

      addInstruction(
        "ELEMENT_ECCENTRICITY($,.SCS.,#" +
        elem_inst.ToString() + ",#" + vi[1].ToString() + "," +
        (ecc.X * to_mm).ToStringInv() + "," +
        (ecc.Y * to_mm).ToStringInv() + "," +
        (ecc.Z * to_mm).ToStringInv() + ");");
    }

    /// <summary>
    /// Creates an element instruction.
    /// </summary>
    /// <param name="type">Type of the element. E.g. ".TRUSS."...</param>
    /// <param name="id">Id of the element.</param>
    /// <param name="ind">Index of the element.</param>
    /// <param name="vi">List of node/vertex indexes.</param>
    /// <param name="alpha">Roll angle around a straight element's x-axis.</param>
    /// <param name="cr_inst">Index of corresponding cross section
    /// instruction.</param>
    /// <param name="mat_inst">Index of corresponding material instruction.
    /// </param>
    protected int addElementInstr(
      string type,
      string id,
      int ind,
      List<int> vi,
      double? alpha,
      int cr_inst,
      int mat_inst)
    {
      int elem_inst;
      // Three entries mean two end nodes plus the orientation vertex added for straight elements.
      // Any other count writes only vi[0] and vi[1] and puts alpha in the angle field.
      if (vi.Count == 3)
      {
        // The cross-section number is written twice, once for each end. The element number is
        // ind+1.
        elem_inst = addInstruction(
        "ELEMENT('" + id + "'," + (ind + 1).ToString() + ",'" +
        timeStemp() + "'," + type +
        ",(#" + vi[0].ToString() + ",#" + vi[1].ToString() +
        "),#" + vi[2].ToString() + ",$,$,#" + cr_inst.ToString() +
        ",#" + cr_inst.ToString() + ",#" + mat_inst.ToString() +
        ");");
      }
      else
      {
        elem_inst = addInstruction
        ("ELEMENT('" + id + "'," + (ind + 1).ToString() + ",'" +
        timeStemp() + "'," + type +
        ",(#" + vi[0].ToString() + ",#" + vi[1].ToString() +
        "),$," + alpha.ToString() + ",$,#" + cr_inst.ToString() + ",#" +
        cr_inst.ToString() + ",#" + mat_inst.ToString() + ");");
      }

      // Element loads look up the element by its index here. Dictionary.Add throws on a duplicate
      // index.
      _elem_inst.Add(ind, elem_inst);

      return elem_inst;
    }

    protected int addInstruction(string instr)
    {
      // Example: with _instruct_count at 5, this appends "#5=..." and returns 5, and the next call
      // gets 6.
      _product.AppendLine("#" + _instruct_count.ToString() + "=" + instr);
      _instruct_count++;
      return _instruct_count - 1;
    }

    protected void buildElementPretensionLoad(StrainLoad ptl, ModelElement elem, Model model)
    {
      int lc, elem_inst;
      int eind = elem.ind;
      // Elements without an ELEMENT instruction, non-straight elements and elements without a
      // material are skipped without a log entry.
      if (_elem_inst.TryGetValue(eind, out elem_inst))
      {
        if (elem is ModelElementStraightLine mel && mel.crosec.material != null)
        {
          if (mel.crosec.material.alphaT(0) != 0)
          {
            // Temperature loads use their temperature change as it is. Other strain loads are
            // turned into an equivalent temperature, -Eps0[0]/alphaT. Example: Eps0[0] = -0.001
            // and alphaT = 1e-5 give 100.
            double ptemp = (ptl is TemperatureLoad tmp) ? tmp.incT :
              -ptl.Eps0[0] / mel.crosec.material.alphaT(0);

            // For RSTAB7 the temperature is divided by 1000 (100 becomes 0.1).
            if (version == "RSTAB7") ptemp /= 1000;

            foreach (int pl_lc in lcIndexer.lc_inds(ptl.LcName))
            {
              // The temperature runs over the whole element, from 0 to its length in mm, with the
              // same value at both ends.
              if(getLoadCaseInst(pl_lc, out lc))
                addInstruction(
                "ELEMENT_ACTION($,(#" + elem_inst.ToString() + "),#" + lc.ToString() +
                ",.WCS_ECS.,0.0," + (mel.elementLength(model) * to_mm).ToStringInv() +
                ",.X.,.TEMPERATURE.," + ptemp.ToStringInv() + "," + ptemp.ToStringInv() + ");");
            }
          }
          else
          {
            logErrorMsg(
              $"Could not place pre-tensioning load on element " +
              $"because material '{mel.crosec.material.name}' has a coefficient of " +
              $"thermal expansion of alphaT=0.");
            return;
          }
        }
      }
    }

    protected void buildElementDistributedLoad(DistributedLoad load,
      ModelElement elem, Model model)
    {
      int elem_id = elem.ind;
      // Only elements that were exported and are ModelTruss instances get distributed loads.
      // Others return silently.
      if (!_elem_inst.TryGetValue(elem_id, out int elem_inst)) return;
      if (!(elem is ModelTruss mtruss)) return;

      double elem_len = mtruss.elementLength(model) * to_mm;
      List<double> len = new List<double> { elem_len, elem_len, elem_len };
      // For projected loads, the length in each direction is scaled by the element's extent across
      // that axis. Example: an element along global x (v=(1,0,0)) gives len[0]=0 and
      // len[1]=len[2]=L.
      if (load.LoadOrientation == LoadOrientation.proj)
      {
        var v = mtruss.x_unit_vector(model);
        len[0] *= Math.Sqrt(v.Z * v.Z + v.Y * v.Y);
        len[1] *= Math.Sqrt(v.X * v.X + v.Z * v.Z);
        len[2] *= Math.Sqrt(v.X * v.X + v.Y * v.Y);
      }

      // dstv always thinks coordinates, local orientation
      List<string> comp = new List<string>();
      // Forces are scaled with to_N_mm. Moments switch to to_N below.
      double v2iso = to_N_mm;  // DistributedLoad
      if (load is DistributedForce)
      {
        comp = new List<string> { "UX", "UY", "UZ" };
      }
      else  // DistributedMoment
      {
        comp = new List<string> { "MX", "MY", "MZ" };
        v2iso = to_N;
      }
      var orientation = ToFeb.ToFebLoadOrientation(load.LoadOrientation);
      var dir = load.Direction;  // local
      var lc_inds = model.lc_combinator.lc_inds(load.LcName);
      // For a load case that was not built, getLoadCaseInst logs it and that case is skipped.
      foreach (var lc_ind in lc_inds)
      {
        if (!getLoadCaseInst(lc_ind, out int lc_inst)) continue;

        // Positions are multiplied by length, so they are fractions of it. Each pair of
        // neighbouring positions is one segment, and a pair that does not increase is skipped.
        for (int k = 1; k < load.Positions.Count(); k++)
        {
          if (load.Positions[k - 1] < load.Positions[k])
          {
            // three translational directions
            for (int l = 0; l < 3; l++)
            {
              // Directions with a zero component are skipped. The segment's start and end values
              // are scaled by that component.
              if (dir[l]==0) continue;
              addElementAction(elem_inst, lc_inst, load.Positions[k - 1] * len[l],
                load.Positions[k] * len[l],
                orientation, comp[l],
                load.Values[k - 1] * v2iso * dir[l],
                load.Values[k] * v2iso * dir[l]);
            }
          }
        }
      }
    }

    protected void buildElementConcentratedLoad(ConcentratedLoad load,
      ModelElement elem, Model model)
    {
      int elem_id = elem.ind;
      if (!_elem_inst.TryGetValue(elem_id, out int elem_inst)) return;
      if (!(elem is ModelTruss mtruss)) return;

      // The position is the fraction load.Position of the element length, in mm.
      double pos = mtruss.elementLength(model) * load.Position * to_mm;
      List<double> val = new List<double>
      {load.Values.X*to_N,load.Values.Y*to_N,load.Values.Z*to_N};

      List<string> comp = new List<string>();
      if (load is ConcentratedForce)
      {
        comp = new List<string> { "UX", "UY", "UZ" };
      }
      else
      {
        comp = new List<string> { "MX", "MY", "MZ" };
        // Moments get an extra to_mm factor, so they are scaled by to_N times to_mm.
        val = val.Select(i => i * to_mm).ToList();
      }
      var lc_inds = model.lc_combinator.lc_inds(load.LcName);
      foreach (var lc_ind in lc_inds)
      {
        var orientation = ToFeb.ToFebLoadOrientation(load.LoadOrientation);
        if (!getLoadCaseInst(lc_ind, out int lc_inst)) continue;
        // three translational directions
        for (int k = 0; k < 3; k++)
        {
          if (val[k] == 0) continue;
          // Start and end positions are equal, so addElementAction writes the point form of the
          // action.
          addElementAction(elem_inst, lc_inst, pos, pos,
            orientation, comp[k], val[k], val[k]);
        }
      }
    }

    protected void buildElementUniformlyDistributedLoad(UniformlyDistLoad_OLD udl, ModelElement elem, Model model)
    {

      int eind = elem.ind;
      int elem_inst;
      if (_elem_inst.TryGetValue(eind, out elem_inst))
      {
        if (elem is ModelTruss mtruss)
        {
          double membLen = mtruss.elementLength(model) * to_mm;
          double x_mb_Len, y_mb_Len, z_mb_Len;
          // For projected loads, each direction's loaded length is the extent of the element
          // vector across that axis, the same rule as in buildElementDistributedLoad.
          if (udl.LoadOrientation == LoadOrientation.proj)
          {
            Vector3 mb_len = (mtruss.x_unit_vector(model) * membLen);
            x_mb_Len = Math.Sqrt(mb_len.Z * mb_len.Z + mb_len.Y * mb_len.Y);
            y_mb_Len = Math.Sqrt(mb_len.X * mb_len.X + mb_len.Z * mb_len.Z);
            z_mb_Len = Math.Sqrt(mb_len.X * mb_len.X + mb_len.Y * mb_len.Y);
          }
          else
          {
            x_mb_Len = y_mb_Len = z_mb_Len = membLen;
          }

          double x_udl_Force = udl.Load.X * to_N_mm;
          double y_udl_Force = udl.Load.Y * to_N_mm;
          double z_udl_Force = udl.Load.Z * to_N_mm;

          foreach (int el_lc in model.lc_combinator.lc_inds(udl.LcName))
          {
            var orientation = ToFeb.ToFebLoadOrientation(udl.LoadOrientation);
            int lc;
            if (getLoadCaseInst(el_lc, out lc))
            {
              // Zero components are skipped. Each remaining one is a constant force from 0 to that
              // direction's length.
              if (x_udl_Force != 0)
                addElementAction(
                  elem_inst,
                  lc,
                  x_mb_Len,
                  orientation,
                  "UX",
                  x_udl_Force);

              if (y_udl_Force != 0)
                addElementAction(
                  elem_inst,
                  lc,
                  y_mb_Len,
                  orientation,
                  "UY",
                  y_udl_Force);

              if (z_udl_Force != 0)
                addElementAction(
                  elem_inst,
                  lc,
                  z_mb_Len,
                  orientation,
                  "UZ",
                  z_udl_Force);
            }
          }
        }
      }
    }

    protected string croSecDataLine(
      int crosec_num, string typ,
      string designation, string name,
      params double?[] data)
    {
      // typ is inserted as it is, so callers pass it with its dots, as in ".I.".
      string line = "CROSS_SECTION(" + crosec_num.ToString() + ","
        +typ + ",$,'" + designation + "'" +
        ",'" + name + "'";

      // Always writes 46 fields. A value given and not null is scaled to mm, and any other field
      // is "$". Example: data {a, null} gives ",a*to_mm,$" followed by 44 more ",$".
      for (int i = 0; i < 46; i++)
      {
        if (i < data.Length && data[i].HasValue)
          line += "," + (data[i].Value * to_mm).ToStringInv();
        else
          line += ",$";
      }

      line += ");";
      return line;
    }

    protected string croSecDesignation(string tag, params double[] data)
    {
      // data must hold at least one value, otherwise data[0] throws. Example: tag "RO" with {a, b}
      // gives "RO" + a*to_mm + "X" + b*to_mm.
      string designation = tag + (data[0] * to_mm).ToStringInv();

      for (int j = 1; j < data.Length; j++)
      {
        designation += "X" + (data[j] * to_mm).ToStringInv();
      }

      return designation;
    }

    protected bool getLoadCaseInst(int lc_num, out int lc_inst)
    {
      // TryGetValue overwrites this value, so callers must check the return value before using
      // lc_inst.
      lc_inst = -1;
      if (!_loadcase_inst.TryGetValue(lc_num, out lc_inst))
      {
        logErrorMsg(
          "Error export element load: loadcase " + lc_num.ToString() + " not found.");
        return false;
      }
      return true;
    }

    protected bool getLoadCaseRange(int loadcase, out int from_lc, out int to_lc)
    {
      // A negative load case selects every built load case. Example: -1 with three built cases
      // gives 0 to 2, and 2 gives 2 to 2. The method always returns true.
      from_lc = loadcase < 0 ? 0 : loadcase;
      to_lc = loadcase < 0 ? _loadcase_inst.Count - 1 : loadcase;
      return true;
    }

    protected bool getNodalInstrIndex(ModelElement elem,
      out List<int> insts)
    {
      insts = new List<int>();
      // Keeps the element's node order and stops at the first node that has no NODE instruction.
      foreach (int node_ind in elem.node_inds)
      {
        int ev;
        if (_node_inst.TryGetValue(node_ind, out ev))
        {
          insts.Add(ev);
        }
        else
        {
          logErrorMsg(
            $"Element [{elem.id}] has invalid node index :{node_ind}.");
          return false;
        }
      }

      // In RSTAB6, for some reason, the written VERTEX indexes must be in
      // reversed order.
      if (version == "RSTAB6")
        insts.Reverse();
      return true;
    }
    #endregion

    #region private methods and properties
    /// <summary>
    /// Set only in the constructor and read through lcIndexer.
    /// </summary>
    private readonly LCCombiCollector lc_indexer_;
    
    /// <summary>
    /// Cross-section guid to CROSS_SECTION instruction number. Its count also numbers the next
    /// cross section.
    /// </summary>
    private readonly Dictionary<Guid, int> _crosec_inst = 
      new Dictionary<Guid, int>();

    /// <summary>
    /// Element index to ELEMENT instruction number, filled by addElementInstr.
    /// </summary>
    private readonly Dictionary<int, int> _elem_inst = new Dictionary<int, int>();

    private readonly StringBuilder _logger = new StringBuilder();

    /// <summary>
    /// Load-case index to ACTION instruction number, filled by buildLoadCase.
    /// </summary>
    protected Dictionary<int, int> _loadcase_inst = new Dictionary<int, int>();

    /// <summary>
    /// Model material index to MATERIAL instruction number.
    /// </summary>
    private readonly Dictionary<int, int> _mat_inst = new Dictionary<int, int>();

    /// <summary>
    /// Node index to NODE instruction number, filled by buildVertex.
    /// </summary>
    protected Dictionary<int, int> _node_inst = new Dictionary<int, int>();

    /// <summary>
    /// Holds the whole file text, and every instruction line is appended here through
    /// addInstruction.
    /// </summary>
    private readonly StringBuilder _product = new StringBuilder();

    /// <summary>
    /// Compared with "RSTAB6", "RSTAB7" and "RSTAB8" to pick node order, temperature scaling and
    /// rotation sign. This class only reads it.
    /// </summary>
    protected string version;

    private void addElementAction(int elem_id, int lc,
      double len, feb.Load.loadOrientation ori, string component, 
      double value)
    {
      // A zero value writes nothing. The action runs from 0 to len with the same value at both
      // ends.
      if (value == 0) return;
      // Global orientation is written as WCS_ECS, projected as WCS, and anything else as ECS.
      string og = 
        (ori == feb.Load.loadOrientation.global) ? "WCS_ECS" :
        (ori == feb.Load.loadOrientation.proj) ? "WCS" : "ECS";
      addInstruction(
          "ELEMENT_ACTION($,(#" + elem_id.ToString() + "),#" + lc.ToString() +
          ",." + og + ".,0.0," +
          len.ToStringInv() + ",." + component + ".,.FORCE.," +
          value.ToStringInv() + "," + value.ToStringInv() + ");");
    }

    private void addElementAction(int elemID,
      int lc, double posStart, double posEnd, feb.Load.loadOrientation ori,
      string component,
      double loadStart, double loadEnd)
    {
      string og = 
        (ori == feb.Load.loadOrientation.global) ? "WCS_ECS" :
        (ori == feb.Load.loadOrientation.proj) ? "WCS" : "ECS";

      // Only the distance is kept, so the written start is always posStart. Callers pass
      // increasing positions.
      double length = Math.Abs(posStart - posEnd);
      // A zero-length span is a concentrated action. It is written with length 0 and only the
      // start value, and the end value is left as "$".
      if (length < double.Epsilon)
      {
        addInstruction(
          "ELEMENT_ACTION($,(#" + elemID.ToString() + "),#" + lc.ToString() + ",." +
          og + ".," +
          posStart.ToStringInv() + ", 0,." + component + ".,.FORCE.," +
          loadStart.ToStringInv() + ",$ );");
        return;
      }
      addInstruction(
        "ELEMENT_ACTION($,(#" + elemID.ToString() +
        "),#" + lc.ToString() + ",." +
        og + ".," +
        posStart.ToStringInv() + ", " +
        length.ToStringInv() + ",." + component + ".,.FORCE.," +
          loadStart.ToStringInv() + "," + loadEnd.ToStringInv() + ");");
    }

    private Dictionary<string, List<string>>
      _alias_CSName = new Dictionary<string, List<string>>();

    /// <summary>
    /// Adds a vertex to my _product.
    /// </summary>
    /// <param name="v">A point in model space.</param>
    /// <returns>Index of the vertex instruction.</returns>
    private int addVertex(Point3 v)
    {
      // Coordinates are scaled to mm. The returned number is what NODE and ELEMENT lines refer to.
      return addInstruction(
        "VERTEX($," + (v.X * to_mm).ToStringInv() + "," +
        (v.Y * to_mm).ToStringInv() + "," +
        (v.Z * to_mm).ToStringInv() + ",$);");
    }

    private string timeStemp()
    {
      // Local time, written as year-month-day, a T, then hours:minutes:seconds.
      return DateTime.Now.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss");
    }
    #endregion
    /// <summary>
    /// Number of the next instruction. newProduct resets it to 1, and addInstruction increments it.
    /// </summary>
    private int _instruct_count;
    /// <summary>
    /// Number of the SUBSTRUCTURE instruction from newProduct. Every NODE line refers to it.
    /// </summary>
    private int _substruct_id;
  }
}
