/*
 * One line of an item's details: image file, heading and text.
 */
namespace BrareLix.Models
{
	public class Restriction
	{
		public string image { get; set; }
		public string title { get; set; }
		public string description { get; set; }
	}
}
