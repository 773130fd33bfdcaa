/*
 * Supplies one shared triangle quadrature rule with 3, 7 or 13 points. Each coordinate table is
 * built on first request and cached in a static field, and each row holds two local coordinates
 * followed by a weight. ComputeGaussPoints picks the table from the element's NumberOfGaussPoints
 * and turns each row into a GaussPoint numbered from one.
 */
namespace LanteNor.Fem.Gauss {
    using System.Collections.Generic;

    using Arrays;
    using Elements;
    using Matrices;

    internal class GaussPointsTri : GaussPoints {
        // the single instance of this rule
        private static GaussPoints _instance;

        // defines three gauss points coordinates
        private static DoubleMatrix _gaussCoords3;

        // defines seven gauss points coordinates
        private static DoubleMatrix _gaussCoords7;

        // defines thirteen gauss points coordinates
        private static DoubleMatrix _gaussCoords13;

        protected GaussPointsTri() {
        }

        /// <summary>
        /// The single instance is created on the first call and returned on every later call.
        /// </summary>
        public static GaussPoints GetInstance() {
            if (_instance == null) {
                _instance = new GaussPointsTri();
            }
            return _instance;
        }

        /// <summary>
        /// Each row holds the first local coordinate, the second local coordinate and the weight.
        /// The three weights are 1/3 each and add up to one.
        /// </summary>
        protected static DoubleMatrix GaussCoords3Points {
            get {
                if (_gaussCoords3 != null) {
                    return _gaussCoords3;
                }

                // The matrix is built once and then shared, so a change to it would affect every
                // later element using this rule.
                DoubleMatrix answer = new DoubleMatrix(3, 3);

                // local variables defining three Gauss points for triangles
                double p1 = 1.0 / 6.0;
                double p2 = 2.0 / 3.0;
                double p3p = 1.0 / 3.0;

                answer[0, 0] = p1;
                answer[0, 1] = p1;
                answer[0, 2] = p3p;
                answer[1, 0] = p2;
                answer[1, 1] = p1;
                answer[1, 2] = p3p;
                answer[2, 0] = p1;
                answer[2, 1] = p2;
                answer[2, 2] = p3p;

                _gaussCoords3 = answer;
                return answer;
            }
        }

        /// <summary>
        /// In the seven-point table, three rows use weight p41, three use p51, and the centre point
        /// (1/3, 1/3) uses 0.225. The seven weights add up to one.
        /// </summary>
        protected static DoubleMatrix GaussCoords7Points {
            get {
                if (_gaussCoords7 != null) {
                    return _gaussCoords7;
                }

                // local variables defining seven Gauss points for triangles
                DoubleMatrix answer = new DoubleMatrix(7, 3);

                double p1 = 0.1012865073235;
                double p2 = 0.7974269853531;
                double p3 = 0.0597158717898;
                double p4 = 1.0 / 3.0;
                //
                double p21 = 0.4701420641051;
                //
                double p41 = 0.1259391805448;
                double p51 = 0.1323941527885;
                double p61 = 0.225;

                answer[0, 0] = p1;
                answer[0, 1] = p1;
                answer[0, 2] = p41;
                answer[1, 0] = p2;
                answer[1, 1] = p1;
                answer[1, 2] = p41;
                answer[2, 0] = p1;
                answer[2, 1] = p2;
                answer[2, 2] = p41;
                answer[3, 0] = p21;
                answer[3, 1] = p3;
                answer[3, 2] = p51;
                answer[4, 0] = p21;
                answer[4, 1] = p21;
                answer[4, 2] = p51;
                answer[5, 0] = p3;
                answer[5, 1] = p21;
                answer[5, 2] = p51;
                answer[6, 0] = p4;
                answer[6, 1] = p4;
                answer[6, 2] = p61;

                _gaussCoords7 = answer;
                return answer; 
            }
        }

