/*
 * Declares the questions asked about which systems a user may reach on a given site, answered as
 * booleans or as a queryable set that can be filtered further.
 */
using System.Linq;

namespace Reliable.BusinessDomains.Users.PermittedSystems
{

	public interface IPermittedSystemsAccessor
	{
		bool CheckIfUserHasAccessToEachSystem(int siteId, int userId, int[] systemIds);

		bool CheckIfUserHasAccessToSystem(int siteId, int userId, int systemId);

		bool CheckUserHasUnrestrictedAccess(int siteId, int userId);

		IQueryable<ISystemInfo> GetPermittedSystems(int siteId, int userId);
	}

}
