/*
 * Runs the demo program's Main once, through the xunit class fixture, capturing its console output
 * in one string that every test then shares. Most facts cut out the lines printed under one demo
 * heading and compare them with the rows that Northwind.sql loads. One fact instead asks the
 * PostgreSQL server whether any session is still open on the Northwind database. The fixture is
 * built before any test in the class runs, so each test sees the full output.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using DemoDataAccessNS;
using Npgsql;
using Xunit;

namespace DemoDataAccessTests
{
  // Runs the program once on the data that Northwind.sql loads and checks what each demo prints.
  public class DemoDataAccessTests : IClassFixture<DemoDataAccessTests.Output>
  {
    public class Output
    {
      public readonly string Text;

      public Output()
      {
        StringWriter writer = new StringWriter();
        Console.SetOut(writer);
        // Standard input holds one empty line, so a single line read from the console gets it
        // rather than end of input.
        Console.SetIn(new StringReader("\n"));
        DemoDataAccess.Main(new string[0]);
        Text = writer.ToString();
      }
    }

    private readonly string text;

    public DemoDataAccessTests(Output output)
    {
      text = output.Text;
    }

    // The lines that a demo prints after its heading, up to the blank line that ends it.
    private string[] Lines(string heading)
    {
      // For text "H\na\nb\n\nX" and heading "H", the rest starts at index 2 as "a\nb\n\nX" and is
      // cut at the first blank line, giving ["a", "b"].
      string rest = text.Substring(text.IndexOf(heading + "\n") + heading.Length + 1);
      return rest.Substring(0, rest.IndexOf("\n\n")).Split('\n');
    }

    [Fact]
    public void DataReaderJoinsEachEmployeesNames()
    {
      Assert.Equal(new[] { "FirstName & LastName = Nancy Davolio", "FirstName & LastName = Andrew Fuller",
                           "FirstName & LastName = Janet Leverling" },
                   Lines("Running DataReader Access Database Sample..."));
    }

    [Fact]
    public void DataReaderClosesItsConnection()
    {
      // Clearing the pools ends each session that the demos closed, so one left open is still
      // there after the few seconds that the server takes to end the others.
      NpgsqlConnection.ClearAllPools();
      using NpgsqlConnection cxn = new NpgsqlConnection("Host=localhost;Database=Northwind;Username=Admin");
      cxn.Open();
      NpgsqlCommand cmd = new NpgsqlCommand("SELECT count(*) FROM pg_stat_activity " +
                                            "WHERE datname = current_database() AND pid <> pg_backend_pid()", cxn);
      // Counts sessions on the same database other than this one.
      long open = (long)cmd.ExecuteScalar();
      // Polls every 100 ms, at most 50 times, so about five seconds pass before the count must
      // reach zero.
      for (int i = 0; i < 50 && open > 0; i++)
      {
        Thread.Sleep(100);
        open = (long)cmd.ExecuteScalar();
      }
      Assert.Equal(0, open);
    }

    [Fact]
    public void StoredProcedureReturnsEmployeeOne()
    {
      Assert.Equal(new[] { "# rows in result: 1", "FirstName, LastName: Id = Nancy, Davolio: 1" },
                   Lines("Running Stored Procedure Sample..."));
    }

    [Fact]
    public void DataSetHoldsEachEmployee()
    {
      Assert.Equal(new[] { "FirstName, LastName = Nancy, Davolio", "FirstName, LastName = Andrew, Fuller",
                           "FirstName, LastName = Janet, Leverling" },
                   Lines("Running DataSet Access Database Sample..."));
    }

    [Fact]
    public void DataSetCreationMakesTwoTables()
    {
      Assert.Equal(new[] { "Tables created in dataset: 2" }, Lines("Running DataSet Creation Sample..."));
    }

    [Fact]
    public void JetUpdateChangesOneFirstName()
    {
      string[] lines = Lines("Running Update DataSet Sample...");
      // The first line may name any of the three employees, so each is accepted; the second needs
      // exactly one row written back.
      Assert.Contains(lines[0], new[] { "Initial value: Nancy", "Initial value: Andrew", "Initial value: Janet" });
      Assert.Equal("Updated 1 rows", lines[1]);
    }

    [Fact]
    public void SqlServerUpdateChangesOneLastName()
    {
      string[] lines = Lines("Running Update DataSet2 Sample...");
      Assert.Contains(lines[0], new[] { "Initial value: Davolio", "Initial value: Fuller", "Initial value: Leverling" });
      Assert.Equal("Updated 1 rows", lines[1]);
    }

    [Fact]
    public void DuplicateColumnIsCaughtAsDataException()
    {
      string[] lines = Lines("Running Exception Sample...");
      // Take(4) lets the demo print more after the message without failing the test.
      Assert.Equal(new[] { "In Try{}", "In Catch(){}", "Sample Exception,",
                           " msg = A column named 'myCol' already belongs to this DataTable." },
                   lines.Take(4));
    }

    [Fact]
    public void InsertAddsOneRow()
    {
      Assert.Equal(new[] { "nRows = 1" }, Lines("Running Insert Sample..."));
    }
  }
}
