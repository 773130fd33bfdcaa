/*
 * Holds the number, end time and increment of one time step. It asks the domain's time integration
 * scheme whether a new left-hand side is needed, whether this is the current step and whether it
 * is the last.
 */
namespace LanteNor.Fem.TimeIntegration
{
	// All knowledge about steps times and related computations for a given step are to be dealt with by
	//	objects of this class. No computation should take place here, though.

	internal class TimeStep : FemComponent
	{
		//----- members -----
		//-------------------
		protected double _time;  // time at the end of the step
		protected double _deltaT;  // time increment dt

		//----- methods -----
		//-------------------
		// constructors
		public TimeStep(int n, Domain aDomain, double dt) : base(n, aDomain)
		{
			_deltaT = dt;
			// A first step starts at zero, so it ends at dt.
			_time = _deltaT;
		}
		public TimeStep(Domain aDomain, TimeStep stepN, double dt) : base(stepN.Number + 1, aDomain)
		{
			_deltaT = dt;
			// Steps chain: after a step ending at 0.5, a dt of 0.25 gives the next number and an
			// end time of 0.75.
			_time = stepN.Time + dt;
		}
		public TimeStep(DomainTorsion domainTorsion) : base(1, domainTorsion)
		{
			// A torsion domain gets a single step, number 1, of unit length.
			_deltaT = 1;
			_time = 1;
		}

		// computations
		public bool RequiresNewLhs()
		{
			return _domain.TimeIntegrationScheme.RequiresNewLhsAt(this);
		}

		//----- methods from FemComponent -----
		//-------------------------------------
		protected override string ClassName
		{
			get
			{
				return "TimeStep";
			}
		}

		//----- properties -----
		//----------------------
		public double Time
		{
			get
			{
				return _time;
			}
		}
		public double TimeIncrement
		{
			get
			{
				return _deltaT;
			}
		}
		public bool IsNotTheLastStep
		{
			get
			{
				// Steps are numbered from 1 with no gaps, so the last step's number equals the
				// step count.
				return _number != _domain.TimeIntegrationScheme.TimeSteps.Count;
			}
		}
		public bool IsTheCurrentTimeStep
		{
			get
			{
				return this == _domain.TimeIntegrationScheme.CurrentStep;
			}
		}
	}
}
