namespace LanteNor.Fem.Loads {
    using Arrays;
    using Elements;
    using TimeIntegration;

    internal class DeadWeight : BodyLoad {
        public DeadWeight(int i, Domain d)
            : base(i, d) {
        }

        /// <summary>
        /// Self-weight is the component vector scaled by the material density and the time-function
        /// value.
        /// </summary>
        public override DoubleArray ComputeForceOn(Element elem, TimeStep stepN) {
            // dead load varies with time as specified by the load time function
            double loadLevel = LoadTimeFunction.ValueAt(stepN.Time);

            // no force returned if time function is 0.
            if (loadLevel == 0.0) {
                // Callers must treat null as no load at this step.
                return null;
            }

            // reads the mass density of the material the element of which consists of
            double density = elem.Material.Give('d');
            // For example, a density of 2500 and a load level of 0.5 scale each component by 1250.
            return DoubleArray.Scale(ComponentArray, density * loadLevel);
        }
    }
}
