/*
 * Shape functions of the 3-node triangle: the area coordinates (xi, eta, 1 - xi - eta) of
 * GaussPointsTri. The reference triangle has area 1/2 and the weights of GaussPointsTri sum to 1,
 * so the volume around a point carries a factor 1/2.
 */
using LanteNor.Fem.Elements;
using LanteNor.Fem.Gauss;
using LanteNor.Fem.Polynomials;

namespace LanteNor.Fem.Interpolation
{
	internal class InterpolTri : Interpol2D
	{
		//----- constructors -----
		//------------------------
		public InterpolTri(IsoElement elem) : base(elem)
		{
		}

		//----- methods -----
		//-------------------
		public override double ComputeVolumeAround(GaussPoint aGaussPoint)
		{
			return 0.5 * base.ComputeVolumeAround(aGaussPoint);
		}

		//----- properties -----
		//----------------------
		public override PolynomialArray InterpolationPolynomial
		{
			get
			{
				if (_interpolFunctions != null)
					return _interpolFunctions;

				_interpolFunctions = new PolynomialArray(3);
				for (int i = 0; i < 3; ++i)
					_interpolFunctions[i] = new PolynomialXY(1);

				_interpolFunctions[0].Set(new double[] { 0, 1, 0 });
				_interpolFunctions[1].Set(new double[] { 0, 0, 1 });
				_interpolFunctions[2].Set(new double[] { 1, -1, -1 });

				return _interpolFunctions;
			}
		}
	}
}
