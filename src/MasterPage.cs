/*
 * Builds the app's root master-detail page: a transparent menu list bound to MenuViewModel fills
 * the master pane, and a navigation stack starting at SearchTermsPage fills the detail pane.
 * Tapping a menu entry closes the pane and, by the entry's Name, opens a URI, pushes a ContactPage
 * onto the detail stack, or shows the terms alert. On appearing it shows any startup warnings
 * once, and while SearchTermsPage is on top the back button clears the search instead of popping.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using BrareLix.ViewModels;
using BrareLix;
using BrareLix.Models;
using BrareLix.Helpers;

namespace BrareLix
{
	public class MasterPage : MasterDetailPage
	{
		ListView DetailOptions;

		/// <summary>
		/// Warnings passed in by the caller, or null for none; the caller's own list is emptied
		/// after display, so a later OnAppearing doesn't repeat them.
		/// </summary>
		List<string> startupAlerts;
		MenuViewModel ViewModel
		{
			get { return BindingContext as MenuViewModel; }
		}
			
		public MasterPage(List<string> StartupAlerts = null)
		{	
			startupAlerts = StartupAlerts;
			BindingContext = new MenuViewModel ();

			var scrollView = new ScrollView
				{ 
					VerticalOptions = LayoutOptions.FillAndExpand, 
					Orientation = ScrollOrientation.Vertical,
				};

			DetailOptions = new ListView ();
			// ViewModel casts BindingContext, so it must be assigned above before this line;
			// entries added to the ObservableCollection later still show.
			DetailOptions.ItemsSource = ViewModel.ListMenu;
			DetailOptions.ItemTemplate = new DataTemplate (typeof(CustomMenuCell));
			DetailOptions.RowHeight = Device.OnPlatform<int> (60,60,60);
			DetailOptions.BackgroundColor =  Color.FromRgba (0, 0, 0, 0);
			DetailOptions.SeparatorColor = Color.FromRgba (0, 0, 0, 0);
			DetailOptions.ItemTapped += ListOptions_ItemTapped;

			scrollView.Content = new StackLayout {Children = { DetailOptions } };

			Master = new ContentPage { 
				Icon = Device.OnPlatform( "hamburgericon.png", null, null),
				Title = "Dangerous Goods", 
				BackgroundColor =  Device.OnPlatform(
					Color.Black,
					Color.Black.MultiplyAlpha(0.7),
					Color.Black),
				Padding = new Thickness (10, Device.OnPlatform<int>(30,15,15), 10, 10),
				Content = scrollView 
			};

			Detail = new NavigationPage (new SearchTermsPage()) {
				BarTextColor = Color.White,
				BarBackgroundColor = Color.FromHex("#EE1B2E"),
			};

		}

		protected override void OnAppearing ()
		{
			base.OnAppearing ();
			// Only the exact text "No" shows the alert; it is then set to "Yes" so it won't show
			// again.
			if (Settings.TermsAndConditionsDisplayed == "No") 
			{
				DisplayAlert ("Terms & Conditions", AppResources.TermsAndConditions, "OK");
				Settings.TermsAndConditionsDisplayed = "Yes";
			}

			if (startupAlerts != null)
			{
				foreach (string alert in startupAlerts) 
				{
					// DisplayAlert returns a Task that isn't awaited, so the loop doesn't wait for
					// the user to dismiss each alert.
					DisplayAlert ("WARNING", alert, "OK");
				}
				startupAlerts.Clear ();
			}
		}

		protected override bool OnBackButtonPressed ()
		{
			// If the detail page is a NavigationPage (this is the case for SearchTermsPage)...
			NavigationPage navigationPage = this.Detail as NavigationPage;
			// The exact type comparison means a subclass of SearchTermsPage would not get the
			// clear-search behaviour.
			if (navigationPage != null && navigationPage.CurrentPage.GetType () == typeof(SearchTermsPage)) { 
				// If this is the SearchTermsPage, the back button press should clear the search box.
				(navigationPage.CurrentPage as SearchTermsPage)?.ClearSearch ();
				// Return true to stop the OS from attempting to pop the back stack.
				return true;
			}

			// If the detail page is not a NavigationPage or this is not the SearchTermsPage,
			// allow the OS to issue a back stack pop.
			return base.OnBackButtonPressed ();
		}

		private void ListOptions_ItemTapped (object sender, ItemTappedEventArgs e)
		{
			Menu p = e.Item as Menu;
			// Entries are matched on their displayed Name, so these strings must stay identical to
			// the labels in MenuViewModel; a non-Menu item gives null and matches no case.
			switch (p?.Name)
			{
				case "CYNENIX Website":
					IsPresented = false;					
					Device.OpenUri(new Uri(AppResources.DGURL));
					break;
					
				case "Share on Facebook":
					IsPresented = false;
					Device.OpenUri (new Uri (AppResources.FacebookShareURL));
					break;
				
				case "Share on Twitter":
					IsPresented = false;
					Device.OpenUri (new Uri (AppResources.TwitterShareURL));
					break;

				case "Submit Feedback":
					IsPresented = false;
					// Pushes onto the detail NavigationPage's stack with an empty initial text;
					// PushAsync isn't awaited.
					Detail.Navigation.PushAsync (new ContactPage (""));
					break;

				case "Least Wanted Items":
					IsPresented = false;
					Device.OpenUri (new Uri (AppResources.LeastWantedURL));
					break;
				
				case "Terms & Conditions":
					IsPresented = false;
					DisplayAlert ("Terms & Conditions", AppResources.TermsAndConditions, "OK");
					break;
			}

			// Set selected item back to null/empty
			DetailOptions.SelectedItem = null;
		}
	}

}
