using System;
using Xamarin.Forms;
using BrareLix.ViewModels;
using BrareLix;
using BrareLix.Models;
using BrareLix.Helpers;
using BrareLix.Behaviors;

namespace BrareLix
{
	

	/// <summary>
	/// Search screen. Typing filters terms live, tapping a term either lists its clarified versions
	/// or opens its details, and when nothing matches, a message with a feedback button is shown.
	/// </summary>
	public class SearchTermsPage : ContentPage
	{
		SearchViewModel searchViewModel;
		SearchBar searchBar;
		ListView listView;

		public SearchTermsPage()
		{
			Title = Device.OnPlatform ("Dangerous Goods",
				"Dangerous Goods", null);


			searchViewModel = new SearchViewModel (App.DBService);


			this.BackgroundColor = Color.Black;

			// Wire up the IsBusy property to the loading indicator control
			this.SetBinding (ContentPage.IsBusyProperty, new Binding ("IsBusy", source: searchViewModel));

			var submitBtn = new Button () {
				Text = "  Submit  ",
				BackgroundColor = Color.Black.MultiplyAlpha(0.0),
				BorderColor = Color.White,
				TextColor = Color.White,
				HorizontalOptions = LayoutOptions.Center,
				BorderRadius = 10,
				BorderWidth = 2,
			};
			submitBtn.Clicked += (object sender, EventArgs args) => {
				// The current search text is handed to the feedback page, so an unfound item is
				// submitted as typed.
				Navigation.PushAsync(new ContactPage(searchBar.Text));
			};

			var termNotFoundContainer = new StackLayout () {
				 Margin = new Thickness(5,5),
				Orientation = StackOrientation.Vertical,
				BackgroundColor = Color.Black.MultiplyAlpha (0.9),
				Children = {
					new Label(){ Text = "Item cannot be found.",
						FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
						FontAttributes = FontAttributes.Bold,
						HorizontalTextAlignment = TextAlignment.Center,
						TextColor = Color.White
					},
					new Label(){ Text = "Please check the spelling of the item searched and try again.",
						FontAttributes = FontAttributes.Bold,
						HorizontalTextAlignment = TextAlignment.Center,
						TextColor = Color.White
					},
					new Label(){ Text = "You might also try other terms that have a similar meaning. If you still cannot find your item, you may submit your request to CYNENIX for consideration.",
						HorizontalTextAlignment = TextAlignment.Center,
						TextColor = Color.White
					},
					submitBtn
				},
			};
			// The not-found panel covers the list area and is shown only while the view model
			// reports TermNotFound.
			termNotFoundContainer.SetBinding (StackLayout.IsVisibleProperty, new Binding ("TermNotFound", 
				source:searchViewModel));
			// Setup Search Bar
			searchBar = new SearchBar () {
				Placeholder = "Search for your item here",
				BackgroundColor = Color.Black,
				HeightRequest = 60,
			};	
			// Limits typed input to 100 characters before it reaches the filter.
			searchBar.Behaviors.Add (new MaxLengthSearchBarBehavior () { MaxLength = 100 });

			searchBar.TextChanged += (object sender, TextChangedEventArgs e) => {
				// Every keystroke replaces the results with a new filtered source. This includes
				// clearing the text through ClearSearch, which sets Text to null.
				listView.ItemsSource = searchViewModel.FilteredTerms (e.NewTextValue);
			};

			// Setup Results List

			listView = new ListView (ListViewCachingStrategy.RecycleElement) {
				BackgroundColor = Color.Black.MultiplyAlpha (0.3),
				SeparatorColor = Color.FromHex ("#EE1B2E"), 
			};
			listView.ItemTemplate = new DataTemplate (typeof(CustomSearchCell));
			listView.ItemTemplate.SetBinding (CustomSearchCell.TextProperty, "DisplayTerm");
			listView.ItemTemplate.SetValue (CustomSearchCell.TextColorProperty, Color.White);
			listView.ItemTemplate.SetValue (CustomSearchCell.BackgroundColorProperty, Color.Black.MultiplyAlpha (0.9));	
			listView.Footer = "";

			listView.ItemTapped += (sender, e) => {
				if (e.Item != null) 
				{
					SearchModel searchModel = e.Item as SearchModel;

					// A non-zero ClarifyTermId means the term is ambiguous. The tapped model
					// itself then becomes the list source, so the user picks among its versions
					// instead of opening details.
					if (searchModel.ClarifyTermId != 0) // This term has multiple versions to select from
					{
						(sender as ListView).ItemsSource = searchModel; // Override ListView.ItemsSource to display list of Clarify Terms
					}
					else // Found the correct item
					{
						// Details are looked up by DisplayItemId, not by the tapped term's own id.
						ItemDetailsPage itemDetailsPage = new ItemDetailsPage (searchModel.DisplayItemId);
						Navigation.PushAsync (itemDetailsPage);
					}
				}
			};

			// Create container with relative layout to hold the results list and the not-found message.
			var backGroundGrid = new RelativeLayout ();
			// Offsetting by 10 and narrowing by 20 leaves a 10-unit margin on each side. For
			// example, a 360-wide parent gives a 340-wide list at x = 10.
			backGroundGrid.Children.Add (listView,
				Constraint.Constant (10),  // X coordinate
				null, 	// Y Coordinate	 	
				Constraint.RelativeToParent ((parent) => { // Width
					return parent.Width-20;
				}), 
				Constraint.RelativeToParent ((parent) => { // Height
					return parent.Height-5;
				})); 
			// With no X or Y constraint, the message sits at the parent's origin and fills the
			// same area as the list, drawing on top of it.
			backGroundGrid.Children.Add (termNotFoundContainer,
				null, // X coordinate
				null, 	// Y Coordinate
				Constraint.RelativeToParent ((parent) => { // Width
					return parent.Width;
				}), 
				Constraint.RelativeToParent ((parent) => { // Height
					return parent.Height;
				})); 		

		   // Create a grid to contain the search box, and then the backGroundGrid.
		   Grid mainGrid = new Grid {
				RowSpacing = 0,
				ColumnSpacing = 0,
				ColumnDefinitions = {
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
				},
				RowDefinitions = {
					new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }, // Search Box
					new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }, // Result container
					new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
				}	
			};	

