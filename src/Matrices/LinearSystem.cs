using System;

using LanteNor.Fem.Arrays;
using LanteNor.Fem.Numberers;

namespace LanteNor.Fem.Matrices
{
  /// <summary>
  /// The system K·u = f of a domain. K is symmetric positive definite; its Cholesky factor is
  /// kept after the first solve, so further right-hand sides are solved against it by substitution.
  /// </summary>
  internal class LinearSystem
  {
    private DoubleMatrix _leftHandSide;
    private DoubleArray _rightHandSide;
    private DoubleArray _solution;
    private double[][] _factor;
    private int[] _firstColumns;

    public DoubleMatrix LeftHandSide { get { return _leftHandSide; } }

    public DoubleArray RightHandSide
    {
      get { return _rightHandSide; }
      set { _rightHandSide = value; }
    }

    public DoubleArray Solution { get { return _solution; } }

    /// <summary>
    /// Numbers the domain's equations and sizes an empty system for them.
    /// </summary>
    public void CarveYourselfFor(Domain aDomain)
    {
      int numberOfEquations = EquationNumberer.NumberEquationsOf(aDomain);
      _leftHandSide = new DoubleMatrix(numberOfEquations, numberOfEquations);
      _rightHandSide = new DoubleArray(numberOfEquations);
      _solution = new DoubleArray(numberOfEquations);
      _factor = null;
    }

    /// <summary>
    /// Solution becomes a new array; the right-hand side is left as it was.
    /// </summary>
    public void SolveYourself()
    {
      if (_factor == null)
      {
        FactorYourself();
      }

      _solution = new DoubleArray();
      _solution.AddRange(_rightHandSide);
      for (int i = 0; i < _factor.Length; i++)
      {
        for (int j = _firstColumns[i]; j < i; j++)
        {
          _solution[i] -= _factor[i][j - _firstColumns[i]] * _solution[j];
        }

        _solution[i] /= _factor[i][i - _firstColumns[i]];
      }

      for (int i = _factor.Length - 1; i >= 0; i--)
      {
        _solution[i] /= _factor[i][i - _firstColumns[i]];
        for (int j = _firstColumns[i]; j < i; j++)
        {
          _solution[j] -= _factor[i][j - _firstColumns[i]] * _solution[i];
        }
      }
    }

    /// <summary>
    /// K = L·Lᵀ, row by row. A row of L starts at the first nonzero of that row of K, so the factor
    /// is kept within the envelope of K.
    /// </summary>
    private void FactorYourself()
    {
      int n = _leftHandSide.NumberOfRows;
      _factor = new double[n][];
      _firstColumns = new int[n];
      for (int i = 0; i < n; i++)
      {
        int first = 0;
        while (first < i && _leftHandSide[i, first] == 0.0)
        {
          first++;
        }

        _firstColumns[i] = first;
        _factor[i] = new double[i - first + 1];
        for (int j = first; j <= i; j++)
        {
          double sum = _leftHandSide[i, j];
          for (int k = Math.Max(first, _firstColumns[j]); k < j; k++)
          {
            sum -= _factor[i][k - first] * _factor[j][k - _firstColumns[j]];
          }

          _factor[i][j - first] = j < i ? sum / _factor[j][j - _firstColumns[j]] : Math.Sqrt(sum);
        }
      }
    }

    /// <summary>
    /// Empties the left- and right-hand sides for a step that assembles both anew.
    /// </summary>
    public void UpdateYourself()
    {
      _leftHandSide = new DoubleMatrix(_leftHandSide.NumberOfRows, _leftHandSide.NumberOfColumns);
      _factor = null;
      UpdateYourselfExceptLhs();
    }

    /// <summary>
    /// Empties the right-hand side for a step that keeps the left-hand side.
    /// </summary>
    public void UpdateYourselfExceptLhs()
    {
      _rightHandSide = new DoubleArray(_rightHandSide.Count);
    }
  }
}
