using System.Collections.Generic;

namespace Quadaria.Models
{
  /// <summary>
  /// ElementActivate class.
  /// </summary>
  public static class ElementActivate
  {
    // Solves this component.
    public static 
    void solve(Model model_in, List<bool> is_active, out Model model)
    {
      model = model_in;

      // Sync data back from the finite-element model before copying it.
      model.fe2model();

      // Copy the model so that the original one won't change.
      model = model.Clone();

      // Deep copy the finite-element model so changing activity leaves the input untouched.
      model.deepCloneFEModel();

      // Create new element instances if no instances 
      // are already created in the model.
      model.cloneElements();

      // Change the element activity for the elements.
      int count = System.Math.Min(model.elems.Count, is_active.Count);
      // Flags beyond the element count are ignored, and elements beyond the flag count keep their
      // state.
      for (int i = 0; i < count; i++)
      {
        if (model.elems[i].IsActive != is_active[i])
        {
          model.elems[i].set_is_active(model, is_active[i]);
        }
      }

      // Mark the finite-element model as changed.
      model.febmodel.touch();

    }
  }
}
