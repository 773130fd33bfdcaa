namespace LanteNor.Fem {
    using System;

    /// <summary>
    /// An isotropic material and the size of the section made of it.
    /// </summary>
    internal class Material : FemComponent {

        // Private instance variables
        private double _youngModulus;
        private double _poissonRatio;
        private double _density;
        private double _thickness;

        // Constructor
        public Material(int n, Domain aDomain, double E, double nu, double rho, double t)
            : base(n, aDomain) {
            _youngModulus = E;
            _poissonRatio = nu;
            _density = rho;
            _thickness = t;
        }

        // Public methods

        /// <summary>
        /// 'E' Young's modulus, 'n' Poisson's ratio, 'd' density, 't' the thickness of a plate and
        /// 'A' the cross-section area of a bar: the same section datum.
        /// </summary>
        public double Give(char aProperty) {
            switch (aProperty) {
                case 'E':
                    return _youngModulus;
                case 'n':
                    return _poissonRatio;
                case 'd':
                    return _density;
                case 't':
                case 'A':
                    return _thickness;
                default:
                    throw new ArgumentException("Material has no property " + aProperty);
            }
        }
    }
}
