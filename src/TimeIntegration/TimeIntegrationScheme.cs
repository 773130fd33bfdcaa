/*
 * Holds the time steps of an analysis, in order, and which of them is the current one.
 */
using System.Collections.Generic;

namespace LanteNor.Fem.TimeIntegration
{
	internal abstract class TimeIntegrationScheme
	{
		//----- members -----
		//-------------------
		protected List<TimeStep> _timeSteps = new List<TimeStep>();  // step n at index n-1
		private int _currentStepIndex;

		//----- methods -----
		//-------------------
		public abstract bool RequiresNewLhsAt(TimeStep stepN);

		// The next step becomes the current one; after the last, the first does again, ready for
		// another analysis.
		public void UpdateYourself()
		{
			_currentStepIndex = (_currentStepIndex + 1) % _timeSteps.Count;
		}

		//----- properties -----
		//----------------------
		public List<TimeStep> TimeSteps
		{
			get
			{
				return _timeSteps;
			}
		}
		public TimeStep CurrentStep
		{
			get
			{
				return _timeSteps[_currentStepIndex];
			}
		}
	}
}
