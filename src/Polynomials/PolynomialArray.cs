using LanteNor.Fem.Arrays;

namespace LanteNor.Fem.Polynomials
{
  /// <summary>
  /// A vector of polynomials in x and y, such as an element's shape functions.
  /// </summary>
  internal class PolynomialArray
  {
    private PolynomialXY[] _polynomials;

    public PolynomialArray(int n)
    {
      _polynomials = new PolynomialXY[n];
    }

    public PolynomialXY this[int i]
    {
      get { return _polynomials[i]; }
      set { _polynomials[i] = value; }
    }

    public DoubleArray EvaluatedAt(DoubleArray point)
    {
      DoubleArray result = new DoubleArray(_polynomials.Length);
      for (int i = 0; i < _polynomials.Length; i++)
      {
        result[i] = _polynomials[i].EvaluatedAt(point);
      }

      return result;
    }

    /// <summary>
    /// Row 0 holds the derivatives along x, row 1 those along y, a column a polynomial.
    /// </summary>
    public PolynomialMatrix PartialDerivatives
    {
      get
      {
        PolynomialMatrix result = new PolynomialMatrix(2, _polynomials.Length);
        for (int j = 0; j < _polynomials.Length; j++)
        {
          result[0, j] = _polynomials[j].PartialDerivative(0);
          result[1, j] = _polynomials[j].PartialDerivative(1);
        }

        return result;
      }
    }
  }
}
