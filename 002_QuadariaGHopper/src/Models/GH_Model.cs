/*
 * Wraps a Quadaria Model as Grasshopper geometric goo so it can pass between components, draw in
 * the viewport, bake into a Rhino document and be saved with a definition. Preview geometry is
 * built lazily: the first DrawViewportWires call fills a GH_ModelPreview from the model's display
 * flags. ClearCaches discards it whenever the reference id or the geometry changes. Saving writes
 * the model as base64 under "Model_bin". Reading accepts either that key or a data-contract XML
 * string under "Model". Bounding boxes merge the model's own extent with the extent of any cached
 * preview.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
using SynoRo;
using Quadaria.Models;
using Quadaria.Nodes;
using Quadaria.Utilities;
using Rhino.Geometry;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.PreviewData;
using Rhino;
using Rhino.DocObjects;

namespace Quadaria.GHopper.Models
{
    public class GH_Model : GH_GeometricGoo<Model>, IGH_BakeAwareData, IGH_PreviewData
    {
        /// <summary>
        /// Cached preview built by CreatePreviewGeometry. Null means it has not been built yet or
        /// was cleared by ClearCaches.
        /// </summary>
        private GH_ModelPreview _previewData;
        /// <summary>
        /// Id of the referenced Rhino object. Guid.Empty means the model is held locally rather
        /// than referenced.
        /// </summary>
        private Guid _refID;

        public GH_Model()
            : base()
        {
            _refID = Guid.Empty;
        }

        /// <summary>
        /// The preview is assigned last because the ReferenceID setter calls ClearCaches. If the
        /// other goo has a non-empty id, that setter also nulls the value just assigned.
        /// </summary>
        public GH_Model(GH_Model other)
            : base()
        {
            _refID = Guid.Empty;

            if (other is null)
            {
                throw new ArgumentNullException("other");
            }
            Value = other.Value;
            ReferenceID = other.ReferenceID;
            _previewData = other._previewData;
        }

        public GH_Model(Model gr)
            : base(gr)
        {
            _refID = Guid.Empty;
        }

        /// <summary>
        /// Creates a referenced goo with no model; LoadGeometry must run before IsValid can become
        /// true.
        /// </summary>
        public GH_Model(Guid id)
        {
            _refID = Guid.Empty;
            _refID = id;
            m_value = null;
        }

        /// <summary>
        /// Defaults to false, and DrawViewportWires draws nothing until a caller turns it on.
        /// </summary>
        public bool previewEnabled { get; set; }

        /// <summary>
        /// Returns BoundingBox.Empty when neither a preview nor a model is present; otherwise it is
        /// the union of the two.
        /// </summary>
        public override BoundingBox Boundingbox
        {
            get
            {
                BoundingBox bb = BoundingBox.Empty;
                if (_previewData != null)
                    bb.Union(_previewData.Boundingbox());
                if (Value != null)
                {
                    bb.Union(Geometry.ToRhino.Convert(Value.BoundingBox));
                }
                return bb;
            }
        }

        public BoundingBox ClippingBox => Boundingbox;

        public override bool IsGeometryLoaded => m_value != null && m_value.IsValid;

        public override bool IsValid => m_value != null && m_value.IsValid;

        public override string TypeDescription  => "Model";

        public override string TypeName => "Model";

        /// <summary>
        /// A non-empty id drops the local model so it is loaded from the document instead. Any
        /// assignment, including Guid.Empty, discards the preview cache.
        /// </summary>
        public override Guid ReferenceID
        {
            get => _refID;
            set
            {
                _refID = value;
                if (!_refID.Equals(Guid.Empty))
                {
                    m_value = null;
                }

                ClearCaches();
            }
        }

        BoundingBox IGH_PreviewData.ClippingBox => Boundingbox;

        /// <summary>
        /// Uses the transformed node positions rather than Value.BoundingBox, so the box fits the
        /// transformed points instead of a transformed box.
        /// </summary>
        public override BoundingBox GetBoundingBox(Transform xform)
        {
            BoundingBox bb = BoundingBox.Empty;
            if (Value != null)
            {
                var bb1 = new BoundingBox( from i in Value.nodes select Geometry.ToRhino.Convert(i.pos) , xform);
                bb.Union(bb1);
            }
            if (_previewData != null)
                bb.Union(_previewData.Boundingbox(xform));
            return bb;
        }

        /// <summary>
        /// Adds each active straight-line element as a line between its first two node indices, and
        /// each membrane's mesh. Other element types are skipped. obj_guid ends up holding the id
        /// of the last object added, or Guid.Empty if none was added. The method returns true
        /// whenever the goo is valid, even if nothing was baked.
        /// </summary>
        public bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
        {
            obj_guid = Guid.Empty;

            if (!IsValid) { return false; }

            List<Node> nodes = m_value.nodes;
            foreach (ModelElement elem in m_value.elems)
            {
                if (!elem.IsActive)
                    continue;

                ModelElementStraightLine beam = elem as ModelElementStraightLine;
                if (beam != null)
                {
                    obj_guid = doc.Objects.AddLine(Geometry.ToRhino.Convert(nodes[beam.node_inds[0]].pos),
                                Geometry.ToRhino.Convert(nodes[beam.node_inds[1]].pos),
                                att);
                    continue;
                }
                else
                {
                    ModelMembrane shell = elem as ModelMembrane;
                    if (shell != null)
                    {
                        obj_guid = doc.Objects.AddMesh(Geometry.ToRhino.Convert(shell.mesh), att);
                    }
                }
            }
            return true;
        }
        public override bool CastFrom(object source)
        {
            return false;
        }

        /// <summary>
        /// Only the preview cache is cleared; the model and the reference id are kept.
        /// </summary>
        public override void ClearCaches()
        {
            _previewData = null;
        }
        /// <summary>
        /// Replaces the cache with a fresh preview and calls one renderer method for each flag set
        /// in the model's basic, beam and shell display settings, all using default RenderSettings.
        /// Value and its display settings must be non-null, because they are dereferenced without
        /// checks.
        /// </summary>
        public void CreatePreviewGeometry()
        {
            Model m = Value;
            BasicDisplay basicDisplay = m.dp.basic;
            RenderSettings rs = new RenderSettings();
            RenderArg ra = new RenderArg(m, rs);
            _previewData = new GH_ModelPreview();

            if (basicDisplay.DisplayEccentricities)
            {
                ModelRenderer.DrawEccentricitiesSymbols(m, ra, _previewData);
            }
            if (basicDisplay.DisplayLocalAxes)
            {
                ModelRenderer.DrawElementsLocalAxes(m, ra, _previewData);
            }
            if (basicDisplay.DisplayElementsID)
            {
                ModelRenderer.DrawElementsIDs(m, ra, _previewData);
            }
            if (basicDisplay.DisplayElementsTags)
            {
                ModelRenderer.DrawElementsIndices(m, ra, _previewData);
            }
            if (basicDisplay.DisplayCrossSectionsNames)
            {
                ModelRenderer.DrawElementCrossSectionsNames(m, ra, _previewData);
            }
            if (basicDisplay.DisplayMaterialsNames)
            {
                ModelRenderer.DrawElementsMaterialNames(m, ra, _previewData);
            }
            if (basicDisplay.DisplayNIIValues)
            {
                ModelRenderer.DrawElementNiiNumber(m, ra, _previewData);
            }
            if (basicDisplay.DisplayNodeTags)
            {
                ModelRenderer.DrawNodesIndices(m, ra, _previewData);
            }
            if (basicDisplay.DisplayLoads)
            {
                ModelRenderer.DrawLoads(m, ra, _previewData);
            }
            if (basicDisplay.DisplayJoints)
            {
                ModelRenderer.DrawJoints(m, ra, _previewData);
            }
            if (basicDisplay.DisplaySupports)
            {
                ModelRenderer.DrawSupports(m, ra, _previewData);
            }
            if (basicDisplay.DrawReactionForcesTag)
            {
                ModelRenderer.DrawReactionForces(m, ra, _previewData);
            }
            BeamDisplay beamDisplay = m.dp.beam;
            if (beamDisplay.DisplayCrossSectionForceNumbers)
            {
                ModelRenderer.DisplayCrossSectionForceNumbers(m, ra, _previewData);
            }

            ShellDisplay shellDisplay = m.dp.shell;
            if (shellDisplay.DisplayPrincipalStresses)
            {
                ModelRenderer.DrawPrincipalStressesDirectionsForElement2D(m, ra, _previewData);
            }
            if (shellDisplay.DisplayLocalAxes)
            {
                ModelRenderer.DrawSurfacesLocalAxes(m, ra, _previewData);
            }
        }

        /// <summary>
        /// Checks run in this order: the preview switch, then the model, then the lazy build, so a
        /// hidden or empty goo never builds a preview.
        /// </summary>
        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            if (!previewEnabled)
                return;

            if (Value == null)
                return;

            if (_previewData == null)
                CreatePreviewGeometry();

            _previewData.Draw(args);
        }

        /// <summary>
        /// Left empty, so every piece of preview geometry goes through DrawViewportWires.
        /// </summary>
        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
        }

        public override IGH_Goo Duplicate()
        {
            return DuplicateBox();
        }

        public GH_Model DuplicateBox()
        {
            return new GH_Model(this);
        }

        public override IGH_GeometricGoo DuplicateGeometry()
        {
            return DuplicateBox();
        }

        public override IGH_GooProxy EmitProxy()
        {
            return new GH_ModelDataProxy(this);
        }

        /// <summary>
        /// Returns false when the document has no object with the reference id, or that object has
        /// no geometry. Otherwise it assigns a new, empty Model.
        /// </summary>
        public override bool LoadGeometry(RhinoDoc doc)
        {
            ClearCaches();
            RhinoObject obj = doc.Objects.Find(_refID);
            if (obj?.Geometry is null)
                return false;

            m_value = new Model();

            return true;
        }

        public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
        {
            if (!IsValid)
                return this;

            return null;
        }

        /// <summary>
        /// "Model_bin" takes priority, and "Model" is read only when that key is absent. An empty
        /// string under either key leaves Value unchanged. If binary deserialization throws, the
        /// method returns base.Read right away, also leaving Value unchanged.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            var s = string.Empty;
            if (reader.TryGetString("Model_bin", ref s))
            {
                if (s != string.Empty)
                {
                    System.Runtime.Serialization.IFormatter formatter = ModelSerializer.GetInstance().Formatter;
                    MemoryStream ms = new MemoryStream(Convert.FromBase64String(s));
                    try
                    {
                        Value = (Model)formatter.Deserialize(ms);
                    }
                    catch
                    {
                        return base.Read(reader);
                    }
                }
            }
            else if (reader.TryGetString("Model", ref s))
            {
                if (s != string.Empty)
                {
                    System.Runtime.Serialization.DataContractSerializer serializer = new System.Runtime.Serialization.DataContractSerializer(typeof(Model));
                    MemoryStream ms = new MemoryStream(UTF8Encoding.UTF8.GetBytes(s));
                    Value = (Model)serializer.ReadObject(ms);
                }
            }
            return base.Read(reader);
        }

        /// <summary>
        /// With a null Value the stream stays empty, so an empty string is written, and Read treats
        /// that as no model.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            System.Runtime.Serialization.IFormatter formatter = ModelSerializer.GetInstance().Formatter;
            MemoryStream ms = new MemoryStream();
            try
            {
                if (Value != null)
                {
                    formatter.Serialize(ms, Value);
                }
            }
            catch
            {
            }
            string s = Convert.ToBase64String(ms.ToArray());

            writer.SetString("Model_bin", s);

            return base.Write(writer);
        }

        public override string ToString()
        {
            if (Value != null)
            {
                return m_value.ToString();
            }

            return "Null reference to Model";
        }

        /// <summary>
        /// Transforms a clone rather than the stored model, so other goo sharing the old instance
        /// is not changed. The result is now local geometry, so the reference id is reset. The
        /// cache is cleared so the preview is rebuilt at the new position.
        /// </summary>
        public override IGH_GeometricGoo Transform(Transform xform)
        {
            if (!IsValid)
            {
                return null;
            }

            var m = m_value.Clone();
            m.Transform(Geometry.ToSynoRo.Convert(xform));
            m_value = m;

            _refID = Guid.Empty;
            ClearCaches();

            return this;
        }

        /// <summary>
        /// Exposes the reference id for Grasshopper's data inspection. It shows "none" when the goo
        /// is not referenced.
        /// </summary>
        public class GH_ModelDataProxy : GH_GooProxy<GH_Model>
        {
            public GH_ModelDataProxy(GH_Model Value)
                : base(Value)
            {
            }
            public string ObjectID
            {
                get
                {
                    return Owner.IsReferencedGeometry
                        ? $"{Owner.ReferenceID}" : "none";
                }
                // The id can only be changed while the goo is referenced. A string that does not
                // parse as a Guid throws inside the try and is ignored, leaving the old id in
                // place.
                set
                {
                    if (Owner.IsReferencedGeometry)
                    {
                        try
                        {
                            var id = new Guid(value);
                            Owner.ReferenceID = id;
                            Owner.ClearCaches();
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }
    }
}
