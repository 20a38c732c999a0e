/*
 * Holds one synchronous sqlite-net connection on the given path. Every method locks on that
 * connection, so calls from several threads run one at a time.
 */
using System.Linq;
using DalroVia.Models;
using SQLite;

namespace DalroVia.Services
{
    /// <summary>
    /// Keeps the signed-in user in the local database: one user at a time.
    /// </summary>
    public class UserPersistDBService
    {
        readonly SQLiteConnection database;

        public UserPersistDBService(string dbPath)
        {
            database = new SQLiteConnection(dbPath);
            // CreateTable creates the table only when it is missing and keeps existing rows, so a
            // saved user survives restarts.
            database.CreateTable<UserProfile>();
        }

        public void Save(UserProfile user)
        {
            lock (database)
            {
                // Deleting first keeps at most one row. The two steps are not in a transaction, so
                // if Insert fails, no user remains saved.
                database.DeleteAll<UserProfile>();
                database.Insert(user);
            }
        }

        public UserProfile GetAuthUser()
        {
            lock (database)
            {
                // Gives null when no one is saved, that is, before any Save or after Delete.
                return database.Table<UserProfile>().FirstOrDefault();
            }
        }

        public void Delete()
        {
            lock (database)
            {
                database.DeleteAll<UserProfile>();
            }
        }
    }
}
