using System;

using LanteNor.Fem.Arrays;

namespace LanteNor.Fem.Matrices
{
  /// <summary>
  /// A dense matrix of doubles, indexed from 0.
  /// </summary>
  internal class DoubleMatrix
  {
    private double[,] _values;

    /// <summary>
    /// A matrix of zeros.
    /// </summary>
    public DoubleMatrix(int rows, int columns)
    {
      _values = new double[rows, columns];
    }

    public double this[int i, int j]
    {
      get { return _values[i, j]; }
      set { _values[i, j] = value; }
    }

    public int NumberOfRows { get { return _values.GetLength(0); } }

    public int NumberOfColumns { get { return _values.GetLength(1); } }

    /// <summary>
    /// Adds factor·aMatrix to this matrix, in place.
    /// </summary>
    public void Add(DoubleMatrix aMatrix, double factor)
    {
      for (int i = 0; i < NumberOfRows; i++)
      {
        for (int j = 0; j < NumberOfColumns; j++)
        {
          _values[i, j] += factor * aMatrix[i, j];
        }
      }
    }

    /// <summary>
    /// this·aMatrix
    /// </summary>
    public DoubleMatrix Multiply(DoubleMatrix aMatrix)
    {
      DoubleMatrix result = new DoubleMatrix(NumberOfRows, aMatrix.NumberOfColumns);
      for (int i = 0; i < NumberOfRows; i++)
      {
        for (int k = 0; k < NumberOfColumns; k++)
        {
          for (int j = 0; j < aMatrix.NumberOfColumns; j++)
          {
            result[i, j] += _values[i, k] * aMatrix[k, j];
          }
        }
      }

      return result;
    }

    /// <summary>
    /// this·anArray
    /// </summary>
    public DoubleArray Multiply(DoubleArray anArray)
    {
      DoubleArray result = new DoubleArray(NumberOfRows);
      for (int i = 0; i < NumberOfRows; i++)
      {
        for (int j = 0; j < NumberOfColumns; j++)
        {
          result[i] += _values[i, j] * anArray[j];
        }
      }

      return result;
    }

    /// <summary>
    /// rᵀ·this·r, for example a stiffness turned to other axes or BᵀDB.
    /// </summary>
    public DoubleMatrix RotatedWith(DoubleMatrix r)
    {
      DoubleMatrix thisR = Multiply(r);
      DoubleMatrix result = new DoubleMatrix(r.NumberOfColumns, r.NumberOfColumns);
      for (int k = 0; k < r.NumberOfRows; k++)
      {
        for (int i = 0; i < r.NumberOfColumns; i++)
        {
          for (int j = 0; j < r.NumberOfColumns; j++)
          {
            result[i, j] += r[k, i] * thisR[k, j];
          }
        }
      }

      return result;
    }

    public DoubleMatrix GiveInverse()
    {
      return Invert(out double determinant);
    }

    public double GiveDeterminant()
    {
      Invert(out double determinant);
      return determinant;
    }

    /// <summary>
    /// Gauss-Jordan elimination with partial pivoting of a square matrix; the determinant is the
    /// product of the pivots, its sign turned at each row swap.
    /// </summary>
    private DoubleMatrix Invert(out double determinant)
    {
      int n = NumberOfRows;
      double[,] a = (double[,])_values.Clone();
      DoubleMatrix inverse = new DoubleMatrix(n, n);
      for (int i = 0; i < n; i++)
      {
        inverse[i, i] = 1.0;
      }

      determinant = 1.0;
      for (int k = 0; k < n; k++)
      {
        int p = k;
        for (int i = k + 1; i < n; i++)
        {
          if (Math.Abs(a[i, k]) > Math.Abs(a[p, k]))
          {
            p = i;
          }
        }

        if (p != k)
        {
          determinant = -determinant;
          for (int j = 0; j < n; j++)
          {
            (a[k, j], a[p, j]) = (a[p, j], a[k, j]);
            (inverse[k, j], inverse[p, j]) = (inverse[p, j], inverse[k, j]);
          }
        }

        double pivot = a[k, k];
        determinant *= pivot;
        if (pivot == 0.0)
        {
          // A singular matrix: its determinant is 0 and it has no inverse.
          return inverse;
        }

        for (int j = 0; j < n; j++)
        {
          a[k, j] /= pivot;
          inverse[k, j] /= pivot;
        }

        for (int i = 0; i < n; i++)
        {
          double factor = a[i, k];
          if (i == k || factor == 0.0)
          {
            continue;
          }

          for (int j = 0; j < n; j++)
          {
            a[i, j] -= factor * a[k, j];
            inverse[i, j] -= factor * inverse[k, j];
          }
        }
      }

      return inverse;
    }
  }
}
