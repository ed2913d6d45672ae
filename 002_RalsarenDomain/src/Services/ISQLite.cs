/*
 * Single accessor that hands callers a SQLiteConnection from the SQLite library.
 */
using SQLite;

namespace Ralsaren.Domain.Services
{
    public interface ISQLite
    {
        SQLiteConnection GetConnection();
    }
}
