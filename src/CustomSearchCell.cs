/*
 * A list cell that shows one label whose text, text color and background color follow the cell's
 * own bindable properties, so setting or binding those properties on the cell restyles its label.
 */
using Xamarin.Forms;

namespace BrareLix
{
    public class CustomSearchCell : ViewCell
    {
        /// <summary>
        /// Color.Default as the default leaves the label on its platform default color until a
        /// value is set.
        /// </summary>
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create("TextColor", typeof(Color), typeof(CustomSearchCell), Color.Default);
		 
        public static readonly BindableProperty BackgroundColorProperty =
            BindableProperty.Create("BackgroundColor", typeof(Color), typeof(CustomSearchCell), Color.Default);
		 
        public static readonly BindableProperty TextProperty =
			BindableProperty.Create("Text", typeof(string), typeof(CustomSearchCell), default(string));

        public Color TextColor {
			get { return (Color)GetValue(TextColorProperty); }
			set { SetValue(TextColorProperty, value); }
		}

		public Color BackgroundColor {
			get { return (Color)GetValue(BackgroundColorProperty); }
			set { SetValue(BackgroundColorProperty, value); }
		}

		public string Text {
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

        public CustomSearchCell()
        {
            var cellLabel = new Label();

            // Source = this binds to the cell itself rather than its BindingContext, and each Path
            // must match the name registered in BindableProperty.Create.
            cellLabel.SetBinding(Label.TextColorProperty,
					new Binding { Path = "TextColor", Source = this });

            cellLabel.SetBinding(Label.BackgroundColorProperty,
					new Binding { Path = "BackgroundColor", Source = this });

			cellLabel.SetBinding(Label.TextProperty,
					new Binding { Path = "Text", Source = this });

            cellLabel.VerticalTextAlignment = TextAlignment.Center;
            cellLabel.HorizontalTextAlignment = TextAlignment.Start;

            // The label is the whole visual content of the cell.
            View = cellLabel;
        }


	}
}
