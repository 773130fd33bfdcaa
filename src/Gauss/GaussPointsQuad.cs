/*
 * Builds the sampling coordinates and weights for integrating over a four-sided element and hands
 * them out as GaussPoint objects. Each supported count (4, 9 or 16) has its own table whose rows
 * hold (xi, eta, weight); a table is built on first use and cached in a static field.
 * ComputeGaussPoints reads the element's requested count, picks the matching table and turns each
 * row into a GaussPoint. Any other count is reported on the element's domain instead.
 */
using System;
using System.Collections.Generic;
using LanteNor.Fem.Elements;
using LanteNor.Fem.Matrices;
using LanteNor.Fem.Arrays;

namespace LanteNor.Fem.Gauss
{
    class GaussPointsQuad : GaussPoints
    {
        #region Gauss coordinates
        private static GaussPoints _instance;
        private static DoubleMatrix _gaussCoords4;
        private static DoubleMatrix _gaussCoords9;
        private static DoubleMatrix _gaussCoords16;

        /// <summary>
        /// Creates the shared instance on the first call and returns that same object on every
        /// later call.
        /// </summary>
        public static GaussPoints GetInstance()
        {
            if (_instance == null)
            {
                _instance = new GaussPointsQuad();
            }
            return _instance;
        }

        protected static DoubleMatrix GaussCoords4Points
        {
            get
            {
                if (_gaussCoords4 != null)
                {
                    return _gaussCoords4;
                }
                DoubleMatrix m = new DoubleMatrix(4, 3);
                // The four points sit symmetrically at (±z3, ±z3), each with weight 1. The weights
                // total 4.
                double z3 = 1 / Math.Sqrt(3);
                double W = 1d;
                m[0, 0] = -z3; m[0, 1] = -z3; m[0, 2] = W;
                m[1, 0] = z3; m[1, 1] = -z3; m[1, 2] = W;
                m[2, 0] = -z3; m[2, 1] = z3; m[2, 2] = W;
                m[3, 0] = z3; m[3, 1] = z3; m[3, 2] = W;
                _gaussCoords4 = m;
                return m;
            }
        }

        protected static DoubleMatrix GaussCoords9Points
        {
            get
            {
                if (_gaussCoords9 != null)
                {
                    return _gaussCoords9;
                }
                DoubleMatrix m = new DoubleMatrix(9, 3);
                // Rows run in eta-major order, with xi going -z3, 0, z3 inside each eta row.
                // Corner points get W1², edge midpoints W1·W2 and the centre W2². The weights
                // total (2·W1 + W2)² ≈ 2² = 4.
                double z3 = 0.774596669241483;
                double z4 = 0.0;
                double W1 = 0.555555555555556;
                double W2 = 0.888888888888889;
                double Ws1 = W1 * W1;
                double Ws2 = W2 * W2;
                double Ws3 = W1 * W2;

                m[0, 0] = -z3; m[0, 1] = -z3; m[0, 2] = Ws1;
                m[1, 0] = z4; m[1, 1] = -z3; m[1, 2] = Ws3;
                m[2, 0] = z3; m[2, 1] = -z3; m[2, 2] = Ws1;
                m[3, 0] = -z3; m[3, 1] = z4; m[3, 2] = Ws3;
                m[4, 0] = z4; m[4, 1] = z4; m[4, 2] = Ws2;
                m[5, 0] = z3; m[5, 1] = z4; m[5, 2] = Ws3;
                m[6, 0] = -z3; m[6, 1] = z3; m[6, 2] = Ws1;
                m[7, 0] = z4; m[7, 1] = z3; m[7, 2] = Ws3;
                m[8, 0] = z3; m[8, 1] = z3; m[8, 2] = Ws1;
                _gaussCoords9 = m;
                return m;
            }
        }

        protected static DoubleMatrix GaussCoords16Points
        {
            get
            {
                if (_gaussCoords16 != null)
                {
                    return _gaussCoords16;
                }
                DoubleMatrix m = new DoubleMatrix(16, 3);
                // Each axis uses four coordinates, -z3, -z4, z4 and z3; the outer two carry W1 and
                // the inner two carry W2. A point's weight is the product of its two axis weights.
                // For example, row 5 at (-z4, -z4) gets W2², and row 0 at (-z3, -z3) gets W1².
                double z3 = 0.861136311594053;
                double z4 = 0.339981043584856;
                double W1 = 0.347854845137454;
                double W2 = 0.652145154862546;
                double Ws1 = W1 * W1;
                double Ws2 = W2 * W2;
                double Ws3 = W1 * W2;

                m[0, 0] = -z3; m[0, 1] = -z3; m[0, 2] = Ws1;
                m[1, 0] = -z4; m[1, 1] = -z3; m[1, 2] = Ws3;
                m[2, 0] = z4; m[2, 1] = -z3; m[2, 2] = Ws3;
                m[3, 0] = z3; m[3, 1] = -z3; m[3, 2] = Ws1;

                m[4, 0] = -z3; m[4, 1] = -z4; m[4, 2] = Ws3;
                m[5, 0] = -z4; m[5, 1] = -z4; m[5, 2] = Ws2;
                m[6, 0] = z4; m[6, 1] = -z4; m[6, 2] = Ws2;
                m[7, 0] = z3; m[7, 1] = -z4; m[7, 2] = Ws3;

                m[8, 0] = -z3; m[8, 1] = z4; m[8, 2] = Ws3;
                m[9, 0] = -z4; m[9, 1] = z4; m[9, 2] = Ws2;
                m[10, 0] = z4; m[10, 1] = z4; m[10, 2] = Ws2;
                m[11, 0] = z3; m[11, 1] = z4; m[11, 2] = Ws3;

                m[12, 0] = -z3; m[12, 1] = z3; m[12, 2] = Ws1;
                m[13, 0] = -z4; m[13, 1] = z3; m[13, 2] = Ws3;
                m[14, 0] = z4; m[14, 1] = z3; m[14, 2] = Ws3;
                m[15, 0] = z3; m[15, 1] = z3; m[15, 2] = Ws1;

                _gaussCoords16 = m;
                return m;
            }
        }

        protected override List<GaussPoint> ComputeGaussPoints(Element oElement)
        {
            DoubleMatrix mGaussCoords = null;
            int pPoints = oElement.NumberOfGaussPoints;

            // Only 4, 9 and 16 reach the loop below. Each matches its table's row count, so
            // pPoints never reads past the table.
            switch (oElement.NumberOfGaussPoints)
            {
                case 4:
                    mGaussCoords = GaussCoords4Points;
                    break;
                case 9:
                    mGaussCoords = GaussCoords9Points;
                    break;
                case 16:
                    mGaussCoords = GaussCoords16Points;
                    break;
                default:
                    // The caller gets null rather than an empty list, so callers must check for
                    // null before using the result.
                    oElement.Domain.SetError("Wrong number of Gauss points in GaussPointsQuad.GetGaussPoints()");
                    return null;
            }
            List<GaussPoint> coord = new List<GaussPoint>();
            for (int i = 0; i < pPoints; i++)
            {
                // A new array is made on each pass, so each point receives its own coordinate
                // array.
                DoubleArray o = new DoubleArray(2);
                o[0] = mGaussCoords[i, 0];
                o[1] = mGaussCoords[i, 1];
                double w = mGaussCoords[i, 2];
                // Point numbers start at 1, so table row i becomes point i + 1.
                GaussPoint gp = new GaussPoint(oElement, i + 1, o, w);
                coord.Add(gp);
            }
            return coord;
        }
        #endregion

    }
}
