/*
 * Reads and writes tagged text in LargeData entities bound to one session; both methods find
 * records through GetLargeData by that session and tag, so text saved under a tag is what GetData
 * returns for it.
 */
using System;
using Ralnevio.Common.ExtensionMethods;
using Ralnevio.Triceps.Core.Entities;

namespace Ralnevio.Triceps.Core.DBHelpers
{
	public class LargeDataHelper
	{
		private readonly EntityDomainTriceps _domain;
        public static LargeDataHelper DefaultLargeDataHelper;
        public readonly EntitySecureBase Session;

		public LargeDataHelper(EntityDomainTriceps domainService, EntitySecureBase session)
		{
			_domain = domainService ?? throw new ArgumentNullException("domainService");
			Session = session ?? throw new ArgumentNullException("session");
		}

		public string GetData(string tag)
		{
			// Returns null when no record exists for the tag.
			return _domain.GetLargeData(Session, tag)?.Data;
		}

		public void SaveData(string tag, string data)
		{
			var ld = _domain.GetLargeData(Session, tag);
			// A missing record is created and bound to the session and its security group; an
			// existing one is overwritten in place.
			if (ld.IsNull())
			{
				ld = _domain.Create<LargeData>();
				ld.SecurityGroup = Session.SecurityGroup;
				ld.Tag = tag;
				ld.Reference = Session;
			}
			ld.Data = data;
			ld.Store();
		}
	}
}
