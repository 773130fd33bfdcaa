/*
 * Computes the cross-section properties of a shape built from PlateStVenant elements: area sums,
 * centroid, principal axes, torsional constant, warping constant, shear centre and shear
 * coefficients. CarveYourself must run first, so that the two shear right-hand sides exist with
 * the right length. SolveYourself then fixes the order: geometric sums, the base solve whose nodal
 * solutions are read as the warping function, Jt from that solve, warping sums about the centroid,
 * two more solves with the shear vectors, and finally the shear sums. Results stay in fields, are
 * exposed through read-only properties and are written to the output stream.
 */
namespace LanteNor.Fem {
    using System;
    using System.ComponentModel;
    using System.IO;

    using Arrays;
    using Elements;
    using Matrices;
    using Numberers;
    using TimeIntegration;

    internal class DomainTorsion : Domain {

        // Public instance variables
        public DoubleArray _rightHandSideShearX;
        /// <summary>
        /// This field and _rightHandSideShearX are sized in CarveYourself and start out as
        /// right-hand sides. After the shear solves in SolveYourself, each one holds the Solution
        /// vector returned for it instead.
        /// </summary>
        public DoubleArray _rightHandSideShearY;

        // Private instance variables
        private DoubleArray _warpingResult;

        // Torsional properties
        private double _volume;
        /// <summary>
        /// _volume is the summed element Volume, that is the section area. The suffix c marks
        /// values taken about the centroid, and p marks the principal values.
        /// </summary>
        private double _Qx;
        private double _Qy;
        private double _Ix;
        private double _Iy;
        private double _Ixy;
        private double _Ixc;
        private double _Iyc;
        private double _Ixyc;
        private double _xc;
        private double _yc;
        private double _rx;
        private double _ry;
        private double _Ixp;
        private double _Iyp;
        private double _phi;
        private double _Jt;

        // Warping
        private double _Qw;
        /// <summary>
        /// _Qw, _Iw, _Ixw and _Iyw are sums of element warping integrals taken about the centroid.
        /// _xs and _ys end up as absolute shear-centre coordinates.
        /// </summary>
        private double _Iw;
        private double _Ixw;
        private double _Iyw;
        private double _xs;
        private double _ys;
        private double _Cw;

        // Shear
        private double _alphaX;
        /// <summary>
        /// Both start as element sums and are scaled afterwards in ComputeShearProperties.
        /// </summary>
        private double _alphaY;

        // Constructor
        public DomainTorsion(string sInputFilename, string sOutputFilename)
            : base(sInputFilename, sOutputFilename) {
        }

        public DomainTorsion() {
        }

        // Property getters

        public double Volume {
            get { return _volume; }
        }

        public double Qx {
            get { return _Qx; }
        }

        public double Qy {
            get { return _Qy; }
        }

        public double Ix {
            get { return _Ix; }
        }

        public double Iy {
            get { return _Iy; }
        }

        public double Ixy {
            get { return _Ixy; }
        }

        public double IxC {
            get { return _Ixc; }
        }

        public double IyC {
            get { return _Iyc; }
        }

        public double IxyC {
            get { return _Ixyc; }
        }

        public double Xc {
            get { return _xc; }
        }

        public double Yc {
            get { return _yc; }
        }

        public double rx {
            get { return _rx; }
        }

        public double ry {
            get { return _ry; }
        }

        public double Ipx {
            get { return _Ixp; }
        }

        public double Ipy {
            get { return _Iyp; }
        }

        public double Phi {
            get { return _phi; }
        }

        public double Jt {
            get { return _Jt; }
        }

        public double Qw {
            get { return _Qw; }
        }

        public double Iw {
            get { return _Iw; }
        }

        public double Ixw {
            get { return _Ixw; }
        }

        public double Iyw {
            get { return _Iyw; }
        }

        /// <summary>
        /// This is the offset of the centroid from the shear centre, not the reverse: with _xc at 2
        /// and _xs at 0.5, Xo is 1.5.
        /// </summary>
        public double Xo {
            get { return _xc - _xs; }
        }

        public double Yo {
            get { return _yc - _ys; }
        }

        [DescriptionAttribute("Horizontal (x) distance between shear center and Y-axis")]
        [CategoryAttribute("Centroids")]
        public double Xs {
            get { return _xs; }
        }

        [CategoryAttribute("Centroids")]
        [DescriptionAttribute("Vertical (Y) distance between shear center and X-axis")]
        public double Ys {
            get { return _ys; }
        }

        public double Cw {
            get { return _Cw; }
        }

        public double AlphaX {
            get { return _alphaX; }
        }

        public double AlphaY {
            get { return _alphaY; }
        }


