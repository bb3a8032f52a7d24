/*
 * Read-only view of a system: its numeric Id and its name.
 */
namespace Reliable.BusinessDomains.Users.PermittedSystems
{

	public interface ISystemInfo
	{
		int Id { get; }

		string SystemName { get; }
	}

}
