/*
 * Holds one node's initial values, keyed by a degree-of-freedom character, and can write them to a
 * report.
 */
using System.IO;

namespace LanteNor.Fem.Loads
{
    // Initial condition for a node.
    internal class InitialCondition : Load
    {
        public InitialCondition(int i, Domain d)
            : base(i, d)
        {
        }

        public double Give(char u)
        {
            // An unset degree of freedom reads as 0.0, so callers cannot tell an unset value from
            // an explicit zero without calling HasConditionOn.
            return HasConditionOn(u) ? _conditions[u] : 0.0;
        }

        public bool HasConditionOn(char u)
        {
            return _conditions.ContainsKey(u);
        }

        public void PrintYourself(StreamWriter swriter)
        {
            // A null writer makes this method write nothing.
            if (swriter == null) return;
            swriter.WriteLine($"Initial condition {_number}\ninitial values :");
            if (_conditions != null)
                _conditions.PrintYourself(swriter);
            else
                swriter.WriteLine("   NULL");
        }
    }
}
