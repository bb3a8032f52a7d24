// Stand-in for RCWebViewDBLibrary: its models.
namespace RCWebViewDBLibrary.Models
{

	public class Users
	{
		public int Id { get; set; }

		public string UserID { get; set; }
	}

	public class Systems
	{
		public int Id { get; set; }

		public string SystemName { get; set; }
	}

	public class SystemAccess
	{
		public int Id { get; set; }

		public int UserId { get; set; }

		public int? SystemId { get; set; }
	}

}
