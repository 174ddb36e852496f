// Shared part of the stand-ins for the Jet OLE DB provider and SQL Server's client: each hands its
// calls on to Npgsql and this machine's PostgreSQL server (stubs/start-server.sh).
using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace Stubs
{
  public class StandInConnection : IDisposable
  {
    internal readonly NpgsqlConnection Connection;

    protected StandInConnection(string database, string username, string password)
    {
      NpgsqlConnectionStringBuilder settings = new NpgsqlConnectionStringBuilder();
      settings.Host = "localhost";
      settings.Database = database;
      settings.Username = username;
      settings.Password = password;
      Connection = new NpgsqlConnection(settings.ConnectionString);
    }

    protected static string Setting(string connectionString, string key)
    {
      DbConnectionStringBuilder settings = new DbConnectionStringBuilder();
      settings.ConnectionString = connectionString;
      return (string)settings[key];
    }

    public void Open()
    {
      Connection.Open();
    }

    public void Close()
    {
      Connection.Close();
    }

    public void Dispose()
    {
      Connection.Dispose();
    }
  }

  public class StandInCommand
  {
    internal readonly NpgsqlCommand Command;

    protected StandInCommand(string sql, StandInConnection cxn)
    {
      Command = new NpgsqlCommand(sql, cxn.Connection);
    }
  }

  public class StandInDataAdapter
  {
    internal readonly NpgsqlDataAdapter Adapter = new NpgsqlDataAdapter();

    public StandInCommand SelectCommand
    {
      set { Adapter.SelectCommand = value.Command; }
    }

    public int Fill(DataSet dataSet, string srcTable)
    {
      return Adapter.Fill(dataSet, srcTable);
    }

    public int Update(DataSet dataSet, string srcTable)
    {
      return Adapter.Update(dataSet, srcTable);
    }
  }

  public class StandInCommandBuilder
  {
    // The builder makes the adapter's UPDATE, INSERT and DELETE from its select when Update needs
    // them.
    protected StandInCommandBuilder(StandInDataAdapter adapter)
    {
      new NpgsqlCommandBuilder(adapter.Adapter);
    }
  }
}
