// Stand-in for RCWebViewDBLibrary: its database accessor, on EF Core and SQLite.
using System.Linq;

using Microsoft.EntityFrameworkCore;

using RCWebViewDBLibrary.Models;

namespace RCWebViewDBLibrary.Database_Accessors
{

	public interface IDatabaseAccessor
	{
		IQueryable<T> GetTable<T>() where T : class;

		void SubmitChanges();
	}

	public class DatabaseAccessor : DbContext, IDatabaseAccessor
	{
		public DatabaseAccessor(string connectionString)
			: base(new DbContextOptionsBuilder().UseSqlite(connectionString).Options)
		{
			Database.EnsureCreated();
		}

		public IQueryable<T> GetTable<T>() where T : class => Set<T>();

		public void SubmitChanges() => SaveChanges();

		protected override void OnModelCreating(ModelBuilder modelBuilder)
		{
			modelBuilder.Entity<Users>();
			modelBuilder.Entity<Systems>();
			modelBuilder.Entity<SystemAccess>();
		}
	}

}
