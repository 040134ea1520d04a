/*
 * Holds the single SQLite connection that every DataManager table shares; the database file under
 * Configuration.AppDataFolder is opened when the singleton is first touched.
 */
using System.IO;
using System.Linq;
using SQLite;

namespace CalleRix.Helpers
{
    /// <summary>
    /// Owner of the app's SQLite file (CalleRix.db3 in Configuration.AppDataFolder).
    /// </summary>
    public class DataBase
    {
        public static DataBase Instance { get; } = new DataBase();

        public SQLiteConnection Connection { get; }

        DataBase()
        {
            // The folder must exist before SQLiteConnection opens the file; CreateDirectory does
            // nothing when it is already there.
            Directory.CreateDirectory(Configuration.AppDataFolder);
            Connection = new SQLiteConnection(Path.Combine(Configuration.AppDataFolder, "CalleRix.db3"));
        }

        public void DeleteAllDbData()
        {
            // Clears only types this connection has already mapped and that come from outside the
            // SQLite library, so rows go but the tables stay.
            foreach (var table in Connection.TableMappings.Where(x => x.MappedType.Assembly != typeof(SQLiteConnection).Assembly))
            {
                Connection.DeleteAll(table);
            }
        }
    }
}
