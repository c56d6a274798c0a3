using System;
using System.Collections.Generic;
using System.Linq;
using Quadaria.Elements;
using Quadaria.Utilities;

namespace Quadaria.Models
{
    /// <summary>
    /// Raised when the finite-element model cannot be built from the structural model. The message
    /// carries the element number that failed.
    /// </summary>
    public class ModelException : Exception
    {
        public ModelException(string message)
            : base(message)
        {
        }

        public ModelException(string message,
          Exception inner)
          : base(message, inner)
        {
        }

        /// <summary>
        /// Serialization constructor required for exceptions that cross serialization boundaries.
        /// </summary>
        protected ModelException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
          : base(info, context)
        {
        }
    }

    /// <summary>
    /// Translates the structural model into a feb solver model and maps solver changes such as
    /// split elements and NII values back onto it.
    /// </summary>
    public class ModelBuilderFE
    {
        protected Models.Model model_;

        public ModelBuilderFE(Models.Model model)
        {
            model_ = model;
        }

        /// <summary>
        /// The build order matters. Nodes come first, since supports, loads and joints look them up
        /// by index. Elements must exist before joints attach to them, and initState runs last.
        /// </summary>
        public feb.Model build(bool soft_kill = true)
        {
            // The solver model is sized for the model's number of load cases.
            feb.Model femodel = new feb.Model(model_.numLC);
            addTo(model_.nodes, femodel, model_.numLC);

            foreach (Supports.Support s in model_.supports)
            {
                s.addTo(model_, femodel);
            }

            foreach (Loads.GravityLoad g in model_.gravities.Values)
            {
                // A named load case can map to several solver load-case indices, and the gravity
                // is added to each of them.
                IEnumerable<int> lcInds = model_.lc_combinator.lc_inds(g.LcName);
                foreach (int lcInd in lcInds)
                    femodel.gravity(g.force.X, g.force.Y, g.force.Z, lcInd);
            }

            // add materials
            foreach (Materials.FemMaterial m in model_.materials)
            {
                m.addTo(femodel);
            }

            // add cross sections
            foreach (CrossSections.CroSec c in model_.crosecs)
            {
                // Each cross section is added as a duplicate into the solver model.
                c.addDuplicate(model_, femodel);
            }

            // add eccentricities
            Dictionary<Guid, int> id2ind = new Dictionary<Guid, int>
            {
                [ElementEccentricity.Default.guid] = 0
            };
            foreach (ModelElement e in model_.elems)
            {
                if (!id2ind.ContainsKey(e.ecce.guid))
                {
                    // The default eccentricity is pre-registered at index 0 and never added. Each
                    // other eccentricity is added once, on first sight, taking the next index in
                    // order of first use.
                    id2ind[e.ecce.guid] = id2ind.Count;
                    e.ecce.addTo(femodel);
                }
            }


            int i = 0;
            foreach (ModelElement e in model_.elems)
            {
                try
                {
                    // The running index i is the element's position in model_.elems. It is passed
                    // so the solver element can be tied back to it.
                    e.addTo(femodel, model_.lc_combinator, i);
                }
                catch (Exception exc)
                {
                    string str = "Element number " + i + ": " + exc.Message;
                    // The original exception is not kept as the inner exception. Only its message
                    // survives, prefixed with the element number.
                    throw new ModelException(str);
                }
                i++;
            }

            // With soft_kill false, inactive elements are switched off in the solver. This loop
            // walks model_.elems and looks up each solver element by its fe_id.
            if (!soft_kill)
            {
                for (int ii = 0; ii < model_.elems.Count; ii++)
                {
                    if (!model_.elems[ii].IsActive)
                    {
                        femodel.element(model_.elems[ii].fe_id).setInactive();
                    }
                }
            }
            
            // Records how many solver elements exist after the build. updateModelFromFEModel
            // treats any element beyond this count as created later by the solver.
            model_.number_of_created_finite_elements = femodel.numberOfElements();

            //register nodal forces
            foreach (Loads.PointLoad pl in model_.ploads)
            {
                feb.Load.loadOrientation lO = feb.Load.loadOrientation.global;

                if (pl.local)
                    lO = feb.Load.loadOrientation.local;

                IEnumerable<int> lcInds = model_.lc_combinator.lc_inds(pl.LcName);
                foreach (int lcInd in lcInds)
                {
                    feb.LoadPoint lp = new feb.LoadPoint(new feb.Vec3d(pl.force.X, pl.force.Y, pl.force.Z),
                      new feb.Vec3d(pl.moment.X, pl.moment.Y, pl.moment.Z), lO);
                    // The C++ node takes over the load, so the .NET wrapper must not free it.
                    lp.swigCMemOwn = false;
                    femodel.node(pl.node_ind).add(lp, lcInd);
                }
            }


            //add point masses
            foreach (Loads.PointMass pm in model_.pmass)
            {
                femodel.node(pm.node_ind).addMass(pm.mass());
            }

            // force to mass conversion factor
            var conv = Quadaria.Utilities.UnitsConversionFactory.Conv();
            // Passes the factor for 1.0 converted to base units. The solver uses it to turn forces
            // into masses.
            femodel.force_to_mass_conversion_factor(conv.force2mass().
              toBase(1.0));

            //build beam joints into model
            buildBeamJoints(femodel);

            //build line joints into model
            buildLineJoints(femodel);

            // initState runs after all nodes, elements, loads and joints are in place.
            femodel.initState();

            return femodel;
        }


