/*
 * A searchable term, stored as a SQLite row keyed by Id.
 */
using SQLite;

namespace BrareLix.Models
{
	public class TermModel
	{
		[PrimaryKey]
		public int Id { get; set; }
		public string Term { get; set; }
	}
}
