namespace LanteNor.Fem.Numberers
{
  /// <summary>
  /// Numbers the equations of a domain in node order.
  /// </summary>
  internal static class EquationNumberer
  {
    /// <summary>
    /// Each free dof gets the next equation number, from 1; a dof held by a boundary condition
    /// gets 0. Returns the number of equations.
    /// </summary>
    public static int NumberEquationsOf(Domain aDomain)
    {
      int numberOfEquations = 0;
      foreach (Node node in aDomain.Nodes)
      {
        foreach (Dof dof in node.Dofs)
        {
          dof.EquationNumber = dof.HasBoundaryCondition ? 0 : ++numberOfEquations;
        }
      }

      return numberOfEquations;
    }
  }
}
