/*
 * Describes a shell cross section whose per-element data lives in an InfiniteList of
 * CroSec_Shell_ElemData, each item holding a stack of ShellLayer objects; the list's DefaultItem
 * serves the scalar queries such as material, height and stiffness. Editing methods swap in a new
 * list and replace the affected item with its deepClone() result before writing, then call
 * renewGuid() so the changed section gets a new identity. When the finite element model is built,
 * fe_ind maps an element index to an offset from fe_ind_, and FECroSecs emits one native
 * Surface3DCroSec per item in Items order through createShellCroSec. The "ElemCroSecs" key ties
 * serialization and deserialization together.
 */
using Quadaria.CrossSections;
using Quadaria.Materials;
using Quadaria.Models;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;

namespace Quadaria.CrossSections
{
    [Serializable]
    [DataContract()]
    public class CroSec_Shell : CroSec, ISerializable
    {
        [DataMember()]
        protected InfiniteList<CroSec_Shell_ElemData> ElemCrosecs;

        /// <summary>
        /// Starts with the fixed default Guid and marks the section as not user defined.
        /// </summary>
        public CroSec_Shell() : base()
        {
            user_defined_ = false;
            guid_ = defaultGuid();
        }

        public CroSec_Shell(
                string _family,
                string _name,
                string _country,
                Color? _color,
                List<FemMaterial> _materials,
                List<double> _ecce_z,
                List<double> _elem_heights)
            : base(_family, _name, _country, _color)
        {
            // With no heights given, the section gets one default item with height -1.0, zero
            // eccentricity and no material.
            if (_elem_heights.Count == 0)
            {
                ElemCrosecs = new InfiniteList<CroSec_Shell_ElemData>(
                    new CroSec_Shell_ElemData(-1.0, 0.0, null));
            }
            else
            {
                // The three lists are brought to a common structure, because the loop below
                // indexes _ecce_z and _materials with every index of _elem_heights.
                DataTreeStructure dts = new DataTreeStructure();
                dts.update(_elem_heights);
                dts.update(_ecce_z);
                dts.update(_materials);
                Utils.blowUp(_elem_heights, dts);
                Utils.blowUp(_ecce_z, dts);
                Utils.blowUp(_materials, dts);

                List<CroSec_Shell_ElemData> cs_elem_data = new List<CroSec_Shell_ElemData>();
                for (int i = 0; i < _elem_heights.Count; ++i)
                {
                    cs_elem_data.Add(
                        new CroSec_Shell_ElemData(
                            _elem_heights[i], _ecce_z[i], _materials[i]));
                }
                ElemCrosecs = new InfiniteList<CroSec_Shell_ElemData>(cs_elem_data);
            }
            calculateProperties();
        }

        public CroSec_Shell(
                string _family,
                string _name,
                string _country,
                Color? _color,
                List<CroSec_Shell_ElemData> _elem_data)
            : base(_family, _name, _country, _color)
        {
            // Unlike the list-based constructor, an empty layer list is rejected here rather than
            // replaced by a default item.
            if (_elem_data.Count == 0)
                throw new IndexOutOfRangeException(
                    "A shell cross section can not have zero layers.");

            ElemCrosecs = new InfiniteList<CroSec_Shell_ElemData>(_elem_data);

            calculateProperties();
        }

        public CroSec_Shell(CroSec crosec)
            : base(crosec.family, crosec.name, crosec.country_, crosec.color)
        {
            // Only a source that is itself a shell has its element list copied; otherwise just
            // family, name, country and color are taken over.
            CroSec_Shell shell_crosec = crosec as CroSec_Shell;
            if (shell_crosec != null)
            {
                ElemCrosecs = new InfiniteList<CroSec_Shell_ElemData>(shell_crosec.ElemCrosecs);
            }
            calculateProperties();
        }

        protected CroSec_Shell(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The key must match the one written in GetObjectData, or the element data cannot be
            // restored.
            ElemCrosecs =
                (InfiniteList<CroSec_Shell_ElemData>)info.GetValue(
                    "ElemCroSecs",
                    typeof(InfiniteList<CroSec_Shell_ElemData>));
        }

