/*
 * Turns model point loads, supports and non-standard cross sections into DSTV-style instruction
 * lines by overriding hooks of BuilderDSTV. Point loads and supports look up their node and
 * load-case numbers in _node_inst and _loadcase_inst, so those nodes and load cases must already
 * be in those maps; ExportDirector builds vertices and load cases before supports and point loads.
 * Each cross-section overload picks a qualifier and asks a virtual tag method for the name inside
 * the designation string, so subclasses can rename profiles. Support displacement lines take their
 * running numbers from action_nr, which persists across calls.
 */
using Quadaria.Geometry;
using Quadaria.Nodes;
using Quadaria.CrossSections;
using Quadaria.Elements;
using Quadaria.Models;
using Quadaria.Utilities;
using Quadaria.Loads;
using Quadaria.Loads.Combinations;
using Quadaria.Supports;

namespace Quadaria.Exporters
{
    public class BuilderDSTV_EnglishRStab : BuilderDSTV
    {
        /// <summary>
        /// The exact string "RSTAB8" in version switches supports to euler_rotations and gives
        /// every tag a trailing space; any other value takes the other branch.
        /// </summary>
        public BuilderDSTV_EnglishRStab(string _version, LCCombiCollector lc_indexer)
            : base(lc_indexer)
        {
            this.version = _version;
        }

        /// <summary>
        /// makes point load entry in DSTV export file
        /// </summary>
        /// <param name="p"></param>
        public override void buildPointLoad(PointLoad p)
        {
            // An unknown node logs an error and writes nothing for this load.
            if (!this._node_inst.ContainsKey(p.node_ind))
            {
                this.logErrorMsg("Error when exporting point load: node[" + p.node_ind + "] was not found.");
                return;
            }
            int nodeId = this._node_inst[p.node_ind];
            // lc_inds can return several load-case indices for one name, so each component is
            // written once per index.
            foreach (int loadCase in lcIndexer.lc_inds(p.LcName))
            {
                if (!this._loadcase_inst.ContainsKey(loadCase))
                {
                    this.logErrorMsg("Error when exporting point load: load-case[" + loadCase + "] was not found.");
                    // Returning here also drops all later load cases of this load, not only the
                    // missing one.
                    return;
                }
                int lc = this._loadcase_inst[loadCase];
                // Only nonzero components produce a line, with "$" as the action number. Forces
                // are scaled by to_N and moments by to_Nmm. For example, force (0, 0, -5), zero
                // moment and one load case give a single .UZ. line carrying -5 * to_N.
                if (p.force.X != 0.0)
                    this.addInstruction("NODAL_ACTION($,(#" + nodeId + "),#" + lc +
                        ",.WCS.,.UX.,.FORCE.," + (p.force.X * to_N).ToStringInv() + ");");
                if (p.force.Y != 0.0)
                    this.addInstruction("NODAL_ACTION($,(#" + nodeId + "),#" + lc +
                        ",.WCS.,.UY.,.FORCE.," + (p.force.Y * to_N).ToStringInv() + ");");
                if (p.force.Z != 0.0)
                    this.addInstruction("NODAL_ACTION($,(#" + nodeId + "),#" + lc +
                        ",.WCS.,.UZ.,.FORCE.," + (p.force.Z * to_N).ToStringInv() + ");");
                if (p.moment.X != 0.0)
                    this.addInstruction("NODAL_ACTION($,(#" + nodeId + "),#" + lc +
                        ",.WCS.,.MX.,.FORCE.," + (p.moment.X * to_Nmm).ToStringInv() + ");");
                if (p.moment.Y != 0.0)
                    this.addInstruction("NODAL_ACTION($,(#" + nodeId + "),#" + lc +
                        ",.WCS.,.MY.,.FORCE.," + (p.moment.Y * to_Nmm).ToStringInv() + ");");
                if (p.moment.Z != 0.0)
                    this.addInstruction("NODAL_ACTION($,(#" + nodeId + "),#" + lc +
                        ",.WCS.,.MZ.,.FORCE.," + (p.moment.Z * to_Nmm).ToStringInv() + ");");
            }
        }

