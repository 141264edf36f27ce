/*
 * Creates the app's two shared services, marks the terms for display on first start and opens
 * MasterPage, with an alert if the device is offline. OnStart then, when connected, asks DGService
 * for the goods list, passing the last sync date as yyyy-MM-dd, and hands the result to
 * DBService.SyncDB.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Plugin.Connectivity;
using BrareLix.Helpers;

namespace BrareLix
{
	public class App : Application
	{
		/// <summary>
		/// Static, so view models such as ItemDetailsViewModel reach the services through App.
		/// </summary>
		public static DBService DBService { get; private set; }
		public static IDangerousGoods DGService { get; private set; }

		public App()
		{
			DBService = new DBService();
			DGService = new DGService();

			// MasterPage shows the Terms & Conditions while the flag is "No", so only on the first start.
			if (Settings.TermsAndConditionsDisplayed == Settings.DefaultString)
				Settings.TermsAndConditionsDisplayed = "No";

			var startupAlerts = new List<string>();
			// Connectivity is checked again in OnStart, so the alert and the sync each use their
			// own reading.
			if (!CrossConnectivity.Current.IsConnected)
				startupAlerts.Add("Your device is not connected, so the dangerous goods list could not be updated.");

			MainPage = new MasterPage(startupAlerts);
		}

		protected override async void OnStart()
		{
			if (CrossConnectivity.Current.IsConnected)
				DBService.SyncDB(await DGService.GetDangerousGoods(DBService.GetLastUpdated().ToString("yyyy-MM-dd")));
		}
	}
}
