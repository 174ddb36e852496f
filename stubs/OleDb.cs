// Stand-in for the Jet OLE DB provider, which runs on Windows only: it opens the database that
// Data Source names, as Jet's default user Admin, on this machine's PostgreSQL server.
using System.IO;
using System.Text.RegularExpressions;
using Npgsql;
using Stubs;

namespace System.Data.OleDb
{
  public class OleDbConnection : StandInConnection
  {
    // The database takes the file's name without its folder and extension.
    public OleDbConnection(string connectionString)
      : base(Path.GetFileNameWithoutExtension(Setting(connectionString, "Data Source").Replace('\\', '/')), "Admin", null)
    {
    }
  }

  public class OleDbCommand : StandInCommand
  {
    public readonly OleDbParameterCollection Parameters;

    public OleDbCommand(string sql, OleDbConnection cxn)
      : base(NumberPlaceholders(sql), cxn)
    {
      Parameters = new OleDbParameterCollection(Command);
    }

    public int ExecuteNonQuery()
    {
      return Command.ExecuteNonQuery();
    }

    public OleDbDataReader ExecuteReader(CommandBehavior behavior)
    {
      return new OleDbDataReader(Command.ExecuteReader(behavior));
    }

    // Jet binds each ? by position, so each becomes a numbered placeholder; a ? inside a quoted
    // string stays.
    private static string NumberPlaceholders(string sql)
    {
      int count = 0;
      return Regex.Replace(sql, @"'[^']*'|\?", m => m.Value == "?" ? "$" + ++count : m.Value);
    }
  }

  public class OleDbParameterCollection
  {
    private readonly NpgsqlCommand command;

    internal OleDbParameterCollection(NpgsqlCommand command)
    {
      this.command = command;
    }

    // As in Jet, the name is ignored: the value binds to the next ?.
    public void AddWithValue(string name, object value)
    {
      NpgsqlParameter parameter = new NpgsqlParameter();
      parameter.Value = value;
      command.Parameters.Add(parameter);
    }
  }

  public class OleDbDataReader : IDisposable
  {
    private readonly NpgsqlDataReader reader;

    internal OleDbDataReader(NpgsqlDataReader reader)
    {
      this.reader = reader;
    }

    public bool Read()
    {
      return reader.Read();
    }

    public string GetString(int i)
    {
      return reader.GetString(i);
    }

    public void Dispose()
    {
      reader.Dispose();
    }
  }

  public class OleDbDataAdapter : StandInDataAdapter
  {
  }

  public class OleDbCommandBuilder : StandInCommandBuilder
  {
    public OleDbCommandBuilder(OleDbDataAdapter adapter)
      : base(adapter)
    {
    }
  }
}
