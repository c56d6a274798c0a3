using System.Collections;
using System.Collections.Generic;
using feb;
using Quadaria.Geometry;

namespace Quadaria.Elements
{
	/// <summary>
	/// Contains state data for a given element.
	/// <para>Base points, state data and local coordinate systems.</para>
	/// <para> Elements are added by <see cref="AddStates(ElementStates_OLD)"/>, which adds a list of each property.</para> 
	/// </summary>
	public class ElementStates_OLD : IEnumerable<ElementState>
    {        
        /// <summary>
        /// Gets the base points from which the state values are taken
        /// </summary>
        public List<Point3> BasePoints { get; set; } = new List<Point3>();
        
        /// <summary>
        /// Gets the states values (displacements and forces) at each <see cref="BasePoints"/>
        /// </summary>
        public List<PointState> States { get; set; } = new List<feb.PointState>();
        
        /// <summary>
        /// Gets the local coordinate system at each <see cref="BasePoints"/>
        /// </summary>
        public List<Vector3[]> Coosys { get; set; } = new List<Vector3[]>();

        /// <summary>
        /// Gets the number of states, thus the number of <see cref="BasePoints"/>
        /// </summary>
        public int Count => BasePoints.Count;

        /// <summary>
        /// Adds another <see cref="ElementStates_OLD"/> to this, by adding each property to its corresponding list.
        /// </summary>
        /// <param name="statesOld">Instance to add the states from</param>
        public void AddStates(ElementStates_OLD statesOld)
        {
            // The three lists are appended in parallel; that keeps them aligned only if both
            // instances already had equal lengths.
            BasePoints.AddRange(statesOld.BasePoints);
            States.AddRange(statesOld.States);
            Coosys.AddRange(statesOld.Coosys);
        }


        public IEnumerator<ElementState> GetEnumerator()
        {
            // Checked once when the iteration starts; lists that change while iterating are not
            // detected.
            if (!AllCollectionsHaveEqualLengths())
            {
                throw new System.Exception(GetType().Name + " contains collections with different lengths. Iterator cannot be generated.");
            }
            for (int i = 0; i < BasePoints.Count; i++)
            {
                // Normalized position no longer used, set it to zero.
                var state = new ElementState(0, BasePoints[i], States[i], Coosys[i]);
                yield return state;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        

        private bool AllCollectionsHaveEqualLengths()
        {
            return BasePoints.Count == States.Count && BasePoints.Count == Coosys.Count;
        }
    }
}
