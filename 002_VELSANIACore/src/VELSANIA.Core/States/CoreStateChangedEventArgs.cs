using System;
using VELSANIA.Core.Error;

namespace VELSANIA.Core.States
{
	public class CoreStateChangedEventArgs : EventArgs
	{
		public BaseCoreState CurrentState { get; private set; }

		public BaseCoreState PreviousState { get; private set; }

		/// <summary>
		/// The error of the change; the new state's error when none is given.
		/// </summary>
		public ErrorData ErrData { get; private set; }

		public bool IsCancelled { get; set; }

		public CoreStateChangedEventArgs(ErrorData err, BaseCoreState current, BaseCoreState previous)
		{
			CurrentState = current;
			PreviousState = previous;
			ErrData = err ?? (current != null ? current.Error : null);
		}
	}
}
