namespace LanteNor.Fem.Elements
{
  /// <summary>
  /// A helper struct to store the shape of a plate
  /// </summary>
  internal struct FemElement
  {
    /// <summary>
    /// Indexed as [node][coordinate]; GetElements sets the inner arrays from each node's coordinate
    /// count.
    /// </summary>
    private double[][] _points;

    public double[][] Points
    {
      get { return _points; }
      internal set { _points = value; }
    }
  }
}
