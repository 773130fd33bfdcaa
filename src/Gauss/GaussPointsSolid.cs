/*
 * Builds and caches three tables of integration points for solid elements, then turns the table
 * chosen by an element's point count into numbered GaussPoint objects. Each table is a matrix with
 * one row per point: columns 0 to 2 hold the x, y and z coordinates and column 3 holds the weight.
 * Each table is built by hand for its top z layer. The other layers are copied from it with a new
 * z value and a rescaled weight. GetInstance hands out a single shared instance, and
 * ComputeGaussPoints reads the cached tables through the static properties.
 */
using System;
using System.Collections.Generic;
using LanteNor.Fem.Arrays;
using LanteNor.Fem.Elements;
using LanteNor.Fem.Matrices;

namespace LanteNor.Fem.Gauss
{
    // This class is used by all solid 3D elements.
    // It supports integration rules for 3D elements.
    internal class GaussPointsSolid : GaussPoints
    {
        /// <summary>
        /// Lazily filled caches. Each stays null until its property is first read, and after that
        /// every read returns this same matrix object.
        /// </summary>
        private static DoubleMatrix _gaussCoords8;
        private static DoubleMatrix _gaussCoords27;
        private static DoubleMatrix _gaussCoords64;
        private static GaussPoints _instance;

        /// <summary>
        /// Creates the instance on the first call, keeps it in its own _instance field and
        /// returns that object on every later call.
        /// </summary>
        public static GaussPoints GetInstance()
        {
            if (_instance == null)
                _instance = new GaussPointsSolid();

            return _instance;
        }

        // Eight points Gauss integration rule.
        protected static DoubleMatrix GaussCoords8Points
        {
            get
            {
                // Returns the cached table, so the rows are computed only once per process.
                if (_gaussCoords8 != null)
                    return _gaussCoords8;
                var gaussCoords = new DoubleMatrix(8, 4);
                var r1 = 1.0/Math.Sqrt(3.0);
                // Every per-axis weight in this rule is 1.0, so the product weight of every point
                // is 1.0.
                var w = 1.0;

                // The top layer sits at z = +r1. It runs through the four (x, y) sign combinations
                // with x changing fastest: (-,-), (+,-), (-,+), (+,+).
                gaussCoords[0, 0] = -r1;
                gaussCoords[0, 1] = -r1;
                gaussCoords[0, 2] = r1;
                gaussCoords[0, 3] = w;

                gaussCoords[1, 0] = r1;
                gaussCoords[1, 1] = -r1;
                gaussCoords[1, 2] = r1;
                gaussCoords[1, 3] = w;

                gaussCoords[2, 0] = -r1;
                gaussCoords[2, 1] = r1;
                gaussCoords[2, 2] = r1;
                gaussCoords[2, 3] = w;

                gaussCoords[3, 0] = r1;
                gaussCoords[3, 1] = r1;
                gaussCoords[3, 2] = r1;
                gaussCoords[3, 3] = w;

                // Rows 4 to 7 mirror rows 0 to 3 onto z = -r1 and keep their weights. For example,
                // row 5 becomes (r1, -r1, -r1) with weight 1.0.
                var start = 4;
                for (var i = 0; i < 4; i++)
                {
                    gaussCoords[i + start, 0] = gaussCoords[i, 0];
                    gaussCoords[i + start, 1] = gaussCoords[i, 1];
                    gaussCoords[i + start, 2] = -r1;
                    gaussCoords[i + start, 3] = gaussCoords[i, 3];
                }

                _gaussCoords8 = gaussCoords;

                return gaussCoords;
            }
        }

