/*
 * Wraps a list of site sessions presized to the given capacity; callers fill it through
 * SiteSessions, which returns the live list.
 */
using System.Collections;

namespace Ralnevio.Triceps.Replicator.Core.Statistics
{
	public class ReplicationSessionInfo 
	{
		private ArrayList _siteSessions;

		/// <param name="capacity"></param>
		public ReplicationSessionInfo(int capacity)
		{
			_siteSessions=new ArrayList(capacity);
		}

		public ArrayList SiteSessions
		{
			get {return _siteSessions;}
		}
	}
}