        public override void buildSupport(Support s)
        {
            if (!this._node_inst.ContainsKey(s.node_ind))
            {
                this.logErrorMsg("Error when exporting support: node[" + s.node_ind + "] was not found.");
                return;
            }
            int nodeId = this._node_inst[s.node_ind];
            // There is one LAGER_TYP entry per degree of freedom, in the order UX, UY, UZ, MX, MY,
            // MZ used by dline. Each entry ends in a comma, so the "$" appended below closes the
            // list.
            string boundary_condition = string.Empty;
            for (int i = 0; i < 6; i++)
                boundary_condition += s.Condition[i] == true ? "LAGER_TYP(.CONSTRAINED.)," : "LAGER_TYP(.FREE.),";

            Vector3 rots;
            // RSTAB8 takes the support orientation from euler_rotations, and every other version
            // takes it from globalRotationsDeg.
            if (version == "RSTAB8") rots = s.euler_rotations();
            else rots = s.globalRotationsDeg();

            this.addInstruction("BOUNDARY_CONDITION($,#" + nodeId + "," +
                rots.X.ToStringInv() + "," +
                rots.Y.ToStringInv() + "," +
                rots.Z.ToStringInv() + "," +
                boundary_condition + "$);");

            // The index matches the Condition and _displacement slots, so i selects both the DOF
            // flag and its label.
            string[] dline = { "UX", "UY", "UZ", "MX", "MY", "MZ" };

            //displacements:
            for (int i = 0; i < 6; i++)
                if (s.Condition[i] && s._displacement[i] != 0)
                {
                    foreach (int loadCase in lcIndexer.lc_inds(s.LcName))
                    {
                        // As in buildPointLoad, a load case missing from _loadcase_inst is
                        // logged and stops the remaining entries of this support.
                        if (!this._loadcase_inst.ContainsKey(loadCase))
                        {
                            this.logErrorMsg("Error when exporting support: load-case[" + loadCase + "] was not found.");
                            return;
                        }
                        int lc = this._loadcase_inst[loadCase];

                        // Slots 0 to 2 are translations scaled by to_mm. Slots 3 to 5 are
                        // rotations converted with Utils.ToDeg before they are written.
                        if (i < 3)
                            this.addInstruction("NODAL_ACTION(" + action_nr++ + ",(#" + nodeId + "),#" + lc +
                                ",.WCS.,." + dline[i] + ".,.DISPLACEMENT.,"
                            + (s._displacement[i] * to_mm).ToStringInv() + ");");
                        else
                            this.addInstruction("NODAL_ACTION(" + action_nr++ + ",(#" + nodeId + "),#" + lc +
                            ",.WCS.,." + dline[i] + ".,.DISPLACEMENT.," +
                            Utils.ToDeg(s._displacement[i]).ToStringInv() + ");");
                    }
                }
        }

        /// <summary>
        /// Numbers support displacement actions, starting at 1 and rising by one per line written.
        /// Nothing in this class resets it, so numbers keep increasing across all supports built by
        /// one instance.
        /// </summary>
        private int action_nr = 1;

