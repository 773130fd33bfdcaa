namespace LanteNor.Fem.Loads {
    using Arrays;
    using LoadFunctions;

    /// <summary>
    /// A load or condition of the domain, scaled in time by one of the domain's load-time
    /// functions.
    /// </summary>
    internal abstract class Load : FemComponent {
        // number of the load-time function in the domain's list
        protected int _loadTimeFunction;
        protected DoubleArray _componentArray;
        // values keyed by degree of freedom, such as the values of an initial condition
        protected DoubleDictionary _conditions = new DoubleDictionary();

        public Load(int i, Domain d)
            : base(i, d) {
        }

        public LoadTimeFunction LoadTimeFunction {
            get { return _domain.LoadTimeFunctions[_loadTimeFunction - 1]; }
        }

        /// <summary>
        /// The load's components, one a direction.
        /// </summary>
        public DoubleArray ComponentArray {
            get { return _componentArray; }
        }
    }
}
