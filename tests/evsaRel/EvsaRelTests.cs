/*
 * Tests evsaRel, which converts a SQLite database into an Access .mdb file. Its entry point is
 * called in-process by reflection, so console, culture and message forms apply to it directly.
 * Each source database describes its tables in MdbSchemaTableColumns, and the result is read back
 * through Jet OLE DB. Every test works in its own temporary folder.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Tests.reports;
using Access.OleDb;
using Xunit;

namespace Tests.evsaRel
{
    public class EvsaRelTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets a fresh folder, and
        /// Dispose deletes it with all its files.
        /// </summary>
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        static int Run(params string[] args)
        {
            // The argument array is wrapped in an object array, so that it reaches Main as its one
            // parameter. The int result is the exit code.
            return (int)Assembly.Load("evsaRel").EntryPoint.Invoke(null, new object[] { args });
        }

        string MakeSqlite(string name)
        {
            string path = Path.Combine(dir, name);
            using (var conn = new SQLiteConnection("Data Source=" + path))
            {
                conn.Open();
                // The schema describes Person's Id, Name, Height and Born, and Item's Code and
                // Price. Person's Unlisted column is not described. The third Person row is all
                // NULL.
                new SQLiteCommand(@"
CREATE TABLE MdbSchemaTableColumns (TABLE_NAME TEXT, NUMBER INTEGER, NAME TEXT, TYPE INTEGER, SIZE INTEGER, ATTRIBUTES INTEGER, REQUIRED INTEGER);
INSERT INTO MdbSchemaTableColumns VALUES ('Person',1,'Id',4,4,0,1), ('Person',2,'Name',10,50,0,0), ('Person',3,'Height',7,8,0,0),
  ('Person',4,'Born',8,8,0,0), ('Item',1,'Code',10,10,0,1), ('Item',2,'Price',7,8,0,0);
CREATE TABLE Person (Id INTEGER, Name TEXT, Height DOUBLE, Born DATETIME, Unlisted TEXT);
INSERT INTO Person VALUES (1,'Ann',1.5,'2001-02-03 04:05:06','x'), (2,'Bob',1.75,'1999-12-31 00:00:00','y'), (3,NULL,NULL,NULL,NULL);
CREATE TABLE Item (Code TEXT, Price DOUBLE);
INSERT INTO Item VALUES ('A',1.25), ('B',2.5);", conn).ExecuteNonQuery();
            }
            return path;
        }

        static DataTable Read(string accessPath, string table)
        {
            var dataTable = new DataTable();
            // Share Deny None keeps the reader from locking the file. ORDER BY 1 sorts on the
            // first column, so the row indexes used below are stable.
            using (var conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Mode=Share Deny None;Data Source=" + accessPath + ";User id=;Password=;"))
            using (var adapter = new OleDbDataAdapter("SELECT * FROM [" + table + "] ORDER BY 1", conn))
            {
                adapter.Fill(dataTable);
            }
            return dataTable;
        }

        [Fact]
        public void ConvertsEveryDescribedTableAndRow()
        {
            string src = MakeSqlite("data.db");
            string dst = Path.Combine(dir, "out.mdb");

            Assert.Equal(0, Run(src, dst));

            DataTable person = Read(dst, "Person");
            // The columns come out in NUMBER order, and the undescribed Unlisted column is
            // dropped, leaving 4.
            Assert.Equal(new[] { "Id", "Name", "Height", "Born" }, new[] { 0, 1, 2, 3 }.Select(i => person.Columns[i].ColumnName));
            Assert.Equal(4, person.Columns.Count);
            Assert.Equal(3, person.Rows.Count);
            Assert.Equal("Ann", person.Rows[0]["Name"]);
            Assert.Equal(1.75, person.Rows[1]["Height"]);
            // Datetime text stored in SQLite arrives as a DateTime value.
            Assert.Equal(new DateTime(2001, 2, 3, 4, 5, 6), person.Rows[0]["Born"]);
            // A NULL in the source stays DBNull in the result.
            Assert.Equal(DBNull.Value, person.Rows[2]["Name"]);
            DataTable item = Read(dst, "Item");
            Assert.Equal(new object[] { "A", 1.25, "B", 2.5 }, new object[] { item.Rows[0][0], item.Rows[0][1], item.Rows[1][0], item.Rows[1][1] });
            // The first six bytes are not the SQLite header, so the output is a real Access file
            // and not a copy of the source.
            Assert.False(File.ReadAllBytes(dst).Take(6).SequenceEqual(System.Text.Encoding.ASCII.GetBytes("SQLite")));
        }

        [Fact]
        public void OneArgumentRenamesTheResult()
        {
            string src = MakeSqlite("data.db");
            // With one argument, the result is written beside the source with an .mdb extension,
            // so data.db gives data.mdb. The source itself is kept.
            Assert.Equal(0, Run(src));
            Assert.True(File.Exists(src));
            Assert.Equal(2, Read(Path.Combine(dir, "data.mdb"), "Item").Rows.Count);

            // A source already named .mdb is converted in place.
            string inPlace = MakeSqlite("inplace.mdb");
            Assert.Equal(0, Run(inPlace));
            Assert.Equal(2, Read(inPlace, "Item").Rows.Count);

            // With data.mdb beside it, the move fails with a message: the source is kept and the result stays data.db.mdb.
            Ui.Drive(() => Assert.Equal(1, Run(src)), Ui.Click<Form>("OK"));
            // The source still starts with the SQLite header, and the full result is left under
            // the intermediate name: the source path plus .mdb.
            Assert.True(File.ReadAllBytes(src).Take(6).SequenceEqual(System.Text.Encoding.ASCII.GetBytes("SQLite")));
            Assert.Equal(3, Read(Path.Combine(dir, "data.db.mdb"), "Person").Rows.Count);
        }

        [Fact]
        public void WrongArgumentCountPrintsUsage()
        {
            var output = new StringWriter();
            TextWriter previous = Console.Out;
            // Standard output is captured to check the usage text and is restored in finally, even
            // if an assertion fails.
            Console.SetOut(output);
            try
            {
                // Both zero and three arguments are rejected with exit code 1.
                Assert.Equal(1, Run());
                Assert.Equal(1, Run("a", "b", "c"));
            }
            finally
            {
                Console.SetOut(previous);
            }
            Assert.Contains("usage: evsaRel <SQLite DB> [Access DB]", output.ToString());
        }

        [Fact]
        public void NonSqliteInputWritesNothingAndMissingTableFails()
        {
            string notSqlite = Path.Combine(dir, "plain.db");
            File.WriteAllText(notSqlite, "not a database");
            // A file that is not SQLite fails before any destination file is created.
            Assert.Equal(1, Run(notSqlite, Path.Combine(dir, "plain.mdb")));
            Assert.False(File.Exists(Path.Combine(dir, "plain.mdb")));
            Assert.Equal(1, Run(Path.Combine(dir, "missing.db")));

            string src = MakeSqlite("broken.db");
            using (var conn = new SQLiteConnection("Data Source=" + src))
            {
                conn.Open();
                // The schema still lists Item, but the table is gone, so the conversion fails.
                new SQLiteCommand("DROP TABLE Item", conn).ExecuteNonQuery();
            }
            // A failed conversion with one argument leaves its partial result unrenamed.
            Assert.Equal(1, Run(src));
            Assert.False(File.Exists(Path.Combine(dir, "broken.mdb")));
            // The same failure with an explicit destination also gives exit code 1.
            Assert.Equal(1, Run(src, Path.Combine(dir, "broken.mdb")));
        }

        static DataSet ReadTable(string typeName, string path, string table)
        {
            // Creates the named type with its path constructor and calls its ReadTable(string).
            // Invoke wraps any exception in TargetInvocationException.
            object db = Activator.CreateInstance(Assembly.Load("evsaRel").GetType(typeName), path);
            return (DataSet)db.GetType().GetMethod("ReadTable", new[] { typeof(string) }).Invoke(db, new object[] { table });
        }

        [Fact]
        public void CommaDecimalTextKeepsItsValueInAnyCulture()
        {
            string src = MakeSqlite("comma.db");
            using (var conn = new SQLiteConnection("Data Source=" + src))
            {
                conn.Open();
                // The price is stored as the text "1,5". In en-US the comma is a group separator,
                // so a culture-dependent parse would give 15, not 1.5.
                new SQLiteCommand("INSERT INTO Item VALUES ('C','1,5')", conn).ExecuteNonQuery();
            }
            CultureInfo previous = Thread.CurrentThread.CurrentCulture;
            try
            {
                foreach (string culture in new[] { "en-US", "de-DE" })
                {
                    // The converter runs on this thread, so this culture applies to it. Both
                    // cultures must yield 1.5.
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
                    string dst = Path.Combine(dir, culture + ".mdb");
                    Assert.Equal(0, Run(src, dst));
                    Assert.Equal(1.5, Read(dst, "Item").Rows[2]["Price"]);
                }
            }
            finally
            {
                // Restoring the culture keeps later tests on the culture they started with.
                Thread.CurrentThread.CurrentCulture = previous;
            }
        }

        [Fact]
        public void SourceOpenForReadingElsewhereIsConverted()
        {
            string src = MakeSqlite("open.db");
            string dst = Path.Combine(dir, "open.mdb");
            // File.OpenRead shares the file for reading only, so the converter has to read the
            // source without write access.
            using (File.OpenRead(src))
            {
                Assert.Equal(0, Run(src, dst));
            }
            Assert.Equal(2, Read(dst, "Item").Rows.Count);
        }

        [Fact]
        public void ReadTableOfAMissingTableThrows()
        {
            string src = MakeSqlite("missing.db");
            var ex = Assert.Throws<TargetInvocationException>(() => ReadTable("tordeNor.SQLiteDB", src, "Missing"));
            // The converter's DataException arrives as the inner exception of the reflection
            // wrapper.
            Assert.IsType<DataException>(ex.InnerException);
        }
    }
}
