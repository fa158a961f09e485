/*
 * Copies SQLite tables into a destination file by attaching the sources to one connection and
 * running CREATE TABLE plus INSERT ... SELECT statements. CopyTables creates a new file, attaches
 * each source as srcDB_i, reads every table definition from that source's sqlite_master, renames
 * the table with an _i suffix and copies its rows, committing one transaction per source.
 * CopyTable attaches a single source as srcDB to an existing destination and copies one table
 * under its own name. Both show any exception in a message box and return false, otherwise true.
 * TableRowDef wraps an object array as an ITableRow indexed by position.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Data.SQLite;
using System.Data.Common;

namespace garlaFen.SymerixDevExpress
{
    public class TableRowDef : ITableRow
    {
        private object[] values;

        public TableRowDef(object[] values)
        {
            this.values = values;
        }

        public object GetValue(int index)
        {
            return values[index];
        }
    }

    public static class CopySQLiteTables
    {
        public static bool CopyTables(List<string> srcDBs, string dstDB)
        {
            try
            {
                // Erstelle neue SQLite-Datenbank
                SQLiteConnection.CreateFile(dstDB);
                // CreateFile leaves an empty database file at dstDB, so the copy always starts
                // from a destination without tables.
                using (SQLiteConnection dstConn = new SQLiteConnection("Data Source=" + dstDB + ";Version=3;"))
                {
                    dstConn.Open();

                    List<string> commands = new List<string>();

                    // Generiere alle Attach Database Befehle beim öffnen auf
                    for (int i = 0; i < srcDBs.Count; i++)
                    {
                        // The file path goes in as a parameter, but the alias cannot be
                        // parameterised and is built into the text; with two sources the aliases
                        // are srcDB_0 and srcDB_1.
                        commands.Add("ATTACH DATABASE @path AS " + string.Format("srcDB_{0}", i) + ";");
                    }

                    // Führe die Attach Database Befehle aus
                    for (int i = 0; i < commands.Count; i++)
                    {
                        // The commands and srcDBs are index-aligned, so commands[i] is bound to
                        // the path srcDBs[i].
                        using (SQLiteCommand srcCmd = new SQLiteCommand(commands[i], dstConn))
                        {
                            srcCmd.Parameters.AddWithValue("@path", srcDBs[i]);
                            srcCmd.ExecuteNonQuery();
                        }
                    }

                    for (int i = 0; i < srcDBs.Count; i++)
                    {
                        // Erstelle Befehl zum Auslesen der Tabellendefinitionen
                        SQLiteCommand reqTables = new SQLiteCommand("SELECT name, sql FROM " + string.Format("srcDB_{0}", i) + ".sqlite_master WHERE type='table';", dstConn);

                        List<string> dstCommands = new List<string>();

                        using (reqTables)
                        using (SQLiteDataReader reader = reqTables.ExecuteReader())
                        {
                            if (reader.HasRows)
                            {
                                // Erstelle die benötigten Befehle
                                while (reader.Read())
                                {
                                    // Tabellenname zum Erstellen in neuer Datenbank
                                    string tableName = reader.GetString(0);

                                    // sqlite_sequence is SQLite's own AUTOINCREMENT bookkeeping
                                    // table; it cannot be created by hand and reappears on its own
                                    // when a copied table uses AUTOINCREMENT.
                                    if (!string.Equals(tableName, "sqlite_sequence", StringComparison.OrdinalIgnoreCase))
                                    {
                                        // Fügt den Datenbank Index dem Tabellenname hinzu (nur dem Namen hinter "CREATE TABLE ")
                                        string tableDef = reader.GetString(1);
                                        // The search starts after the 13 characters of "CREATE
                                        // TABLE ", so the first match past the keyword is taken;
                                        // for Walls in source 1, CREATE TABLE Walls (...) becomes
                                        // CREATE TABLE Walls_1 (...). If the name is not found,
                                        // IndexOf gives -1, Substring throws and the method ends
                                        // in the catch with false.
                                        int namePos = tableDef.IndexOf(tableName, "CREATE TABLE ".Length);
                                        tableDef = tableDef.Substring(0, namePos) + string.Format(tableName + "_{0}", i) + tableDef.Substring(namePos + tableName.Length);

                                        // Tabelle erstellen
                                        dstCommands.Add(tableDef + ";");

                                        // Kopiert die Tabelle von der Quell- in die Zieldatenbank
                                        dstCommands.Add("INSERT INTO [" + string.Format(tableName + "_{0}", i) + "] SELECT * FROM " + string.Format("srcDB_{0}", i) + ".[" + tableName + "];");
                                    }
                                }
                            }
                        }

                        // Erstelle Transaktion
                        using (SQLiteTransaction transaction = dstConn.BeginTransaction())
                        {
                            // Führe die Befehle in einer Transaktion aus
                            foreach (string command in dstCommands)
                            {
                                using (SQLiteCommand createCommand = new SQLiteCommand(command, dstConn))
                                {
                                    createCommand.Transaction = transaction;
                                    createCommand.ExecuteNonQuery();
                                }
                            }

                            transaction.Commit();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }

            return true;
        }

        public static bool CopyTable(string srcDB, string srcTable, string dstDB)
        {
            try
            {
                // Öffnen Sie die Verbindung zur vorhandenen SQLite-Datenbank
                using (SQLiteConnection dstConn = new SQLiteConnection("Data Source=" + dstDB + ";Version=3;"))
                {
                    dstConn.Open();

                    // Unlike CopyTables, no file is created and the single fixed alias srcDB is
                    // used.
                    using (SQLiteCommand srcCmd = new SQLiteCommand("ATTACH DATABASE @path AS srcDB;", dstConn))
                    {
                        srcCmd.Parameters.AddWithValue("@path", srcDB);
                        srcCmd.ExecuteNonQuery();
                    }

                    // Lesen Sie die Struktur der Quelltabelle aus
                    List<string> commands = new List<string>();
                    using (SQLiteCommand reqTable = new SQLiteCommand("SELECT sql FROM srcDB.sqlite_master WHERE type='table' AND name=@name;", dstConn))
                    {
                        // The name is matched as a parameter, so only an exact table entry
                        // supplies a CREATE statement; if none matches, only the INSERT runs and
                        // needs the table to exist already.
                        reqTable.Parameters.AddWithValue("@name", srcTable);

                        using (SQLiteDataReader reader = reqTable.ExecuteReader())
                        {
                            if (reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    string tableSchema = reader.GetString(0);

                                    commands.Add(tableSchema + ";");
                                }
                            }
                        }
                    }

                    // Kopieren Sie die Daten von der Quelltabelle in die Zieldatenbank
                    commands.Add("INSERT INTO [" + srcTable + "] SELECT * FROM srcDB.[" + srcTable + "];");

                    using (SQLiteTransaction transaction = dstConn.BeginTransaction())
                    {
                        foreach (string cmdText in commands)
                        {
                            using (SQLiteCommand createCommand = new SQLiteCommand(cmdText, dstConn))
                            {
                                createCommand.Transaction = transaction;
                                createCommand.ExecuteNonQuery();
                            }
                        }

                        transaction.Commit();
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }

            return true;
        }
    }
}
