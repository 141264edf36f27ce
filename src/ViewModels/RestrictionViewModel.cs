/*
 * Wraps one Restriction so that a view can bind to it through a ViewModelBase.
 */
using BrareLix.Models;

namespace BrareLix.ViewModels
{
	public class RestrictionViewModel : ViewModelBase
	{
		public RestrictionViewModel(Restriction restriction)
		{
			this.restriction = restriction;
		}

		public Restriction restriction { get; }
	}
}
