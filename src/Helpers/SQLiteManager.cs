using System;
using System.IO;
using System.Linq;
using DalsaVio.Model;
using SQLite;

namespace DalsaVio.Helpers
{
    /// <summary>
    /// The remembered member, kept in the SQLite file that App.DbName names.
    /// </summary>
    public class SQLiteManager
    {
        readonly SQLiteConnection db;

        public SQLiteManager()
        {
            db = new SQLiteConnection(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), App.DbName));
            db.CreateTable<LoginUserInfo>();
        }

        /// <summary>
        /// The row with this member number, or the first row for "".
        /// </summary>
        public LoginUserInfo Get(string UyeNo)
        {
            return db.Table<LoginUserInfo>().ToList().FirstOrDefault(k => UyeNo == "" || k.UyeNo == UyeNo);
        }

        public int Insert(LoginUserInfo kullanici)
        {
            return db.Insert(kullanici);
        }

        public int Update(LoginUserInfo kullanici)
        {
            return db.Update(kullanici);
        }
    }
}
