/*
 * Cuts an input view's text to MaxLength on each change. The three closed subclasses give Entry,
 * Editor and SearchBar each a non-generic type.
 */
using Xamarin.Forms;

namespace BrareLix.Behaviors
{
	/// <summary>Cuts text longer than MaxLength back to it.</summary>
	public class MaxLengthBehavior<T> : TextChangedBehavior<T> where T : InputView
	{
		public int MaxLength { get; set; }

		protected override void OnTextChanged(T view, string text)
		{
			// Setting view.Text raises TextChanged again, and the shortened text passes this
			// check, so it stops there. MaxLength defaults to 0, which empties any text.
			if (text != null && text.Length > MaxLength)
				view.Text = text.Substring(0, MaxLength);
		}
	}

	public class MaxLengthEntryBehavior : MaxLengthBehavior<Entry> { }

	public class MaxLengthEditorBehavior : MaxLengthBehavior<Editor> { }

	public class MaxLengthSearchBarBehavior : MaxLengthBehavior<SearchBar> { }
}
