/*
 * Checks the garlaFen data layer against throwaway SQLite files made by Ui.Db. Autotexte and
 * EditableColumns/TableDef read rows and write single values back. TableReader picks a provider
 * from the file's header. CopySQLiteTables merges databases. The RoomsReport table adapters
 * resolve their database through the DataDirectory setting. After each write, the tests read the
 * data back through the class under test or through the raw Rows helper, so a change only counts
 * if it actually reached the file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using DevExpress.DataAccess.Native.Sql;
using global::garlaFen;
using global::garlaFen.RoomsReportDataSetTableAdapters;
using global::garlaFen.SymerixDevExpress;
using Xunit;

namespace Tests.garlaFen
{
    public class DataTests
    {
        /// <summary>
        /// Opens its own connection to the file and flattens each result row to its field values
        /// joined with "|", so a row (1,'300') becomes "1|300". This allows comparing whole tables
        /// without going through the code under test.
        /// </summary>
        static object[] Rows(string db, string sql)
        {
            using (var conn = new SQLiteConnection("Data Source=" + db))
            {
                conn.Open();
                using (var rdr = new SQLiteCommand(sql, conn).ExecuteReader())
                    return rdr.Cast<IDataRecord>().Select(r => string.Join("|", Enumerable.Range(0, r.FieldCount).Select(r.GetValue))).ToArray();
            }
        }

        [Fact]
        public void AutotexteAreReadAndUpdatedInSQLiteAndAccessFiles()
        {
            // The second row has no Autotext and the third has no RWID; both cases show up in the
            // expected read result below.
            string db = Ui.Db(@"CREATE TABLE Autotexte (Autotext TEXT, Wert TEXT, RWID INTEGER);
INSERT INTO Autotexte VALUES ('Gruss','Hallo',1),(NULL,'ohne',2),('Ort','Bonn',NULL);");
            string mdb = Path.ChangeExtension(db, ".mdb");
            // Writes a copy whose first bytes are a short ASCII prefix followed by the SQLite
            // bytes, so the file no longer starts with the SQLite header and has an .mdb
            // extension; the loop runs the same reads and updates on both files.
            File.WriteAllBytes(mdb, System.Text.Encoding.ASCII.GetBytes("Access stand-in\0").Concat(File.ReadAllBytes(db)).ToArray());
            foreach (string path in new[] { db, mdb })
            {
                var rd = new TableReader(path);
                // Only the untouched SQLite file is recognised as SQLite; the prefixed copy is
                // not.
                Assert.Equal(path == db, rd.IsSqliteDB());
                var table = new AutotexteTable(rd);
                // The value contains an apostrophe, so the update must still succeed with a quote
                // inside the text.
                Assert.True(table.Update("Gruss", "O'Neil"));
                // The row without Autotext is dropped and the missing RWID reads as -1, while the
                // updated row keeps RWID 1.
                Assert.Equal(new[] { "[\"Gruss\", \"O'Neil\", 1]", "[\"Ort\", \"Bonn\", -1]" }, table.Read().GetRows().Select(r => r.ToString()));
                Assert.True(table.WithRWID());
                // FindRow matches the full report parameter expression
                // "[Parameters.Autotexte_<name>]"; the bare name on the next line finds nothing.
                Assert.Equal("Bonn", table.FindRow("[Parameters.Autotexte_Ort]").Wert);
                Assert.Null(table.FindRow("Autotexte_Ort"));
            }
        }

        [Fact]
        public void TableReaderTellsSQLiteFromOtherFilesByTheHeader()
        {
            string shortFile = Path.GetTempFileName();
            File.WriteAllText(shortFile, "SQLite");
            // A file holding only the six characters "SQLite" is shorter than a SQLite header, so
            // it falls back to the Access/Jet connection string.
            Assert.StartsWith("XpoProvider=MSAccess;Provider=Microsoft.Jet.OLEDB.4.0;", new TableReader(shortFile).GetConfigConnectionString());
            string db = Ui.Db("CREATE TABLE Autotexte (Autotext TEXT, Wert TEXT);INSERT INTO Autotexte VALUES ('A','1');");
            // For a real SQLite file, the connection string embeds the path unchanged and adds
            // Version=3.
            Assert.Equal("XpoProvider=SQLite;Data Source=" + db + ";Version=3;", new TableReader(db).GetConfigConnectionString());
            var table = new AutotexteTable(new TableReader(db));
            // Without an RWID column, each row reports RWID 0 and WithRWID is false.
            Assert.Equal("[\"A\", \"1\", 0]", table.Read().GetRows().Single().ToString());
            Assert.False(table.WithRWID());
        }

        [Fact]
        public void EditableColumnsReadAndWriteBackTheirTable()
        {
            string db = Ui.Db("CREATE TABLE ThermalBridges (ID INTEGER PRIMARY KEY, Psi REAL, Laenge REAL);INSERT INTO ThermalBridges VALUES (1,0.1,2.5),(2,0.2,3);");
            // Each entry is Table\Key\Column: ID keys Psi, Nr keys Laenge, and ID is listed as
            // keying itself.
            var columns = new EditableColumns(new List<string> { @"ThermalBridges\ID\Psi", @"ThermalBridges\Nr\Laenge", @"ThermalBridges\ID\ID" });
            // Psi and Laenge are editable, but ID (the key of its own entry), Nr (only a key) and
            // any column of an unlisted table such as KG are not.
            Assert.Equal(new[] { true, true, false, false, false }, new[] { "Psi", "Laenge", "ID", "Nr" }.Select(c => columns.IsEditable("ThermalBridges", c)).Concat(new[] { columns.IsEditable("KG", "Psi") }));
            var rd = new TableReader(db);
            // A table with no entry in the list yields no TableDef.
            Assert.Null(columns.GetTable(rd, "KG"));
            TableDef table = columns.GetTable(rd, "ThermalBridges");
            // The select lists ID, Psi and Laenge once each, in that order, bracket-quoted.
            Assert.Equal("SELECT [ID], [Psi], [Laenge] FROM [ThermalBridges];", table.GetSelect());

            // The result table carries only the key column ID, with the value 2, which identifies
            // the row to change.
            var result = new DataTable();
            result.Columns.Add("ID", typeof(long));
            result.Rows.Add(2L);
            var resultTable = new ResultTable(result);
            // The value arrives as the text "0.75" and is written into the Psi column of the row
            // with ID 2.
            Assert.True(table.Update("Psi", "0.75", resultTable, resultTable.Rows[0]));
            // Only row 2's Psi changes, to 0.75; row 1 keeps 0.1, and both lengths stay as they
            // were.
            Assert.Equal(new object[] { 1L, 0.1, 2.5, 2L, 0.75, 3.0 }, table.Read().GetRows().SelectMany(r => new[] { r.GetValue(0), r.GetValue(1), r.GetValue(2) }));
        }

        [Fact]
        public void UpdateNeedsEveryKeyOfTheRow()
        {
            string db = Ui.Db("CREATE TABLE Walls (Nr INTEGER, Side INTEGER, U REAL, PRIMARY KEY (Nr, Side));INSERT INTO Walls VALUES (1,1,0.5),(1,2,0.5);");
            // Nr and Side are both flagged as keys, and U is the only value column.
            var table = new TableDef(new TableReader(db), "Walls", new List<TableColumn> { new TableColumn("Nr", true), new TableColumn("Side", true), new TableColumn("U", false) });
            var result = new DataTable();
            result.Columns.Add("Nr", typeof(long));
            result.Rows.Add(1L);
            var resultTable = new ResultTable(result);
            // The result row supplies Nr but not Side, so the update is refused rather than
            // touching both rows with Nr 1.
            Assert.False(table.Update("U", "0.25", resultTable, resultTable.Rows[0]));
            // Both rows still hold U 0.5, confirming nothing was written.
            Assert.Equal(new[] { "1|1|0.5", "1|2|0.5" }, Rows(db, "SELECT * FROM Walls ORDER BY Side"));
        }

        [Fact]
        public void ReadFailureReachesTheCaller()
        {
            string db = Ui.Db("CREATE TABLE KG (id INTEGER PRIMARY KEY);");
            // The database has no Autotexte table, so Read throws instead of returning an empty
            // result.
            Assert.ThrowsAny<Exception>(() => new AutotexteTable(new TableReader(db)).Read());
        }

        [Fact]
        public void CopyTablesMergesSourcesAndCopyTableAddsOne()
        {
            string kg = Ui.Db("CREATE TABLE KG (id INTEGER PRIMARY KEY, KGNr TEXT);INSERT INTO KG VALUES (1,'300');");
            string other = Ui.Db("CREATE TABLE KG (id INTEGER PRIMARY KEY, KGNr TEXT);CREATE TABLE T (a);INSERT INTO T VALUES (5);");
            string dst = Path.ChangeExtension(kg, ".merged.db");
            // Each source's tables are copied under their name plus "_" and the source's position
            // in the list, so the two KG tables become KG_0 and KG_1 and T from the second file
            // becomes T_1.
            Assert.True(CopySQLiteTables.CopyTables(new List<string> { kg, other }, dst));
            Assert.Equal(new[] { "1|300" }, Rows(dst, "SELECT id, KGNr FROM KG_0"));
            Assert.Equal(new[] { "KG_0", "KG_1", "T_1" }, Rows(dst, "SELECT name FROM sqlite_master WHERE type='table' ORDER BY name"));

            string target = Ui.Db("CREATE TABLE T (a);");
            // CopyTable adds the single table under its own name to an existing database and
            // leaves the table T already there.
            Assert.True(CopySQLiteTables.CopyTable(kg, "KG", target));
            Assert.Equal(new[] { "1|300" }, Rows(target, "SELECT * FROM KG"));
        }

        [Fact]
        public void RoomsReportAdaptersUseTheSettingsDatabase()
        {
            // A fresh directory per run keeps the fixed file name RoomsReport.db from clashing
            // with other runs.
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            File.Move(Ui.Db(@"CREATE TABLE Eigenschaften (Eigenschaft_ID TEXT PRIMARY KEY, Bezeichnung TEXT, Code TEXT, Beschreibung TEXT,
  Privat BOOLEAN, AlleTypen BOOLEAN, AlsMasse BOOLEAN, Einheit TEXT, gpvt INTEGER);
CREATE TABLE Einbauluft (Bauteil_ID TEXT, Side INTEGER, Width REAL);"), Path.Combine(dir, "RoomsReport.db"));
            // The adapters' connection resolves its data source through the DataDirectory
            // app-domain setting, so it must be set before the first adapter is created.
            AppDomain.CurrentDomain.SetData("DataDirectory", dir);

            var eigenschaften = new EigenschaftenTableAdapter();
            // Insert returns the number of affected rows, here 1.
            Assert.Equal(1, eigenschaften.Insert("E1", "Flaeche", null, null, true, false, null, "m2", 3));
            var einbauluft = new EinbauluftTableAdapter();
            Assert.Equal(1, einbauluft.Insert("W1", 2, null));
            var data = new RoomsReportDataSet();
            data.Einbauluft.Rows.Add("W2", 1L, 0.02);
            // Update writes only the row added to the data set on the line before and reports 1,
            // after which Fill sees both rows.
            Assert.Equal(1, einbauluft.Update(data));
            Assert.Equal(2, einbauluft.Fill(data.Einbauluft));
            // SQLite integers come back as long, and the null width comes back as DBNull.
            Assert.Equal(new object[] { "W1", 2L, DBNull.Value, "W2", 1L, 0.02 }, data.Einbauluft.Rows.Cast<DataRow>().SelectMany(r => r.ItemArray));
            DataRow e1 = eigenschaften.GetData().Rows.Cast<DataRow>().Single();
            // BOOLEAN columns come back as bool, and gpvt comes back as long 3.
            Assert.Equal(new object[] { "E1", "Flaeche", DBNull.Value, DBNull.Value, true, false, DBNull.Value, "m2", 3L }, e1.ItemArray);
        }

        [Fact]
        public void EyeshotStaysLocked()
        {
            // Any serial leaves the Eyeshot license locked.
            Assert.False(GarlaFenUtils.UnlockEyeshot("any serial"));
        }
    }
}
