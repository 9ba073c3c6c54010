/*
 * Carries an integer id and a parameter array as event data; the constructor sets both once and
 * the read-only properties return them, with the array reference kept as passed.
 */
#region Using Directives

using System;

#endregion

namespace Ralnevio.Jacar.Schedule
{
	public class ScheduledJobEventArgs : EventArgs
	{
		#region Private Data Members

		private int _id;
		private object[] _parameters;

		#endregion

		#region Public Constructors

		public ScheduledJobEventArgs(int id, object[] parameters)
		{
			this._id = id;
			this._parameters = parameters;
		}

		#endregion

		#region Public Properties

		public int Id
		{
			get { return this._id; }
		}

		public object[] Parameters
		{
			get { return this._parameters; }
		}

		#endregion
	}
}
