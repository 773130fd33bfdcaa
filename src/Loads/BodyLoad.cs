/*
 * An abstract base for loads spread over an element, where each subclass computes the element
 * force array for a given time step.
 */
namespace LanteNor.Fem.Loads {
    using Arrays;
    using Elements;
    using TimeIntegration;

    internal abstract class BodyLoad : Load {
        public BodyLoad(int i, Domain d)
            : base(i, d) {
        }

        public abstract DoubleArray ComputeForceOn(Element elem, TimeStep nStep);
    }
}
