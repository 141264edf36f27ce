/*
 * Loads one item from App.DBService and turns its carry-on, checked and security flags into the
 * restriction rows its page lists. There is always a carry-on row and a checked-baggage row, each
 * with a yes or no image, and a third, security row only when the item is a security item.
 */
using System.Collections.Generic;
using BrareLix.Models;

namespace BrareLix.ViewModels
{
	public class ItemDetailsViewModel : ViewModelBase
	{
		public ItemDetailsViewModel(int itemId)
		{
			// The id must name a stored item, as its fields are read straight away.
			var item = App.DBService.GetItem(itemId);
			Name = item.Name;
			Conditions = item.Conditions;
			Quantity = item.Quantity;

			Restrictions = new List<Restriction>
			{
				item.CarryOn
					? new Restriction { image = "carryon_yes.png", title = "Carry-on Baggage", description = "Permitted in carry-on baggage" }
					: new Restriction { image = "carryon_no.png", title = "Carry-on Baggage", description = "Not permitted in carry-on baggage" },
				item.Checked
					? new Restriction { image = "checked_yes.png", title = "Checked Baggage", description = "Permitted in checked baggage" }
					: new Restriction { image = "checked_no.png", title = "Checked Baggage", description = "Not permitted in checked baggage" }
			};
			if (item.SecurityItem)
				Restrictions.Add(new Restriction { image = "security.png", title = "Security Item", description = "Security item: screening officers may refuse it" });
		}

		public string Name { get; }
		public string Conditions { get; }
		public string Quantity { get; }
		public List<Restriction> Restrictions { get; }
	}
}
