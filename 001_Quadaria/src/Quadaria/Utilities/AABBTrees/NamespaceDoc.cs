namespace Quadaria.Utilities.AABBTrees {
  /// <summary>
  /// Contains AABBTree stuff: An axis aligned bounding box (AABB) tree speeds up intersection operations.
  /// </summary>    
  /// <remarks>
  /// The AABB tree is binary: each AABBTreeNode holds a bounding box, a left and a right child
  /// and a list of triangles. Rays can be tested for intersection with nodes and triangles.
  /// </remarks>
  class NamespaceDoc {
  }
}
