using feb;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Quadaria.Elements;
using Quadaria.GHopper.Models;
using Quadaria.Models;
using Model = Quadaria.Models.Model;
using Quadaria.Utilities;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Policy;

namespace Quadaria.GHopper.Utilities
{
    /// <summary>
    /// Hidden component that joins the two beams meeting at a node with exactly two neighbours into
    /// a single beam between those neighbours.
    /// </summary>
    public class Component_SimplifyModel : GH_Component
    {
        public override Guid ComponentGuid
        {
            get { return new Guid("{46FCF7E8-FD41-4965-9D98-EA2A76300950}"); }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.SimplifyModel; }
        }

        public Component_SimplifyModel()
            : base("Simplify Model (CyveBex)",
                  "Simplify",
                  "Simplifies a model by straightening the connecting elements between nodes that connect to more than two neighbor nodes.",
                  CategoryName.name(),
                  SubCategoryName.utilities())
        {
            Hidden = true;
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(
               new Param_Model(),
                "Model", "Model", "Model to be simplified",
                GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(
                   new Param_Model(),
                   "Model", "Model", "Simplified model");
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Model gh_model = null;
            if (!DA.GetData(0, ref gh_model))
                return;
            Model model = gh_model.Value;
            //organize model elements as a vector of lists
            //indeces of the vector are the indeces of the nodes
            //each element in the list is a description of a beam associated wit that vertex
            //.id is a beam index
            //.to_vertex is a vertex index -> next vertex
            //.index_to_change is the index of the end of the beam to find in "id_start".
            List<List<Beam_Edge_Wrapper>> vertexes = new List<List<Beam_Edge_Wrapper>>(model.nodes.Count);
            // One adjacency list per node, indexed by node index.
            for (int i = 0; i < model.nodes.Count; i++)
                vertexes.Add(new List<Beam_Edge_Wrapper>());
            List<ModelElement> elements = model.elems;
            //organize the list of elements to a list of vertexes list of directions to other vertexes
            List<ModelElement> newElements = new List<ModelElement>();
            // Only beams are merged; the nodes of any other element are kept as they are.
            bool[] fixed_node = new bool[model.nodes.Count];
            for (int e = 0; e < elements.Count; e++)
            {
                if (!(elements[e] is ModelBeam))
                {
                    foreach (int n in elements[e].node_inds)
                        fixed_node[n] = true;
                    newElements.Add(elements[e].Clone());
                    continue;
                }
                int a = elements[e].node_inds[0];
                int b = elements[e].node_inds[1];
                Beam_Edge_Wrapper beam_sa = new Beam_Edge_Wrapper(e, a, 0);
                Beam_Edge_Wrapper beam_sb = new Beam_Edge_Wrapper(e, b, 1);
                // Each wrapper sits at the opposite node and points back, so vertexes[a] lists the
                // beam leading to b together with its end slot 1.
                vertexes[a].Add(beam_sb);
                vertexes[b].Add(beam_sa);
                // The clones are edited and replaced, leaving the input model's elements
                // unchanged.
                newElements.Add(elements[e].Clone());
            }
            //go through all vertices with two neighbors and straighten them
            int[] id_start = new int[model.nodes.Count];
            int[] id_removed = new int[elements.Count];
            for (int i=0;i< model.nodes.Count; i++)
            {
                // Only nodes of degree two are merged; ends and junctions keep their beams.
                if (vertexes[i].Count==2 && !fixed_node[i])
                {
                    //there are two edges that go into this vertex (from to1 and to2)
                    int to1 = vertexes[i][0].to_vertex;
                    int to2 = vertexes[i][1].to_vertex;
                    //a vector of the beams that end in vertex to1
                    //and a vector of the beams that end in vertex to2
                    List < Beam_Edge_Wrapper > toaB1= vertexes[to1];
                    List<Beam_Edge_Wrapper> toaB2 = vertexes[to2];
                    //check to see that those two vertexes are not connected
                    bool found_to2 = false;
                    for (int j=0;j<toaB1.Count;j++)
                    {
                        if (toaB1[j].to_vertex == to2)
                        {
                            found_to2 = true;
                            break;
                        }
                    }
                    // Merging is skipped when to1 and to2 are already joined, which would
                    // otherwise produce a duplicate beam.
                    if (!found_to2)
                    {
                        //go through all beams connected to vertex1 and modify the one that goes from vertex1 to vertex i
                        Beam_Edge_Wrapper remove_beam = null;
                        for (int j=0;j<toaB1.Count;j++)
                        {
                            if (toaB1[j].to_vertex == i)
                            {
                                remove_beam = toaB1[j];
                                // The adjacency is updated in place so later nodes in the loop see
                                // the merged beam and can extend the chain further.
                                toaB1[j].to_vertex = to2;
                                int ind_to_change = remove_beam.index_to_change;
                                List<int> old_nodes = new List<int>(newElements[remove_beam.id].node_inds);
                                old_nodes[ind_to_change] = to2;
                                newElements[remove_beam.id] = ((ModelBeam)newElements[remove_beam.id]).SetNodeInds(old_nodes);
                                break;
                            }
                        }
                        //go through all beams connected to vertex2 and modify the one that goes from vertex2 to vertex i
                        for (int j = 0; j < toaB2.Count; j++)
                        {
                            if (toaB2[j].to_vertex == i)
                            {
                                id_removed[toaB2[j].id] = 1;
                                // The second beam is marked removed and its wrapper now points at
                                // the surviving beam, so a later merge through to2 edits the
                                // surviving element.
                                toaB2[j].id = remove_beam.id;
                                toaB2[j].index_to_change = 1 - remove_beam.index_to_change;
                                toaB2[j].to_vertex = to1;
                                break;
                            }
                        }
                        id_start[i] = 1;
                    }
                }
            }
            // Nodes are kept as they are; the bypassed middle node stays in the model with no
            // beams attached.
            Model new_model = model.Clone();
            List<ModelElement> new_elems = new List<ModelElement>(elements.Count);
            for (int i=0; i< id_removed.Length; i++)
            {
                if (id_removed[i] == 0)
                    new_elems.Add(newElements[i]);
            }
            new_model.elems = new_elems;
            // The clone still holds the input's finite element model; build it from the new elements.
            new_model.buildFEModel(true);
            DA.SetData(0, new_model);
        }
    }
}
