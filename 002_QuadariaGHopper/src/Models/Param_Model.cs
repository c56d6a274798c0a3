/*
 * Grasshopper parameter type that carries GH_Model values between components and can draw them in
 * the viewport and bake them into a Rhino document. The clipping box and wire preview come from
 * the base class helpers over the stored data. Baking goes through every stored item and collects
 * the GUIDs of the objects created. Casting accepts only Quadaria Model instances. The public
 * Hidden, ClippingBox and IsPreviewCapable members and their explicit interface versions share the
 * same _hidden flag and helpers, so both routes give the same answers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.GUI.HTML;
using Grasshopper.Kernel;
using Quadaria.GHopper.Utilities;
using Quadaria.Models;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Quadaria.Properties;

namespace Quadaria.GHopper.Models
{
  public class Param_Model : GH_PersistentGeometryParam<GH_Model>, IGH_PreviewObject, IGH_BakeAwareObject
  {
    public Model gd;
    /// <summary>
    /// Backs both Hidden implementations; it starts as false, so previews are shown by default.
    /// </summary>
    private bool _hidden;

    public Param_Model()
      : base(new GH_InstanceDescription("Model (CyveBex)", "Model", "Structural model.", CategoryName.name(), SubCategoryName.parameter()))
    {
      this.gd = new Model();
      this._hidden = false;
    }

    public BoundingBox ClippingBox
    {
      get
      {
        // The box is computed from the stored models by the base preview helper.
        return this.Preview_ComputeClippingBox();
      }
    }

    public override Guid ComponentGuid
    {
      get
      {
        // Saved definitions find this parameter type through this GUID.
        return new Guid("{5413B5B9-5001-417c-B351-6C33E80DBCBD}");
      }
    }


    public bool IsBakeCapable
    {
      get
      {
        // Baking is offered only when the parameter holds at least one value.
        return !((GH_Param<GH_Model>) this).m_data.IsEmpty;
      }
    }

    public bool IsPreviewCapable
    {
      get
      {
        return true;
      }
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.primary;
      }
    }

    public bool Hidden
    {
      get
      {
        return this._hidden;
      }
      set
      {
        this._hidden = value;
      }
    }
        bool IGH_BakeAwareObject.IsBakeCapable
        {
            get
            {
                return !m_data.IsEmpty;
            }

        }
        #region IGH_PreviewObject methods
        BoundingBox IGH_PreviewObject.ClippingBox
        {
            get
            {
                return Preview_ComputeClippingBox();
            }
        }
        bool IGH_PreviewObject.IsPreviewCapable
        {
            get
            {
                return true;
            }
        }
        bool IGH_PreviewObject.Hidden
        {
            get
            {
                return _hidden;
            }
            set
            {
                _hidden = value;
            }
        }
        #endregion

        protected override Bitmap Icon
        {
          get
          {
            return Resources.ParamsModel;
          }
        }

    /// <summary>
    /// Each item is baked with the document's default attributes; null items and failed bakes are
    /// skipped, so obj_ids may receive fewer GUIDs than there are items.
    /// </summary>
    public void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids)
    {
      ObjectAttributes index = doc.CreateDefaultAttributes();
      foreach (IGH_BakeAwareData bakeAwareData in ((GH_Param<GH_Model>) this).m_data)
      {
        Guid rc;
        if (bakeAwareData != null && bakeAwareData.BakeGeometry(doc, index, out rc))
          obj_ids.Add(rc);
      }
    }

    public void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids)
    {
      att = doc.CreateDefaultAttributes();
      foreach (IGH_BakeAwareData bakeAwareData in ((GH_Param<GH_Model>) this).m_data)
      {
        Guid rc;
        if (bakeAwareData != null && bakeAwareData.BakeGeometry(doc, att, out rc))
          obj_ids.Add(rc);
      }
    }

    /// <summary>
    /// No meshes are drawn; the preview shows wires only.
    /// </summary>
    public void DrawViewportMeshes(IGH_PreviewArgs args)
    {
    }

                public void DrawViewportWires(IGH_PreviewArgs args)
    {
      this.Preview_DrawWires(args);
    }

    /// <summary>
    /// Builds the help page shown for this parameter from a title, description and one remark.
    /// </summary>
    protected override string HtmlHelp_Source()
    {
      GH_HtmlFormatter ghHtmlFormatter = new GH_HtmlFormatter((IGH_InstanceDescription) this)
      {
        Title = "Model (CyveBex)",
        Description = "Contains all the data of a structure which can be analyzed using the Finite Element Method.",
        ContactURI = "info@vendor.example"
      };
      ghHtmlFormatter.AddRemark("A model contains nodes, elements, supports and loads. When sent through analysis components results are added which can be visualized or retrieved numerically.", GH_HtmlFormatterPalette.Text, GH_HtmlFormatterPalette.Black);
      return ghHtmlFormatter.HtmlFormat();
    }

    /// <summary>
    /// Supplies a blank GH_Model whenever the base class needs a fresh instance.
    /// </summary>
    protected override GH_Model InstantiateT()
    {
      return new GH_Model();
    }

    /// <summary>
    /// Only a Model is wrapped into a new GH_Model; anything else returns null.
    /// </summary>
    protected override GH_Model PreferredCast(object data)
    {
      Model model = data as Model;
      if (model == null)
        return null;
      return new GH_Model(model);
    }
       


    /// <summary>
    /// Cancelling both prompts means values cannot be set by picking in Rhino; they only arrive
    /// through wires or persistent data.
    /// </summary>
    protected override GH_GetterResult Prompt_Plural(ref List<GH_Model> values)
    {
      return GH_GetterResult.cancel;
    }

    protected override GH_GetterResult Prompt_Singular(ref GH_Model value)
    {
      return GH_GetterResult.cancel;
    }
  }
}
