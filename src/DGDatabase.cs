using System;
using System.Collections.Generic;
using Xamarin.Forms;
using BrareLix.Models;
using SQLite;
using System.Runtime.CompilerServices;
using System.Linq.Expressions;
using System.Linq;

namespace BrareLix
{
	/// <summary>
	/// Local store for the goods list. Reads and writes lock on one static object, so even
	/// separate instances are serialised.
	/// </summary>
	public class DGDatabase
	{
		private SQLiteConnection conn;
        private static object locker = new object();
		public DGDatabase()
		{
            // get database connection
            conn = DependencyService.Get<ISQLite>().GetConnection();
            // CreateTable keeps an existing table and its rows, so building this on every start
            // keeps the stored list.
            conn.CreateTable<Update>();
            conn.CreateTable<TermModel>();
            conn.CreateTable<Item>();
            conn.CreateTable<TermItem>();

		}

        public void InsertTerms(IEnumerable<TermModel> terms)
        {
            lock (locker)
            {
                // The second argument runs the whole batch in one transaction, so a failure
                // inserts none of it.
                conn.InsertAll(terms, true);
            }
        }

        public IList<SearchModel> GetSearchTerms(string searchTerm)
        {
            lock (locker)
            {

                // Get seatched terms like entered, whatever their case (sqlite-net's Contains is case-sensitive)
                var searchedTerms = conn.Table<TermModel>().Where(term => term.Term.ToLower().Contains(searchTerm.ToLower())).ToList();

                // All term-item links are loaded into memory and joined with LINQ, not in SQL.
                var termItem = conn.Table<TermItem>().Select(termitem => termitem).ToList();

                // Join terms searched by Id with item terms and Join them again to get searcheditem items
                var joinedData = termItem.
                    Join(searchedTerms, ti => ti.termId, t => t.Id, (ti, t) => new
                    {
                        Term = t.Term,
                        TermId = ti.termId,
                        ClarifyTermId = ti.clarifiedTermId,
                        ItemId = ti.itemId
                    }).ToList();

                // Links with ItemId 0 point to no item. Only links to real items are kept, keyed
                // by term id, for resolving clarified terms. Every stored term's links count, as a
                // clarified term need not match the searched text itself.
                var itemTerms = termItem.Join(conn.Table<TermModel>().ToList(), ti => ti.termId, t => t.Id, (ti, t) => new
                {
                    Term = t.Term,
                    TermId = ti.termId,
                    ClarifyTermId = ti.clarifiedTermId,
                    ItemId = ti.itemId
                }).Where(t => t.ItemId != 0).ToLookup(m => m.TermId);

                // Create distionary for the searchModel as it has ItemId and also clarified Terms with itemIds
                var SearchModels = new Dictionary<int, SearchModel>();

                foreach (var row in joinedData)
                {
                    // A link with a clarified term is redirected to that term's first item link.
                    // If that term has no item links, dataRow is null and the row adds no child.
                    var dataRow = row.ClarifyTermId == 0 ? row : itemTerms[row.ClarifyTermId].FirstOrDefault();

                    // The first row for a term creates a header model for the term itself. Every
                    // row, including the first, then adds a child entry.
                    if (!SearchModels.ContainsKey(row.TermId))
                    {
                        SearchModels.Add(row.TermId, new SearchModel(row.Term, row.Term, row.ItemId, row.ClarifyTermId));
                    }
                    if (dataRow != null)
                    {
                        SearchModels[row.TermId].Add(new SearchModel(row.Term, dataRow.Term, dataRow.ItemId, dataRow.ClarifyTermId));
                    }
                }

                // Gives one SearchModel per matched term, in dictionary order.
                return new List<SearchModel>(SearchModels.Values);
            }
        }

        public void InsertItems(IEnumerable<Models.Item> items)
        {
            lock (locker)
            {
                conn.InsertAll(items, true);
            }
        }

        public Item GetItem(int id)
        {
            lock (locker)
            {
                var item = conn.Table<Item>().Where(i => i.Id.Equals(id)).FirstOrDefault();
                return item;
            }
        }
        public void InsertTermItems(IEnumerable<TermItem> termItems)
        {
            lock (locker)
            {
                conn.InsertAll(termItems, true);
            }
        }
        
        /// <summary>
        /// Empties the content tables by dropping and recreating them. The Update table is kept, so
        /// the sync history survives.
        /// </summary>
        public void DropTables()
        {
            lock (locker)
            {
                conn.DropTable<TermModel>();
                conn.DropTable<Item>();
                conn.DropTable<TermItem>();

                conn.CreateTable<TermModel>();
                conn.CreateTable<Item>();
                conn.CreateTable<TermItem>();
            }
        }

        /// <summary>
        /// Runs the given steps in one transaction under the lock, so a failure in any of them
        /// rolls all of them back.
        /// </summary>
        public void RunInTransaction(Action steps)
        {
            lock (locker)
            {
                conn.RunInTransaction(steps);
            }
        }

        public Update GetLastUpdate() {
            lock (locker)
            {
                // The highest Id is taken as the newest sync, which relies on Ids growing with
                // each insert.
                var lastUpdate = conn.Table<Update>().OrderByDescending(i => i.Id).FirstOrDefault();
                return lastUpdate;
            }
        }
        public void SetLastUpdate(Update update) {
            lock (locker)
            {
                conn.Insert(update);
            }
        }
	}
}
