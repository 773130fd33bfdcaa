/*
 * A list numbered from 1 whose slots may be null, so components can be stored by number with gaps:
 * Put fills slot i and pads with null slots up to it, Includes reports whether slot i holds an
 * object, and PrintYourself lists every slot.
 */
using System.Collections.Generic;
using System.IO;

namespace LanteNor.Fem.Arrays
{
  /// <summary>
  /// List of FEM, FemComponent or FemNode
  /// </summary>
  internal class FEMList<T> : List<T> where T : FemComponent
  {
    /// <summary>
    /// initialize a FEM list of n object equal to null
    /// </summary>
    /// <param name="n">number of object required</param>
    public FEMList(int n)
      : base(n)
    {
      // Filling the list with nulls makes Count equal n, so slots 1 to n can be set by index
      // straight away.
      for (int i = 0; i < n; i++)
      {
        Add(default(T));
      }
    }

    public void GrowTo(int newSize)
    {
      Capacity = newSize;
      for (int i = Count; i < newSize; i++)
      {
        Add(default(T));
      }
    }

    public bool Includes(int i)
    {
      if (i > Count)
      {
        return false;
      }

      return this[i - 1] != null;
    }

    public void PrintYourself(StreamWriter swriter)
    {
      if (swriter != null)
      {
        swriter.WriteLine("list of components of Size " + Count.ToString());

        for (int i = 0; i < Count; i++)
        {
          if (this[i] == null)
          {
            swriter.WriteLine((i + 1).ToString() + "  Nil ");
          }
          else
          {
            swriter.WriteLine((i + 1).ToString() + "  " + this[i].ToString());
          }
        }
      }
    }

    /// <summary>
    /// Number i is stored at index i - 1; with Count 3, Put(4, x) appends, while Put(6, x) first
    /// pads indexes 3 to 5 with null and then sets index 5.
    /// </summary>
    public void Put(int i, T anObject)
    {
      if (i - 1 == Count)
      {
        Add(anObject);
      }
      else
      {
        if (Count < i)
        {
          GrowTo(i);
        }

        this[i - 1] = anObject;
      }
    }

    public bool IsEmpty { get { return Count == 0; } }

    public bool IsNotEmpty { get { return Count != 0; } }
  }
}
