/*
 * Stores Setting rows in a SQLite file through one connection that the constructor opens and
 * keeps. Each method forwards to that connection, so all calls must come before Dispose closes it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SQLite;
using Xamarin.Forms;

namespace FlashLightApp.Helpers
{
    public class SQLiteManager
    {
        private SQLiteConnection _sqlconnection;

        public SQLiteManager()
        {
            var folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            var path = System.IO.Path.Combine(folder, "FlashLight.db");

            _sqlconnection = new SQLite.SQLiteConnection(path);
            // Creates the Setting table when it is absent, so later calls can rely on it.
            _sqlconnection.CreateTable<Setting>();
        }

        public int Insert(Setting s)
        {
            return _sqlconnection.Insert(s);
        }

        public int Update(Setting s)
        {
            return _sqlconnection.Update(s);
        }

        public int Delete(int Id)
        {
            // Deletes by primary key; the result is the count of rows removed, 0 when no row has
            // this Id.
            return _sqlconnection.Delete<Setting>(Id);
        }

        public IEnumerable<Setting> GetAll()
        {
            return _sqlconnection.Table<Setting>();
        }

        public Setting Get(int Id)
        {
            // Yields null when no row has this Id.
            return _sqlconnection.Table<Setting>().Where(x => x.Id == Id).FirstOrDefault();
        }

        public void Dispose()
        {
            _sqlconnection.Dispose();
        }
    }
}