        // Public methods
        public void CarveYourself() {
            LinearSystem.CarveYourselfFor(this);
            // The shear right-hand sides take the column count of the left-hand side as their
            // length, so they can replace LinearSystem.RightHandSide in SolveYourself.
            int neq = _linearSystem.LeftHandSide.NumberOfColumns;
            _rightHandSideShearX = new DoubleArray(neq);
            _rightHandSideShearY = new DoubleArray(neq);
        }

        public override bool SolveYourself() {
            Console.WriteLine("Compute Cross Sectional Properties :  " + DateTime.Now.ToString());
            // This runs before the base solve because Jt below needs _Ixc and _Iyc, and the
            // warping sums need the centroid.
            ComputeCrossSectionalProperties();

            if (!base.SolveYourself()) {
                return false;
            }

            DoubleArray sol = LinearSystem.Solution;
            DoubleArray rhs = LinearSystem.RightHandSide;
            // tmp becomes the dot product of the torsion right-hand side with its solution. Jt is
            // the centroidal polar moment _Ixc + _Iyc minus that product.
            double tmp = 0;

            for (int i = 0; i < sol.Count; i++) {
                tmp += rhs[i] * sol[i];
            }

            _Jt = _Ixc + _Iyc - tmp;

            Console.WriteLine("Compute Warping Properties :   " + DateTime.Now.ToString());
            // The element warping integrals here are taken about _xc and _yc, which
            // ComputeCrossSectionalProperties has just set.
            ComputeWarpingProperties();

            // Solve for shear center X
            LinearSystem.RightHandSide = _rightHandSideShearX;
            // The same left-hand side is reused with a different right-hand side. Solution is read
            // right after each solve, before the right-hand side is switched again.
            LinearSystem.SolveYourself();
            _rightHandSideShearX = LinearSystem.Solution;

            // Solve for shear center Y
            LinearSystem.RightHandSide = _rightHandSideShearY;
            LinearSystem.SolveYourself();
            _rightHandSideShearY = LinearSystem.Solution;

            // Compute shear properties
            ComputeShearProperties();

            // Output
            StreamWriter file = OutputStream;
            // Output is skipped when OutputStream is null. Otherwise the stream is closed and
            // disposed at the end of this block, so nothing can write to it after this call.
            if (file != null) {
                file.WriteLine("Solution");
                file.WriteLine("");
                file.WriteLine("Solution Vector");
                sol.PrintYourself(file);

                file.WriteLine("Node w displacement");
                for (int i = 0; i < _nodeList.Count; i++) {
                    Dof dof = _nodeList[i].Dofs[0];
                    // An equation number of 0 means the dof has no entry in the system, so its
                    // warping is printed as zero.
                    if (dof.EquationNumber != 0) {
                        file.WriteLine(((_nodeList[i]).Number.ToString()).PadLeft(8) + (dof.Solution.ToString("0.00000e00")).PadLeft(20));
                    } else {
                        file.WriteLine((_nodeList[i].Number.ToString()).PadLeft(8) + ((0).ToString("0.00000e00")).PadLeft(20));
                    }
                }

                // Printout
                WriteResults(file);
                file.Close();
                file.Dispose();
            }
            
            Console.WriteLine("Analysis completed:  " + DateTime.Now.ToString());
            Console.WriteLine("Press [enter] to end program");
            // This blocks until a line is read from the console, so the method does not return
            // before enter is pressed.
            Console.ReadLine();

            return true;
        }