        /// <summary>
        /// Copies node positions and any solver-created nodes and elements back into the model. New
        /// lists replace the old ones instead of being changed in place, so earlier references keep
        /// the previous state.
        /// </summary>
        public void updateModelFromFEModel()
        {
            // This only runs once per mapped solver model. The flag is cleared at the end.
            if (!model_.febmodelWasMapped || model_.febmodel == null)
                return;

            model_.nodes = new List<Nodes.Node>(model_.nodes);

            for (int i = 0; i < model_.nodes.Count; i++)
            {
                feb.Vec3d v = model_.febmodel.node(i).pos();
                Geometry.Point3 pt = new Geometry.Point3(v.x(), v.y(), v.z());
                // Both the undeformed and the displaced position are reset to the solver position.
                model_.nodes[i] = new Nodes.Node(model_.nodes[i])
                {
                    pos = pt,
                    pos_disp = pt
                };
            }

            // Nodes the solver appended past the model's count become new model nodes with their
            // solver index.
            for (int i = model_.nodes.Count; i < model_.febmodel.numberOfNodes(); i++)
            {
                feb.Vec3d v = model_.febmodel.node(i).pos();
                model_.nodes.Add(new Nodes.Node(i, new Geometry.Point3(v.x(), v.y(), v.z())));
            }

            model_.elems = new List<ModelElement>(model_.elems);
            int nKarElems = model_.elems.Count;
            // Sometimes we need to create new virtual element indexes to keep track of the elements created inside the model.
            // They are Garbage indexes (above intended feElems but below the real model.elems.Count):
            model_.elemId2elemInd = new IdMapper(model_.elemId2elemInd);

            // these are the elements we have already split.
            Dictionary<int, bool> kar_split_elem = new Dictionary<int, bool>();
            // Only elements created after the last recorded count are examined.
            for (int j = model_.number_of_created_finite_elements; j < model_.febmodel.numberOfElements(); j++)
            {
                feb.Element er = model_.febmodel.element(j);

                // A non-negative id_num points to the model element the new solver element came
                // from. That parent is split once only.
                if (er.id_num() >= 0)
                {
                    // this has lower intend than input elements so this is a real FE and not something that we should take in consideration
                    if (er.id_num() < nKarElems && !kar_split_elem.ContainsKey(er.id_num()))
                    {
                        model_.elems[er.id_num()].split_elem(er.id_num(), model_.febmodel, model_.elems, model_.elemId2elemInd);
                        // make sure we only split each input element once. (these are child elements created by .split_elem)
                        kar_split_elem[er.id_num()] = true;
                    }
                }
                else
                {
                    // in that case this is a FE which is not in our model config so we need to construct a new model element for it. (this is the case that "these are child elements created by .split_elem" come from)
                    // the id_num -1 operation is due to limited cpp-csharp type conversion
                    List<int> elemNodesInd = new List<int> { er.node(0).ind(), er.node(1).ind() };
                    // A negative id_num n encodes the parent index -n-1. For example, -3 maps to
                    // 2. The new beam is built from the element's first two nodes.
                    ModelElement me = model_.createFemBeam(-er.id_num() - 1, elemNodesInd);
                    me.set_fe_and_model_index(model_.elems.Count, j);
                    model_.elems.Add(me);
                    // The new element is registered under its id, its index as text, and the empty
                    // string.
                    model_.element_selector.Enlist(me.id, me.ind);
                    model_.element_selector.Enlist(me.ind.ToString(), me.ind);
                    model_.element_selector.Enlist("", me.ind);
                }
            }

            model_.febmodelWasMapped = false;
            // Moves the baseline forward so the same solver elements are not mapped again on the
            // next call.
            model_.number_of_created_finite_elements = model_.febmodel.numberOfElements();
        }

        /// <summary>
        /// Builds a new element list. Only elements whose NII value differs from the solver are
        /// cloned and updated, and the rest are reused as they are.
        /// </summary>
        public void updateNIIFromFEModel()
        {
            List<ModelElement> newElems = new List<ModelElement>(model_.elems.Count);

            foreach(ModelElement me in model_.elems)
            {
                // The exact comparison means any change in value, however small, causes a clone.
                double niiVal = model_.febmodel.element(me.fe_id).SWIG_NII_value();
                if(niiVal != me.nII)
                {
                    ModelElement meClone = me.Clone();
                    meClone.nII = niiVal;
                    newElems.Add(meClone);
                }
                else
                    newElems.Add(me);
            }

            model_.elems = newElems;

        }


