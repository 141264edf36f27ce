using System.Collections.ObjectModel;

namespace BrareLix.Models
{
	/// <summary>
	/// A matched term, holding the entries it leads to: its item, or the clarified versions of an
	/// ambiguous term. The search page lists these entries when the term is tapped.
	/// </summary>
	public class SearchModel : ObservableCollection<SearchModel>
	{
		public SearchModel(string term, string displayTerm, int displayItemId, int clarifyTermId)
		{
			Term = term;
			DisplayTerm = displayTerm;
			DisplayItemId = displayItemId;
			ClarifyTermId = clarifyTermId;
		}

		public string Term { get; }
		public string DisplayTerm { get; }
		public int DisplayItemId { get; }
		public int ClarifyTermId { get; }
	}
}