        /// <summary>
        /// Each property is written as a labelled line in E format. The last block repeats _xs,
        /// _ys, _Jt and _Cw without labels, one per line, in that fixed order.
        /// </summary>
        public void WriteResults(StreamWriter file) {
            file.WriteLine("Mechanical Properties (" + DateTime.Now.ToString() + ")");
            file.WriteLine("");
            file.WriteLine("Volume;\t// Volume of element                                                = {0:E} m^2", _volume);
            file.WriteLine("Qx;\t\t// First moment of area Qx = integral(y dA)                         = {0:E} m^3", _Qx);
            file.WriteLine("Qy;\t\t// First moment of area Qy = integral(x dA)                         = {0:E} m^3", _Qy);
            file.WriteLine("Ix;\t\t// Area moment of inertia Ix = integral( y^2 dA )                   = {0:E} m^4", _Ix);
            file.WriteLine("Iy;\t\t// Area moment of inertia Iy = integral( x^2 dA )                   = {0:E} m^4", _Iy);
            file.WriteLine("Ixy;\t// Product of inertia Ixy = integral( xy dA )                       = {0:E} m^4", _Ixy);
            file.WriteLine("IxC;\t// Area moment of inertia Ix = integral( y^2 dA ) at centroid       = {0:E} m^4", _Ixc);
            file.WriteLine("IyC;\t// Area moment of inertia Iy = integral( x^2 dA ) at centroid       = {0:E} m^4", _Iyc);
            file.WriteLine("IxyC;  \t// Product of inertia Ixy = integral( xy dA ) at centroid           = {0:E} m^4", _Ixyc);
            file.WriteLine("Xc;\t\t// centroid x                                                       = {0:E} m", _xc);
            file.WriteLine("Yc;\t\t// centroid y                                                       = {0:E} m", _yc);
            file.WriteLine("rx;\t\t// rayon de gyration x                                              = {0:E} m", _rx);
            file.WriteLine("ry;\t\t// rayon de gyration y                                              = {0:E} m", _ry);
            file.WriteLine("Ipx;\t// Principal moment of inertia x                                    = {0:E} m^4", _Ixp);
            file.WriteLine("Ipy;\t// Principal moment of inertia x                                    = {0:E} m^4", _Iyp);
            file.WriteLine("Phi;\t// angle of axis of _Ixp (Principal moment of inertia x)          = {0:E} rad", _phi);
            file.WriteLine("Jt;\t\t// Torsional constant Jt                                            = {0:E} m^4", _Jt);
            file.WriteLine("Qw;\t\t// Area moment of warping function                                  = {0:E} m^3", _Qw);
            file.WriteLine("Iw;\t\t// warping function product of inertia                              = {0:E} m^4", _Iw);
            file.WriteLine("Ixw;\t// combined product of inertia                                      = {0:E} m^4", _Ixw);
            file.WriteLine("Iyw;\t// combined product of inertia                                      = {0:E} m^4", _Iyw);
            file.WriteLine("Xsc;\t// shear center x                                                   = {0:E} m", _xs);
            file.WriteLine("Ysc;\t// shear center y                                                   = {0:E} m", _ys);
            file.WriteLine("Xo;\t    // distance between shear center x and centroid x                   = {0:E} m", Xo);
            file.WriteLine("Yo;\t    // distance between shear center y and centroid y                   = {0:E} m", Yo);
            file.WriteLine("Cw;\t    // warping constant                                                 = {0:E} m^6", _Cw);
            file.WriteLine("alphaX;\t// shear coefficient in X direction (horizontal)                    = {0:E} m^6", AlphaX);
            file.WriteLine("alphaY;\t// shear coefficient in Y direction (horizontal)                    = {0:E} m^6", AlphaY);
            file.WriteLine("");
            file.WriteLine("Properties for VisualShape");
            file.WriteLine("{0:E}", _xs);
            file.WriteLine("{0:E}", _ys);
            file.WriteLine("{0:E}", _Jt);
            file.WriteLine("{0:E}", _Cw);
        }

        // Private methods
        private void ComputeCrossSectionalProperties() {
            // Only the summed quantities are reset; every other value below is overwritten from
            // them.
            _volume = _Qx = _Qy = _Ix = _Iy = _Ixy = 0.0;

            // Loop over elements to compute mechanical properties
            foreach (PlateStVenant elem in _elementList) {
                elem.ComputeCrossSectionalProperties();
                _volume += elem.Volume;
                _Qx += elem.Qx;
                _Qy += elem.Qy;
                _Ix += elem.Ix;
                _Iy += elem.Iy;
                _Ixy += elem.Ixy;
            }

            // The centroid and centroidal moments come from a parallel-axis shift. With area 3, Qy
            // 6 and Iy 20, _xc is 2 and _Iyc is 20 - 36/3 = 8. A total volume of zero gives
            // infinities or NaN here.
            _xc = _Qy / _volume;
            _yc = _Qx / _volume;
            _Ixc = _Ix - _Qx * _Qx / _volume;
            _Iyc = _Iy - _Qy * _Qy / _volume;
            _Ixyc = _Ixy - _Qx * _Qy / _volume;

            _rx = Math.Sqrt(_Ixc / _volume);
            _ry = Math.Sqrt(_Iyc / _volume);

            // Principal axes
            // The tolerance is relative to the polar moment, so that it does not hang on the unit
            // of length.
            double tol1 = 0.001;
            // When the product of inertia is negligible, the axes are taken as already principal.
            // The larger moment becomes _Ixp, and _phi is 0 or pi/2 depending on which axis
            // carries it.
            if (Math.Abs(_Ixyc) < tol1 * (_Ixc + _Iyc)) {
                _Ixp = Math.Max(_Ixc, _Iyc);
                _Iyp = Math.Min(_Ixc, _Iyc);
                if (_Ixc >= _Iyc) {
                    _phi = 0.0;
                } else {
                    _phi = Math.PI / 2.0;
                }
            } else {
                // This is Mohr's circle, with centre (Ixc+Iyc)/2 and radius b. For Ixc 4, Iyc 1
                // and Ixyc 2: a is 3 and b is 2.5, so _Ixp is 5, _Iyp is 0 and _phi is atan2(-1,
                // 2), about -0.464 rad.
                double a = _Ixc - _Iyc;
                double b = Math.Sqrt(a * a / 4 + _Ixyc * _Ixyc);
                _Ixp = (_Ixc + _Iyc) / 2.0;
                _Iyp = _Ixp - b;
                _Ixp = _Ixp + b;
                _phi = Math.Atan2(_Ixc - _Ixp, _Ixyc);
            }
        }

