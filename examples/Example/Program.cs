// Analyses a 2 x 1 rectangle of 8 x 4 quads through SectionCalculator's public calls and prints
// its properties; given a file name, runs SectionCalculator.TestFile on that file instead.
using System;

using LanteNor.Fem;

SectionCalculator calculator = new SectionCalculator();
if (args.Length > 0)
{
  calculator.TestFile(args[0]);
  return;
}

int columns = 8, rows = 4;
calculator.AddMaterial(1, 2.1e11, 7850, 0.3);
for (int j = 0; j <= rows; j++)
{
  for (int i = 0; i <= columns; i++)
  {
    calculator.AddNode(j * (columns + 1) + i + 1, 2.0 * i / columns, 1.0 * j / rows);
  }
}

for (int j = 0; j < rows; j++)
{
  for (int i = 0; i < columns; i++)
  {
    int n1 = j * (columns + 1) + i + 1;
    calculator.AddElement(j * columns + i + 1, 4, 1, n1, n1 + 1, n1 + columns + 2, n1 + columns + 1);
  }
}

if (!calculator.RunAnalysis())
{
  Console.WriteLine("Analysis failed: " + calculator.ErrorInformation);
  return;
}

foreach (string name in new[] { "Area", "Qx", "Qy", "Ix", "Iy", "Ixy", "Xc", "Yc", "Ixc", "Iyc", "Ixyc",
  "Ixp", "Iyp", "Phi", "Rx", "Ry", "Jt", "Qw", "Iw", "Ixw", "Iyw", "Xs", "Ys", "Xo", "Yo", "Cw",
  "AlphaX", "AlphaY", "ShearAreaX", "ShearAreaY" })
{
  Console.WriteLine("{0,-10} {1,14:G6}", name, typeof(SectionCalculator).GetProperty(name).GetValue(calculator));
}
