using System;

namespace BrareLix
{
	/// <summary>
	/// A side menu entry. It stands in BrareLix rather than Models, so that it is found before
	/// Xamarin.Forms.Menu.
	/// </summary>
	public class Menu
	{
		public string Image { get; set; }
		public string Name { get; set; }
		public Type TargetType { get; set; }
	}
}
