using System;
using SQLite;

namespace BrareLix.Models
{
	/// <summary>One row a completed sync of the goods list.</summary>
	public class Update
	{
		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }
		public DateTime lastUpdated { get; set; }
	}
}
