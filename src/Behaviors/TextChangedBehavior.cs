/*
 * Subscribes to the attached view's TextChanged and forwards each new text to the subclass's
 * OnTextChanged. It unsubscribes on detach, so the view stops calling the behavior.
 */
using Xamarin.Forms;

namespace BrareLix.Behaviors
{
	/// <summary>A behaviour that follows the text of its view.</summary>
	public abstract class TextChangedBehavior<T> : Behavior<T> where T : InputView
	{
		protected override void OnAttachedTo(T bindable)
		{
			base.OnAttachedTo(bindable);
			bindable.TextChanged += TextChanged;
		}

		protected override void OnDetachingFrom(T bindable)
		{
			bindable.TextChanged -= TextChanged;
			base.OnDetachingFrom(bindable);
		}

		protected abstract void OnTextChanged(T view, string text);

		/// <summary>
		/// The sender is a view this handler was attached to, so the cast holds.
		/// </summary>
		void TextChanged(object sender, TextChangedEventArgs e) => OnTextChanged((T)sender, e.NewTextValue);
	}
}
