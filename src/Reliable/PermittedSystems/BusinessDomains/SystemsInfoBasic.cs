/*
 * Plain settable implementation of ISystemInfo, with no checks on its values.
 */
namespace Reliable.BusinessDomains.Users.PermittedSystems
{

	public class SystemsInfoBasic : ISystemInfo
	{
		public int Id { get; set; }

		public string SystemName { get; set; }
	}

}
