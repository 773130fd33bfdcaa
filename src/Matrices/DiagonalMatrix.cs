namespace LanteNor.Fem.Matrices
{
  /// <summary>
  /// A square matrix meant to hold values on its diagonal only, such as a lumped mass matrix.
  /// </summary>
  internal class DiagonalMatrix : DoubleMatrix
  {
    /// <summary>
    /// An n by n matrix of zeros.
    /// </summary>
    public DiagonalMatrix(int n)
      : base(n, n)
    {
    }
  }
}
