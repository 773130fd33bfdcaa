namespace LanteNor.Fem {
    using System.Collections.Generic;

    using Arrays;

    /// <summary>
    /// A node of the section's plane, with one unknown: the warping.
    /// </summary>
    internal class Node : FemComponent {

        // Private instance variables
        private DoubleArray _coordinates;
        private List<Dof> _dofs;

        // Constructor

        /// <summary>
        /// The first node's dof gets boundary condition 1, so that the warping problem is not
        /// singular.
        /// </summary>
        public Node(int n, Domain aDomain, double x, double y, bool isFirstNode)
            : base(n, aDomain) {
            _coordinates = new DoubleArray(2);
            _coordinates[0] = x;
            _coordinates[1] = y;
            _dofs = new List<Dof>();
            _dofs.Add(new Dof(this, isFirstNode));
        }

        // Property getters

        public DoubleArray Coordinates {
            get { return _coordinates; }
        }

        public List<Dof> Dofs {
            get { return _dofs; }
        }

        // Public methods

        /// <summary>
        /// Each dof keeps the value that the linear system has just solved.
        /// </summary>
        public void UpdateYourself() {
            foreach (Dof dof in _dofs) {
                dof.UpdateYourself();
            }
        }
    }
}
