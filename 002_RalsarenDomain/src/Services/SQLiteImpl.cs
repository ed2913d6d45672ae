/*
 * Provides sqlite-net connections to one database file in the user's Documents folder. Each
 * GetConnection call opens a new SQLiteConnection, which the caller must close.
 */
using System;
using System.IO;
using SQLite;

namespace Ralsaren.Domain.Services
{
    public class SQLiteImpl : ISQLite
    {
        private String GetPath()
        {
            var sqliteFilename = "RalsarenDPT.db3";
            string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments); // Documents folder
            var path = Path.Combine(documentsPath, sqliteFilename);
            return path;
        }

        public SQLiteConnection GetConnection()
        {
            var path = GetPath();
            // The true argument is sqlite-net's storeDateTimeAsTicks, so DateTime columns are
            // saved as tick counts.
            var conn = new SQLiteConnection(path, true);

            return conn;
        }
    }
}
