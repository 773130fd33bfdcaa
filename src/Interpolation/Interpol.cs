/*
 * Base of an element's interpolation: its shape functions, the Jacobian built from them and the
 * node coordinates, and what follows at a Gauss point (N and B matrices, volume). GetInstance
 * picks the interpolation that fits the element's shape.
 */
using LanteNor.Fem.Elements;
using LanteNor.Fem.Gauss;
using LanteNor.Fem.Matrices;
using LanteNor.Fem.Polynomials;

namespace LanteNor.Fem.Interpolation
{
	abstract internal class Interpol
	{
		//----- members -----
		//-------------------
		protected Element _element;
		protected PolynomialMatrix _jacobian;  // cached by JacobianMatrix
		protected PolynomialArray _interpolFunctions;  // cached by InterpolationPolynomial

		//----- constructors -----
		//------------------------
		public Interpol(Element pElement)
		{
			_element = pElement;
		}

		//----- methods -----
		//-------------------
		// The quadrilateral's interpolation for a Quad, the 3-node triangle's for a Tri
		public static Interpol GetInstance(IsoElement element)
		{
			if (element._elementType == IsoElement.ElementType.Quad)
				return new InterpolQuad(element);

			return new InterpolTri(element);
		}

		public abstract DoubleMatrix ComputeNmatrixAt(GaussPoint aGaussPoint);

		public abstract DoubleMatrix ComputeBmatrixAt(GaussPoint aGaussPoint);

		public abstract double ComputeVolumeAround(GaussPoint aGaussPoint);

		//----- properties -----
		//----------------------
		public abstract PolynomialArray InterpolationPolynomial { get; }

		public abstract PolynomialMatrix JacobianMatrix { get; }
	}
}
