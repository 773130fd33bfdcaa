using LanteNor.Fem.Arrays;
using LanteNor.Fem.Numberers;

namespace LanteNor.Fem.Matrices
{
  /// <summary>
  /// The system K·u = f of a domain. The inverse of K is kept after the first solve, so further
  /// right-hand sides are solved against the same left-hand side without factoring it again.
  /// </summary>
  internal class LinearSystem
  {
    private DoubleMatrix _leftHandSide;
    private DoubleArray _rightHandSide;
    private DoubleArray _solution;
    private DoubleMatrix _inverse;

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
      _inverse = null;
    }

    /// <summary>
    /// Solution becomes a new array; the right-hand side is left as it was.
    /// </summary>
    public void SolveYourself()
    {
      if (_inverse == null)
      {
        _inverse = _leftHandSide.GiveInverse();
      }

      _solution = _inverse.Multiply(_rightHandSide);
    }

    /// <summary>
    /// Empties the left- and right-hand sides for a step that assembles both anew.
    /// </summary>
    public void UpdateYourself()
    {
      _leftHandSide = new DoubleMatrix(_leftHandSide.NumberOfRows, _leftHandSide.NumberOfColumns);
      _inverse = null;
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
