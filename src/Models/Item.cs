/*
 * A goods list item, stored as a SQLite row keyed by Id, with flags for where it may be carried.
 */
using SQLite;

namespace BrareLix.Models
{
	public class Item
	{
		[PrimaryKey]
		public int Id { get; set; }
		public string Name { get; set; }
		public string Conditions { get; set; }
		public string Quantity { get; set; }
		public bool CarryOn { get; set; }
		public bool Checked { get; set; }
		public bool SecurityItem { get; set; }
	}
}
