using System.Collections.Generic;
using System.IO;

namespace LanteNor.Fem.Arrays
{
  /// <summary>
  /// Values keyed by a degree-of-freedom character, such as a load's conditions.
  /// </summary>
  internal class DoubleDictionary : Dictionary<char, double>
  {
    /// <summary>
    /// Writes one line an entry: its key and its value.
    /// </summary>
    public void PrintYourself(StreamWriter swriter)
    {
      foreach (KeyValuePair<char, double> entry in this)
      {
        swriter.WriteLine("   " + entry.Key + " = " + entry.Value.ToString("0.00000e00"));
      }
    }
  }
}
