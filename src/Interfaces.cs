/*
 * Declares what the app does through platform and network services: the SQLite connection, the
 * goods web service with its feedback post, term search and image resizing.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BrareLix.Models;
using SQLite;

namespace BrareLix
{
	public interface ISQLite
	{
		SQLiteConnection GetConnection();
	}

	public interface IDangerousGoods
	{
		/// <summary>
		/// lastUpdate is a yyyy-MM-dd date, as App.OnStart passes it.
		/// </summary>
		Task<DangerousGoods> GetDangerousGoods(string lastUpdate);
		Task<bool> ContactCYNENIX(ContactCYNENIX contactCYNENIX);
	}

	public interface ITermStore
	{
		Task<IList<SearchModel>> GetSearchTermsAsync(string searchText);
	}
}

namespace BrareLix.Interfaces
{
	public interface IImageUtil
	{
		byte[] ResizeImage(string path, int width, int height);
	}
}
