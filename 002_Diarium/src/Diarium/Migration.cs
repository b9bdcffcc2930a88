/*
 * Creates and upgrades the diary's SQLite tables inside a given schema name, and builds a separate
 * database for sync. MigrateIfNeeded runs steps 1 to 4 in order inside one transaction, each gated
 * on the stored version, then stamps user_version 4. A failing step therefore rolls the whole
 * upgrade back. RecodeHtml serves Migrate_5, which re-encodes stored HTML and tidies media and
 * events. InitDatabaseForSync creates the version-4 tables in an empty database and copies the
 * local rows into it.
 */
using HtmlAgilityPack;
using MeltaRo;
using Android.Content.Res;
using SQLite;
using System;
using System.Net;

namespace Diarium
{
	internal static class Migration
	{
		/// <summary>
		/// Entries is created first. If it already exists, the matched error leaves the try block
		/// and every later CREATE in it is skipped. Any other SQLite error propagates and aborts
		/// the transaction.
		/// </summary>
		private static void Migrate_1(SQLiteConnection db, string schema_name)
		{
			try
			{
				db.Execute($"CREATE TABLE {schema_name}.Entries(DiaryEntryId bigint primary key not null, Heading varchar not null, Text varchar not null, Rating integer not null, Latitude float not null, Longitude float not null)");
				db.Execute($"CREATE TABLE {schema_name}.EntryTags(DiaryEntryId bigint not null, DiaryTagId integer not null)");
				db.Execute($"CREATE TABLE {schema_name}.Events(DiaryEventId integer primary key autoincrement not null, Type integer not null, Content varchar not null, Tag varchar, DiaryEntryId bigint not null )");
				// Index is quoted because INDEX is an SQL keyword.
				db.Execute($"CREATE TABLE {schema_name}.Media(DiaryMediaId varchar(36) primary key not null, Type integer not null, Data blob, Name varchar not null, FileEnding varchar not null, \"Index\" integer not null, DiaryEntryId bigint not null)");
				db.Execute($"CREATE TABLE {schema_name}.Tags(DiaryTagId integer primary key autoincrement not null, Value varchar not null, Type integer not null, Color varchar, Icon varchar)");
				// The schema prefix goes on the index name, and SQLite then looks up the table in
				// that same schema.
				db.Execute($"CREATE INDEX {schema_name}.IX_EntryTags on EntryTags(DiaryEntryId, DiaryTagId)");
				db.Execute($"CREATE INDEX {schema_name}.Events_DiaryEntryId on Events(DiaryEntryId)");
			}
			catch (SQLiteException exception) when (exception.Message == "table Entries already exists") { }
		}

		/// <summary>
		/// Adds Templates and seeds three localized templates. Each text gets a trailing space and
		/// newline, and tags are an empty string because the column is NOT NULL.
		/// </summary>
		private static void Migrate_2(SQLiteConnection db, string schema_name)
		{
			db.Execute($"CREATE TABLE {schema_name}.Templates(TemplateId integer primary key autoincrement not null, Name varchar not null, Heading varchar not null, Text varchar not null, Tags varchar not null)");
			string[] templates = { "DaySummary", "Thoughts", "Meals" };
			foreach (string template in templates)
			{
				string name = Localized.L($"Template_{template}_Name");
				string heading = Localized.L($"Template_{template}_Heading");
				string text = Localized.L($"Template_{template}_Text") + " \n";
				db.Execute($"INSERT INTO {schema_name}.Templates(Name,Heading,Text,Tags) VALUES (?,?,?,?)", name, heading, text, "");
			}
		}

		/// <summary>
		/// Adds a nullable TrackingValue column at the end of EntryTags.
		/// </summary>
		private static void Migrate_3(SQLiteConnection db, string schema_name) => db.Execute($"ALTER TABLE {schema_name}.EntryTags ADD COLUMN TrackingValue varchar");

