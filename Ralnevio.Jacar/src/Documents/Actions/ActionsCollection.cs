using System;
using Elvezo.ComponentModel;

namespace Ralnevio.Jacar.Documents.Actions
{
	/// <summary>
	/// The actions a document offers, gathered from its actions providers.
	/// </summary>
	[Serializable]
	public class ActionsCollection : BindingCollection
	{
		public int Add(object action)
		{
			return List.Add(action);
		}

		public void AddRange(ActionsCollection actions)
		{
			foreach (object action in actions) Add(action);
		}
	}
}