        /// <summary>
        /// Both material queries read the first layer of the default item, so they require that
        /// item to have at least one layer.
        /// </summary>
        public override string materialName { get => ElemCrosecs.DefaultItem.layers[0].material.name; }

        public override FemMaterial material { get => ElemCrosecs.DefaultItem.layers[0].material; }

        public virtual InfiniteList<CroSec_Shell_ElemData> elem_crosecs
        {
            get
            {
                return ElemCrosecs;
            }
            set
            {
                ElemCrosecs = value;
                // Assigning a new list counts as a change of the section, so its Guid is renewed.
                renewGuid();
            }
        }

        public override double? [] dims
        {
            get
            {
                double? [] dims = base.dims;
                // Slot 0 always reports the current default height, whatever base.dims holds
                // there.
                dims[0] = getHeight();
                return dims;
            }
            set
            {
                base.dims = value;
                // A given height discards all per-element data and leaves one default item of that
                // height, with zero eccentricity and no material.
                if (value[0] != null)
                    ElemCrosecs = new InfiniteList<CroSec_Shell_ElemData>(
                        new CroSec_Shell_ElemData(value[0].Value, 0.0, null));
            }
        }

        public override void accept(CroSecVisitor visitor)
        {
            visitor.VisitCroSecShell(this);
        }

        public override void calculateProperties() { }

        public void clearAndSetDefault()
        {
            // Keeps only the item at index 0 and makes it the new default.
            ElemCrosecs = new InfiniteList<CroSec_Shell_ElemData>(ElemCrosecs[0]);
            renewGuid();
        }

        public override CroSec Clone()
        {
            CroSec_Shell newone = (CroSec_Shell)base.Clone();
            // Items are cloned one by one after the list is copied, so the clone's items are the
            // objects returned by Clone() rather than those held by this section.
            newone.ElemCrosecs = new InfiniteList<CroSec_Shell_ElemData>(ElemCrosecs);
            for (int i = 0; i < newone.ElemCrosecs.Items.Count; ++i)
                newone.ElemCrosecs.Items[i] =
                    (CroSec_Shell_ElemData)newone.ElemCrosecs.Items[i].Clone();
            return newone;
        }

        public override bool crossSectionHasNoResistance(out string msg)
        {
            msg = string.Empty;
            return false;
        }

        public override void enlistAllMaterials(
            Dictionary<Guid, int> mat_guid2ind,
            List<FemMaterial> materials)
        {
            foreach (CroSec_Shell_ElemData csed in elem_crosecs.Items)
                foreach (ShellLayer sl in csed.layers)
                {
                    try
                    {
                        // Each layer's material is replaced by whatever enlistMaterial returns,
                        // and an exception from it is rethrown with this section's name prefixed.
                        sl.material = enlistMaterial(sl.material, mat_guid2ind, materials);
                    }
                    catch (Exception e)
                    {
                        throw new Exception(
                            "Cross section '" + name + "': " + e.Message);
                    }
                    sl.material_id = sl.material.name;
                }
        }

        public override int fe_ind(int ind)
        {
            // Shifts the section's first finite element index by the item index InfiniteList
            // reports for ind, matching the Items order used in FECroSecs.
            return fe_ind_ + ElemCrosecs.ItemIndex(ind);
        }

        public override feb.ElementCroSec FECroSecDefault(Model model, feb.Model fe_model, int family_id)
        {
            return createShellCroSec(model, fe_model, ElemCrosecs.DefaultItem);
        }

        public override List<feb.ElementCroSec> FECroSecs(Model model, feb.Model fe_model, int family_id)
        {
            List<feb.ElementCroSec> ret = new List<feb.ElementCroSec>();

            foreach (CroSec_Shell_ElemData csed in ElemCrosecs.Items)
                ret.Add(createShellCroSec(model, fe_model, csed));

            return ret;
        }

        public override double getHeight()
        {
            return ElemCrosecs.DefaultItem.layers[0].height;
        }
        /// <summary>
        /// rel_ind is resolved by the InfiniteList indexer and reads the first layer's height.
        /// </summary>
        public override double getHeight(int rel_ind)
        {
            return ElemCrosecs[rel_ind].layers[0].height;
        }