        /// <summary>
        /// Adds one solver node per model node in list order, so solver node i matches model node
        /// i. Each node is sized for numLC load cases.
        /// </summary>
        public void addTo(List<Nodes.Node> nodes, feb.Model femodel, int numLC)
        {
            feb.VectNode vectFENodes = new feb.VectNode(nodes.Count);
            // we want to kill the .Net SWIG object, but not its C++ part
            // so that feb.Model still farem femodelFE system population works
            // hence SwigCMemOwn is false
            foreach (feb.Node n in nodes.Select(node => new feb.Node(node.pos.X, node.pos.Y, node.pos.Z, numLC)))
            {
                n.swigCMemOwn = false;
                vectFENodes.Add(n);
            }

            femodel.add(vectFENodes);
        }

        /// <summary>
        /// Adds a solver joint at every truss end node whose joint defines released dofs, and
        /// attaches it to that truss's solver element.
        /// </summary>
        protected void buildBeamJoints(feb.Model feb_model)
        {
            feb.VectJoint jointL = new feb.VectJoint();

            foreach (Elements.ModelElement me in model_.elems)
            {
                Elements.ModelTruss modelTruss = me as Elements.ModelTruss;
                if (modelTruss == null || modelTruss.joint == null)
                    continue;

                int i = 0;
                foreach (var ind in me.fe_node_ind)
                {
                    // i counts the element's node positions and selects the joint dofs of that
                    // end.
                    if (modelTruss.joint.jointDofs(i).Any())
                    {
                        feb.VectJointDof vectDofs = new feb.VectJointDof();
                        foreach (feb.JointDOF jDof in modelTruss.joint.jointDofs(i))
                            vectDofs.Add(jDof);
                        feb.Joint0D joint = new feb.Joint0D(feb_model.node(ind), vectDofs);
                        // we want to kill the .Net SWIG object, but not its C++ part
                        // so that feb.Model still farem femodelFE system population works
                        // hence SwigCMemOwn is false
                        joint.swigCMemOwn = false;
                        jointL.Add(joint);
                        feb_model.element(modelTruss.fe_id).addJoint(joint);
                    }

                    i++;
                }
            }

            feb_model.add(jointL);
        }

        /// <summary>
        /// Builds line joints along membrane boundary vertices. The shell meshes are shared between
        /// joints that have the same element-id list.
        /// </summary>
        protected void buildLineJoints(feb.Model feb_model)
        {
            feb.VectJoint jointL = new feb.VectJoint();
            // we arrive at multiple identical joint sets from joints defined on boundary edges of membranes
            // contained in element lists of identical sets. We use a dictionary with the key given by the list of element Ids
            // to make sure to create only one shell mesh for all identical element sets.
            Dictionary<List<string>, feb.ShellMesh> elemSet2shellMesh = new Dictionary<List<string>, feb.ShellMesh>();

            foreach (Joints.Joint joint in model_.joints)
            {
                Joints.JointLine jL = joint as Joints.JointLine;
                if (jL == null) continue;

                feb.ShellMesh male;
                if (!elemSet2shellMesh.TryGetValue(joint.elemIds, out male))
                {
                    // create a shell mesh
                    List<int> elIds = model_.elemId2elemInd.Select(joint.elemIds);
                    male = new feb.ShellMesh();
                    foreach (int ei in elIds)
                    {
                        // Elements in the set that are not membranes add no mesh.
                        Elements.ModelMembrane m = model_.elems[ei] as Elements.ModelMembrane;
                        if (m != null)
                            male.add(m.feMesh(feb_model));
                    }

                    // The shell mesh must be finalized before a joint generator uses it.
                    male.finalizeConstruction();
                    elemSet2shellMesh[joint.elemIds] = male;
                }

                // Joint Generator
                feb.JointGeneratorLine jG = new feb.JointGeneratorLine(male);

                // vertices where we want to place joints
                feb.VertexSet vSet = new feb.VertexSet();
                foreach (int vi in jL.Pos.Indexes())
                    vSet.addVertex(feb_model.node(vi));
                // A joint with no vertices is skipped after the mesh has already been built and
                // cached.
                if (vSet.nVertexes() == 0) continue;

                // set dofs
                feb.VectJointDof dofs = new feb.VectJointDof();
                int jld = 0;
                // Each position in c is a dof index. Null entries leave that dof out, while
                // non-null entries become the stiffness of that dof.
                foreach (double? cld in jL.c)
                {
                    if (cld.HasValue)
                    {
                        feb.JointDOF dof = new feb.JointDOF(jld, cld.Value);
                        dofs.Add(dof); ;
                    }

                    jld += 1;
                }
                // finally generate
                feb.VectJoint jlds = jG.addJoints(vSet, dofs, ToFeb.ConvertToFebVec3d(jL.Ydir), ToFeb.ConvertToFebVec3d(jL.Zdir), jL.DAlpha);
                foreach (var j in jlds)
                    // we want to kill the .Net SWIG object, but not its C++ part
                    // so that feb.Model still farem femodelFE system population works
                    // hence SwigCMemOwn is false
                    j.swigCMemOwn = false;
                jointL.AddRange(jlds);
            }

            feb_model.add(jointL);
        }
    }
}
