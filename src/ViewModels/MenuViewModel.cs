/*
 * Supplies the fixed list of six side-menu entries, each with an icon file, a label and a target
 * page type.
 */
using System.Collections.ObjectModel;
using BrareLix.Models;
using BrareLix;

using Xamarin.Forms;
namespace BrareLix.ViewModels
{
	public class MenuViewModel : ViewModelBase
	{
		public ObservableCollection<Menu> ListMenu { get; set; }

		public MenuViewModel () 
		{
			// MasterPage chooses each entry's action by comparing Name, so renaming a label here
			// leaves its tap with no action; every entry names SearchTermsPage as its target type.
			ListMenu = new ObservableCollection<Menu>
			{
				new Menu
				{
					Image = "website.png",
					Name = "CYNENIX Website",
					TargetType = typeof(SearchTermsPage)
				},
				new Menu
				{
					Image = "facebook.png",
					Name = "Share on Facebook",
					TargetType = typeof(SearchTermsPage)
				},
				new Menu
				{
					Image = "twitter.png",
					Name = "Share on Twitter",
					TargetType = typeof(SearchTermsPage)
				},
				new Menu
				{
					Image = "feedback.png",
					Name = "Submit Feedback",
					TargetType = typeof(SearchTermsPage)
				},
				new Menu
				{
					Image = "leastwanted.png",
					Name = "Least Wanted Items",
					TargetType = typeof(SearchTermsPage)
				},
				new Menu
				{
					Image = "termsandconditions.png",
					Name = "Terms & Conditions",
					TargetType = typeof(SearchTermsPage)
				}
			};
		}
	}
}
