// Stand-in for SQL Server's client: it connects to the database that Initial Catalog names on this
// machine's PostgreSQL server, with the connection string's user id and password.
using System.Text.RegularExpressions;
using Stubs;

namespace System.Data.SqlClient
{
  public class SqlConnection : StandInConnection
  {
    public SqlConnection(string connectionString)
      : base(Setting(connectionString, "Initial Catalog"), Setting(connectionString, "user id"),
             Setting(connectionString, "password"))
    {
    }
  }

  public class SqlCommand : StandInCommand
  {
    // As in SQL Server, a batch that starts with a procedure's name, not a statement, runs that
    // procedure with the arguments that follow it.
    public SqlCommand(string sql, SqlConnection cxn)
      : base(Regex.Replace(sql, @"^\s*(?!(select|insert|update|delete|with)\b)(\w+)\s*(.*?)\s*$",
                           "SELECT * FROM $2($3)", RegexOptions.IgnoreCase | RegexOptions.Singleline), cxn)
    {
    }
  }

  public class SqlDataAdapter : StandInDataAdapter
  {
  }

  public class SqlCommandBuilder : StandInCommandBuilder
  {
    public SqlCommandBuilder(SqlDataAdapter adapter)
      : base(adapter)
    {
    }
  }
}