			// Add search bar to Grid (top row)
			mainGrid.Children.Add (searchBar, 0, 0);

			// Place the background grid (and all contained items within it) after the search bar.
			mainGrid.Children.Add (backGroundGrid, 0, 1);

			// Create first relative layout to hold the following items
			var mainRelativeLayout = new RelativeLayout ();
			// Create background image with CYNENIX logo.
			var backGroundImage = new Image{ Source = "background.png" };
			// Children are layered in insertion order: the background first, then the crest, then
			// the search grid on top.
			mainRelativeLayout.Children.Add (backGroundImage, Constraint.Constant (0), Constraint.Constant (0), 
				Constraint.RelativeToParent (parent => { return parent.Width; }),
				Constraint.RelativeToParent (parent => { return parent.Height; }));
			// Create crest image.
			var cynenixCrest = new Image{ Source = "casacrest.png", Scale = 0.6 };
			mainRelativeLayout.Children.Add (cynenixCrest, Constraint.Constant (0), Constraint.Constant (0), 
				Constraint.RelativeToParent (parent => { return parent.Width; }),
				Constraint.RelativeToParent (parent => { return parent.Height; }));
			// Add Container for search box and list to "float" on top of the background image and logo.
			mainRelativeLayout.Children.Add (mainGrid, Constraint.Constant (0), Constraint.Constant (0), 
				Constraint.RelativeToParent (parent => { return parent.Width; }),
				Constraint.RelativeToParent (parent => { return parent.Height; }));

			{
				// The three actions run for iOS, Android and Windows Phone respectively. Only
				// Android wraps the layout in a filling StackLayout.
				Device.OnPlatform (
					 () => { 
							Content = mainRelativeLayout;
					},
					 () => { // Android
							var wphonestack = new StackLayout();
							wphonestack.Padding = new Thickness (0);
							wphonestack.Orientation = StackOrientation.Vertical;
							wphonestack.VerticalOptions = LayoutOptions.FillAndExpand;
						wphonestack.Children.Add (mainRelativeLayout);
							Content = wphonestack;							
					},
					 () => { // Windows Phone
						Content = mainRelativeLayout;
					}
				   );
			} 
			
		}

		/// <summary>
		/// Called by MasterPage when the back button is pressed. Setting the text to null triggers
		/// TextChanged, which refreshes the list.
		/// </summary>
		public void ClearSearch()
		{
			if (searchBar != null)
			{
				searchBar.Text = null;
			}
		}
	} 
}
