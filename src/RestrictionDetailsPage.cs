/*
 * Shows a restriction's image with a Dismiss button that pops the page, plus an extra link button
 * for "Security Item" restrictions. The view is built only when a RestrictionViewModel is set as
 * binding context; until then the page is a plain black background.
 */
using System;
using Xamarin.Forms;
using BrareLix.ViewModels;
using BrareLix.Models;

namespace BrareLix
{
	public class RestrictionDetailsPage : ContentPage
	{
		Restriction restriction { get; set; }

		public RestrictionDetailsPage ()
		{
			this.BackgroundColor = Color.Black;
		}

		protected override void OnBindingContextChanged ()
		{
			base.OnBindingContextChanged ();
			var viewModel = BindingContext as RestrictionViewModel;
			// Each new binding context rebuilds the whole Content from scratch.
			restriction = viewModel.restriction;
			CreateView ();
		}

		void CreateView() 
		{
			Image restrictionImage = new Image { Source = restriction.image };
			Button closeButton = new Button{
				Text = "Dismiss",
				TextColor = Color.White,
				FontAttributes = FontAttributes.Bold
			};
			closeButton.Clicked += OnDismissButtonClicked;

			StackLayout layout = new StackLayout { 
			
				Padding = new Thickness(10, 10, 10, 10),
				Children = {
					restrictionImage,
				}	 
			};

			// An exact, case-sensitive title match decides whether the link button appears between
			// the image and Dismiss.
			if (restriction.title == "Security Item") {
				Button securityLink = new Button {
					Text = "Office Of Transport Security",
					TextColor = Color.White
				};
				securityLink.Clicked += OnSecurityLinkClicked;
				layout.Children.Add (securityLink);
			}

			layout.Children.Add (closeButton);

			Content = layout;
		}

        async void OnDismissButtonClicked(object sender, EventArgs args)
        {
			await Navigation.PopAsync ();
        }

		void OnSecurityLinkClicked(object sender, EventArgs args)
		{
			Device.OpenUri(new Uri("http://travelsecure.infrastructure.gov.au"));
		}

	}
}
