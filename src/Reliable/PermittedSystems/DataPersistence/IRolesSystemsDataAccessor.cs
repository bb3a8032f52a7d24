/*
 * Declares the source of the systems a user's roles permit; PermittedSystemsAccessor treats a null
 * result as having no role data.
 */
namespace Reliable.DataPersistence.Users.PermittedSystems
{

	public interface IRolesSystemsDataAccessor
	{
		System.Linq.IQueryable<Reliable.BusinessDomains.Users.PermittedSystems.ISystemInfo> GetRolesPermittedSystemsForUser(int userId);
	}

}
