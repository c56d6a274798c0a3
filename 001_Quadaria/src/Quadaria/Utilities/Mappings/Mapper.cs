/*
 * Produces a mapped copy of a model. The input is cloned and its native FE model is built if
 * absent. Each Mapping's native GeMapping is collected into one GeMapper, and the parameters are
 * applied to a GeModel that wraps the clone's FE model. The FE model handed back from the GeModel
 * then replaces the clone's FE model.
 */
using feb;
using System.Collections.Generic;

namespace Quadaria.Utilities.Mappings
{
  public static class Mapper
  {

    public static Models.Model mappedModel(Models.Model in_model, IReadOnlyList<Mapping> in_mappings, IReadOnlyList<double> in_pars)
    {
      Models.Model out_model = in_model.Clone();
      if (out_model.febmodel == null)
        out_model.buildFEModel(true);

      GeMapper mapper = new GeMapper();
      foreach (Mapping mapping_data in in_mappings)
      {
        GeMapping mapping = mapping_data.mapping(out_model);
        // A Mapping may return null, as the base class and a stitch on a node-less model do; such
        // entries are skipped.
        if (mapping != null)
          mapper.add(mapping);
      }

      // convert pars
      VectReal pars = new VectReal();
      foreach (double p in in_pars)
        pars.Add(p);

      GeModel m = new GeModel(out_model.febmodel);
      mapper.map(m, pars);

      // The FE model is taken back out of the GeModel after mapping, and the clone holds it from
      // here on.
      out_model.febmodel = m.handOverFEModel();
      // Setting swigCMemOwn to true lets this wrapper free the native FE model it now holds.
      out_model.febmodel.swigCMemOwn = true;

      out_model.femodelWasMapped();

      // These calls keep the managed wrappers reachable until after map and the hand-over, so they
      // are not finalized while native code still uses them.
      System.GC.KeepAlive(pars);
      System.GC.KeepAlive(mapper);
      System.GC.KeepAlive(m);

      return out_model;
    }

  }
}
