/*
 * Wraps the local goods database for the rest of the app. SyncDB replaces the stored terms, items
 * and term links with a downloaded set inside one transaction, stamps today's date as the last
 * update, then raises OnSyncCompleted. A sync whose item list is null changes nothing and raises
 * no event. The other methods read search results, single items and the stored date back.
 */
using System;
using BrareLix.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrareLix
{
    public class DBService : ITermStore, IDisposable
    {
        public event EventHandler OnSyncCompleted;
        private DGDatabase _db = new DGDatabase();

        public void SyncDB(DangerousGoods dg)
        {
            if (dg.items != null)
            {
                // One transaction for all the steps, so a failed insert keeps the old list.
                _db.RunInTransaction(() =>
                {
                    _db.DropTables();
                    _db.InsertTerms(dg.terms);

                    // Insert into items
                    _db.InsertItems(dg.items);

                    // Insert into term_item
                    _db.InsertTermItems(dg.termItems);

                    Update update = new Update();

                    // DateTime.Today has no time of day, so the stamp is the local date at
                    // midnight.
                    update.lastUpdated = DateTime.Today;
                    _db.SetLastUpdate(update);
                });

                OnSyncCompleted?.Invoke(this, EventArgs.Empty);
            }
        }

        public async Task<IList<SearchModel>> GetSearchTermsAsync(string searchText)
        {
            // The search runs on a thread-pool thread, so the caller isn't blocked while it waits
            // for the shared lock and the query.
            IList<SearchModel> models = await Task.Run(() => _db.GetSearchTerms(searchText));
            return models;
        }

        public BrareLix.Models.Item GetItem(int itemId)
        {
            return _db.GetItem(itemId);
        }


        public DateTime GetLastUpdated()
        {
            Update lastUpdate = _db.GetLastUpdate();
            // Before any sync there is no update row, so a fixed early date is returned instead of
            // null.
            if (lastUpdate == null) {
                return new DateTime(2000,1,1);
            }
            return lastUpdate.lastUpdated;
        }

        public void Dispose()
        {

        }
    }
}
