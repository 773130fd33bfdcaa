using LanteNor.Fem.Elements;
using LanteNor.Fem.TimeIntegration;

namespace LanteNor.Fem
{
  public partial class SectionCalculator
  {
    /// <summary>
    /// Add a node using the properties of its fields.
    /// </summary>
    /// <param name="number">Number of the node, starting from 1.</param>
    /// <param name="x">X coordinate of the node</param>
    /// <param name="y">y coordinate of the node</param>
    /// <returns>return true if all goes well.</returns>
    public bool AddNode(int number, double x, double y)
    {
      // Numbers are 1-based slots in the domain list; a slot that is already filled is rejected,
      // never overwritten.
      if (_domain.Nodes.Includes(number))
      {
        _domain.SetError(string.Format("Node {0} already defined", number));
        return false;
      }

      // This scans every existing node, so adding n nodes costs O(n²) comparisons in total.
      foreach (Node aNode in _domain.Nodes)
      {
        // Each axis is tested separately, so the match region is a square of half-width Tolerance,
        // not a circle. Empty list slots are null and skipped.
        if (aNode !=null && System.Math.Abs(aNode.Coordinates[0] - x) <= _tolerance && System.Math.Abs(aNode.Coordinates[1] - y) <= _tolerance)
        {
          _domain.SetError(string.Format("Node {0} has the same coordinates than Node {1}", aNode.Number, number));
          return false;
        }
      }

      // Only the first node added gets the flag, whatever its number; the flag is cleared right
      // after.
      _domain.Nodes.Put(number, new Node(number, _domain, x, y, _isFirstNode));
      _isFirstNode = false;
      return true;
    }

    /// <summary>
    /// Add a material using the properties of its fields.
    /// </summary>
    /// <param name="number">Number of the material, starting from 1.</param>
    /// <param name="E">Young Modulus in Pascals [kg.m⁻¹.s⁻²]</param>
    /// <param name="rho">density in [kg.m⁻³]</param>
    /// <param name="nu">Poisson ratio</param>
    /// <returns>return true if all goes well.</returns>
    public bool AddMaterial(int number, double E, double rho, double nu)
    {
      if (_domain.Materials.Includes(number))
      {
        _domain.SetError(string.Format("Material {0} already defined", number));
        return false;
      }

      // Nu is not range-checked; only E and rho must be positive.
      if (E <= 0.0 || rho <= 0.0)
      {
        _domain.SetError("Young Modulus and Density must be greater than 0.0");
        return false;
      }

      // The trailing 1.0 is passed unchanged to every material made here.
      _domain.Materials.Put(number, new Material(number, _domain, E, nu, rho, 1.0));
      return true;
    }

    /// <summary>
    /// Create and add an element.
    /// </summary>
    /// <param name="number">Number of the element, starting from 1.</param>
    /// <param name="pointGauss">Number of integration points in the element.</param>
    /// <param name="materialNumber">A valid material number from the vector Materials.</param>
    /// <param name="node1Number">A valid node number from the vector Nodes corresponding to the middle node on the first edge.</param>
    /// <param name="node2Number">A valid node number from the vector Nodes corresponding to the middle node on the second edge.</param>
    /// <param name="node3Number">A valid node number from the vector Nodes corresponding to the middle node on the third edge.</param>
    /// <param name="node4Number">A valid node number from the vector Nodes corresponding to the middle node on the forth edge.</param>
    /// <returns>return true if all goes well.</returns>
    public bool AddElement(int number, int pointGauss, int materialNumber,
      int node1Number, int node2Number, int node3Number, int node4Number)
    {
      // The domain does the validation and records any error text itself; this method only reports
      // false.
      if (!_domain.CheckIfElementCanBeAdded(number, pointGauss, materialNumber,
        node1Number, node2Number, node3Number, node4Number))
      {
        return false;
      }

      // PointGauss is used for validation only; the 4-node element always fixes its own Gauss
      // point count at 4.
      _domain.Elements.Put(number, new PlateStVenant4N(number, _domain,
        materialNumber, node1Number, node2Number, node3Number, node4Number));
      return true;
    }

    /// <summary>
    /// Create and add an element.
    /// </summary>
    /// <param name="number">Number of the element, starting from 1.</param>
    /// <param name="pointGauss">Number of integration points in the element.</param>
    /// <param name="materialNumber">A valid material number from the vector Materials.</param>
    /// <param name="node1Number">A valid node number from the vector Nodes corresponding to the middle node on the first edge.</param>
    /// <param name="node2Number">A valid node number from the vector Nodes corresponding to the middle node on the second edge.</param>
    /// <param name="node3Number">A valid node number from the vector Nodes corresponding to the middle node on the third edge.</param>
    /// <returns>return true if all goes well.</returns>
    public bool AddElement(int number, int pointGauss, int materialNumber,
      int node1Number, int node2Number, int node3Number)
    {
      // PointGauss is only checked here; the 3-node element chooses its own integration points.
      if (!_domain.CheckIfElementCanBeAdded(number, pointGauss, materialNumber,
        node1Number, node2Number, node3Number))
      {
        return false;
      }

      _domain.Elements.Put(number, new PlateStVenant3N(number, _domain,
        materialNumber, node1Number, node2Number, node3Number));
      return true;
    }

    /// <summary>
    /// Analyze the section 
    /// </summary>
    public bool RunAnalysis()
    {
      // Any error recorded earlier, such as a duplicate node or bad material, blocks the analysis
      // until the calculator is rebuilt.
      if (this.ErrorInformation != "")
      {
        return false;
      }

      // Checks the node/element numbering before assembly; a failure leaves its text in
      // ErrorInformation.
      if (!_domain.CheckNumerotation())
      {
        return false;
      }

      // Carving must come before solving, because the solve works on the carved system.
      _domain.CarveYourself();
      return _domain.SolveYourself();
    }
  }
}