        // Twenty seven points Gauss integration rule.
        protected static DoubleMatrix GaussCoords27Points
        {
            get
            {
                if (_gaussCoords27 != null)
                    return _gaussCoords27;
                var gaussCoords = new DoubleMatrix(27, 4);
                // The coordinate r carries the per-axis weight w1 and the coordinate t carries w2.
                // Each row's weight is the product of the weights of its three coordinates.
                var r = 0.774596669241483;
                var t = 0.0;
                var w1 = 0.555555555555556;
                var w2 = 0.888888888888889;

                // The first nine rows form the z = +r layer, a 3 by 3 grid in the order -r, t, r
                // with x changing fastest.
                gaussCoords[0, 0] = -r;
                gaussCoords[0, 1] = -r;
                gaussCoords[0, 2] = r;
                gaussCoords[0, 3] = w1*w1*w1;

                gaussCoords[1, 0] = t;
                gaussCoords[1, 1] = -r;
                gaussCoords[1, 2] = r;
                gaussCoords[1, 3] = w2*w1*w1;

                gaussCoords[2, 0] = r;
                gaussCoords[2, 1] = -r;
                gaussCoords[2, 2] = r;
                gaussCoords[2, 3] = w1*w1*w1;

                gaussCoords[3, 0] = -r;
                gaussCoords[3, 1] = t;
                gaussCoords[3, 2] = r;
                gaussCoords[3, 3] = w1*w2*w1;

                gaussCoords[4, 0] = t;
                gaussCoords[4, 1] = t;
                gaussCoords[4, 2] = r;
                gaussCoords[4, 3] = w2*w2*w1;

                gaussCoords[5, 0] = r;
                gaussCoords[5, 1] = t;
                gaussCoords[5, 2] = r;
                gaussCoords[5, 3] = w1*w2*w1;

                gaussCoords[6, 0] = -r;
                gaussCoords[6, 1] = r;
                gaussCoords[6, 2] = r;
                gaussCoords[6, 3] = w1*w1*w1;

                gaussCoords[7, 0] = t;
                gaussCoords[7, 1] = r;
                gaussCoords[7, 2] = r;
                gaussCoords[7, 3] = w2*w1*w1;

                gaussCoords[8, 0] = r;
                gaussCoords[8, 1] = r;
                gaussCoords[8, 2] = r;
                gaussCoords[8, 3] = w1*w1*w1;

                // Rows 9 to 17 copy that layer onto z = t. They swap the z factor w1 for w2 by
                // multiplying by w2/w1. For example, row 13 takes row 4's weight w2*w2*w1 and
                // becomes w2*w2*w2.
                var start = 9;
                for (var i = 0; i < 9; i++)
                {
                    gaussCoords[i + start, 0] = gaussCoords[i, 0];
                    gaussCoords[i + start, 1] = gaussCoords[i, 1];
                    gaussCoords[i + start, 2] = t;
                    gaussCoords[i + start, 3] = gaussCoords[i, 3]*w2/w1;
                }

                // Rows 18 to 26 mirror the first layer onto z = -r. The z factor stays w1, so the
                // weights are copied unchanged.
                start = 18;
                for (var i = 0; i < 9; i++)
                {
                    gaussCoords[i + start, 0] = gaussCoords[i, 0];
                    gaussCoords[i + start, 1] = gaussCoords[i, 1];
                    gaussCoords[i + start, 2] = -r;
                    gaussCoords[i + start, 3] = gaussCoords[i, 3];
                }

                _gaussCoords27 = gaussCoords;

                return gaussCoords;
            }
        }