        /// <summary>
        /// In the thirteen-point table, three rows carry weight p5, six carry p6, three carry p7,
        /// and the centre (1/3, 1/3) carries the negative weight p8. The weights still add up to
        /// one, so a constant integrand is summed with a total factor of one.
        /// </summary>
        protected static DoubleMatrix GaussCoords13Points {
            get {
                if (_gaussCoords13 != null) {
                    return _gaussCoords13;
                }

                // local variables defining thirteen Gauss points for triangles
                DoubleMatrix answer = new DoubleMatrix(13, 3);

                double p1 = 0.0651301029022;
                double p2 = 0.8697397941956;
                double p3 = 0.0486903154253;
                double p4 = 1.0 / 3.0;
                //
                double p21 = 0.3128654960049;
                double p31 = 0.6384441885698;
                double p41 = 0.260345966079;
                double p51 = 0.4793080678419;
                //
                double p5 = 0.0533472356088;
                double p6 = 0.0771137608903;
                double p7 = 0.1756152574332;
                double p8 = -0.1495700444677;

                answer[0, 0] = p1;
                answer[0, 1] = p1;
                answer[0, 2] = p5;
                answer[1, 0] = p2;
                answer[1, 1] = p1;
                answer[1, 2] = p5;
                answer[2, 0] = p1;
                answer[2, 1] = p2;
                answer[2, 2] = p5;
                answer[3, 0] = p21;
                answer[3, 1] = p3;
                answer[3, 2] = p6;
                answer[4, 0] = p31;
                answer[4, 1] = p21;
                answer[4, 2] = p6;
                answer[5, 0] = p3;
                answer[5, 1] = p31;
                answer[5, 2] = p6;
                answer[6, 0] = p31;
                answer[6, 1] = p3;
                answer[6, 2] = p6;
                answer[7, 0] = p21;
                answer[7, 1] = p31;
                answer[7, 2] = p6;
                answer[8, 0] = p3;
                answer[8, 1] = p21;
                answer[8, 2] = p6;
                answer[9, 0] = p41;
                answer[9, 1] = p41;
                answer[9, 2] = p7;
                answer[10, 0] = p51;
                answer[10, 1] = p41;
                answer[10, 2] = p7;
                answer[11, 0] = p41;
                answer[11, 1] = p51;
                answer[11, 2] = p7;
                answer[12, 0] = p4;
                answer[12, 1] = p4;
                answer[12, 2] = p8;

                _gaussCoords13 = answer;
                return answer;
            }   
        }

        /// <summary>
        /// Only 3, 7 and 13 points are supported. Any other count records an error on the element's
        /// domain and returns null, so callers must handle a null list.
        /// </summary>
        protected override List<GaussPoint> ComputeGaussPoints(Element elem) {
            // local variables
            DoubleMatrix coordSubsets = null;
            int numGaussPoints;
            List<GaussPoint> gaussPointArray;

            // Get number of Gauss points from element
            numGaussPoints = elem.NumberOfGaussPoints;

            // get the gauss points sample coordinates
            switch (numGaussPoints) {
                case 3:
                    coordSubsets = GaussCoords3Points;
                    break;

                case 7:
                    coordSubsets = GaussCoords7Points;
                    break;

                case 13:
                    coordSubsets = GaussCoords13Points;
                    break;

                default:
                    elem.Domain.SetError("Wrong number of Gauss points in GaussPointsTri::GetGaussPoints()");

                    // Just exit, no point at returning anything useful
                    return null;
            }

            gaussPointArray = new List<GaussPoint>(numGaussPoints);

            // create gauss point instances and save them into the giving array
            for (int i = 0; i < numGaussPoints; i++) {
                // A new coordinate array is made for each point, so the GaussPoints do not share
                // storage with the cached table.
                DoubleArray xi = new DoubleArray(2);

                xi[0] = coordSubsets[i, 0];
                xi[1] = coordSubsets[i, 1];

                double weight = coordSubsets[i, 2];
                // Gauss point numbers start at one, while the table rows start at zero.
                gaussPointArray.Add(new GaussPoint(elem, i + 1, xi, weight));
            }
            return gaussPointArray;
        }
    }
}
