/*
 * Holds the display settings of one model in three serializable parts (common, beam, shell), plus
 * a link to the model that is not serialized. It also caches the beam element states that the
 * result visitors need. The cached-state getters read Model.febmodel, so Model must be set before
 * they are used. setVisibility writes visibility flags into the model from the visible-id list and
 * the optional brep. setVisibleLoadCase turns two user inputs into one load-case index.
 * DisablePreview switches preview labels off before serialization.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using feb;

using Quadaria.Models;
using Quadaria.Elements;
using Quadaria.Nodes;
using Quadaria.Geometry;
using Quadaria.Loads;
using Quadaria.Utilities;
using Quadaria.Results;
using Node = Quadaria.Nodes.Node;

namespace Quadaria.Models
{
    /// <summary>
    /// A data structure holding all display parameters for a quadaria model. This includes
    /// drawing switches and scaling factors. Instances of this class can alter the appearance of
    /// dotNet previews by being an input to the "Display-Preview" GUI component.
    /// </summary>
    [Serializable()]
    [DataContract]
    public class ModelDisplay: ICloneable
    {
        #region data
        /// <summary>
        /// Common display data
        /// </summary>
        [DataMember]
        public BasicDisplay basic = new BasicDisplay();

        /// <summary>
        /// 1D-Element display data (cross-section data)
        /// </summary>
        [DataMember]
        public BeamDisplay beam = new BeamDisplay();

        /// <summary>
        /// 2D-Element display data
        /// </summary>
        [DataMember]
        public ShellDisplay shell = new ShellDisplay();

        #endregion data


        /// <summary>
        /// Guards only the lazy build in Element1DLoadSectionState; the cross-section getter fills
        /// its cache without taking this lock.
        /// </summary>
        object _lock = new Object();


        /// <summary>
        /// Null until first read through Element1DCrossSectionStates or Element1DLoadSectionState;
        /// nothing shown here resets it.
        /// </summary>
        [NonSerialized]
        [JsonIgnore]
        public Element1DStateCollectionGroup _element1DCrossSectionStates = null;

        [NonSerialized]
        [JsonIgnore]
        public Element1DStateCollectionGroup _element1DLoadPositionsStates = null;


        /// <summary>
        /// Returns null while the model has no febmodel; otherwise the visitor result is fetched on
        /// first read and reused afterwards.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Element1DStateCollectionGroup Element1DCrossSectionStates
        {
            get
            {
                if (Model.febmodel == null)
                    return null;

                if (_element1DCrossSectionStates == null)
                    _element1DCrossSectionStates = FetchCrossSectionStates(this.Model);

                return _element1DCrossSectionStates;
            }
        }

        /// <summary>
        /// On first read, builds the load-position states, fetching and caching the cross-section
        /// states as well if needed, and combines the two with UnionWith before caching the
        /// load-position group.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Element1DStateCollectionGroup Element1DLoadSectionState
        {
            get
            {
                if (Model.febmodel == null)
                    return null;

                lock (_lock) 
                {
                    if (_element1DLoadPositionsStates == null)
                    {
                        _element1DLoadPositionsStates = FetchLoadPositionStates(this.Model);

                        if (_element1DCrossSectionStates == null)
                            _element1DCrossSectionStates = FetchCrossSectionStates(this.Model);

                        _element1DLoadPositionsStates.UnionWith(_element1DCrossSectionStates);
                    }
                }

                return _element1DLoadPositionsStates;
            }
        }

        /// <summary>
        /// Not serialized, so a deserialized display has a null Model until one is assigned.
        /// </summary>
        [NonSerialized]
        [JsonIgnore]
        private Model model_;

        /// <summary>
        /// The setter only swaps the reference; cached state groups built for a previous model are
        /// kept.
        /// </summary>
        public Model Model
        {
            get { return model_; }
            set { model_ = value; }
        }

        public ModelDisplay(Model model)
        {
            this.Model = model;
        }

        /// <summary>
        /// MemberwiseClone copies references, so the three settings objects are replaced by their
        /// own clones; Model, the cached state groups and the lock stay shared with the original.
        /// </summary>
        public object Clone()
        {
            ModelDisplay mdclone = (ModelDisplay)this.MemberwiseClone();
            mdclone.shell = (ShellDisplay)this.shell.Clone();
            mdclone.beam = (BeamDisplay)this.beam.Clone();
            mdclone.basic = (BasicDisplay)this.basic.Clone();
            return mdclone;
        }

        /// <summary>
        /// Hides all nodes, decides element visibility, then shows only the nodes used by at least
        /// one visible element. Inactive elements stay hidden in every branch.
        /// </summary>
        public void setVisibility(Model model)
        {
            model.cloneElements();
            model.cloneNodes();

            // Elements and nodes are turned off for visibilty
            foreach (Node nd in model.nodes)
                nd.is_visible = false;

            // An empty id list means every active element is shown, not none.
            if (this.basic.visible_elem_ids.Count == 0)
            {
                // select all elements of the model for visibility
                foreach (ModelElement me in model.elems)
                    me.is_visible = me.IsActive;
            }
            else
            {
                // first turn off the visibility of all elements...
                foreach (ModelElement me in model.elems)
                    me.is_visible = false;

                // ... and turn selectively back on with the selective elements...
                foreach (ModelElement me in model.elementsByID(this.basic.visible_elem_ids))
                    me.is_visible = me.IsActive;
            }

            // The brep test only narrows the set: it can hide a visible element but never reveals
            // a hidden one.
            if (this.basic.inside_brep != null)
            {
                foreach (ModelElement me in model.elems)
                {
                    if (me.is_visible)
                        me.is_visible = me.is_inside(this.basic.inside_brep);
                }
            }

            foreach (ModelElement me in model.elems)
            {
                if (me.is_visible)
                    foreach (int ind in me.node_inds)
                        model.nodes[ind].is_visible = true;
            }
        }

        public void setVisibleLoadCase(int visibleLC_dropDown, int visibleLC_inputPlug, Model model)
        {
            this.basic.visibleLoadCase = visibleLC_dropDown + visibleLC_inputPlug;
            // The sum wraps around the load-case count, e.g. drop-down 2 plus input 3 with 4 load
            // cases gives 5 % 4 = 1. With zero load cases, integer modulo throws
            // DivideByZeroException.
            this.basic.visibleLoadCase %= model.lc_combinator.numberOfLoadCases;

            if (this.basic.visibleLoadCase > (model.lc_combinator.numberOfLoadCases - 1))
            {
                throw new Exception(
                "Index of visible load-case is out of range. " + "\n" +
                "There are currently " + model.lc_combinator.numberOfLoadCases.ToString() + " visible load-cases." + "\n" +
                "Indexing starts at 0 so the maximum index is " + (model.lc_combinator.numberOfLoadCases - 1).ToString() + "." + "\n" +
                "Be aware of the fact that the load-case index results from adding " + "\n" +
                "'LC-Index' (which is " + visibleLC_inputPlug.ToString() + ") and the index selected via " + "\n" +
                "the Load-Case-Selection drop down menu (which is " + (visibleLC_dropDown + 1).ToString() + "). " + "\n" +
                "This sums up to a resulting load-case index of " + this.basic.visibleLoadCase.ToString());
            }
        }

        /// <summary>
        /// Call this before serialization, otherwise DFARM-related serialization will fail!
        /// </summary>
        public void DisablePreview()
        {
            // Unclear whether this is needed. dotNet serialization seems to serialize by value.
            // Setting previews to null could have sideffects for a running Grasshopper script.
            basic = (BasicDisplay)basic.Clone();
            // Each settings object is replaced by a clone before the flags below change, so
            // settings objects still referenced elsewhere keep their values.
            beam = (BeamDisplay)beam.Clone();
            shell = (ShellDisplay)shell.Clone();

            // Every label and preview switch is turned off, except DisplayEccentricities, which is
            // set to true.
            basic.DisplayLocalAxes = false;
            basic.DisplayElementsID = false;
            basic.DisplayElementsTags = false;
            basic.DisplayCrossSectionsNames = false;
            basic.DisplayMaterialsNames = false;
            basic.DisplayNIIValues = false;
            basic.DisplayNodeTags = false;
            basic.DisplayLoads = false;
            basic.DisplayJoints = false;
            basic.DisplaySupports = false;
            basic.DisplayEccentricities = true;
            basic.DisplaySupports = false;
            basic.DrawReactionForcesTag = false;
            beam.DisplayCrossSectionForceNumbers = false;
            shell.DisplayPrincipalStresses = false;
            shell.DisplayLocalAxes = false;
        }



        /// <summary>
        /// Runs a new visitor over the model with a null id list and returns its collected states;
        /// the getters above cache the result.
        /// </summary>
        private Element1DStateCollectionGroup FetchCrossSectionStates(Model model)
        {
            var visitor = new BeamCrossSectionElementStatesVisitor(model);
            visitor.VisitElements((List<string>)null);
            return visitor.Result();
        }

        /// <summary>
        /// Same pattern as FetchCrossSectionStates, but collects the beam load-position states.
        /// </summary>
        private Element1DStateCollectionGroup FetchLoadPositionStates(Model model)
        {
            var visitor = new BeamLoadElementStatesVisitor(model);
            visitor.VisitElements((List<string>)null);
            return visitor.Result();
        }
    }

    internal class NamespaceDoc
    {
        public NamespaceDoc()
        {
        }
    }
}
