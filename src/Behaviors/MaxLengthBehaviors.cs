using Xamarin.Forms;

namespace BrareLix.Behaviors
{
	/// <summary>Cuts text longer than MaxLength back to it.</summary>
	public class MaxLengthBehavior<T> : Behavior<T> where T : InputView
	{
		public int MaxLength { get; set; }

		protected override void OnAttachedTo(T bindable)
		{
			base.OnAttachedTo(bindable);
			bindable.TextChanged += OnTextChanged;
		}

		protected override void OnDetachingFrom(T bindable)
		{
			bindable.TextChanged -= OnTextChanged;
			base.OnDetachingFrom(bindable);
		}

		void OnTextChanged(object sender, TextChangedEventArgs e)
		{
			if (e.NewTextValue != null && e.NewTextValue.Length > MaxLength)
				((T)sender).Text = e.NewTextValue.Substring(0, MaxLength);
		}
	}

	public class MaxLengthEntryBehavior : MaxLengthBehavior<Entry> { }

	public class MaxLengthEditorBehavior : MaxLengthBehavior<Editor> { }

	public class MaxLengthSearchBarBehavior : MaxLengthBehavior<SearchBar> { }
}
