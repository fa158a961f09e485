#region Usings
using System;
using System.Collections.Generic;
using System.Data.SQLite;
#endregion

namespace garlaFen
{
	/// <summary>
	/// One property definition (row of DrararenProperty); Id is the gpdID handed to the host's dialog.
	/// </summary>
	public class SymerixDrararenProperty
	{
		public SymerixDrararenProperty(int id, int idCategory, string bez)
		{
			this.Id = id;
			this.IdCategory = idCategory;
			this.Bez = bez;
		}

		public int Id { get; set; }
		public int IdCategory { get; set; }
		public string Bez { get; set; }

		public override string ToString()
		{
			return this.Bez;
		}
	}

	/// <summary>
	/// A category of property definitions (row of DrararenCategory) with its properties.
	/// </summary>
	public class SymerixDrararenCategory
	{
		public SymerixDrararenCategory(int id, string bez)
		{
			this.Id = id;
			this.Bez = bez;
			this.Properties = new List<SymerixDrararenProperty>();
		}

		public int Id { get; private set; }
		public string Bez { get; private set; }
		public List<SymerixDrararenProperty> Properties { get; private set; }

		public override string ToString()
		{
			return this.Bez;
		}
	}

	/// <summary>The property definitions in a SQLite database.</summary>
	// CREATE TABLE DrararenCategory (id INTEGER PRIMARY KEY, Bez TEXT NOT NULL);
	// CREATE TABLE DrararenProperty (id INTEGER PRIMARY KEY, idCategory INTEGER NOT NULL, Bez TEXT NOT NULL);
	public class SymerixDrararenPropertyDefsDB
	{
		public SymerixDrararenPropertyDefsDB(string _dbPath)
		{
			dbPath = _dbPath;
		}

		public List<SymerixDrararenCategory> GetDrararenCategories()
		{
			List<SymerixDrararenCategory> categories = new List<SymerixDrararenCategory>();
			Dictionary<long, SymerixDrararenCategory> dict = new Dictionary<long, SymerixDrararenCategory>();
			using (SQLiteConnection con = Open())
			{
				using (SQLiteCommand cmd = new SQLiteCommand("SELECT id, Bez FROM DrararenCategory ORDER BY id;", con))
				using (SQLiteDataReader rdr = cmd.ExecuteReader())
				{
					while (rdr.Read())
					{
						SymerixDrararenCategory category = new SymerixDrararenCategory(rdr.GetInt32(0), rdr.GetString(1));
						categories.Add(category);
						dict.Add(category.Id, category);
					}
				}
				using (SQLiteCommand cmd = new SQLiteCommand("SELECT id, idCategory, Bez FROM DrararenProperty ORDER BY id;", con))
				using (SQLiteDataReader rdr = cmd.ExecuteReader())
				{
					// A property whose category does not exist is left out.
					while (rdr.Read())
					{
						SymerixDrararenCategory category;
						if (dict.TryGetValue(rdr.GetInt64(1), out category))
							category.Properties.Add(new SymerixDrararenProperty(rdr.GetInt32(0), rdr.GetInt32(1), rdr.GetString(2)));
					}
				}
			}
			return categories;
		}

		/// <summary>Replaces all stored property definitions by propList, in one transaction.</summary>
		public void SaveProperties(List<SymerixDrararenProperty> propList)
		{
			using (SQLiteConnection con = Open())
			using (SQLiteTransaction transaction = con.BeginTransaction())
			{
				using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM DrararenProperty;", con, transaction))
					cmd.ExecuteNonQuery();
				foreach (SymerixDrararenProperty prop in propList)
				{
					using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO DrararenProperty (id, idCategory, Bez) VALUES (@id, @idCategory, @Bez);", con, transaction))
					{
						cmd.Parameters.AddWithValue("@id", prop.Id);
						cmd.Parameters.AddWithValue("@idCategory", prop.IdCategory);
						cmd.Parameters.AddWithValue("@Bez", prop.Bez);
						cmd.ExecuteNonQuery();
					}
				}
				transaction.Commit();
			}
		}

		private SQLiteConnection Open()
		{
			SQLiteConnection con = new SQLiteConnection("Data Source=" + dbPath + ";Version=3;FailIfMissing=True;");
			con.Open();
			return con;
		}

		private string dbPath;
	}
}
