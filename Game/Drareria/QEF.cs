using UnityEngine;
using System;

namespace Drareria
{
    /// <summary>
    /// The quadratic error function of dual contouring: the point closest, in least squares, to the planes n . x = b
    /// given by the rows of a system.
    /// </summary>
    public static class QEF
    {
        /// <summary>
        /// Solves the first rows of matrix (normals) and vector (offsets) through the pseudo-inverse of the normal
        /// equations; directions the planes hardly constrain (singular value below a tenth of the largest) are left at
        /// zero, so flat and edge-like cells keep the point near the origin of the system.
        /// </summary>
        public static Vector3 evaluate(double[][] matrix, double[] vector, int rows)
        {
            double[,] ata = new double[3, 3];
            double[] atb = new double[3];
            for (int r = 0; r < rows; r++)
            {
                for (int i = 0; i < 3; i++)
                {
                    atb[i] += matrix[r][i] * vector[r];
                    for (int j = 0; j < 3; j++)
                    {
                        ata[i, j] += matrix[r][i] * matrix[r][j];
                    }
                }
            }
            double[,] v = { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } };
            // Jacobi rotations diagonalize the symmetric 3x3 matrix: ata = v diag v^T.
            for (int sweep = 0; sweep < 16; sweep++)
            {
                for (int p = 0; p < 2; p++)
                {
                    for (int q = p + 1; q < 3; q++)
                    {
                        if (Math.Abs(ata[p, q]) < 1e-12)
                        {
                            continue;
                        }
                        double theta = (ata[q, q] - ata[p, p]) / (2 * ata[p, q]);
                        double t = Math.Sign(theta == 0 ? 1 : theta) / (Math.Abs(theta) + Math.Sqrt(theta * theta + 1));
                        double c = 1 / Math.Sqrt(t * t + 1), s = t * c;
                        for (int k = 0; k < 3; k++)
                        {
                            double akp = ata[k, p], akq = ata[k, q];
                            ata[k, p] = c * akp - s * akq;
                            ata[k, q] = s * akp + c * akq;
                        }
                        for (int k = 0; k < 3; k++)
                        {
                            double apk = ata[p, k], aqk = ata[q, k];
                            ata[p, k] = c * apk - s * aqk;
                            ata[q, k] = s * apk + c * aqk;
                        }
                        for (int k = 0; k < 3; k++)
                        {
                            double vkp = v[k, p], vkq = v[k, q];
                            v[k, p] = c * vkp - s * vkq;
                            v[k, q] = s * vkp + c * vkq;
                        }
                    }
                }
            }
            double max = Math.Max(ata[0, 0], Math.Max(ata[1, 1], ata[2, 2]));
            double[] x = new double[3];
            for (int e = 0; e < 3; e++)
            {
                // Eigenvalues are squared singular values: a tenth of the singular value is a hundredth here.
                if (ata[e, e] <= max * 0.01 || ata[e, e] <= 1e-12)
                {
                    continue;
                }
                double proj = (v[0, e] * atb[0] + v[1, e] * atb[1] + v[2, e] * atb[2]) / ata[e, e];
                for (int i = 0; i < 3; i++)
                {
                    x[i] += v[i, e] * proj;
                }
            }
            return new Vector3((float)x[0], (float)x[1], (float)x[2]);
        }
    }
}
