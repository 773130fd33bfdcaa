/*
 * Holds a grid of PolynomialXY entries, such as shape-function derivatives or a Jacobian.
 * EvaluatedAt turns the grid into a DoubleMatrix of numbers at one point. Times multiplies the
 * grid on the right by a constant matrix and returns a new polynomial matrix, leaving this one
 * unchanged.
 */
using LanteNor.Fem.Arrays;
using LanteNor.Fem.Matrices;

namespace LanteNor.Fem.Polynomials
{
  /// <summary>
  /// A matrix of polynomials in x and y, such as shape-function derivatives or a Jacobian.
  /// </summary>
  internal class PolynomialMatrix
  {
    private PolynomialXY[,] _polynomials;

    public PolynomialMatrix(int rows, int columns)
    {
      // Entries start out null, and EvaluatedAt and Times read every entry they reach, so each of
      // those entries must be set first.
      _polynomials = new PolynomialXY[rows, columns];
    }

    public PolynomialXY this[int i, int j]
    {
      get { return _polynomials[i, j]; }
      set { _polynomials[i, j] = value; }
    }

    public DoubleMatrix EvaluatedAt(DoubleArray point)
    {
      DoubleMatrix result = new DoubleMatrix(_polynomials.GetLength(0), _polynomials.GetLength(1));
      for (int i = 0; i < result.NumberOfRows; i++)
      {
        for (int j = 0; j < result.NumberOfColumns; j++)
        {
          result[i, j] = _polynomials[i, j].EvaluatedAt(point);
        }
      }

      return result;
    }

    /// <summary>
    /// this·aMatrix, a polynomial matrix.
    /// </summary>
    public PolynomialMatrix Times(DoubleMatrix aMatrix)
    {
      PolynomialMatrix result = new PolynomialMatrix(_polynomials.GetLength(0), aMatrix.NumberOfColumns);
      for (int i = 0; i < _polynomials.GetLength(0); i++)
      {
        for (int j = 0; j < aMatrix.NumberOfColumns; j++)
        {
          // Polynomial.Times returns a new polynomial, so adding into sum leaves this matrix's
          // entries unchanged. Add loops over sum's coefficients, so each later entry in the row
          // needs at least as many coefficients as entry 0.
          PolynomialXY sum = (PolynomialXY)_polynomials[i, 0].Times(aMatrix[0, j]);
          for (int k = 1; k < aMatrix.NumberOfRows; k++)
          {
            sum.Add(_polynomials[i, k].Times(aMatrix[k, j]));
          }

          result[i, j] = sum;
        }
      }

      return result;
    }
  }
}
