/*
 * Builds, at each Gauss point of a 2D isoparametric element with two displacement unknowns per
 * node, the N matrix of shape values, the strain B matrix and the weighted area times thickness.
 * All three start from InterpolationPolynomial, which a subclass supplies. The B matrix and the
 * volume also use the Jacobian, which is built from node coordinates and shape-function
 * derivatives on first use and then cached.
 */
using System;
using LanteNor.Fem.Arrays;
using LanteNor.Fem.Elements;
using LanteNor.Fem.Polynomials;
using LanteNor.Fem.Matrices;
using LanteNor.Fem.Gauss;

namespace LanteNor.Fem.Interpolation
{
	// This abstract class manages interpolation functions, B-matrix and N-matrix for 2D elements
	abstract internal class Interpol2D : Interpol
	{
		//----- constructors -----
		//------------------------
		public Interpol2D(Element pElement) : base(pElement)
		{
		}

		//----- methods -----
		//-------------------
		public override DoubleMatrix ComputeNmatrixAt(GaussPoint aGaussPoint)
		{
			// Each node carries two unknowns, u and v, so the matrix has 2 rows and two columns
			// per node; a 4-node element gives 2 x 8.
			int nbUnknowns = 2;

			int nbNodes = _element.Nodes.Count;
			int totalUnknowns = nbUnknowns * nbNodes;

			PolynomialArray interpol = InterpolationPolynomial;

			DoubleMatrix result = new DoubleMatrix(nbUnknowns, totalUnknowns);
			DoubleArray coordinates = aGaussPoint.Coordinates;
			DoubleArray interpolationFunctions = interpol.EvaluatedAt(coordinates);

			// Node i's shape value goes to row 0 at column 2i and to row 1 at column 2i+1; for
			// example, node index 1 fills columns 2 and 3.
			for (int i = 0; i < nbNodes; ++i)
			{
				int index = nbUnknowns * i;
				result[0, index] = interpolationFunctions[i];
				result[1, index + 1] = interpolationFunctions[i];
			}

			return result;
		}

		public override DoubleMatrix ComputeBmatrixAt(GaussPoint aGaussPoint)
		{
			int nbUnknowns = 2;
			int nbNodes = _element.Nodes.Count;

			DoubleArray coordinates = aGaussPoint.Coordinates;

			DoubleMatrix jacobEval = JacobianMatrix.EvaluatedAt(coordinates);
			DoubleMatrix jacobInv = jacobEval.GiveInverse();

			PolynomialArray interpol = InterpolationPolynomial;
			PolynomialMatrix interpolDeriv = interpol.PartialDerivatives;

			DoubleMatrix dn = interpolDeriv.EvaluatedAt(coordinates);
			// The inverse Jacobian turns derivatives in reference coordinates into derivatives in
			// x (row 0) and y (row 1), with one column per node.
			DoubleMatrix dnbar = jacobInv.Multiply(dn);

			DoubleMatrix result = new DoubleMatrix(3, 2 * nbNodes);

			// With index = 2i for 1-based i, columns 2i-2 and 2i-1 hold node i's u and v; row 2 is
			// the shear term and reuses the two entries just written, so those two lines must stay
			// after them.
			for (int i = 1; i <= nbNodes; ++i)
			{
				int index = nbUnknowns * i;
				result[0, index - 2] = dnbar[0, i - 1];
				result[1, index - 1] = dnbar[1, i - 1];
				result[2, index - 2] = result[1, index - 1];
				result[2, index - 1] = result[0, index - 2];
			}

			return result;
		}

		public override double ComputeVolumeAround(GaussPoint aGaussPoint)
		{
			// Integrand = det(jacobian) * wGauss * thickness
			DoubleArray coordinates = aGaussPoint.Coordinates;

			DoubleMatrix jacobianEval = JacobianMatrix.EvaluatedAt(coordinates);
			// The absolute value keeps the area positive when nodes are ordered clockwise.
			double detJacob = Math.Abs(jacobianEval.GiveDeterminant());

			double weight = aGaussPoint.Weight;

			double thickness = _element.Material.Give('t');

			double result = detJacob * weight * thickness;

			return result;
		}

		//----- properties -----
		//----------------------
		public override PolynomialMatrix JacobianMatrix
		{
			// jacobian = dN.(x y) : matrix used for computation of B tilde
			get
			{
				// Cached after the first call, so later changes to node coordinates are not picked
				// up.
				if (_jacobian != null)
					return _jacobian;

				PolynomialArray interpol = InterpolationPolynomial;
				PolynomialMatrix interpolDeriv = interpol.PartialDerivatives;

				// dn.(x,y)
				int nbNodes = _element.Nodes.Count;
				DoubleMatrix coords = new DoubleMatrix(nbNodes, 2);

				for (int i = 0; i < nbNodes; ++i)
				{
					Node node = _element.Nodes[i];
					coords[i, 0] = node.Coordinates[0];
					coords[i, 1] = node.Coordinates[1];
				}

				// The 2 x n derivative matrix times the n x 2 coordinate matrix gives a 2 x 2
				// polynomial matrix.
				_jacobian = interpolDeriv.Times(coords);

				return _jacobian;
			}
		}
	}
}
