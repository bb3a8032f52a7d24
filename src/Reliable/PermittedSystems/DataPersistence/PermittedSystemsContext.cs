/*
 * Exposes the access-map, system and user tables of one database accessor as queryables, with a
 * save that forwards to the same accessor.
 */
using System.Linq;
using RCWebViewDBLibrary.Database_Accessors;
using RCWebViewDBLibrary.Models;

namespace Reliable.DataPersistence.Users.PermittedSystems
{

	public class PermittedSystemsContext
	{
		private readonly IDatabaseAccessor databaseAccessor;

		public PermittedSystemsContext(IDatabaseAccessor databaseAccessor)
		{
			this.databaseAccessor = databaseAccessor;
		}

		/// <summary>
		/// Each of these properties calls GetTable anew on every read.
		/// </summary>
		public IQueryable<SystemAccess> SystemAccessMap => databaseAccessor.GetTable<SystemAccess>();

		public IQueryable<Systems> Systems => databaseAccessor.GetTable<Systems>();

		public IQueryable<RCWebViewDBLibrary.Models.Users> Users => databaseAccessor.GetTable<RCWebViewDBLibrary.Models.Users>();

		public void SaveChanges()
		{
			databaseAccessor.SubmitChanges();
		}
	}

}
