using System;
using System.Linq;

using LanteNor.Fem.Arrays;
using LanteNor.Fem.LoadFunctions;
using LanteNor.Fem.Loads;
using LanteNor.Fem.TimeIntegration;

namespace LanteNor.Fem
{
  public partial class SectionCalculator
  {
    /// <summary>
    /// Create a stress problem from text file input, used for testing only
    /// </summary>
    /// <param name="testFileNameIn">text file in, used for testing only</param>
    public void TestFile(string testFileNameIn)
    {
      // Output goes beside the input with an .out extension; for example "a.txt" becomes "a.out".
      string testFileNameOut = System.IO.Path.ChangeExtension(testFileNameIn, "out");
      // Replaces the domain built in the constructor, including its default load and time
      // function.
      _domain = new DomainTorsion(testFileNameIn, testFileNameOut);
      bool isBoundaryConditionGiven = false;

      // verifiy if test problem has boundary condition
      foreach (Node n in _domain.Nodes)
      {
        foreach (Dof dof in n.Dofs)
        {
          if (dof.HasBoundaryCondition)
          {
            isBoundaryConditionGiven = true;
            break;
          }
        }

        if (isBoundaryConditionGiven) 
        {
          break; 
        }
      }

      // Without a fixed dof the torsion system is singular, so the run stops here instead of
      // solving.
      if (!isBoundaryConditionGiven)
      {
        Console.WriteLine("Boundary Condition is missing on at least one node");
        Console.WriteLine("Try replacing \"*\" with \"bcOnDof1 1 *\" at the end of the line of node 1");
        Console.WriteLine("Program will end");
        Console.ReadLine();
        // Exit code 0 ends the whole process, even though the input was missing data.
        Environment.Exit(0);
      }

      _domain.CarveYourself();
      _domain.SolveYourself();
    }
  }
}
