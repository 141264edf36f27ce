/*
 * Builds a list cell showing, left to right, an image bound to the row's Image property and a
 * white label bound to its Name property, with the label text vertically centred.
 */
using Xamarin.Forms;

namespace BrareLix
{
    public class CustomMenuCell : ViewCell
    {
        public CustomMenuCell()
        {
            var image = new Image {
                HorizontalOptions = LayoutOptions.Start,
            };
            image.SetBinding(Image.SourceProperty, new Binding("Image"));
            // Scale is a render transform, so the image is drawn at 80% without changing the space
            // the layout gives it.
            image.Scale = 0.8;

            var label = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                TextColor = Color.White
            };
            label.SetBinding(Label.TextProperty, "Name");

            var layout = new StackLayout { Orientation = StackOrientation.Horizontal };
            layout.Children.Add(image);
            layout.Children.Add(label);

            View = layout;
        }
    }
}
