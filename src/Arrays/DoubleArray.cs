using System.Collections.Generic;
using System.IO;
using System.Linq;

using LanteNor.Fem.Matrices;

namespace LanteNor.Fem.Arrays
{
  /// <summary>
  /// A vector of doubles, indexed from 0.
  /// </summary>
  internal class DoubleArray : List<double>
  {
    public DoubleArray()
    {
    }

    /// <summary>
    /// A vector of n zeros.
    /// </summary>
    public DoubleArray(int n)
      : base(new double[n])
    {
    }

    public double CalculateMean()
    {
      return this.Average();
    }

    /// <summary>
    /// Adds value to each entry.
    /// </summary>
    public void Adds(double value)
    {
      for (int i = 0; i < Count; i++)
      {
        this[i] += value;
      }
    }

    /// <summary>
    /// Writes one line an entry: its 1-based position and its value.
    /// </summary>
    public void PrintYourself(StreamWriter swriter)
    {
      for (int i = 0; i < Count; i++)
      {
        swriter.WriteLine((i + 1).ToString().PadLeft(8) + this[i].ToString("0.00000e00").PadLeft(20));
      }
    }

    /// <summary>
    /// Multiplies each entry by factor, in place, and returns this array.
    /// </summary>
    public DoubleArray Scale(double factor)
    {
      for (int i = 0; i < Count; i++)
      {
        this[i] *= factor;
      }

      return this;
    }

    /// <summary>
    /// A new array, anArray times factor; anArray is left as it is.
    /// </summary>
    public static DoubleArray Scale(DoubleArray anArray, double factor)
    {
      DoubleArray result = new DoubleArray();
      result.AddRange(anArray);
      return result.Scale(factor);
    }

    /// <summary>
    /// r·this, or rᵀ·this when transpose is set.
    /// </summary>
    public DoubleArray RotatedWith(DoubleMatrix r, bool transpose)
    {
      if (!transpose)
      {
        return r.Multiply(this);
      }

      DoubleArray result = new DoubleArray(r.NumberOfColumns);
      for (int i = 0; i < r.NumberOfRows; i++)
      {
        for (int j = 0; j < r.NumberOfColumns; j++)
        {
          result[j] += r[i, j] * this[i];
        }
      }

      return result;
    }
  }
}
