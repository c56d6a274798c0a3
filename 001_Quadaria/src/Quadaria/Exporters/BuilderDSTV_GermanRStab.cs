/*
 * Uses all export logic of BuilderDSTV_EnglishRStab and swaps the four tags for box, circle, tube
 * and rectangle to German names, keeping the RSTAB8 trailing-space rule. The remaining tags keep
 * their English names.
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
    public class BuilderDSTV_GermanRStab : BuilderDSTV_EnglishRStab
    {
        public BuilderDSTV_GermanRStab(string _version, LCCombiCollector lc_indexer)
            : base(_version, lc_indexer)
        {
        }
        protected override string customBoxB_tag() { string nm = "Kasten(B)"; if (version == "RSTAB8") nm += " "; return nm; }
        protected override string customCircle_tag() { string nm = "Kreis"; if (version == "RSTAB8") nm += " "; return nm; }
        protected override string customCircularTube_tag() { string nm = "Rohr"; if (version == "RSTAB8") nm += " "; return nm; }
        protected override string customRectangle_tag() { string nm = "Rechteck"; if (version == "RSTAB8") nm += " "; return nm; }
    }
}