        /// <summary>
        /// The nodal warping values are built once and cached in _warpingResult. Later calls return
        /// the same array, so it reflects the solution present at the first call.
        /// </summary>
        internal DoubleArray GiveWarpingResult() {
            if (_warpingResult == null) {
                _warpingResult = new DoubleArray();
                _warpingResult.Capacity = _nodeList.Count;
                // Loop through the nodes
                for (int i = 0; i < _nodeList.Count; i++) {
                    Dof dof = _nodeList[i].Dofs[0];
                    if (dof.EquationNumber != 0) {
                        _warpingResult.Add(dof.Solution);
                    } else {
                        _warpingResult.Add(0.0);
                    }
                }

                // Center function (using mean value)
                double mean = _warpingResult.CalculateMean();
                // Subtracting the mean makes the nodal values average to zero; for example, 1, 2,
                // 3 become -1, 0, 1.
                _warpingResult.Adds(-mean);
            }

            return _warpingResult;
        }

        public double GiveNodeWarping(int i) {
            // Node numbers count from one, so node 1 maps to index 0.
            return GiveWarpingResult()[i - 1];
        }

        // Warping properties, "shear center" and warping constant
        private void ComputeWarpingProperties() {
            _Qw = _Iw = _Ixw = _Iyw = 0.0;
            foreach (PlateStVenant elem in _elementList) {
                // Each element's warping integrals are evaluated relative to the centroid passed
                // in.
                elem.ComputeWarpingProperties(_xc, _yc);
                _Qw += elem.Qw;
                _Iw += elem.Iw;
                _Ixw += elem.Ixw;
                _Iyw += elem.Iyw;
            }

            // tmp is the determinant of the centroidal inertia tensor, and _xs and _ys are first
            // found relative to the centroid.
            double tmp = _Ixc * _Iyc - _Ixyc * _Ixyc;
            _xs = (_Ixyc * _Ixw - _Iyc * _Iyw) / tmp;
            _ys = (_Ixc * _Ixw - _Ixyc * _Iyw) / tmp;
            // _Cw uses the centroid-relative _xs and _ys, so the shift to absolute coordinates
            // must come after this line.
            _Cw = _Iw - _Qw * _Qw / _volume - _ys * _Ixw + _xs * _Iyw;
            _xs += _xc;
            _ys += _yc;
        }

        private void ComputeShearProperties() {
            _alphaX = _alphaY = 0.0;
            foreach (PlateStVenant elem in _elementList) {
                elem.ComputeShearProperties();
                _alphaX += elem._alphaX;
                _alphaY += elem._alphaY;
            }

            // Poisson's ratio is read only from the first element's material and is applied to the
            // whole section.
            double poisson = _elementList[0].Material.Give('n');
            // Each sum is divided by (2(1+nu)(IxC*IyC - IxyC^2))^2 and then multiplied by the
            // area. With nu at 0.25, the first factor is 2.5.
            double tmp = 2.0 * (1.0 + poisson);
            tmp = (IxC * IyC - IxyC * IxyC) * tmp;
            double tmp2 = _volume / (tmp * tmp);
            _alphaX *= tmp2;
            _alphaY *= tmp2;
        }

        public override void Terminate(TimeStep stepN) {
            foreach (Node node in _nodeList) {
                node.UpdateYourself();
            }

            // The step stored at index stepN.Number is treated as the next step. The left-hand
            // side is rebuilt only if that step requires it; otherwise the rest of the system is
            // updated. After the last step, the system is not updated at all.
            if (stepN.IsNotTheLastStep) {
                TimeStep nextStep = TimeIntegrationScheme.TimeSteps[stepN.Number];
                if (nextStep.RequiresNewLhs()) {
                    _linearSystem.UpdateYourself();
                } else {
                    _linearSystem.UpdateYourselfExceptLhs();
                }
            }

            _timeIntegrationScheme.UpdateYourself();
        }
    }
}
