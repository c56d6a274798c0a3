/*
 * Builds a Model from points, elements, supports, loads, cross sections, materials, element sets
 * and joints, with the merge distance first converted to base units. Repeated material inputs are
 * merged into one clone that collects all their element ids. Messages from the builder and a count
 * of unused element loads are gathered in a logger. Any logged message sets the runtime warning
 * and also reaches msg and info. Mass and centre of gravity come last, from the built model.
 */
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Materials;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using Quadaria.Supports;
using Quadaria.Loads;
using Quadaria.CrossSections;
using Quadaria.Joints;


namespace Quadaria.Models 
{
  /// <summary>
  /// AssembleModel class.
  /// </summary>
  public static class AssembleModel
  {
    // Solves this component.
    public static 
    void solve(// inputs
               IReadOnlyList<Point3> in_points,
               IReadOnlyList<BuilderElement> in_elems,
               IReadOnlyList<Support> in_supports,
               List<Load> in_loads,
               IReadOnlyList<CroSec> in_crosecs,
               IReadOnlyList<FemMaterial> in_materials,
               IReadOnlyList<ElemSet> in_beamsets,
               IReadOnlyList<Joint> in_joints,
               double limit_dist,
               // outputs
               out Model model,
               out string info, out double mass, out Point3 cog, 
               out string msg, out bool runtime_warning)
    {
      msg = string.Empty;
      runtime_warning = false;

      MessageLogger logger = new MessageLogger();

      // The distance is converted before it reaches ModelBuilder, so the builder only ever sees
      // base units.
      limit_dist = UnitsConversionFactory.Conv().m().
          toBase(limit_dist);

      // Unique all material instances
      Dictionary<FemMaterial, List<String>> ids_of_mats 
          = new Dictionary<FemMaterial, List<string>>();

      foreach (FemMaterial m in in_materials)
      {
        // A material that matches an existing key under the dictionary's equality is not cloned
        // again. Its element ids are appended to the list already stored for that key, which is
        // the clone's elemIds.
        if (ids_of_mats.TryGetValue(m, out List<string> m_elemIds))
        {
          m_elemIds.AddRange(m.elemIds);
          continue;
        }

        FemMaterial new_m = (FemMaterial) m.Clone();
        new_m.cloneBeamIDs();
      
        ids_of_mats.Add(new_m, new_m.elemIds);
      }

      List<FemMaterial> mats = new List<FemMaterial>();
      mats.AddRange(ids_of_mats.Keys);

      ModelBuilder builder = new ModelBuilder(limit_dist);
      model = builder.build(in_points, mats, in_crosecs, in_supports, in_loads,
        in_elems, in_beamsets, in_joints, logger);

      // The builder signals "no warning" with an empty string, so only a non-empty warning is
      // logged.
      if (builder.warning != string.Empty)
      {
        logger.add(builder.warning);
      }

      if (builder.unused_loads_inds_.Count > 0)
      {
        if(builder.unused_loads_inds_.Count == 1)
          logger.add("There is one unused element load.");
        else
          logger.add("There are " + 
            builder.unused_loads_inds_.Count.ToString() + 
            " unused element loads.");

      }

      if (logger.hasMessage())
      {
        msg += logger.message();
        runtime_warning = true;
      }

      // Logger messages go into info whether or not runtime_warning was set.
      info = builder.info + logger.message();

      model.massAndCOG(model, out mass, out cog);
    }
  }
}
