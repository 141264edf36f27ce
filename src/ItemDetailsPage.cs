/*
 * Builds a scrolling details page for one item. A view model is created from the item id and
 * becomes the binding context, so the name, conditions and quantity labels take their text from
 * it. The restriction rows are built once in the constructor from the view model's Restrictions
 * list rather than bound, so later changes to that list aren't shown. Each row shows an icon and a
 * description and opens a restriction page when tapped. Each section heading shares its value's
 * visibility binding, so the two appear or disappear together.
 */
using Xamarin.Forms;
using BrareLix.Converters;
using BrareLix.Controls;
using BrareLix.Models;
using BrareLix.ViewModels;

namespace BrareLix
{
    public class ItemDetailsPage : ContentPage
    {
        ItemDetailsViewModel viewModel { get; set; }
        public ItemDetailsPage(int DisplayItemId)
        {
            BindingContext = viewModel = new ItemDetailsViewModel(DisplayItemId);
            // Device.OnPlatform takes the iOS, Android and Windows Phone values in that order, so
            // only Android gets a title here; the other platforms get null.
            Title = Device.OnPlatform(null, "Dangerous Goods", null);
            BackgroundColor = Color.Black;

            var nameLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Start,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White
            };
            nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));


            var idsStacklayout = new StackLayout
            {
                Margin = new Thickness(10),
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            // Rows reflect the list as it stands when the view model's constructor returns; an
            // empty list leaves this layout with no children.
            foreach (Restriction restriction in viewModel.Restrictions)
            {
                StackLayout innerlayout = new StackLayout() { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.StartAndExpand};

                // A fixed 35 by 35 size keeps the icons the same size whatever the image, so
                // descriptions line up.
                Image restimage = new Image { Source = restriction.image, WidthRequest = 35, HeightRequest = 35 };

                var descriptionLabel = new Label
                {
                    Text = restriction.description,
                    TextColor = Color.White
                };

                innerlayout.Children.Add(restimage);
                innerlayout.Children.Add(descriptionLabel);

                // Tapping the row opens the restriction's own page.
                var rowTap = new TapGestureRecognizer();
                // The lambda captures the loop variable; since C# 5 each foreach iteration has its
                // own variable, so each row opens its own restriction rather than the last one.
                rowTap.Tapped += (sender, e) => Navigation.PushAsync(new RestrictionDetailsPage { BindingContext = new RestrictionViewModel(restriction) });
                innerlayout.GestureRecognizers.Add(rowTap);

                idsStacklayout.Children.Add(innerlayout);


            }

            var conditionsTitleLabel = new Label
            {
                Text = "Conditions",
                FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold
            };
            // The heading's visibility depends on the Conditions text, not on its own fixed text,
            // so it hides along with an empty conditions value.
            conditionsTitleLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding() { Path = "Conditions", Converter = new IsNOTNullOrWhiteSpaceToBoolConverter() });

            var conditionsTextDetectorLabel = new LabelTextDetector
            {
                Margin = new Thickness(10, 0, 0, 0),
                TextColor = Color.White
            };

            conditionsTextDetectorLabel.SetBinding(Label.TextProperty, new Binding("Conditions"));
            conditionsTextDetectorLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding() { Path = "Conditions", Converter = new IsNOTNullOrWhiteSpaceToBoolConverter() });

            // The top margin of 10 separates the quantity section from the conditions text above
            // it.
            var quantityTitleLabel = new Label
            {
                Margin = new Thickness(0, 10, 0, 0),
                Text = "Quantity Limit",
                FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold
            };
            quantityTitleLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding() { Path = "Quantity", Converter = new IsNOTNullOrWhiteSpaceToBoolConverter() });

            var quantityValueLabel = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                TextColor = Color.White
            };
            quantityValueLabel.SetBinding(Label.TextProperty, new Binding("Quantity"));
            quantityValueLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding() { Path = "Quantity", Converter = new IsNOTNullOrWhiteSpaceToBoolConverter() });

            var stackLayout = new StackLayout
            {
                Padding = new Thickness(10),
                Children = {
                    nameLabel,
                    idsStacklayout,
                    conditionsTitleLabel,
                    conditionsTextDetectorLabel,
                    quantityTitleLabel,quantityValueLabel
                }
            };

            // Wrapping the stack in a ScrollView lets long conditions text or many restriction
            // rows scroll instead of being clipped.
            Content = new ScrollView { Content = stackLayout };
        }
    }
}
