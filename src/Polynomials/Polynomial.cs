using System.Linq;

namespace LanteNor.Fem.Polynomials
{
  /// <summary>
  /// A polynomial kept as its coefficients; a subclass gives each coefficient its term.
  /// </summary>
  internal abstract class Polynomial
  {
    protected double[] _coefficients;

    public double this[int i]
    {
      get { return _coefficients[i]; }
      set { _coefficients[i] = value; }
    }

    /// <summary>
    /// The first coefficients take the given values; the rest stay as they are.
    /// </summary>
    public void Set(double[] values)
    {
      values.CopyTo(_coefficients, 0);
    }

    /// <summary>
    /// A new polynomial, this one times factor.
    /// </summary>
    public Polynomial Times(double factor)
    {
      Polynomial result = (Polynomial)MemberwiseClone();
      result._coefficients = _coefficients.Select(c => c * factor).ToArray();
      return result;
    }

    /// <summary>
    /// Adds aPolynomial to this one, in place.
    /// </summary>
    public void Add(Polynomial aPolynomial)
    {
      for (int i = 0; i < _coefficients.Length; i++)
      {
        _coefficients[i] += aPolynomial[i];
      }
    }
  }
}
