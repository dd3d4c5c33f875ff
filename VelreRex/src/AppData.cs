/*
 * Keeps one SQLite connection to VelreRex.db3 in the app's local data folder and wraps the reads
 * and writes the app makes on it. The connection is opened, and its three tables made, the first
 * time any member of the class is used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Models;
using SQLite;

namespace VelreRex
{
  /// <summary>
  /// The local store of the user, the contacts and the membership.
  /// </summary>
  public static class AppData
  {
    public static readonly SQLiteConnection Database = Open ();

    static SQLiteConnection Open ()
    {
      var folder = Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
      var database = new SQLiteConnection (Path.Combine (folder, "VelreRex.db3"));
      // CreateTable only creates a table that is missing, so reopening an existing file keeps its
      // rows.
      database.CreateTable<UserInfo> ();
      database.CreateTable<UserContacts> ();
      database.CreateTable<BrarevelMembership> ();
      return database;
    }

    public static UserInfo GetUser () => Database.Table<UserInfo> ().FirstOrDefault ();

    public static void DeleteUser (UserContacts contact) => Database.Delete (contact);

    public static void SaveContacts (List<UserContacts> contacts)
    {
      // Replaces the whole table with the list, so contacts that the server no longer returns are
      // dropped.
      Database.DeleteAll<UserContacts> ();
      Database.InsertAll (contacts);
    }

    public static void UpdateMembership (BrarevelMembership membership) => Database.Update (membership);
  }

  public class BrarevelMembership
  {
    [PrimaryKey]
    public int Id { get; set; }
    public bool isAgreed { get; set; }
  }
}
