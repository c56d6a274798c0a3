/*
 * Gathers the inputs for a shell-section result query: model, polyline, direction, tolerance,
 * delta, load-case name and layer index. The constructor also merges the referenced shell elements
 * into one combined mesh. IsValid then checks these values and throws on the first missing or zero
 * one, with a message naming the input to set. Derived classes can extend that check.
 */
using Quadaria.Geometry;
using Quadaria.Elements;
using Quadaria.CrossSections;
using feb;
using System.Collections.Generic;
using System;
using System.Linq;
using Quadaria.Models;
using Model = Quadaria.Models.Model;

namespace Quadaria.Results.ShellSection
{
    public abstract class RetrieverInfo
    {
        protected RetrieverInfo(Model model, PolyLine3 inputPolyline, Vector3 inputVector, double tol, double delta, string lcName, List<string> elemIds, List<Guid> elemGuids, int layerInd = 0)
        {
            Model = model;
            InputPolyline = inputPolyline;
            InputVector = inputVector;
            LcName = lcName;
            Tol = tol;
            Delta = delta;
            // LayerInd must be assigned before BuildMeshGroup runs, because the mesh filter
            // compares it against each shell's layer count. Model must likewise already be set.
            LayerInd = layerInd;
            MeshGroup = BuildMeshGroup(elemIds, elemGuids);
        }

        #region Properties
        public Model Model
        {
            get; set;
        }
        public PolyLine3 InputPolyline
        {
            get; set;
        }
        public Vector3 InputVector
        {
            get; set;
        }
        public feb.ShellMesh MeshGroup
        {
            get; set;
        }
        public double Tol
        {
            get; set;
        }
        public double Delta
        {
            get; set;
        }
        public string LcName
        {
            get; set;
        }
        public int LayerInd
        {
            get; set;
        }
        #endregion

        /// <summary>
        /// Reports problems only by throwing. Tol and Delta are rejected only when they equal
        /// exactly zero.
        /// </summary>
        public virtual void IsValid()
        {
            if (Model == null)
                throw new Exception("there is no model defined at input-plug 'Model'");

            if (InputPolyline == null)
                throw new Exception("There is no input poly-line defined at input-plug 'PLine'.");

            if (InputVector.IsNaN)
                throw new Exception("The direction vector 'Dir' is NaN");

            if (Tol == 0)
                throw new Exception("The tolerance is zero. Set a different number for 'shell_section_tol' in the Quadaria.ini-file.");

            if (Delta == 0)
                throw new Exception("The delta-value is zero. Set a different number for 'shell_section_delta' in the Quadaria.ini-file.");

            if (LcName == null)
                throw new Exception("There is no load-case name defined at input-plug 'LCase'.");

            if (MeshGroup == null)
                throw new Exception("There are no shells referenced at input-plug 'SchellIds'.");
        }

        /// <summary>
        /// Returns null when there is no model, which IsValid then reports as missing shells.
        /// Otherwise it returns a group even when no element qualifies.
        /// </summary>
        private ShellMesh BuildMeshGroup(List<string> elemIds, List<Guid> elemGuids)
        {
            if (Model == null)
                return null;

            ShellMesh meshGroup = new ShellMesh();
            // Elements referenced both by id and by Guid show up twice here.
            IEnumerable<int> unifiedIds = Model.ElementInds(elemIds).Concat(Model.ElementInds(elemGuids));
            HashSet<int> hashedIds = new HashSet<int>();

            foreach (var id in unifiedIds)
            {
                // Add returns false for an id already seen, so duplicates are skipped before elems
                // is indexed. Only ModelMembrane elements go further.
                if (hashedIds.Add(id) && Model.elems[id] is ModelMembrane element)
                {
                    // An element is kept only if it is visible and active, and LayerInd falls
                    // inside the layer list of its first section entry. For example, with 3
                    // layers, LayerInd 0 to 2 pass.
                    if (element.is_visible && (element.IsActive == true) && LayerInd >= 0 && LayerInd < ((CroSec_Shell)element.crosec).elem_crosecs[0].layers.Count)
                    {
                        var mesh = element.feMesh(Model);
                        // Clearing swigCMemOwn stops the managed wrapper from freeing the native
                        // mesh, which the group now refers to.
                        mesh.swigCMemOwn = false;
                        meshGroup.add(mesh);
                    }
                }
            }
            // Runs once, after every mesh has been added.
            meshGroup.finalizeConstruction();

            return meshGroup;
        }
    }
}
