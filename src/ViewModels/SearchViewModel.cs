using System.Collections.ObjectModel;
using BrareLix.Models;

namespace BrareLix.ViewModels
{
	public class SearchViewModel : ViewModelBase
	{
		readonly ITermStore store;
		bool termNotFound;

		public SearchViewModel(ITermStore store)
		{
			this.store = store;
		}

		/// <summary>True when a non-blank search text found no term.</summary>
		public bool TermNotFound
		{
			get { return termNotFound; }
			set { SetField(ref termNotFound, value, "TermNotFound"); }
		}

		/// <summary>Returns a new list at once and fills it with the terms matching the text.</summary>
		public ObservableCollection<SearchModel> FilteredTerms(string searchText)
		{
			var terms = new ObservableCollection<SearchModel>();
			Fill(terms, searchText);
			return terms;
		}

		async void Fill(ObservableCollection<SearchModel> terms, string searchText)
		{
			if (string.IsNullOrWhiteSpace(searchText))
			{
				TermNotFound = false;
				return;
			}
			IsBusy = true;
			try
			{
				foreach (var term in await store.GetSearchTermsAsync(searchText))
					terms.Add(term);
				TermNotFound = terms.Count == 0;
			}
			finally
			{
				IsBusy = false;
			}
		}
	}
}
