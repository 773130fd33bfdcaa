namespace LanteNor.Fem.LoadFunctions {
    /// <summary>
    /// The same value at every time.
    /// </summary>
    internal class ConstantFunction : LoadTimeFunction {
        private double _value;

        public ConstantFunction(int i, Domain d, double value)
            : base(i, d) {
            _value = value;
        }

        public override double ValueAt(double time) {
            return _value;
        }
    }
}
