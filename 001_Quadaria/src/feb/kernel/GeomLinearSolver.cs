using System;
using MathNet.Numerics.LinearAlgebra;

namespace feb.kernel
{
    /// <summary>
    /// Kernel symmetric sparse matrix and the direct LDL^T solver behind LinearSystemSolver.
    /// The upper triangle (j >= i) row by row, 0-based.
    /// </summary>
    public class MatSymCSR
    {
        public int n;
        public int[] ia, ja;
        public double[] a;
    }

    // Direct solver of symmetric systems: LDL^T factorization in skyline storage. The signs of D give
    // the inertia (negative pivots), near-zero pivots are kinematic modes and are fixed by a stiff pivot.
    public class LinearSystemSolver
    {
        public int matrixType = -2;
        int n;
        int[] first;
        double[][] rows;   // row r: L[r, first[r]..r-1], then D[r]
        int nNeg, nKin;
        double logDet;

        public LinearSystemSolver clone() { return (LinearSystemSolver)MemberwiseClone(); }

        public bool initialized() { return rows != null; }

        public void init(MatSymCSR A)
        {
            n = A.n;
            first = new int[n];
            for (int r = 0; r < n; r++) first[r] = r;
            for (int i = 0; i < n; i++)
                for (int k = A.ia[i]; k < A.ia[i + 1]; k++) first[A.ja[k]] = Math.Min(first[A.ja[k]], i);
            rows = new double[n][];
            for (int r = 0; r < n; r++) rows[r] = new double[r - first[r] + 1];
            for (int i = 0; i < n; i++)
                for (int k = A.ia[i]; k < A.ia[i + 1]; k++) rows[A.ja[k]][i - first[A.ja[k]]] += A.a[k];
            nNeg = nKin = 0; logDet = 0;
            double big = 1e-300;
            for (int r = 0; r < n; r++) big = Math.Max(big, Math.Abs(rows[r][r - first[r]]));
            for (int r = 0; r < n; r++)
            {
                double[] R = rows[r];
                int fr = first[r];
                for (int c = fr; c < r; c++)
                {
                    double[] C = rows[c];
                    double s = R[c - fr];
                    for (int k = Math.Max(fr, first[c]); k < c; k++) s -= R[k - fr] * C[k - first[c]];
                    R[c - fr] = s;
                }
                double a0 = R[r - fr], d = a0;
                for (int c = fr; c < r; c++)
                {
                    double l = R[c - fr] / rows[c][c - first[c]];
                    d -= l * R[c - fr];
                    R[c - fr] = l;
                }
                if (Math.Abs(d) <= 1e-10 * big) { nKin++; d = 1e30 * Math.Max(Math.Abs(a0), 1); }
                else { if (d < 0) nNeg++; logDet += Math.Log(Math.Abs(d)); }
                R[r - fr] = d;
            }
        }

        public int nNegEigenvalues() { return nNeg; }
        public int nKinematicModes() { return nKin; }
        public double logDeterminantNumber() { return logDet; }

        // Solves in place.
        public void solve(double[] b)
        {
            for (int r = 0; r < n; r++)
                for (int c = first[r]; c < r; c++) b[r] -= rows[r][c - first[r]] * b[c];
            for (int r = 0; r < n; r++) b[r] /= rows[r][r - first[r]];
            for (int r = n - 1; r >= 0; r--)
                for (int c = first[r]; c < r; c++) b[c] -= rows[r][c - first[r]] * b[r];
        }

        // Solution of each column of b written to x (may be b).
        public void solve(Matrix<double> b, Matrix<double> x)
        {
            for (int j = 0; j < b.ColumnCount; j++)
            {
                double[] v = b.Column(j).ToArray();
                solve(v);
                x.SetColumn(j, v);
            }
        }

        // nrhs right hand sides stored one after the other.
        public void solve(int nrhs, double[] b, double[] x)
        {
            for (int j = 0; j < nrhs; j++)
            {
                double[] v = new double[n];
                Array.Copy(b, j * n, v, 0, n);
                solve(v);
                Array.Copy(v, 0, x, j * n, n);
            }
        }
    }
}
