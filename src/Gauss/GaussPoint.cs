using LanteNor.Fem.Arrays;
using LanteNor.Fem.Elements;

namespace LanteNor.Fem.Gauss
{
    /// <summary>
    /// An integration point of an element: its coordinates in the reference shape and its weight.
    /// </summary>
    internal class GaussPoint
    {
        private Element _element;
        private int _number;
        private DoubleArray _coordinates;
        private double _weight;

        public GaussPoint(Element anElement, int number, DoubleArray coordinates, double weight)
        {
            _element = anElement;
            _number = number;
            _coordinates = coordinates;
            _weight = weight;
        }

        public DoubleArray Coordinates { get { return _coordinates; } }

        public double Weight { get { return _weight; } }

        /// <summary>
        /// The strain last computed at this point.
        /// </summary>
        public DoubleArray StrainVector { get; set; }
    }
}