        public override double getThickness()
        {
            return 0;
        }

        public override List<double> heights()
        {
            List<double> ret = new List<double>(elem_crosecs.Items.Count);
            foreach (CroSec_Shell_ElemData csed in elem_crosecs.Items)
                ret.Add(csed.layers[0].height);
            return ret;
        }

        public override double maxWidth()
        {
            return -0.01;
        }

        public override void modifyHeight(double v)
        {
            // The list is replaced before the early return below, so that replacement happens even
            // when no height is scaled.
            ElemCrosecs = new InfiniteList<CroSec_Shell_ElemData>(ElemCrosecs);
            double h_orig = ElemCrosecs.DefaultItem.layers[0].height;
            if (v <= 0 || h_orig == 0)
                return;
            // Example: default height 0.1 and v = 0.15 give a multiplier of 1.5, so item heights
            // 0.1 and 0.2 become 0.15 and 0.3.
            double multiplier = v / h_orig;
            for (int i = 0; i < ElemCrosecs.Items.Count; ++i)
            {
                ElemCrosecs.Items[i] = ElemCrosecs.Items[i].deepClone();
                ElemCrosecs.Items[i].layers[0].height *= multiplier;
            }
            calculateProperties();
            renewGuid();
        }

        public void modifyHeights(CroSec_Shell other)
        {
            ElemCrosecs = new InfiniteList<CroSec_Shell_ElemData>(ElemCrosecs);
            // The loop runs to the larger of the two item counts, so indices past either list's
            // Items are resolved by the InfiniteList indexer.
            for (int i = 0; i < Math.Max(ElemCrosecs.Items.Count, other.ElemCrosecs.Items.Count); ++i)
            {
                ElemCrosecs[i] = ElemCrosecs[i].deepClone();
                ElemCrosecs[i].layers[0].height = other.ElemCrosecs[i].layers[0].height;
            }
            calculateProperties();
            renewGuid();
        }

        public override void modifyHeights(List<double> heights)
        {
            ElemCrosecs = new InfiniteList<CroSec_Shell_ElemData>(ElemCrosecs);

            int i = 0;
            // The i-th height goes to the i-th item's first layer; other layers keep their
            // heights.
            foreach (double h in heights)
            {
                ElemCrosecs[i] = ElemCrosecs[i].deepClone();
                ElemCrosecs[i].layers[0].height = h;
                ++i;
            }
            calculateProperties();
            renewGuid();
        }


        public override void modifyThickness(double value) { }

        public void setHeight(int elem_ind, double height)
        {
            // Unlike modifyHeight, this keeps the current list and only swaps in a cloned item at
            // elem_ind.
            ElemCrosecs[elem_ind] = ElemCrosecs[elem_ind].deepClone();
            ElemCrosecs[elem_ind].layers[0].height = height;
            renewGuid();
        }

        public void setHeightAndMaterial(int elem_ind, double height, FemMaterial material)
        {
            setHeight(elem_ind, height);
            // The material is written to the item that setHeight just cloned, so the Guid renewed
            // there also covers this change.
            ElemCrosecs[elem_ind].layers[0].material = material;
        }

        public void setCroSecElementData(int elem_ind, CroSec_Shell_ElemData crosecData)
        {
            if (crosecData == null)
                return;

            ElemCrosecs[elem_ind] = crosecData;
            renewGuid();
        }

        public void setHeightsAndEccents(int elem_ind, List<double> heights, List<double> eccents)
        {
            // Only min(heights.Count, layer count) layers are set; for example 3 heights and 2
            // layers set 2, and eccents must have at least that many entries.
            int n = heights.Count < ElemCrosecs[elem_ind].layers.Count
                ? heights.Count
                : ElemCrosecs[elem_ind].layers.Count;

            ElemCrosecs[elem_ind] = ElemCrosecs[elem_ind].deepClone();
            for (int i = 0; i < n; ++i)
            {
                ElemCrosecs[elem_ind].layers[i].height = heights[i];
                ElemCrosecs[elem_ind].layers[i].eccent = eccents[i];
            }

            renewGuid();
        }