        // Sixty four points Gauss integration rule.
        protected static DoubleMatrix GaussCoords64Points
        {
            get
            {
                if (_gaussCoords64 != null)
                    return _gaussCoords64;
                var gaussCoords = new DoubleMatrix(64, 4);
                // The outer coordinate r1 carries the per-axis weight w1 and the inner coordinate
                // r2 carries w2. As in the other rules, each point's weight is the product of its
                // three per-axis weights.
                var r1 = 0.861136311594053;
                var r2 = 0.339981043584856;
                var w1 = 0.347854845137454;
                var w2 = 0.652145154862546;

                // Rows 0 to 15 form the z = +r1 layer, a 4 by 4 grid over -r1, -r2, r2, r1 with x
                // changing fastest.
                gaussCoords[0, 0] = -r1;
                gaussCoords[0, 1] = -r1;
                gaussCoords[0, 2] = r1;
                gaussCoords[0, 3] = w1*w1*w1;

                gaussCoords[1, 0] = -r2;
                gaussCoords[1, 1] = -r1;
                gaussCoords[1, 2] = r1;
                gaussCoords[1, 3] = w2*w1*w1;

                gaussCoords[2, 0] = r2;
                gaussCoords[2, 1] = -r1;
                gaussCoords[2, 2] = r1;
                gaussCoords[2, 3] = w2*w1*w1;

                gaussCoords[3, 0] = r1;
                gaussCoords[3, 1] = -r1;
                gaussCoords[3, 2] = r1;
                gaussCoords[3, 3] = w1*w1*w1;

                gaussCoords[4, 0] = -r1;
                gaussCoords[4, 1] = -r2;
                gaussCoords[4, 2] = r1;
                gaussCoords[4, 3] = w1*w2*w1;

                gaussCoords[5, 0] = -r2;
                gaussCoords[5, 1] = -r2;
                gaussCoords[5, 2] = r1;
                gaussCoords[5, 3] = w2*w2*w1;

                gaussCoords[6, 0] = r2;
                gaussCoords[6, 1] = -r2;
                gaussCoords[6, 2] = r1;
                gaussCoords[6, 3] = w2*w2*w1;

                gaussCoords[7, 0] = r1;
                gaussCoords[7, 1] = -r2;
                gaussCoords[7, 2] = r1;
                gaussCoords[7, 3] = w1*w2*w1;

                gaussCoords[8, 0] = -r1;
                gaussCoords[8, 1] = r2;
                gaussCoords[8, 2] = r1;
                gaussCoords[8, 3] = w1*w2*w1;

                gaussCoords[9, 0] = -r2;
                gaussCoords[9, 1] = r2;
                gaussCoords[9, 2] = r1;
                gaussCoords[9, 3] = w2*w2*w1;

                gaussCoords[10, 0] = r2;
                gaussCoords[10, 1] = r2;
                gaussCoords[10, 2] = r1;
                gaussCoords[10, 3] = w2*w2*w1;

                gaussCoords[11, 0] = r1;
                gaussCoords[11, 1] = r2;
                gaussCoords[11, 2] = r1;
                gaussCoords[11, 3] = w1*w2*w1;

                gaussCoords[12, 0] = -r1;
                gaussCoords[12, 1] = r1;
                gaussCoords[12, 2] = r1;
                gaussCoords[12, 3] = w1*w1*w1;

                gaussCoords[13, 0] = -r2;
                gaussCoords[13, 1] = r1;
                gaussCoords[13, 2] = r1;
                gaussCoords[13, 3] = w2*w1*w1;

                gaussCoords[14, 0] = r2;
                gaussCoords[14, 1] = r1;
                gaussCoords[14, 2] = r1;
                gaussCoords[14, 3] = w2*w1*w1;

                gaussCoords[15, 0] = r1;
                gaussCoords[15, 1] = r1;
                gaussCoords[15, 2] = r1;
                gaussCoords[15, 3] = w1*w1*w1;

                // Rows 16 to 31 move the layer to z = r2 and multiply by w2/w1 to swap the z
                // factor. For example, row 21 takes row 5's weight w2*w2*w1 and becomes w2^3.
                var start = 16;
                for (var i = 0; i < 16; i++)
                {
                    gaussCoords[i + start, 0] = gaussCoords[i, 0];
                    gaussCoords[i + start, 1] = gaussCoords[i, 1];
                    gaussCoords[i + start, 2] = r2;
                    gaussCoords[i + start, 3] = gaussCoords[i, 3]*w2/w1;
                }

                // Rows 32 to 47 do the same at z = -r2. They read from rows 0 to 15, whose z
                // factor is still w1, so the same w2/w1 scaling applies.
                start = 32;
                for (var i = 0; i < 16; i++)
                {
                    gaussCoords[i + start, 0] = gaussCoords[i, 0];
                    gaussCoords[i + start, 1] = gaussCoords[i, 1];
                    gaussCoords[i + start, 2] = -r2;
                    gaussCoords[i + start, 3] = gaussCoords[i, 3]*w2/w1;
                }

                // Rows 48 to 63 mirror the first layer onto z = -r1 and keep its weights.
                start = 48;
                for (var i = 0; i < 16; i++)
                {
                    gaussCoords[i + start, 0] = gaussCoords[i, 0];
                    gaussCoords[i + start, 1] = gaussCoords[i, 1];
                    gaussCoords[i + start, 2] = -r1;
                    gaussCoords[i + start, 3] = gaussCoords[i, 3];
                }

                _gaussCoords64 = gaussCoords;

                return gaussCoords;
            }
        }

        protected override List<GaussPoint> ComputeGaussPoints(Element pElement)
        {
            DoubleMatrix gaussCoords = null;
            // The element's point count selects the table of that many rows.
            var numOfPoints = pElement.NumberOfGaussPoints;
            switch (numOfPoints)
            {
                case 8:
                    gaussCoords = GaussCoords8Points;
                    break;
                case 27:
                    gaussCoords = GaussCoords27Points;
                    break;
                case 64:
                    gaussCoords = GaussCoords64Points;
                    break;
                // Any other count records an error on the element's domain and returns null
                // instead of a list, so callers must handle null.
                default:
                    pElement.Domain.SetError("Wrong number of Gauss points in GaussPointsSolid::GetGaussPoints()");
                    return null;
            }

            var gaussPoints = new List<GaussPoint>();
            // Builds one GaussPoint per row, each with a new three-element coordinate array and
            // the weight from column 3. Points are numbered from 1, so row i becomes point i + 1.
            for (var i = 0; i < numOfPoints; i++)
            {
                var coords = new DoubleArray(3)
                {
                    [0] = gaussCoords[i, 0],
                    [1] = gaussCoords[i, 1],
                    [2] = gaussCoords[i, 2]
                };
                var weight = gaussCoords[i, 3];
                var gausspt = new GaussPoint(pElement, i + 1, coords, weight);
                gaussPoints.Add(gausspt);
            }

            return gaussPoints;
        }
    }
}
