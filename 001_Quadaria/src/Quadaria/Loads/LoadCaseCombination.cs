using System;
using System.Collections.Generic;
using Quadaria.Models;
using System.Linq;
using Quadaria.Geometry;
using System.Drawing;
using System.Runtime.Serialization;
using Quadaria.Loads.Combinations;


namespace Quadaria.Loads
{
    /// <summary>
    /// This load defines which combinations of load cases should be computed by the QuadariaSolver.
    /// So this load only works by coordination with the QuadariaSolver. 
    /// Due to the fact that this class derived from class Load the GUI components can be easily coded.
    /// </summary>
    [Serializable]
    [DataContract]
    public class LoadCaseCombination : Load, ISerializable
    {

        /// <summary>
        /// Combination rules as text; each expands through LCCombiCollector into one or more
        /// superpositions per load-case id.
        /// </summary>
        [DataMember]
        public List<String> rules;

        /// <summary>
        /// Leaves rules null, so Expand and ToString only work after rules are assigned.
        /// </summary>
        public LoadCaseCombination() : base()
        {
        }

        public LoadCaseCombination(List<String> rules_)
        {
            rules = rules_;
        }

        /// <summary>
        /// Reads back the "Rules" key written by GetObjectData; the key names must stay identical
        /// on both sides.
        /// </summary>
        protected LoadCaseCombination(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
            rules = (List<String>) info.GetValue("Rules", typeof(List<String>));
        }

        public override bool IsValid
        {
            get { return true; }
        }

        public override BoundingBox3 BoundingBox
        {
            get
            {
                // don't know how to determine the bounding box in this case!
                return new BoundingBox3(0, 0, 0, 5, 5, 5); 
                
            }
        }

        /// <summary>
        /// Return the character color.
        /// Use this when displaying loads so that different types of load will have different default colors.
        /// </summary>
        public override Color CharColor => Color.FromName("DarkKhaki");

        public override void Accept<T>(IModelLoadVisitor<T> v, T arg)
        {
            v.VisitLoadCaseCombination(this, arg);
        }

        /// <summary>
        /// Expand the rules on all available load cases. Collect all non-trivial results
        /// </summary>
        /// <returns></returns>
        public List<List<string>> Expand()
        {
            // A fresh collector per call, so repeated expansions never share state or pick up
            // rules from an earlier call.
            var combi_collector = new LCCombiCollector();
            combi_collector.AddRules(rules);

            // Expands over every load-case id that the rules themselves introduced.
            return Expand(combi_collector, combi_collector.load_ids);
        }

        /// <summary>
        /// Expand the rules on a selected list of load-cases
        /// </summary>
        /// <param name="loadCombiIds">list of names of load cases</param>
        /// <returns></returns>
        public List<List<string>> Expand(List<string> loadCombiIds)
        {
            var combi_collector = new LCCombiCollector();
            combi_collector.AddRules(rules);

            // Ids not produced by the rules are passed to superPositions unchanged; what they
            // yield depends on the collector.
            return Expand(combi_collector, loadCombiIds);
        }

        public override double MaxAbsLoad()
        {
            return 0.0;
        }

        public override string ToString()
        {
            string cont;
            // Expansion errors are caught and their message is shown instead, so printing a load
            // with bad rules never throws.
            try  { cont = string.Join("\n", Expand().SelectMany(e => e)); }
            catch (Exception ex) { cont = ex.Message; }

            cont += "; " + base.ToString();

            return cont;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("Rules", rules);
        }

        #region private_methods
        /// <summary>
        /// Returns one list per requested id, in input order; an id with no superpositions still
        /// adds an empty list.
        /// </summary>
        List<List<string>> Expand(LCCombiCollector loadCombinator, IEnumerable<string> loadCombiIds)
        {
            var results = new List<List<string>>();

            foreach (string load_combi_id in loadCombiIds)
            {
                var result = new List<string>();
                int count = 0;
                foreach (var super_position in loadCombinator.superPositions(load_combi_id))
                {
                    // Entries are labelled "id.n:" with n counting from 0 per id, e.g. "LC1.0:..."
                    // and "LC1.1:...".
                    result.Add(load_combi_id + "." + count + ":" + super_position.ToString());
                    count++;
                }
                results.Add(result);
            }

            return results;
        }


        #endregion private_methods

    }
}