        /// <summary>
        /// A tube is chosen when the wall is thinner than half the height. With height 0.2, thick
        /// 0.01 gives a .RO. tube line, while thick 0.1 fails the strict test and gives a solid
        /// .SO. bar.
        /// </summary>
        protected override string buildNonStandardCroSec(CroSec_Circle cr, int crosec_num)
        {
            if (cr.thick < cr.getHeight() * 0.5) // tube
            {
                string qualificator = ".RO.";
                string designation = croSecDesignation(customCircularTube_tag(), cr.getHeight(), cr.thick);
                return croSecDataLine(crosec_num, qualificator, designation, cr.name, cr.getHeight(), null, cr.thick);
            }
            else // roundbar
            {
                string qualificator = ".SO.";
                string designation = croSecDesignation(customCircle_tag(), cr.getHeight());
                return croSecDataLine(crosec_num, qualificator, designation, cr.name, cr.getHeight());
            }
        }
        /// <summary>
        /// Equal upper and lower widths give a .B. rectangle with height and width on the data
        /// line. Otherwise a .SO. trapezoid carries its sizes only inside the designation.
        /// </summary>
        protected override string buildNonStandardCroSec(CroSec_Trapezoid cr, int crosec_num)
        {
            if (cr.uf_width == cr.lf_width) // rectangle sec
            {
                string qualificator = ".B.";
                string designation = croSecDesignation(customRectangle_tag(), cr.uf_width, cr.getHeight());
                return croSecDataLine(crosec_num, qualificator, designation, cr.name, cr.getHeight(), cr.uf_width);
            }
            else // trapezoid cross sec
            {
                string qualificator = ".SO.";
                string designation = croSecDesignation(customTrapezoid_tag(), cr.uf_width, cr.lf_width, cr.getHeight());
                return croSecDataLine(crosec_num, qualificator, designation, cr.name);
            }
        }
        /// <summary>
        /// The tests run in order, so a box with equal widths is always written as .M., even when
        /// w_thick equals lf_thick.
        /// </summary>
        protected override string buildNonStandardCroSec(CroSec_Box cr, int crosec_num)
        {
            if (cr.uf_width == cr.lf_width) // rectangular box sec
            {
                string qualificator = ".M.";
                string designation = croSecDesignation(customRectangleBox_tag(), cr.getHeight(), cr.uf_width, cr.w_thick, cr.w_thick, cr.uf_thick, cr.lf_thick);
                return croSecDataLine(crosec_num, qualificator, designation, cr.name, cr.getHeight(), cr.uf_width, cr.w_thick);
            }
            else if (cr.w_thick == cr.lf_thick) // rib sec
            {
                string qualificator = ".SO.";
                // The fifth value is uf_width - 0.001, so it no longer equals the first value
                // (uf_width). The log message reports this change to the user.
                string designation = croSecDesignation(customHollowRib_tag(), cr.uf_width, cr.uf_thick, cr.getHeight() - cr.uf_thick, cr.w_thick, cr.uf_width - 0.001, cr.lf_width);
                this.logErrorMsg("Adapted cross section dimensions of cross section " + cr.name + " so that 'bf' is not equal 'at'.");
                return croSecDataLine(crosec_num, qualificator, designation, cr.name);
            }
            else // symmetrical box sec
            {
                string qualificator = ".SO.";
                string designation = croSecDesignation(customBoxB_tag(), cr.uf_width, cr.uf_thick, cr.w_thick, cr.getHeight(), cr.lf_width, cr.lf_thick, 0);
                return croSecDataLine(crosec_num, qualificator, designation, cr.name);
            }
        }
        /// <summary>
        /// Symmetric means equal flange widths and equal flange thicknesses. Note the different
        /// argument order: the symmetric tag gets web thickness before flange thickness, while the
        /// unsymmetric tag gets upper flange thickness first.
        /// </summary>
        protected override string buildNonStandardCroSec(CroSec_I cr, int crosec_num)
        {
            if (cr.uf_width == cr.lf_width && cr.uf_thick == cr.lf_thick) // symmetrical i sec
            {
                string qualificator = ".I.";
                string designation = croSecDesignation(customSymI_tag(), cr.getHeight(), cr.uf_width, cr.w_thick, cr.uf_thick, 0.0);
                return croSecDataLine(crosec_num, qualificator, designation, cr.name, cr.getHeight(), cr.uf_width, cr.w_thick, cr.uf_thick, 0.0);
            }
            else // unsymmetrical i sec
            {
                string qualificator = ".I.";
                string designation = croSecDesignation(customI_tag(), cr.getHeight(), cr.uf_width, cr.uf_thick, cr.w_thick, cr.lf_width, cr.lf_thick, 0, 0.0);
                return croSecDataLine(crosec_num, qualificator, designation, cr.name);
            }
        }
        /// <summary>
        /// A spring section is described only by cr.c inside the designation, with no dimensions on
        /// the data line.
        /// </summary>
        protected override string buildNonStandardCroSec(CroSec_Spring cr, int crosec_num)
        {
            string qualificator = ".SO.";
            string designation = croSecDesignation(customSpring_tag(), cr.c);
            return croSecDataLine(crosec_num, qualificator, designation, cr.name);
        }
        /// <summary>
        /// Each tag returns a fixed profile name, plus a trailing space when version is "RSTAB8".
        /// For example, customCircle_tag() gives "Circle " for RSTAB8 and "Circle" otherwise.
        /// </summary>
        protected virtual string customBox_tag() { string nm = "SB"; if (version == "RSTAB8") nm += " "; return nm; }
        protected virtual string customBoxB_tag() { string nm = "BOX(B)"; if (version == "RSTAB8") nm += " "; return nm; }
        protected virtual string customCircle_tag() { string nm = "Circle"; if (version == "RSTAB8") nm += " "; return nm; }
        protected virtual string customCircularTube_tag() { string nm = "Pipe"; if (version == "RSTAB8") nm += " "; return nm; }
        protected virtual string customHollowRib_tag() { string nm = "HR"; if (version == "RSTAB8") nm += " "; return nm; }
        protected virtual string customI_tag() { string nm = "IU"; if (version == "RSTAB8") nm += " "; return nm; }
        protected virtual string customRectangle_tag() { string nm = "Rectangle"; if (version == "RSTAB8") nm += " "; return nm; }
        protected virtual string customRectangleBox_tag() { string nm = "TO"; if (version == "RSTAB8") nm += " "; return nm; }
        protected virtual string customSpring_tag() { string nm = "Spring"; if (version == "RSTAB8") nm += " "; return nm; }
        protected virtual string customSymI_tag() { string nm = "IS"; if (version == "RSTAB8") nm += " "; return nm; }
        protected virtual string customTrapezoid_tag() { string nm = "SB"; if (version == "RSTAB8") nm += " "; return nm; }
    }
}
