/*
 * Answers whether a user may reach systems on a site. Each public method first asks the role
 * source, and when it returns null the user's SystemAccessMap rows are used instead. A user counts
 * as unrestricted and passes every check in three cases: their UserID is "admin" in any letter
 * case, nothing is permitted, or the role set covers every system on the site. GetPermittedSystems
 * likewise turns an empty permitted set into the site's full system list.
 */
using System;
using System.Linq;

using RCWebViewDBLibrary.Models;

using Reliable.BusinessDomains.EnterpriseSites;
using Reliable.BusinessDomains.Users.PermittedSystems;

namespace Reliable.DataPersistence.Users.PermittedSystems
{

	public class PermittedSystemsAccessor : IPermittedSystemsAccessor
	{
		private readonly PermittedSystemsContext databaseContext;
		private readonly IRolesSystemsDataAccessor rolesSystemsAccess;
		private readonly ISiteConfigurationAccessor siteSystemsAccessor;

		public PermittedSystemsAccessor(
			PermittedSystemsContext databaseContext,
			ISiteConfigurationAccessor siteSystemsAccessor,
			IRolesSystemsDataAccessor rolesSystemsAccess)
		{
			this.databaseContext = databaseContext;
			this.siteSystemsAccessor = siteSystemsAccessor;
			this.rolesSystemsAccess = rolesSystemsAccess;
		}

		/// <summary>
		/// Returns true only if every requested ID is permitted, so an empty systemIds array yields
		/// true. Example: requested {3,5} with permitted {3} gives false.
		/// </summary>
		public bool CheckIfUserHasAccessToEachSystem(int siteId, int userId, int[] systemIds)
		{
			var systemAccess = rolesSystemsAccess.GetRolesPermittedSystemsForUser(userId);

			if (UserHasUnrestrictedAccess(siteId, userId, systemAccess))
			{
				return true;
			}

			if (systemAccess == null)
			{
				// Rows with a null SystemId are filtered out first, so the int cast cannot fail.
				systemAccess = databaseContext.SystemAccessMap
					.Where(sysAccess => sysAccess.UserId == userId && sysAccess.SystemId != null)
					.Select(sa => new SystemsInfoBasic
					{
						Id = (int)sa.SystemId
					});
			}

			return systemIds.All(id => systemAccess.Any(sys => sys.Id == id));
		}

		/// <summary>
		/// Follows the same flow as the multi-system check, for a single ID.
		/// </summary>
		public bool CheckIfUserHasAccessToSystem(int siteId, int userId, int systemId)
		{
			var systemAccess = rolesSystemsAccess.GetRolesPermittedSystemsForUser(userId);

			if (UserHasUnrestrictedAccess(siteId, userId, systemAccess))
			{
				return true;
			}

			if (systemAccess == null)
			{
				systemAccess = databaseContext.SystemAccessMap
					.Where(sysAccess => sysAccess.UserId == userId && sysAccess.SystemId != null)
					.Select(sa => new SystemsInfoBasic
					{
						Id = (int)sa.SystemId
					});
			}

			return systemAccess.Any(sys => sys.Id == systemId);
		}

		public bool CheckUserHasUnrestrictedAccess(int siteId, int userId)
		{
			var systemAccess = rolesSystemsAccess.GetRolesPermittedSystemsForUser(userId);

			return UserHasUnrestrictedAccess(siteId, userId, systemAccess);
		}

		/// <summary>
		/// The database fallback joins Systems to pick up names. If the result is empty, the site's
		/// full system list is returned, matching the rule that nothing recorded means
		/// unrestricted.
		/// </summary>
		public IQueryable<ISystemInfo> GetPermittedSystems(int siteId, int userId)
		{
			var permittedSystems = rolesSystemsAccess.GetRolesPermittedSystemsForUser(userId);

			if (permittedSystems == null)
			{
				permittedSystems = (from sys in databaseContext.Systems
					join sysAccess in databaseContext.SystemAccessMap on sys.Id equals sysAccess.SystemId
					where sysAccess.UserId == userId
					select new SystemsInfoBasic
					{
						Id = sys.Id,
						SystemName = sys.SystemName,
					});
			}

			if (!permittedSystems.Any())
			{
				permittedSystems = siteSystemsAccessor.GetAllSystemsOnSite(siteId).AsQueryable();
			}

			return permittedSystems;
		}

		private bool UserHasUnrestrictedAccess(int siteId, int userId, IQueryable<ISystemInfo> rolesAccess)
		{
			if (IsAdminUser(userId))
			{
				return true;
			}

			if (rolesAccess == null)
			{
				// Without role data, unrestricted means the user has no access rows at all;
				// existing rows are not compared with the site's systems.
				return databaseContext.SystemAccessMap
					.Where(sysAccess => sysAccess.UserId == userId)
					.Any() == false;
			}

			// Example: with site systems {1,2}, roles {1,2,7} give true and roles {1} give false.
			return rolesAccess.Count() == 0
				|| siteSystemsAccessor.GetAllSystemsOnSite(siteId).All(sys => rolesAccess.Any(role => role.Id == sys.Id));
		}

		private bool IsAdminUser(int userId)
		{
			// FirstOrDefault gives 0 when no user matches, so a matching user must also have a
			// positive Id.
			if (databaseContext.Users
				.Where(user => user.Id == userId && user.UserID.ToLower() == "admin")
				.Select(user => user.Id)
				.FirstOrDefault() > 0)
			{
				return true;
			}

			return false;
		}

	}

}
