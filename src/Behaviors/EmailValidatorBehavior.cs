/*
 * Keeps a read-only bindable IsValid flag that says whether an Entry's text looks like an email
 * address, recomputed on each text change.
 */
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace BrareLix.Behaviors
{
	/// <summary>IsValid tells whether the entry holds an email address, by ContactViewModel.Validate's pattern.</summary>
	public class EmailValidatorBehavior : TextChangedBehavior<Entry>
	{
		/// <summary>
		/// The key is private, so only this behavior can set IsValid, while bindings read the
		/// public IsValidProperty.
		/// </summary>
		static readonly BindablePropertyKey IsValidPropertyKey =
			BindableProperty.CreateReadOnly("IsValid", typeof(bool), typeof(EmailValidatorBehavior), false);

		public static readonly BindableProperty IsValidProperty = IsValidPropertyKey.BindableProperty;

		public bool IsValid
		{
			get { return (bool)GetValue(IsValidProperty); }
			private set { SetValue(IsValidPropertyKey, value); }
		}

		protected override void OnTextChanged(Entry view, string text)
		{
			IsValid = Regex.IsMatch(text ?? "", @"^[A-Z0-9._%+-]+@[A-Z0-9.-]+\.[A-Z]{2,}$", RegexOptions.IgnoreCase);
		}
	}
}
