using LanteNor.Fem.Arrays;

namespace LanteNor.Fem.Elements
{
  internal class PlateStVenant4N : PlateStVenant
  {
    public PlateStVenant4N(int n, Domain aDomain)
      : base(n, aDomain)
    {
      // This constructor leaves nodes and material unset; only the type and Gauss points are
      // prepared.
      _elementType = IsoElement.ElementType.Quad;
      _numberOfGaussPoints = 4;
      _interpol = Interpolation.Interpol.GetInstance(this);
      ComputeGaussPoints();
    }

    /// <summary>
    /// Constructs an element using its data.
    /// </summary>
    /// <param name="n">Number of the element in the domain.</param>
    /// <param name="aDomain">The element's domain.</param>
    /// <param name="materialNumber">The material index</param>
    /// <param name="node1">Number of the node that is the element's node[0]</param>
    /// <param name="node2">Number of the node that is the element's node[1]</param>
    /// <param name="node3">Number of the node that is the element's node[2]</param>
    /// <param name="node4">Number of the node that is the element's node[3]</param>
    public PlateStVenant4N(int n, DomainTorsion aDomain, int materialNumber,
      int node1, int node2, int node3, int node4)
      : base(n, aDomain)
    {
      _elementType = IsoElement.ElementType.Quad;
      // Material and node numbers are 1-based; an index of number-1 picks the list slot filled by
      // Put.
      _material = aDomain.Materials[materialNumber - 1];
      _nodeList = new FEMList<Node>(4);
      _nodeList[0] = aDomain.Nodes[node1 - 1];
      _nodeList[1] = aDomain.Nodes[node2 - 1];
      _nodeList[2] = aDomain.Nodes[node3 - 1];
      _nodeList[3] = aDomain.Nodes[node4 - 1];
      _numberOfGaussPoints = 4;
      // The interpolation is picked from the element type, so the type must be set before this
      // call.
      _interpol = Interpolation.Interpol.GetInstance(this);
      ComputeGaussPoints();
    }
  }
}
