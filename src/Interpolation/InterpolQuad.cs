/*
 * Builds the shape functions of a quadrilateral with four corner nodes, any of four mid-side nodes
 * and an optional centre node, and caches them on first use. Each of the nine possible functions
 * starts from a base polynomial. A mid-side or centre function is zeroed when its node is absent.
 * The functions are then adjusted by subtracting fractions of the centre and mid-side functions.
 * Only the functions of available nodes are kept, in node-number order. Test evaluates the result
 * at each node's reference position.
 */
using LanteNor.Fem.Elements;
using LanteNor.Fem.Polynomials;
using LanteNor.Fem.Arrays;

namespace LanteNor.Fem.Interpolation
{
	internal class InterpolQuad : Interpol2D
	{
		//----- constructors -----
		//------------------------
		public InterpolQuad(IsoElement elem) : base(elem)
		{
		}

		//----- properties -----
		//----------------------
		public override PolynomialArray InterpolationPolynomial
		{
			get
			{
				if (_interpolFunctions != null)
					return _interpolFunctions;

				// Des déplacements duvraient être calculés au fil de
				// l'eau (à l'inverse de : tout dans une matrice et on
				// voit s'il ya des coefs à annuler en détriquant).
				// En commençant par les éléments du bord, on devrait 
				// obtenir de plus en plus de coef annulés et finir par
				// tomber sur les 8 termes de Serendip Elements.

				IsoElement element = (IsoElement)_element;

				// There are nine slots, one per possible node: 1 to 4 are corners, 5 to 8 are
				// mid-sides and 9 is the centre.
				int nBar = 9;
				PolynomialArray barredPolynomials = new PolynomialArray(nBar);

				for (int i = 0; i < nBar; ++i)
					barredPolynomials[i] = new PolynomialXY(4);

				barredPolynomials[0].Set(new double[] { 0.25, -0.25, -0.25, 0, 0.25, 0 });
				barredPolynomials[1].Set(new double[] { 0.25, 0.25, -0.25, 0, -0.25, 0 });
				barredPolynomials[2].Set(new double[] { 0.25, 0.25, 0.25, 0, 0.25, 0 });
				barredPolynomials[3].Set(new double[] { 0.25, -0.25, 0.25, 0, -0.25, 0 });

				// An absent node gets coefficient 0, so its function and every correction taken
				// from it are zero and leave the other functions unchanged.
				double coef5 = element.IsNodeAvailable(5) ? 0.5 : 0.0;
				double coef6 = element.IsNodeAvailable(6) ? 0.5 : 0.0;
				double coef7 = element.IsNodeAvailable(7) ? 0.5 : 0.0;
				double coef8 = element.IsNodeAvailable(8) ? 0.5 : 0.0;
				double coef9 = element.IsNodeAvailable(9) ? 1.0 : 0.0;

				barredPolynomials[4].Set(new double[] { coef5, 0, -coef5, -coef5, 0, 0, 0, coef5, 0, 0 });
				barredPolynomials[5].Set(new double[] { coef6, coef6, 0, 0, 0, -coef6, 0, 0, -coef6, 0 });
				barredPolynomials[6].Set(new double[] { coef7, 0, coef7, -coef7, 0, 0, 0, -coef7, 0, 0 });
				barredPolynomials[7].Set(new double[] { coef8, -coef8, 0, 0, 0, -coef8, 0, 0, coef8, 0 });
				barredPolynomials[8].Set(new double[] { coef9, 0, 0, -coef9, 0, -coef9 });

				barredPolynomials[8][12] = coef9;

				// The centre function is subtracted first: a quarter from each corner function and
				// half from each mid-side function. This must come before the mid-side corrections
				// below, because those are taken from the mid-side functions after this change.
				PolynomialXY correct89 = (PolynomialXY)barredPolynomials[8].Times(-0.25);
				PolynomialXY correct45 = (PolynomialXY)barredPolynomials[8].Times(-0.5);
				barredPolynomials[0].Add(correct89);
				barredPolynomials[1].Add(correct89);
				barredPolynomials[2].Add(correct89);
				barredPolynomials[3].Add(correct89);
				barredPolynomials[4].Add(correct45);
				barredPolynomials[5].Add(correct45);
				barredPolynomials[6].Add(correct45);
				barredPolynomials[7].Add(correct45);

				// Half of each mid-side function is subtracted from the two corners on its edge:
				// node 5 at (0,-1) corrects corners 1 and 2, node 6 corrects 2 and 3, node 7
				// corrects 3 and 4, and node 8 corrects 1 and 4.
				PolynomialXY correct5 = (PolynomialXY)barredPolynomials[4].Times(-0.5);
				barredPolynomials[0].Add(correct5);
				barredPolynomials[1].Add(correct5);

				PolynomialXY correct6 = (PolynomialXY)barredPolynomials[5].Times(-0.5);
				barredPolynomials[1].Add(correct6);
				barredPolynomials[2].Add(correct6);

				PolynomialXY correct7 = (PolynomialXY)barredPolynomials[6].Times(-0.5);
				barredPolynomials[2].Add(correct7);
				barredPolynomials[3].Add(correct7);

				PolynomialXY correct8 = (PolynomialXY)barredPolynomials[7].Times(-0.5);
				barredPolynomials[0].Add(correct8);
				barredPolynomials[3].Add(correct8);

				int nbNodes = _element.Nodes.Count;
				_interpolFunctions = new PolynomialArray(nbNodes);
				int counter = 0;

				// The counter packs the kept functions densely, so with nodes 1 to 4 and 9 present
				// the centre function lands at index 4; the number of available nodes must equal
				// Nodes.Count.
				for (int i = 1; i <= nBar; ++i)
				{
					if (element.IsNodeAvailable(i))
						_interpolFunctions[counter++] = barredPolynomials[i - 1];
				}

				return _interpolFunctions;
			}
		}

		/// <summary>
		/// Evaluates the functions at each available node's reference position (corners at (±1,±1),
		/// mid-sides at edge midpoints, the centre at the origin) and always returns true;
		/// InterpolationPolynomial must have been read first so that _interpolFunctions is set.
		/// </summary>
		private bool Test()
		{
			IsoElement element = (IsoElement)_element;
			DoubleArray grid = new DoubleArray(2);
			grid[0] = -1;
			grid[1] = -1;
			_interpolFunctions.EvaluatedAt(grid);
			grid[0] = 1;
			grid[1] = -1;
			_interpolFunctions.EvaluatedAt(grid);
			grid[0] = 1;
			grid[1] = 1;
			_interpolFunctions.EvaluatedAt(grid);
			grid[0] = -1;
			grid[1] = 1;
			_interpolFunctions.EvaluatedAt(grid);

			if (element.IsNodeAvailable(5))
			{
				grid[0] = 0;
				grid[1] = -1;
				_interpolFunctions.EvaluatedAt(grid);
			}

			if (element.IsNodeAvailable(6))
			{
				grid[0] = 1;
				grid[1] = 0;
				_interpolFunctions.EvaluatedAt(grid);
			}

			if (element.IsNodeAvailable(7))
			{
				grid[0] = 0;
				grid[1] = 1;
				_interpolFunctions.EvaluatedAt(grid);
			}

			if (element.IsNodeAvailable(8))
			{
				grid[0] = -1;
				grid[1] = 0;
				_interpolFunctions.EvaluatedAt(grid);
			}
			if (element.IsNodeAvailable(9))
			{
				grid[0] = 0;
				grid[1] = 0;
				_interpolFunctions.EvaluatedAt(grid);
			}
			
			return true;
		}
	}
}
