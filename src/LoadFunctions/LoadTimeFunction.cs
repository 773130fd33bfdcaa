namespace LanteNor.Fem.LoadFunctions {
    /// <summary>
    /// A function of time that scales the loads referring to it.
    /// </summary>
    internal abstract class LoadTimeFunction : FemComponent {
        public LoadTimeFunction(int i, Domain d)
            : base(i, d) {
        }

        public abstract double ValueAt(double time);
    }
}
