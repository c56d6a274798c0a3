/*
 * Maps non-standard cross sections to DSTV data lines using the same shape tests and qualifiers as
 * BuilderDSTV_EnglishRStab, with three differences. Its tag names are fixed and never get a
 * trailing space. The hollow-rib case passes uf_width unchanged and logs nothing. Point loads and
 * supports are not overridden here, so they use the BuilderDSTV implementations.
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
    public class BuilderDSTV_EnglishRobot : BuilderDSTV
    {
        public BuilderDSTV_EnglishRobot(string _version, LCCombiCollector lc_indexer)
            : base(lc_indexer)
        {
            this.version = _version;
        }

        /// <summary>
        /// The tube test is strict. A wall thickness of exactly half the height, such as 0.1 at
        /// height 0.2, is written as a solid .SO. bar, not a .RO. tube.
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
        /// The first matching test wins, so equal widths always give .M.; the rib branch is reached
        /// only when widths differ and w_thick equals lf_thick.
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
                // Unlike the RStab builder, the fifth value here equals the first (uf_width) and
                // is not adjusted.
                string designation = croSecDesignation(customHollowRib_tag(), cr.uf_width, cr.uf_thick, cr.getHeight() - cr.uf_thick, cr.w_thick, cr.uf_width, cr.lf_width);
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
        /// The symmetric case also puts its dimensions on the data line, while the unsymmetric case
        /// carries them only in the designation.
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
        protected override string buildNonStandardCroSec(CroSec_Spring cr, int crosec_num)
        {
            string qualificator = ".SO.";
            string designation = croSecDesignation(customSpring_tag(), cr.c);
            return croSecDataLine(crosec_num, qualificator, designation, cr.name);
        }
        /// <summary>
        /// These names are constant and do not depend on version.
        /// </summary>
        protected virtual string customBox_tag() { return "SB"; }
        protected virtual string customBoxB_tag() { return "BOX(B)"; }
        protected virtual string customCircle_tag() { return "Circle"; }
        protected virtual string customCircularTube_tag() { return "Pipe"; }
        protected virtual string customHollowRib_tag() { return "HR"; }
        protected virtual string customI_tag() { return "IU"; }
        protected virtual string customRectangle_tag() { return "Rectangle"; }
        protected virtual string customRectangleBox_tag() { return "TO"; }
        protected virtual string customSpring_tag() { return "Spring"; }
        protected virtual string customSymI_tag() { return "IS"; }
        protected virtual string customTrapezoid_tag() { return "SB"; }
    }
}
