using LanteNor.Fem.Gauss;
using LanteNor.Fem.Interpolation;

namespace LanteNor.Fem.Elements
{
  /// <summary>
  /// An isoparametric element: its shape functions and its geometry come from one interpolation.
  /// </summary>
  internal abstract class IsoElement : Element
  {
    public enum ElementType { Tri, Quad }

    /// <summary>
    /// Picks the interpolation and the Gauss points; Interpol.GetInstance reads it.
    /// </summary>
    protected internal ElementType _elementType;

    protected Interpol _interpol;

    public IsoElement(int n, Domain aDomain)
      : base(n, aDomain)
    {
    }

    /// <summary>
    /// Whether the element has node i: 1 to 4 are the corners, 5 to 8 the mid-sides and 9 the
    /// centre, numbered in that order.
    /// </summary>
    public bool IsNodeAvailable(int i)
    {
      return i <= _nodeList.Count;
    }

    public override void ComputeGaussPoints()
    {
      GaussPoints rule = _elementType == ElementType.Tri ? GaussPointsTri.GetInstance() : GaussPointsQuad.GetInstance();
      _gaussPointList = rule.GiveGaussPointsOf(this);
    }

    public override double ComputeVolumeAround(GaussPoint aGaussPoint)
    {
      return _interpol.ComputeVolumeAround(aGaussPoint);
    }
  }
}
