namespace LanteNor.Fem {
    /// <summary>
    /// A degree of freedom of a node: its equation in the linear system and its last solved value.
    /// </summary>
    internal class Dof {

        // Private instance variables
        private Node _node;
        private bool _hasBoundaryCondition;
        private int _equationNumber;
        private double _solution;

        // Constructor
        public Dof(Node aNode, bool hasBoundaryCondition) {
            _node = aNode;
            _hasBoundaryCondition = hasBoundaryCondition;
        }

        // Property getters

        public bool HasBoundaryCondition {
            get { return _hasBoundaryCondition; }
        }

        /// <summary>
        /// 0 for a dof held by a boundary condition, else 1 to the number of equations; set by the
        /// equation numberer.
        /// </summary>
        public int EquationNumber {
            get { return _equationNumber; }
            set { _equationNumber = value; }
        }

        /// <summary>
        /// Value kept by the last UpdateYourself; later solves of the same system leave it alone.
        /// </summary>
        public double Solution {
            get { return _solution; }
        }

        // Public methods

        /// <summary>
        /// Keeps the current solution of its equation. A dof held by a boundary condition keeps its
        /// prescribed value, 0.
        /// </summary>
        public void UpdateYourself() {
            _solution = _equationNumber == 0 ? 0.0 : _node.Domain.LinearSystem.Solution[_equationNumber - 1];
        }
    }
}
