using System;
using System.Linq;
using MathNet.Numerics.LinearAlgebra;

namespace feb.kernel
{
    /// <summary>
    /// Kernel: iterative solver of symmetric systems (conjugate gradients with Jacobi preconditioning) in place of the direct one.
    /// Iterates until the residual is below relTol times the right hand side or maxIter steps are done. It does not report
    /// the inertia of the matrix (no negative eigenvalues or kinematic modes counted).
    /// </summary>
    public class IterativeSolver_RCIISS : LinearSystemSolver
    {
        public int maxIter;
        public double relTol;
        MatSymCSR A;

        public IterativeSolver_RCIISS(int max_iter = 1000, double rel_tol = 1e-10) { maxIter = max_iter; relTol = rel_tol; }

        public new IterativeSolver_RCIISS clone() { return (IterativeSolver_RCIISS)MemberwiseClone(); }
        public new void init(MatSymCSR a) { A = a; }
        public new bool initialized() { return A != null; }
        public new int nNegEigenvalues() { return 0; }
        public new int nKinematicModes() { return 0; }

        double[] mul(double[] x)
        {
            double[] y = new double[A.n];
            for (int i = 0; i < A.n; i++)
                for (int k = A.ia[i]; k < A.ia[i + 1]; k++)
                {
                    int j = A.ja[k];
                    y[i] += A.a[k] * x[j];
                    if (j != i) y[j] += A.a[k] * x[i];
                }
            return y;
        }

        // Solves in place.
        public new void solve(double[] b)
        {
            int n = A.n;
            double[] d = new double[n], x = new double[n], r = (double[])b.Clone();
            for (int i = 0; i < n; i++) for (int k = A.ia[i]; k < A.ia[i + 1]; k++) if (A.ja[k] == i) d[i] = A.a[k];
            double[] z = r.Select((v, i) => d[i] != 0 ? v / d[i] : v).ToArray(), p = (double[])z.Clone();
            double rz = Mat.Dot(r, z), nb = Math.Sqrt(Mat.Dot(b, b));
            for (int it = 0; it < maxIter && Math.Sqrt(Mat.Dot(r, r)) > relTol * nb; it++)
            {
                double[] q = mul(p);
                double al = rz / Mat.Dot(p, q);
                for (int i = 0; i < n; i++) { x[i] += al * p[i]; r[i] -= al * q[i]; }
                z = r.Select((v, i) => d[i] != 0 ? v / d[i] : v).ToArray();
                double rz1 = Mat.Dot(r, z);
                for (int i = 0; i < n; i++) p[i] = z[i] + rz1 / rz * p[i];
                rz = rz1;
            }
            Array.Copy(x, b, n);
        }

        public new void solve(Matrix<double> b, Matrix<double> x)
        {
            for (int j = 0; j < b.ColumnCount; j++) { double[] v = b.Column(j).ToArray(); solve(v); x.SetColumn(j, v); }
        }

        public new void solve(int nrhs, double[] b, double[] x)
        {
            for (int j = 0; j < nrhs; j++) { double[] v = new double[A.n]; Array.Copy(b, j * A.n, v, 0, A.n); solve(v); Array.Copy(v, 0, x, j * A.n, A.n); }
        }
    }
}
