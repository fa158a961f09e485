using System;
using System.IO;
using System.Windows.Forms;

using tordeNor;

namespace evsaRel
{
    class Program
    {
        /// <summary>
        /// The exit code is 1 for wrong argument counts, a source that is not a SQLite file, a failed
        /// conversion, a result name already taken, or an exception.
        /// </summary>
        static int Main(string[] args)
        {
            int retval = 0;

            if (args.Length < 1 || args.Length > 2)
            {
                System.Console.WriteLine("usage: evsaRel <SQLite DB> [Access DB]");
                retval = 1;
            }
            else
            {
                string dbSqlite = args[0];
                if (tordeNor.SQLiteDB.IsSqliteDB(dbSqlite))
                {
                    try
                    {
                        tordeNor.SQLiteDB sqliteDb = new tordeNor.SQLiteDB(dbSqlite);
                        // Without a target argument, ".mdb" is appended to the source path:
                        // "data.db" becomes "data.db.mdb".
                        AccessDB accessDb = new AccessDB(sqliteDb, args.Length == 2 ? args[1] : sqliteDb.GetPath() + ".mdb");
                        retval = accessDb.Convert() ? 0 : 1;
                        // Runs only after a successful conversion. A source that already has the
                        // extension ".mdb" is deleted and replaced by the Access file under its
                        // name. Otherwise the Access file becomes "data.mdb"; if an unrelated
                        // "data.mdb" exists, the move fails, both files are kept and the exit code is 1.
                        if (retval == 0 && args.Length == 1 && File.Exists(accessDb.GetPath()))
                        {
                            if (string.Equals(Path.GetExtension(dbSqlite), ".mdb", StringComparison.OrdinalIgnoreCase))
                            {
                                File.Delete(dbSqlite);
                                File.Move(accessDb.GetPath(), dbSqlite);
                            }
                            else
                            {
                                File.Move(accessDb.GetPath(), Path.ChangeExtension(dbSqlite, ".mdb"));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        retval = 1;
                    }
                }
                else
                {
                    System.Console.WriteLine("not a SQLite database: " + dbSqlite);
                    retval = 1;
                }
            }

            return retval;
        }
    }
}
