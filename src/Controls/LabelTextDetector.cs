using Xamarin.Forms;

namespace BrareLix.Controls
{
	/// <summary>
	/// A Label whose platform renderers mark the links in its text. With no renderer here, it
	/// shows as a plain Label.
	/// </summary>
	public class LabelTextDetector : Label
	{
	}
}
