/*
 * xUnit tests of PermittedSystemsAccessor against a SQLite file seeded with one user, three
 * systems and four access rows. The test class is itself the site configuration and the roles
 * source handed to the accessor, so a test steers role data by assigning the roles field before it
 * calls the accessor. xUnit creates a new instance for each test, so every test gets its own file
 * and seed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using RCWebViewDBLibrary.Database_Accessors;
using RCWebViewDBLibrary.Models;

using Reliable.BusinessDomains.EnterpriseSites;
using Reliable.BusinessDomains.Users.PermittedSystems;
using Reliable.DataPersistence.Users.PermittedSystems;

using Xunit;

namespace Reliable.Tests
{

	public class PermittedSystemsAccessorTests : ISiteConfigurationAccessor, IRolesSystemsDataAccessor
	{
		/// <summary>
		/// A GUID-named file per instance keeps tests from seeing each other's rows.
		/// </summary>
		private readonly string connectionString = $"Data Source={Guid.NewGuid()}.db";
		private readonly DatabaseAccessor database;
		private readonly PermittedSystemsAccessor accessor;
		/// <summary>
		/// Stays null unless a test sets it, so most tests run with no role data.
		/// </summary>
		private IQueryable<ISystemInfo> roles;

		public PermittedSystemsAccessorTests()
		{
			this.database = new DatabaseAccessor(connectionString);
			// The user gets key 1 from SQLite. The rows for user 3 refer to no Users row, and the
			// last of them has no SystemId.
			database.AddRange(
				new Users { UserID = "aDmIn" },
				new Systems { Id = 1, SystemName = "Heating" },
				new Systems { Id = 2, SystemName = "Lighting" },
				new Systems { Id = 3, SystemName = "Doors" },
				new SystemAccess { UserId = 1, SystemId = 1 },
				new SystemAccess { UserId = 3, SystemId = 1 },
				new SystemAccess { UserId = 3, SystemId = 2 },
				new SystemAccess { UserId = 3 });
			database.SaveChanges();
			this.accessor = new PermittedSystemsAccessor(new PermittedSystemsContext(database), this, this);
		}

		/// <summary>
		/// Projects Ids only, leaving SystemName null, and ignores siteId.
		/// </summary>
		public IEnumerable<ISystemInfo> GetAllSystemsOnSite(int siteId) => database.GetTable<Systems>()
			.Select(sys => new SystemsInfoBasic { Id = sys.Id });

		public IQueryable<ISystemInfo> GetRolesPermittedSystemsForUser(int userId) => roles;

		[Fact]
		public void AccessToSystemComesFromTheUsersRows()
		{
			Assert.True(accessor.CheckIfUserHasAccessToSystem(1, 3, 2));
			Assert.False(accessor.CheckIfUserHasAccessToSystem(1, 3, 3));
		}

		[Fact]
		public void AccessToEachSystemNeedsEveryOne()
		{
			Assert.True(accessor.CheckIfUserHasAccessToEachSystem(1, 3, new[] { 1, 2 }));
			Assert.False(accessor.CheckIfUserHasAccessToEachSystem(1, 3, new[] { 1, 3 }));
		}

		[Fact]
		public void AdminAndUsersWithoutRowsAreUnrestricted()
		{
			Assert.True(accessor.CheckUserHasUnrestrictedAccess(1, 1));
			Assert.True(accessor.CheckUserHasUnrestrictedAccess(1, 2));
		}

		[Fact]
		public void RolesTakeThePlaceOfTheUsersRows()
		{
			// Roles 3, 4 and 5 leave out system 1, which user 3 has a row for, so the test expects
			// roles to override the user's rows.
			roles = new[] { 3, 4, 5 }.Select(id => new SystemsInfoBasic { Id = id }).AsQueryable();
			Assert.False(accessor.CheckIfUserHasAccessToSystem(1, 3, 1));
			// Both an empty role set and one holding all three site systems are expected to count
			// as unrestricted.
			roles = new SystemsInfoBasic[0].AsQueryable();
			Assert.True(accessor.CheckUserHasUnrestrictedAccess(1, 3));
			roles = GetAllSystemsOnSite(1).AsQueryable();
			Assert.True(accessor.CheckUserHasUnrestrictedAccess(1, 3));
		}

		[Fact]
		public void PermittedSystemsAreTheUsersOrElseAllOnTheSite()
		{
			// User 3's rows for systems 1 and 2 give these names, and the row with no SystemId is
			// expected to add nothing. User 2 has no rows, so all three site systems are expected.
			Assert.Equal(new[] { "Heating", "Lighting" }, accessor.GetPermittedSystems(1, 3).Select(sys => sys.SystemName).OrderBy(name => name));
			Assert.Equal(3, accessor.GetPermittedSystems(1, 2).Count());
		}

		[Fact]
		public void SaveChangesStoresAnEditedRow()
		{
			var context = new PermittedSystemsContext(database);
			// Moves the row for system 2 to system 3. A second DatabaseAccessor on the same file
			// then confirms the change was written, not only tracked.
			context.SystemAccessMap.First(row => row.SystemId == 2).SystemId = 3;
			context.SaveChanges();
			Assert.True(new DatabaseAccessor(connectionString).GetTable<SystemAccess>().Any(row => row.SystemId == 3));
		}
	}

}
