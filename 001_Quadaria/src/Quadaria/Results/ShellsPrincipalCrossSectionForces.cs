/*
 * Collects principal membrane forces and moments, along with the shear components, for each active
 * membrane or shell under one load combination. Per surface, each mesh element's resultant N and M
 * vectors are converted with princ, and their x and y values are stored as the first and second
 * principal values, while V is stored unchanged. Each of the six lists gets one inner list per
 * surface. result hands out the stored lists themselves.
 */
using System.Collections.Generic;
using Quadaria.Loads.Combinations;
using Quadaria.Models;
using Quadaria.Elements;

namespace Quadaria.Results
{
    public class ShellsPrincipalCrossSectionForces : ModelElementVisitor
    {
        /// <summary>
        /// Outer index counts only active surfaces in visit order; inner index is the triangle
        /// element index within that surface.
        /// </summary>
        protected List<List<double>> M1 = new List<List<double>>();
        protected List<List<double>> M2 = new List<List<double>>();
        protected List<List<double>> N1 = new List<List<double>>();
        protected List<List<double>> N2 = new List<List<double>>();
        protected List<List<double>> Vx = new List<List<double>>();
        protected List<List<double>> Vy = new List<List<double>>();
        protected LCSuperPosition _lcSuperImp;

        public ShellsPrincipalCrossSectionForces(
            Model model,
            LCSuperPosition lcSuperImp)
                : base(model)
        {
            _lcSuperImp = lcSuperImp;
        }

        public virtual void result(
            out List<List<double>> _N1,
            out List<List<double>> _N2,
            out List<List<double>> _Vx,
            out List<List<double>> _Vy,
            out List<List<double>> _M1,
            out List<List<double>> _M2)
        {
            _N1 = N1;
            _N2 = N2;
            _Vx = Vx;
            _Vy = Vy;
            _M1 = M1;
            // The field references themselves are returned, not copies.
            _M2 = M2;
        }

        override public void VisitMembrane(ModelMembrane membrane)
        {
            VisitSurface(membrane);
        }

        override public void VisitShell(ModelShell shell)
        {
            VisitSurface(shell);
        }

        protected void VisitSurface(ModelMembrane shell)
        {
            // Visibility is not checked; only inactive surfaces are skipped, adding no inner list.
            if (!shell.IsActive)
                return;
            List<double> n1 = new List<double>();
            List<double> n2 = new List<double>();
            List<double> vx = new List<double>();
            List<double> vy = new List<double>();
            List<double> m1 = new List<double>();
            List<double> m2 = new List<double>();
            feb.ShellMesh fm = _model.febmodel.triMesh(shell.fe_id);
            // The load-case factors use 1.0 as the second argument, as in the local-force visitor.
            var sr = fm.elementResultants(_model.febmodel, _lcSuperImp.lcFactors(_model, 1.0));
            for (int col_ind = 0; col_ind < fm.numberOfElems(); ++col_ind)
            {
                // x and y of the princ result become the first and second values; its z is not
                // used.
                feb.Vec3d nvec = sr[col_ind].N().princ();
                n1.Add(nvec.x());
                n2.Add(nvec.y());
                // Shear is taken as stored, without a principal conversion.
                feb.Vec3d vvec = sr[col_ind].V();
                vx.Add(vvec.x());
                vy.Add(vvec.y());
                feb.Vec3d mvec = sr[col_ind].M().princ();
                m1.Add(mvec.x());
                m2.Add(mvec.y());
            }
            // All six inner lists are appended together, so the outer lists stay index-aligned.
            N1.Add(n1);
            N2.Add(n2);
            Vx.Add(vx);
            Vy.Add(vy);
            M1.Add(m1);
            M2.Add(m2);
        }
    }
}
