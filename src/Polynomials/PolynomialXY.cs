using System;

using LanteNor.Fem.Arrays;

namespace LanteNor.Fem.Polynomials
{
  /// <summary>
  /// A polynomial in x and y. Its coefficients are ordered by total degree, x's power falling
  /// inside a degree: 1, x, y, x², xy, y², x³, x²y, xy², y³, x⁴, x³y, x²y², xy³, y⁴ ...
  /// </summary>
  internal class PolynomialXY : Polynomial
  {
    private int _degree;

    /// <summary>
    /// The zero polynomial of the given degree.
    /// </summary>
    public PolynomialXY(int degree)
    {
      _degree = degree;
      _coefficients = new double[(degree + 1) * (degree + 2) / 2];
    }

    /// <summary>
    /// Value at point (x, y).
    /// </summary>
    public double EvaluatedAt(DoubleArray point)
    {
      double result = 0.0;
      int index = 0;
      for (int d = 0; d <= _degree; d++)
      {
        for (int k = 0; k <= d; k++)
        {
          result += _coefficients[index++] * Math.Pow(point[0], d - k) * Math.Pow(point[1], k);
        }
      }

      return result;
    }

    /// <summary>
    /// A new polynomial, the derivative along x (variable 0) or y (variable 1).
    /// </summary>
    public PolynomialXY PartialDerivative(int variable)
    {
      PolynomialXY result = new PolynomialXY(_degree);
      int index = 0;
      for (int d = 0; d <= _degree; d++)
      {
        for (int k = 0; k <= d; k++)
        {
          // The term x^(d-k)·y^k derives to power·x^(d-k-1)·y^k or power·x^(d-k)·y^(k-1), both
          // of degree d-1, where the term y^(k-variable) stands at (d-1)·d/2 + k - variable.
          int power = variable == 0 ? d - k : k;
          if (power > 0)
          {
            result[(d - 1) * d / 2 + k - variable] += power * _coefficients[index];
          }

          index++;
        }
      }

      return result;
    }
  }
}
