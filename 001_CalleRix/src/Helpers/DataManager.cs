/*
 * Gives each model type a lazily created singleton that wraps the shared DataBase connection with
 * list reads, filtered queries, inserts, replaces and deletes. Building the instance creates the
 * table for T first, so a first call through Instance can read or write at once.
 */
using System.Collections.Generic;
using SQLite;

namespace CalleRix.Helpers
{
    /// <summary>
    /// One SQLite table per model type; the table is created on first use.
    /// </summary>
    public class DataManager<T> where T : new()
    {
        static DataManager<T> instance;

        readonly SQLiteConnection connection = DataBase.Instance.Connection;

        public static DataManager<T> Instance => instance ?? (instance = new DataManager<T>());

        DataManager()
        {
            // CreateTable leaves an existing table in place, so this runs safely on every start.
            connection.CreateTable<T>();
        }

        public List<T> GetAll()
        {
            return connection.Table<T>().ToList();
        }

        public List<T> GetAllByColumn(string column, object value)
        {
            // The table and column names go into the SQL text, and the value is bound as a
            // parameter; GetAllByColumn("UserId", "7") runs select * from "User" where "UserId" =
            // ? with 7 bound.
            return connection.Query<T>($"select * from \"{connection.GetMapping<T>().TableName}\" where \"{column}\" = ?", value);
        }

        public void Insert(T item)
        {
            connection.Insert(item);
        }

        public void InsertAll(List<T> items)
        {
            connection.InsertAll(items);
        }

        public void InsertOrReplace(T item)
        {
            connection.InsertOrReplace(item);
        }

        public void InsertOrReplaceAll(List<T> items)
        {
            // All replaces share one transaction, so an exception rolls back every item in the
            // list.
            connection.RunInTransaction(() => items.ForEach(item => connection.InsertOrReplace(item)));
        }

        public void Delete(T item)
        {
            connection.Delete(item);
        }

        public void DeleteAll()
        {
            connection.DeleteAll<T>();
        }

        public void DeleteById(object id)
        {
            // Removes the row whose primary key equals id.
            connection.Delete<T>(id);
        }
    }
}
