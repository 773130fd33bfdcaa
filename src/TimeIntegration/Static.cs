/*
 * A static analysis: one step of unit length, which assembles the left-hand side.
 */
namespace LanteNor.Fem.TimeIntegration
{
	internal class Static : TimeIntegrationScheme
	{
		//----- constructors -----
		//------------------------
		public Static(Domain aDomain)
		{
			_timeSteps.Add(new TimeStep(1, aDomain, 1.0));
		}

		//----- methods -----
		//-------------------
		public override bool RequiresNewLhsAt(TimeStep stepN)
		{
			return stepN.Number == 1;
		}
	}
}
