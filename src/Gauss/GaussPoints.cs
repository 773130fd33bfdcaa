using System.Collections.Generic;
using LanteNor.Fem.Elements;

namespace LanteNor.Fem.Gauss
{
    /// <summary>
    /// An integration rule for one element shape. Each subclass keeps its own single instance.
    /// </summary>
    internal abstract class GaussPoints
    {
        /// <summary>
        /// The points for the element's number of Gauss points; null, with an error on the
        /// element's domain, when the rule has no such number.
        /// </summary>
        public List<GaussPoint> GiveGaussPointsOf(Element anElement)
        {
            return ComputeGaussPoints(anElement);
        }

        protected abstract List<GaussPoint> ComputeGaussPoints(Element anElement);
    }
}
