/*
 * Persists one string flag through the cross-platform settings plugin, reached via
 * CrossSettings.Current; an unset key reads back as "None".
 */
using System.Collections.Generic;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using BrareLix.Models;

namespace BrareLix.Helpers {
	
	public static class Settings {



		private static ISettings AppSettings {
			get {
				return CrossSettings.Current;
			}
		}

		public const string DefaultString = "None";
		public const string SettingsKey = "settings_key";
		/// <summary>
		/// MasterPage tests this for "No" and writes "Yes", so the default "None" never triggers
		/// its alert.
		/// </summary>
		public static string TermsAndConditionsDisplayed {
			get { return AppSettings.GetValueOrDefault (SettingsKey, DefaultString); }
			set { AppSettings.AddOrUpdateValue (SettingsKey, value); }
		}
	}
}
