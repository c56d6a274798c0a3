namespace Quadaria.GHopper.Utilities
{
  /// <summary>
  /// Ties an edge to the attached beam index to be changed and to the vertex that addresses the new
  /// beam node. The -1 initializer is always overwritten by the constructor.
  /// </summary>
  public class Beam_Edge_Wrapper
  {
    // id of the edge there is a beam attached to.
    public int id;
    // end vertex of the edge -> adresses a new beam node
    public int to_vertex;
    // the index of the attached beam that has to be changed
    public int index_to_change = -1;
    
    /// <summary>
    /// Constructor
    /// </summary>
    public Beam_Edge_Wrapper(int ind, int to_vert, int ind_to_c){ id = ind; to_vertex = to_vert; index_to_change = ind_to_c; }
  }
}
