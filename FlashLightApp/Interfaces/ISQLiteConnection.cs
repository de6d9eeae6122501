/*
 * Contract for anything that hands out a sqlite-net SQLiteConnection.
 */
using SQLite;

namespace FlashLightApp.Interfaces
{
    public interface ISQLiteConnection
    {
        SQLiteConnection GetConnection();
    }
}
