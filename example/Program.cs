/*
 * Seeds a freshly recreated SQLite file with three users, two systems and one access row granting
 * user 2 system 1. It then prints each user's answers from PermittedSystemsAccessor, edits that
 * access row and prints the stored table. Program also provides both lookups the accessor is built
 * with: the site's systems come from the shared static database, and roles come back null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using RCWebViewDBLibrary.Database_Accessors;
using RCWebViewDBLibrary.Models;

using Reliable.BusinessDomains.EnterpriseSites;
using Reliable.BusinessDomains.Users.PermittedSystems;
using Reliable.DataPersistence.Users.PermittedSystems;

namespace Reliable.Example
{

	public class Program : ISiteConfigurationAccessor, IRolesSystemsDataAccessor
	{
		private static readonly DatabaseAccessor database = new DatabaseAccessor("Data Source=example.db");

		public static void Main()
		{
			// The database is deleted first so that the fixed Ids seeded below cannot collide with
			// rows left by an earlier run.
			database.Database.EnsureDeleted();
			database.Database.EnsureCreated();
			database.AddRange(
				new Users { Id = 1, UserID = "Admin" },
				new Users { Id = 2, UserID = "operator" },
				new Users { Id = 3, UserID = "visitor" },
				new Systems { Id = 1, SystemName = "Heating" },
				new Systems { Id = 2, SystemName = "Doors" },
				new SystemAccess { UserId = 2, SystemId = 1 });
			database.SaveChanges();
			var context = new PermittedSystemsContext(database);
			// Two separate Program instances serve as the site configuration and the roles source;
			// they share state only through the static database.
			var accessor = new PermittedSystemsAccessor(context, new Program(), new Program());
			foreach (var user in context.Users.ToList())
			{
				Console.WriteLine($"{user.UserID}: Doors {accessor.CheckIfUserHasAccessToSystem(1, user.Id, 2)}, both {accessor.CheckIfUserHasAccessToEachSystem(1, user.Id, new[] { 1, 2 })}, unrestricted {accessor.CheckUserHasUnrestrictedAccess(1, user.Id)}, permitted {string.Join(", ", accessor.GetPermittedSystems(1, user.Id).Select(sys => sys.SystemName))}");
			}

			// Moves the seeded row from system 1 to system 2.
			context.SystemAccessMap.First().SystemId = 2;
			context.SaveChanges();
			// A new DatabaseAccessor on the same file reads the table, so the output shows what
			// was saved rather than tracked entities.
			Console.WriteLine(string.Join(", ", new DatabaseAccessor("Data Source=example.db").GetTable<SystemAccess>().Select(row => $"user {row.UserId}: system {row.SystemId}")));
		}

		/// <summary>
		/// Ignores siteId, so every Systems row counts as on the site.
		/// </summary>
		public IEnumerable<ISystemInfo> GetAllSystemsOnSite(int siteId) => database.GetTable<Systems>()
			.Select(sys => new SystemsInfoBasic { Id = sys.Id, SystemName = sys.SystemName });

		public IQueryable<ISystemInfo> GetRolesPermittedSystemsForUser(int userId) => null;
	}

}
