/*
 * Declares how to get the systems on a site, each as an ISystemInfo.
 */
using System.Collections.Generic;

using Reliable.BusinessDomains.Users.PermittedSystems;

namespace Reliable.BusinessDomains.EnterpriseSites
{

	public interface ISiteConfigurationAccessor
	{
		IEnumerable<ISystemInfo> GetAllSystemsOnSite(int siteId);
	}

}
