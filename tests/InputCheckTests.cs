/*
 * These tests drive SectionCalculator through its Add methods and RunAnalysis, checking each
 * boolean result and the exact text in ErrorInformation. Most tests start from a fresh calculator
 * built by Square, because a recorded error stays in ErrorInformation and blocks every later
 * analysis. The last test runs a valid rectangle twice and requires the second run to give
 * identical results.
 */
using System;
using System.IO;

using LanteNor.Fem;

namespace LanteNor.Fem.Tests
{
  public class InputCheckTests
  {
    public InputCheckTests()
    {
      // Console input becomes an empty reader, so any read from it during a test gets end of input
      // at once.
      Console.SetIn(new StringReader(""));
    }

    /// <summary>
    /// Material 1 and the nodes 1 to 4 of a unit square.
    /// </summary>
    private static SectionCalculator Square()
    {
      SectionCalculator calculator = new SectionCalculator();
      Assert.True(calculator.AddMaterial(1, 2.1e11, 7850, 0.3));
      Assert.True(calculator.AddNode(1, 0, 0));
      Assert.True(calculator.AddNode(2, 1, 0));
      Assert.True(calculator.AddNode(3, 1, 1));
      Assert.True(calculator.AddNode(4, 0, 1));
      return calculator;
    }

    [Fact]
    public void ABadInputIsReportedAndNothingIsAnalysed()
    {
      SectionCalculator calculator = Square();
      Assert.True(calculator.AddElement(1, 4, 1, 1, 2, 3, 4));

      // Node number 2 is already taken, so the node is refused even though (5, 5) is a new
      // position.
      Assert.False(calculator.AddNode(2, 5, 5));

      Assert.Equal("Node 2 already defined", calculator.ErrorInformation);
      // The refused node's error blocks the analysis, so Area keeps its value of 0.0.
      Assert.False(calculator.RunAnalysis());
      Assert.Equal(0.0, calculator.Area);
    }

    [Fact]
    public void MaterialsAndNodesAreChecked()
    {
      SectionCalculator calculator = Square();
      Assert.False(calculator.AddMaterial(1, 2.1e11, 7850, 0.3));
      Assert.Equal("Material 1 already defined", calculator.ErrorInformation);

      calculator = Square();
      Assert.False(calculator.AddMaterial(2, 0, 7850, 0.3));
      Assert.Equal("Young Modulus and Density must be greater than 0.0", calculator.ErrorInformation);

      calculator = Square();
      // The new node is 1e-10 away from node 3 at (1, 1), inside the default tolerance on both
      // axes. The message names the existing node first.
      Assert.False(calculator.AddNode(5, 1, 1 + 1e-10));
      Assert.Equal("Node 3 has the same coordinates than Node 5", calculator.ErrorInformation);

      calculator = Square();
      // The tolerance 1e-12 is smaller than the 1e-10 gap, so the same node is accepted.
      calculator.Tolerance = 1e-12;
      Assert.True(calculator.AddNode(5, 1, 1 + 1e-10));
      Assert.Equal("", calculator.ErrorInformation);
    }

    [Fact]
    public void ElementsNeedTheirMaterialNodesNumberAndGaussRule()
    {
      (Func<SectionCalculator, bool> add, string error)[] cases =
      {
        (c => c.AddElement(1, 4, 2, 1, 2, 3, 4), "Material 2 of element 1 is not defined"),
        (c => c.AddElement(1, 3, 1, 1, 2, 5), "Node 5 of element 1 is not defined"),
        (c => c.AddElement(1, 4, 1, 1, 2, 3, 4) && c.AddElement(1, 3, 1, 1, 2, 3), "Element 1 already defined"),
        (c => c.AddElement(1, 4, 1, 1, 2, 3), "Element 1 has 4 Gauss points; its shape has rules for 3, 7, 13 only"),
        (c => c.AddElement(1, 7, 1, 1, 2, 3, 4), "Element 1 has 7 Gauss points; its shape has rules for 4, 9, 16 only"),
      };
      // In the third case the first AddElement succeeds and the second fails through the &&, so
      // only the duplicate's error is checked.
      foreach ((Func<SectionCalculator, bool> add, string error) in cases)
      {
        SectionCalculator calculator = Square();
        Assert.False(add(calculator));
        Assert.Equal(error, calculator.ErrorInformation);
      }

      foreach (int points in new[] { 3, 7, 13 })
      {
        Assert.True(Square().AddElement(1, points, 1, 1, 2, 3));
      }

      foreach (int points in new[] { 4, 9, 16 })
      {
        Assert.True(Square().AddElement(1, points, 1, 1, 2, 3, 4));
      }
    }

    [Fact]
    public void NumberingGapsAndEmptyMeshesAreRefused()
    {
      SectionCalculator calculator = Square();
      Assert.False(calculator.RunAnalysis());
      Assert.Equal("No element defined", calculator.ErrorInformation);

      calculator = new SectionCalculator();
      calculator.AddMaterial(1, 2.1e11, 7850, 0.3);
      calculator.AddNode(1, 0, 0);
      calculator.AddNode(2, 1, 0);
      // Node 3 is never added, and AddNode and AddElement both accept the gap. Only the numbering
      // check in RunAnalysis reports it.
      calculator.AddNode(4, 1, 1);
      calculator.AddNode(5, 0, 1);
      Assert.True(calculator.AddElement(1, 4, 1, 1, 2, 4, 5));
      Assert.False(calculator.RunAnalysis());
      Assert.Equal("Node 3 is missing", calculator.ErrorInformation);

      calculator = Square();
      Assert.True(calculator.AddElement(2, 4, 1, 1, 2, 3, 4));
      // Element 2 is stored alone, so GetElements holds one entry and the missing element 1 is
      // caught by the analysis.
      Assert.Single(calculator.GetElements());
      Assert.False(calculator.RunAnalysis());
      Assert.Equal("Element 1 is missing", calculator.ErrorInformation);

      Domain domain = new Domain();
      InvalidOperationException thrown = Assert.Throws<InvalidOperationException>(() => domain.SetError("thrown"));
      Assert.Equal("thrown", thrown.Message);
    }

    [Fact]
    public void ASecondAnalysisGivesTheSameProperties()
    {
      SectionCalculator calculator = SectionCalculatorTests.Rectangle(4, 2);
      Assert.True(calculator.RunAnalysis());
      double[] first = { calculator.Area, calculator.Qx, calculator.Ixc, calculator.Iyc, calculator.Jt, calculator.Cw, calculator.AlphaY };

      Assert.True(calculator.RunAnalysis());

      // The comparison is exact, so the first analysis must leave nothing behind that changes the
      // second one's results.
      Assert.Equal(first, new[] { calculator.Area, calculator.Qx, calculator.Ixc, calculator.Iyc, calculator.Jt, calculator.Cw, calculator.AlphaY });
    }
  }
}
