namespace BrareLix.Models
{
	/// <summary>Links a term to its item, or to a clarified term. 0 stands for none.</summary>
	public class TermItem
	{
		public int termId { get; set; }
		public int clarifiedTermId { get; set; }
		public int itemId { get; set; }
	}
}
