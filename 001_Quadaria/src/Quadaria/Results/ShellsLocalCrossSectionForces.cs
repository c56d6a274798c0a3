/*
 * Collects the local cross-section forces of each active membrane or shell under one load
 * combination. For every visited surface, its triangle mesh returns element resultants, and for
 * each element the N, M and V vectors are split into eight lists. These lists are appended as one
 * inner list per surface. result hands out the stored lists themselves, so it reflects every visit
 * made up to that point.
 */
using System.Collections.Generic;
using Quadaria.Models;
using Quadaria.Elements;
using Quadaria.Loads.Combinations;

namespace Quadaria.Results
{
    public class ShellsLocalCrossSectionForces : ModelElementVisitor
    {
        /// <summary>
        /// Outer index counts only active surfaces in visit order; inner index is the triangle
        /// element index within that surface.
        /// </summary>
        protected List<List<double>> Mxx = new List<List<double>>();
        protected List<List<double>> Mxy = new List<List<double>>();
        protected List<List<double>> Myy = new List<List<double>>();
        protected List<List<double>> Nxx = new List<List<double>>();
        protected List<List<double>> Nxy = new List<List<double>>();
        protected List<List<double>> Nyy = new List<List<double>>();
        protected List<List<double>> Vx = new List<List<double>>();
        protected List<List<double>> Vy = new List<List<double>>();
        protected LCSuperPosition _lcSuperImp;

        public ShellsLocalCrossSectionForces(
            Model model,
            LCSuperPosition lcSuperImp)
                : base(model)
        {
            _lcSuperImp = lcSuperImp;
        }

        public virtual void result(
            out List<List<double>> _Nxx,
            out List<List<double>> _Nyy,
            out List<List<double>> _Nxy,
            out List<List<double>> _Vx,
            out List<List<double>> _Vy,
            out List<List<double>> _Mxx,
            out List<List<double>> _Myy,
            out List<List<double>> _Mxy)
        {
            _Nxx = Nxx;
            _Nyy = Nyy;
            _Nxy = Nxy;
            _Mxx = Mxx;
            _Myy = Myy;
            _Mxy = Mxy;
            _Vx = Vx;
            // The field references themselves are handed out, not copies, so later visits still
            // change what the caller holds.
            _Vy = Vy;
        }

        override public void VisitMembrane(ModelMembrane membrane)
        {
            VisitSurface(membrane);
        }

        override public void VisitShell(ModelShell shell)
        {
            VisitSurface(shell);
        }

        protected void VisitSurface(ModelMembrane surf)
        {
            // Visibility is not checked here; only inactive surfaces are skipped, and they add no
            // inner list.
            if (!surf.IsActive)
                return;
            List<double> nxx = new List<double>();
            List<double> nyy = new List<double>();
            List<double> nxy = new List<double>();
            List<double> vx = new List<double>();
            List<double> vy = new List<double>();
            List<double> mxx = new List<double>();
            List<double> myy = new List<double>();
            List<double> mxy = new List<double>();
            feb.ShellMesh fm = _model.febmodel.triMesh(surf.fe_id);
            var sr = fm.elementResultants(
                _model.febmodel,
                _lcSuperImp.lcFactors(_model, 1.0));
            // One entry per mesh element in every list, e.g. a surface of 3 triangles adds an
            // inner list of 3 values to each of the eight lists.
            for (int col_ind = 0; col_ind < fm.numberOfElems(); ++col_ind)
            {
                feb.Vec3d nvec = sr[col_ind].N();
                nxx.Add(nvec.x());
                nyy.Add(nvec.y());
                // The vector's x, y and z are taken as the xx, yy and xy components.
                nxy.Add(nvec.z());
                feb.Vec3d mvec = sr[col_ind].M();
                mxx.Add(mvec.x());
                myy.Add(mvec.y());
                mxy.Add(mvec.z());
                feb.Vec3d vvec = sr[col_ind].V();
                vx.Add(vvec.x());
                // Only x and y of V are kept; its z is not used.
                vy.Add(vvec.y());
            }
            // The eight inner lists are appended together, so all outer lists stay the same length
            // and index-aligned.
            Nxx.Add(nxx);
            Nyy.Add(nyy);
            Nxy.Add(nxy);
            Mxx.Add(mxx);
            Myy.Add(myy);
            Mxy.Add(mxy);
            Vx.Add(vx);
            Vy.Add(vy);
        }
    }
}