		/// <summary>
		/// Rewrites each entry's and template's text through Helper.MakeHtml. Only the text and key
		/// columns are selected, since those are all the UPDATE uses.
		/// </summary>
		private static void Migrate_4(SQLiteConnection db, string schema_name)
		{
			foreach (DiaryEntry entry in db.Query<DiaryEntry>($"SELECT Text,DiaryEntryId FROM {schema_name}.Entries"))
				db.Execute($"UPDATE {schema_name}.Entries SET Text=? WHERE DiaryEntryId=?", Helper.MakeHtml(entry.Text), entry.DiaryEntryId);
			foreach (DiaryTemplate template in db.Query<DiaryTemplate>($"SELECT Text,TemplateId FROM {schema_name}.Templates"))
				db.Execute($"UPDATE {schema_name}.Templates SET Text=? WHERE TemplateId=?", Helper.MakeHtml(template.Text), template.TemplateId);
		}

		/// <summary>
		/// Only rows whose text actually changes are rewritten. The covering IX_Media_2 index then
		/// replaces IX_Media, and events of type 1 are deleted.
		/// </summary>
		private static void Migrate_5(SQLiteConnection db, string schema_name)
		{
			// Fix-up any text/urls that contained high-plane characters or ampersands incorrectly escaped
			foreach (DiaryEntry entry in db.Query<DiaryEntry>($"SELECT Text,DiaryEntryId FROM {schema_name}.Entries"))
			{
				string recodedText = RecodeHtml(entry.Text);
				if (recodedText != entry.Text)
					db.Execute($"UPDATE {schema_name}.Entries SET Text=? WHERE DiaryEntryId=?", recodedText, entry.DiaryEntryId);
			}
			foreach (DiaryTemplate template in db.Query<DiaryTemplate>($"SELECT Text,TemplateId FROM {schema_name}.Templates"))
			{
				string recodedText = RecodeHtml(template.Text);
				if (recodedText != template.Text)
					db.Execute($"UPDATE {schema_name}.Templates SET Text=? WHERE TemplateId=?", recodedText, template.TemplateId);
			}

			// Replace the old media index
			db.Execute($"DROP INDEX IF EXISTS {schema_name}.IX_Media");
			db.Execute($"CREATE INDEX IF NOT EXISTS {schema_name}.IX_Media_2 ON Media(DiaryEntryId,Type,\"Index\",DiaryMediaId,Name,FileEnding)");

			db.Execute($"DELETE FROM {schema_name}.Events WHERE Type=1");

			// Remove orphan Media linked to non-existent entries
			db.Execute($"DELETE FROM {schema_name}.Media WHERE DiaryEntryId NOT IN (SELECT DiaryEntryId FROM {schema_name}.Entries)");
		}

		/// <summary>
		/// Walks every node of the parsed HTML, re-encoding text nodes and the href of a elements.
		/// Decoding first turns existing entities back into characters before Tools.HtmlEncode
		/// encodes them again. Nodes are written only when the result differs, and the parsed
		/// root's InnerHtml is returned.
		/// </summary>
		private static string RecodeHtml(string html)
		{
			HtmlNode htmlDoc = Helper.ParseHtml(html);
			foreach (HtmlNode node in htmlDoc.Descendants())
			{
				if (node is HtmlTextNode textNode)
				{
					string recodedText = Tools.HtmlEncode(WebUtility.HtmlDecode(textNode.Text), false);
					if (recodedText != textNode.Text)
						textNode.Text = recodedText;
				}
				else if (node.Name == "a")
				{
					HtmlAttribute attr = node.Attributes["href"];
					if (attr != null)
					{
						string recodedUrl = Tools.HtmlEncode(WebUtility.HtmlDecode(attr.Value), false);
						if (recodedUrl != attr.Value)
							attr.Value = recodedUrl;
					}
				}
			}
			return htmlDoc.InnerHtml;
		}

