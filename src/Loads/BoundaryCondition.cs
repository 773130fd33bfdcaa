namespace LanteNor.Fem.Loads {
    /// <summary>
    /// Holds the dofs that refer to it at a prescribed value of 0; those dofs get no equation.
    /// </summary>
    internal class BoundaryCondition : Load {
        public BoundaryCondition(int i, Domain d, int loadTimeFunction)
            : base(i, d) {
            _loadTimeFunction = loadTimeFunction;
        }
    }
}
