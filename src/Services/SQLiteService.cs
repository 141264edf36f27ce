using System;
using System.IO;
using SQLite;
using Xamarin.Forms;

[assembly: Dependency(typeof(BrareLix.Services.SQLiteService))]
namespace BrareLix.Services
{
	/// <summary>The goods list's one SQLite file, in the app's local data folder.</summary>
	public class SQLiteService : ISQLite
	{
		public SQLiteConnection GetConnection()
		{
			var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
			return new SQLiteConnection(Path.Combine(folder, "DangerousGoods.db3"));
		}
	}
}
