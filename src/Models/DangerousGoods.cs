using System.Collections.Generic;

namespace BrareLix.Models
{
	/// <summary>The web service's goods list. The lists stay null when the service sent nothing.</summary>
	public class DangerousGoods
	{
		public List<Item> items { get; set; }
		public List<TermModel> terms { get; set; }
		public List<TermItem> termItems { get; set; }
	}
}
