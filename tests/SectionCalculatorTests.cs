/*
 * Checks SectionCalculator against closed-form section properties by meshing rectangles, an L and
 * a channel on a grid, running RunAnalysis and reading back the results. Mesh numbers the nodes
 * and elements and adds them with material 1, while Rectangle and Lines supply its grid lines.
 * Each test builds its own calculators, so the only shared state is the console input set in the
 * constructor. The last test instead writes a text input file, lets TestFile analyse it, and
 * compares the .out report with a calculator built from the same mesh.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using LanteNor.Fem;
using LanteNor.Fem.Elements;

namespace LanteNor.Fem.Tests
{
  public class SectionCalculatorTests
  {
    /// <summary>
    /// xUnit builds a new instance for each test, so the console input is reset before every test
    /// runs.
    /// </summary>
    public SectionCalculatorTests()
    {
      // DomainTorsion.SolveYourself waits for Enter; an empty input lets it go on.
      Console.SetIn(new StringReader(""));
    }

    /// <summary>
    /// Meshes the cells of a grid whose centres are inside, as quads, or cut into two triangles
    /// along the diagonal from their first to their third node: all of them (cut 1) or every other
    /// one along a row (cut 2). Nodes are numbered from 1 in grid order, x first, with no gap.
    /// </summary>
    internal static SectionCalculator Mesh(double[] xs, double[] ys, Func<double, double, bool> inside, int cut = 0, double nu = 0.3)
    {
      SectionCalculator calculator = new SectionCalculator();
      Assert.True(calculator.AddMaterial(1, 2.1e11, 7850, nu));
      // The bounds checks make cells outside the grid count as empty, so the neighbour queries at
      // i - 1, j - 1 and the last grid line return false instead of indexing out of range.
      bool IsInside(int i, int j) => i >= 0 && j >= 0 && i + 1 < xs.Length && j + 1 < ys.Length
        && inside((xs[i] + xs[i + 1]) / 2, (ys[j] + ys[j + 1]) / 2);
      int[,] numbers = new int[xs.Length, ys.Length];
      int nodes = 0, elements = 0;
      for (int j = 0; j < ys.Length; j++)
      {
        for (int i = 0; i < xs.Length; i++)
        {
          // A grid point becomes a node only if one of the up to four cells around it is inside.
          // Entries of numbers for skipped points stay 0 and are never read, since elements come
          // only from inside cells.
          if (IsInside(i, j) || IsInside(i - 1, j) || IsInside(i, j - 1) || IsInside(i - 1, j - 1))
          {
            numbers[i, j] = ++nodes;
            Assert.True(calculator.AddNode(nodes, xs[i], ys[j]));
          }
        }
      }

      for (int j = 0; j + 1 < ys.Length; j++)
      {
        for (int i = 0; i + 1 < xs.Length; i++)
        {
          // The corners are taken in the order (i, j), (i + 1, j), (i + 1, j + 1), (i, j + 1),
          // which runs counterclockwise when xs and ys ascend.
          int[] n = { numbers[i, j], numbers[i + 1, j], numbers[i + 1, j + 1], numbers[i, j + 1] };
          if (!IsInside(i, j))
          {
            continue;
          }
          else if (cut == 1 || (cut == 2 && i % 2 == 0))
          {
            // With cut 2 only the even columns are split, so a row yields triangle, triangle,
            // quad, and so on. The second argument matches the number of nodes that follow.
            Assert.True(calculator.AddElement(++elements, 3, 1, n[0], n[1], n[2]));
            Assert.True(calculator.AddElement(++elements, 3, 1, n[0], n[2], n[3]));
          }
          else
          {
            Assert.True(calculator.AddElement(++elements, 4, 1, n[0], n[1], n[2], n[3]));
          }
        }
      }

      return calculator;
    }

    internal static double[] Lines(double from, double to, int divisions)
    {
      // Returns divisions + 1 evenly spaced values including both ends; for example, Lines(0, 2,
      // 8) gives 0, 0.25, ..., 2.
      return Enumerable.Range(0, divisions + 1).Select(i => from + (to - from) * i / divisions).ToArray();
    }

    /// <summary>
    /// The 2 x 1 rectangle with its corner at the origin.
    /// </summary>
    internal static SectionCalculator Rectangle(int columns, int rows, int cut = 0, double nu = 0.3)
    {
      return Mesh(Lines(0, 2, columns), Lines(0, 1, rows), (x, y) => true, cut, nu);
    }

    [Fact]
    public void AreaPropertiesOfARectangleOfQuads()
    {
      SectionCalculator calculator = Rectangle(8, 4);

      Assert.True(calculator.RunAnalysis());

      Assert.Equal("", calculator.ErrorInformation);
      // For the 2 x 1 rectangle: Qx = 2 * 0.5 = 1, Qy = 2 * 1 = 2, Ixy = 2 * 0.5 = 1, the centroid
      // is (1, 0.5), Ixc = 2 * 1^3 / 12 = 1/6 and Iyc = 1 * 2^3 / 12 = 2/3. The principal values
      // are these two swapped, larger first, hence Phi = pi / 2. Rx is sqrt(Ixc / A) and Ry is
      // sqrt(Iyc / A).
      double[] expected = { 2, 1, 2, 2.0 / 3, 8.0 / 3, 1, 1, 0.5, 1.0 / 6, 2.0 / 3, 0, 2.0 / 3, 1.0 / 6, Math.PI / 2, Math.Sqrt(1.0 / 12), Math.Sqrt(1.0 / 3) };
      double[] actual = { calculator.Area, calculator.Qx, calculator.Qy, calculator.Ix, calculator.Iy, calculator.Ixy, calculator.Xc, calculator.Yc,
        calculator.Ixc, calculator.Iyc, calculator.Ixyc, calculator.Ixp, calculator.Iyp, calculator.Phi, calculator.Rx, calculator.Ry };
      for (int i = 0; i < expected.Length; i++)
      {
        Assert.Equal(expected[i], actual[i], 1e-12);
      }

      // An L of three 0.05 m squares: its product of inertia, -s^4/3, is far below 0.001 m^4.
      double s4 = Math.Pow(0.05, 4);
      // Only the cell centred at (0.075, 0.075) is outside. With the centroid at (5s/6, 5s/6), Ixc
      // = Iyc = 11s^4/12, so the principal values are 11/12 plus and minus 1/3, in units of s^4.
      SectionCalculator angle = Mesh(Lines(0, 0.1, 2), Lines(0, 0.1, 2), (x, y) => x < 0.05 || y < 0.05);
      Assert.True(angle.RunAnalysis());
      Assert.Equal(-1.0 / 3, angle.Ixyc / s4, 1e-9);
      Assert.Equal(15.0 / 12, angle.Ixp / s4, 1e-9);
      Assert.Equal(7.0 / 12, angle.Iyp / s4, 1e-9);
      Assert.Equal(-3 * Math.PI / 4, angle.Phi, 1e-9);
    }

    [Fact]
    public void TorsionConstantWarpingAndShearCentreOfARectangle()
    {
      SectionCalculator calculator = Rectangle(24, 12);

      Assert.True(calculator.RunAnalysis());

      // The tolerance is 0.5 percent. The shear centre must equal the centroid because the
      // rectangle is symmetric about both of its axes.
      Assert.Equal(0.4586, calculator.Jt, 0.4586 * 0.005);
      Assert.Equal(1.0, calculator.Xs, 1e-9);
      Assert.Equal(0.5, calculator.Ys, 1e-9);
      Assert.Equal(0.0, calculator.Xo, 1e-9);
      Assert.Equal(0.0, calculator.Yo, 1e-9);
      Assert.Equal(0.0204, calculator.Cw, 0.0005);
      Assert.Equal(0.0, calculator.Qw, 1e-9);
      List<double> warping = calculator.GetWarpingDisplacements();
      // There are 25 x 13 grid points, all of them nodes, and the list is indexed by node number
      // minus one.
      Assert.Equal(325, warping.Count);
      Assert.Equal(0.0, warping.Average(), 1e-12);
      // Node (i, j) is number 25 j + i + 1; its mirror across x = 1 is (24 - i, j).
      Assert.True(warping.Max() > 0.01);
      for (int j = 0; j <= 12; j++)
      {
        for (int i = 0; i <= 24; i++)
        {
          Assert.Equal(-warping[25 * j + i], warping[25 * j + 24 - i], 1e-9);
        }
      }
    }

    [Fact]
    public void ShearCentreOfAChannelLiesBeyondItsWeb()
    {
      // Extra lines at 0.05 and at plus or minus 0.95 make the 0.1 thick web (x < 0.1) and flanges
      // (|y| > 0.9) two cells thick.
      double[] xs = new double[] { 0, 0.05 }.Concat(Lines(0.1, 1, 18)).ToArray();
      double[] ys = new double[] { -1, -0.95 }.Concat(Lines(-0.9, 0.9, 18)).Concat(new double[] { 0.95, 1 }).ToArray();
      SectionCalculator calculator = Mesh(xs, ys, (x, y) => x < 0.1 || Math.Abs(y) > 0.9);

      Assert.True(calculator.RunAnalysis());

      // The flanges reach out to x = 1, yet the shear centre is expected about 0.3 to the left of
      // the web's outer face at x = 0. Ys is 0 by symmetry about the x axis.
      Assert.Equal(-0.30, calculator.Xs, 0.015);
      Assert.Equal(0.0, calculator.Ys, 1e-9);
    }

    [Fact]
    public void ShearCoefficientsOfARectangle()
    {
      SectionCalculator calculator = Rectangle(24, 12, nu: 0);
      SectionCalculator withPoisson = Rectangle(24, 12, nu: 0.3);

      Assert.True(calculator.RunAnalysis());
      Assert.True(withPoisson.RunAnalysis());

      // With nu = 0 both coefficients are near 1.2, and each shear area is Area divided by its
      // Alpha. With nu = 0.3 only AlphaY moves noticeably, to about 1.269.
      Assert.Equal(1.198, calculator.AlphaX, 1.198 * 0.01);
      Assert.Equal(1.193, calculator.AlphaY, 1.193 * 0.01);
      Assert.Equal(calculator.Area / calculator.AlphaX, calculator.ShearAreaX, 1e-12);
      Assert.Equal(calculator.Area / calculator.AlphaY, calculator.ShearAreaY, 1e-12);
      Assert.Equal(1.199, withPoisson.AlphaX, 0.006);
      Assert.Equal(1.269, withPoisson.AlphaY, 0.006);
    }

    [Fact]
    public void TrianglesAndMixedMeshes()
    {
      // cut 1 gives 64 triangles, while cut 2 gives 16 split cells and 16 quads, 48 elements in
      // all.
      SectionCalculator triangles = Rectangle(8, 4, cut: 1);
      SectionCalculator mixed = Rectangle(8, 4, cut: 2);

      Assert.True(triangles.RunAnalysis());
      Assert.True(mixed.RunAnalysis());

      foreach (SectionCalculator calculator in new[] { triangles, mixed })
      {
        // Area and inertia come out to 1e-12 on either mesh, while Jt depends on the element
        // shape: about 0.4851 for triangles against 0.4586 for quads.
        Assert.Equal(2.0, calculator.Area, 1e-12);
        Assert.Equal(1.0 / 6, calculator.Ixc, 1e-12);
        Assert.Equal(2.0 / 3, calculator.Iyc, 1e-12);
      }

      Assert.Equal(0.4851, triangles.Jt, 0.4851 * 0.01);
      Assert.Equal(1.0, triangles.Xs, 1e-9);
      Assert.Equal(0.5, triangles.Ys, 1e-9);
      Assert.Equal(0.4752, mixed.Jt, 0.0002);
      List<FemElement> elements = mixed.GetElements();
      Assert.Equal(48, elements.Count);
      // Cell 0 yields triangles (1, 2, 11) and (1, 11, 10), followed by the quad of cell 1; the
      // pattern repeats for cells 2 and 3. Points lists the corner coordinates in node order.
      Assert.Equal(new[] { 3, 3, 4, 3, 3, 4 }, elements.Take(6).Select(e => e.Points.Length));
      Assert.Equal(new[] { 0, 0, 0.25, 0, 0.25, 0.25 }, elements[0].Points.SelectMany(p => p));
      Assert.Equal(new[] { 0.25, 0, 0.5, 0, 0.5, 0.25, 0.25, 0.25 }, elements[2].Points.SelectMany(p => p));
    }

    [Fact]
    public void AnInputFileOfTrianglesIsAnalysedAndReported()
    {
      string input = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
      File.WriteAllLines(input, new[]
      {
        "# 2 x 1 rectangle, each of its two squares cut into two triangles",
        "ConstantFunction 1 value 1 *", "BoundaryCondition 1 loadTimeFunction 1 *", "Static 1 *",
        "Material 1 E 2.1e11 nu 0.3 rho 7850 t 1 *",
        "Node 1 x 0 y 0 bcOnDof1 1 *", "Node 2 x 1 y 0 *", "Node 3 x 2 y 0 *",
        "Node 4 x 0 y 1 *", "Node 5 x 1 y 1 *", "Node 6 x 2 y 1 *",
        "PlateStVenant3N 1 mat 1 n1 1 n2 2 n3 5 *", "PlateStVenant3N 2 mat 1 n1 1 n2 5 n3 4 *",
        "PlateStVenant3N 3 mat 1 n1 2 n2 3 n3 6 *", "PlateStVenant3N 4 mat 1 n1 2 n2 6 n3 5 *",
      });
      // Rectangle(2, 1, cut: 1) numbers nodes and triangles exactly as the file does, so its
      // results serve as the expected report values.
      SectionCalculator expected = Rectangle(2, 1, cut: 1);
      Assert.True(expected.RunAnalysis());

      new SectionCalculator().TestFile(input);

      // TestFile writes its report next to the input, with the extension changed to out.
      string[] output = File.ReadAllLines(Path.ChangeExtension(input, "out"));
      Assert.Contains(output, line => line.StartsWith("Volume;") && line.EndsWith("= 2.000000E+000 m^2"));
      Assert.Contains(output, line => line.StartsWith("IyC;") && line.EndsWith("= 6.666667E-001 m^4"));
      // The lines after the VisualShape heading are read as four numbers, Xs, Ys, Jt and Cw, each
      // compared within a relative tolerance of 1e-6.
      double[] visualShape = output.SkipWhile(line => line != "Properties for VisualShape").Skip(1).Select(double.Parse).ToArray();
      double[] properties = { expected.Xs, expected.Ys, expected.Jt, expected.Cw };
      Assert.Equal(4, visualShape.Length);
      for (int i = 0; i < 4; i++)
      {
        Assert.Equal(properties[i], visualShape[i], 1e-6 * Math.Abs(properties[i]));
      }
    }
  }
}