        public override void setMaterial(FemMaterial material = null)
        {
            // A null material falls back to the default steel, which is written to the first layer
            // of the default item and of every item.
            if (material == null)
                material = Material_Default.Instance().steel;
            elem_crosecs.DefaultItem.layers[0].material = material;
            foreach (CroSec_Shell_ElemData sed in elem_crosecs.Items)
                sed.layers[0].material = material;
            renewGuid();
        }

        public override void setMaterial(List<FemMaterial> materials)
        {
            // An empty list leaves all materials unchanged and the Guid is not renewed.
            if (materials.Count == 0) return;

            // The last listed material becomes the default item's material; for the items, null
            // entries leave the current material in place.
            elem_crosecs.DefaultItem.layers[0].material = materials[materials.Count - 1];
            Utils.blowUp(materials, elem_crosecs.Items.Count);
            for (int i = 0; i < elem_crosecs.Items.Count; ++i)
                if (materials[i] != null)
                    elem_crosecs.Items[i].layers[0].material = materials[i];
            renewGuid();
        }

        public override string shape()
        {
            return "Sh";
        }

        public override void stiffness(double L, out double axial_stiffness, out double bending_stiffness)
        {
            // Uses the default height h as thickness per unit width: axial E*h/L and bending
            // E*h^3/(12*L); for h = 0.2 and L = 2 this gives E*0.1 and about E*0.000333.
            double E = this.material.E();
            axial_stiffness = E * getHeight() / L;
            double I = getHeight() * getHeight() * getHeight() / 12;
            bending_stiffness = E * I / L;
        }

        public override string ToString()
        {
            string ret =
                "family:'"
                + family
                + "';"
                + "name:'"
                + name
                + "';";
            // The country is only printed when it is not empty; faces are numbered from 1.
            if (country_ != string.Empty)
            {
                ret += "country:'" + country_ + "';";
            }
            string id_str = "'" + string.Join("','", elem_ids_.ToArray()) + "'";
            ret += "applies to elements:" + id_str + ";";

            int facenumber = 0;
            foreach (CroSec_Shell_ElemData eled in ElemCrosecs.Items)
            {
                ret += "\n  face " + ++facenumber + ":";
                ret += eled.ToString();
            }
            ret += "\n" + base.ToString();
            return ret;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ElemCroSecs", ElemCrosecs);
        }

        protected override Guid defaultGuid()
        {
            // The same fixed Guid marks every default shell section, both in the parameterless
            // constructor and in setDefaults.
            return new Guid("DB709D1A-64CB-4BAD-9C76-97E7407B4B5D");
        }

        protected override void setDefaults()
        {
            // Resets the element data to one default item of height -1.0 before the base defaults
            // and the default names are applied.
            ElemCrosecs = new InfiniteList<CroSec_Shell_ElemData>(
                new CroSec_Shell_ElemData(-1.0, 0.0, null));

            base.setDefaults();
            family_ = "Default_Shell";
            name_ = "Default_Shell";
            guid_ = defaultGuid();
        }

        private feb.Surface3DCroSec createShellCroSec(
            Model model,
            feb.Model fe_model,
            CroSec_Shell_ElemData elem_crosec)
        {
            // swigCMemOwn = false stops the C# wrapper from freeing the native object, which is
            // handed on to the native model instead.
            feb.Surface3DCroSec shellcrosec = new feb.Surface3DCroSec() { swigCMemOwn = false };

            foreach (ShellLayer slayer in elem_crosec.layers)
            {
                // The native material is found by the layer material's index in the model, so that
                // material must be known to the model.
                feb.Surface3DCroSecLayer sh_layer =
                    new feb.Surface3DCroSecLayer(
                        fe_model.material(model.material_ind(slayer.material)),
                        slayer.height,
                        slayer.bending,
                        slayer.eccent,
                        slayer.direct)
                    { swigCMemOwn = false };

                shellcrosec.addLayer(sh_layer);
            }

            // The section-wide eccentricity is only passed on when hasEccent is set, on top of
            // each layer's own eccentricity.
            if (hasEccent)
            {
                shellcrosec.eccentricity(new feb.Vec3d(eccent_.X, eccent_.Y, eccent_.Z));
            }
            return shellcrosec;
        }
    }
}