		/// <summary>
		/// A version of 4 or more returns without touching the database, and createIndex is then
		/// ignored. Example: version 2 runs Migrate_3 and Migrate_4, optionally rebuilds the media
		/// index, and sets the version to 4.
		/// </summary>
		public static void MigrateIfNeeded(int dbVersion, SQLiteConnection db, string schema_name, bool createIndex)
		{
			if (dbVersion >= 4)
				return;

			db.RunInTransaction(() =>
								{
									if (dbVersion < 1)
										Migrate_1(db, schema_name);
									if (dbVersion < 2)
										Migrate_2(db, schema_name);
									if (dbVersion < 3)
										Migrate_3(db, schema_name);
									if (dbVersion < 4)
										Migrate_4(db, schema_name);
									if (createIndex)
									{
										db.Execute($"DROP INDEX IF EXISTS {schema_name}.IX_Media");
										db.Execute($"CREATE INDEX IF NOT EXISTS {schema_name}.IX_Media_2 ON Media(DiaryEntryId,Type,\"Index\",DiaryMediaId,Name,FileEnding)");
									}

									// Sets the version of the named schema only, so another
									// attached database keeps its own version.
									db.Execute($"PRAGMA {schema_name}.user_version = 4");
								});
		}

		/// <summary>
		/// db is the new sync database. Its tables are created directly in their version-4 form, so
		/// EntryTags already has TrackingValue as its last column. The local database at
		/// App.DatabasePath is attached as LOCAL for the copy.
		/// </summary>
		public static void InitDatabaseForSync(SQLiteConnection db)
		{
			db.RunInTransaction(() =>
								{
									// Create empty tables in sync DB
									db.Execute("CREATE TABLE Entries(DiaryEntryId bigint primary key not null, Heading varchar not null, Text varchar not null, Rating integer not null, Latitude float not null, Longitude float not null)");
									db.Execute("CREATE TABLE EntryTags(DiaryEntryId bigint not null, DiaryTagId integer not null, TrackingValue varchar)");
									db.Execute("CREATE TABLE Events(DiaryEventId integer primary key autoincrement not null, Type integer not null, Content varchar not null, Tag varchar, DiaryEntryId bigint not null )");
									db.Execute("CREATE TABLE Media(DiaryMediaId varchar(36) primary key not null, Type integer not null, Data blob, Name varchar not null, FileEnding varchar not null, \"Index\" integer not null, DiaryEntryId bigint not null)");
									db.Execute("CREATE TABLE Tags(DiaryTagId integer primary key autoincrement not null, Value varchar not null, Type integer not null, Color varchar, Icon varchar)");
									db.Execute("CREATE TABLE Templates(TemplateId integer primary key autoincrement not null, Name varchar not null, Heading varchar not null, Text varchar not null, Tags varchar not null)");

									db.Execute("PRAGMA user_version = 4");

									// Copy data from local DB
									db.Execute("ATTACH ? AS LOCAL", App.DatabasePath);

									// SELECT * copies by column position, so these tables must
									// keep the same column order as the local ones.
									db.Execute("INSERT INTO Entries SELECT * FROM LOCAL.Entries");
									db.Execute("INSERT INTO Events SELECT * FROM LOCAL.Events");
									db.Execute("INSERT INTO Tags SELECT * FROM LOCAL.Tags");
									db.Execute("INSERT INTO EntryTags SELECT * FROM LOCAL.EntryTags");
									db.Execute("INSERT INTO Templates SELECT * FROM LOCAL.Templates");
									// Every media column except Data is copied, so media rows in
									// the sync database have no blob.
									db.Execute("INSERT INTO Media(DiaryEntryId,Type,\"Index\",DiaryMediaId,Name,FileEnding) SELECT DiaryEntryId,Type,\"Index\",DiaryMediaId,Name,FileEnding FROM LOCAL.Media");
								});
		}
	}
}
