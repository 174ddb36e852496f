/*
 * Runs a series of console demonstrations of ADO.NET data access against a Northwind database,
 * some through an OLE DB Jet file and some through SQL Server. Main calls the demos in a fixed
 * sequence, and each demo opens its own connection from one of the two shared connection-string
 * constants. Each demo prints a banner through BeginDemo and ends with a blank line through
 * EndDemo. The database demos catch any Exception and print it, so one failing demo does not stop
 * the later ones, while DemoDataSetCreation works only in memory.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace DemoDataAccessNS
{
  public class DemoDataAccess
  {
    /// <summary>
    /// The relative Data Source is resolved against the process's current directory, so the file
    /// must sit two folders above wherever the program is started.
    /// </summary>
    protected const string s_JetCxnString = @"Provider=Microsoft.JET.OLEDB.4.0; Data Source=..\..\Northwind.mdb";
    /// <summary>
    /// "Data Source=." names the default SQL Server instance on the local machine.
    /// </summary>
    protected const string s_SQLServerCxnString = "Data Source=.;Initial Catalog=Northwind; user id=sa; password=<password>";

    /// <summary>
    /// Returns 0 once every demo has run; the ReadLine holds the console open until a line is
    /// entered.
    /// </summary>
    public static int Main(string[] args)
    {
      DemoDataReader();
      DemoStoredProcedure();
      DemoDataSet();
      DemoDataSetCreation();
      DemoUpdateDataSet();
      DemoUpdateDataSet2();
      DemoException();
      DemoInsert();

      Console.ReadLine();
      return 0;
    }


    private static void BeginDemo(string s)
    {
      Console.WriteLine(s);
    }

    /// <summary>
    /// The empty line separates one demo's output from the next banner.
    /// </summary>
    private static void EndDemo()
    {
      Console.WriteLine("");
    }

    // Demonstrate updates
    private static void DemoInsert()
    {
      BeginDemo("Running Insert Sample...");

      try
      {
        using OleDbConnection cxn = new OleDbConnection(s_JetCxnString);
        cxn.Open();

        // OLE DB binds the ? placeholder by position, not by name, so the "@LastName" name given
        // below plays no part in matching.
        string sql = "INSERT INTO Employees(FirstName, LastName) VALUES ('abc', ?)";
        OleDbCommand cmd = new OleDbCommand(sql, cxn);
        // The current date and time as text becomes the last name, so each run inserts a row with
        // a different value.
        cmd.Parameters.AddWithValue("@LastName", System.DateTime.Now.ToString());
        // ExecuteNonQuery returns the number of affected rows, 1 for this single-row insert.
        int count = cmd.ExecuteNonQuery();

        Console.WriteLine("nRows = " + count);
        cxn.Close();
      }
      catch (Exception exc)
      {
        Console.WriteLine("Exception, msg = " + exc.Message);
      }
      EndDemo();
    }

    // Demonstrate DataSet use
    private static void DemoDataSet()
    {
      BeginDemo("Running DataSet Access Database Sample...");

      try
      {
        using OleDbConnection cxn = new OleDbConnection(s_JetCxnString);
        cxn.Open();

        string selectStr = "SELECT FirstName, LastName FROM Employees";
        OleDbDataAdapter dAdapter = new OleDbDataAdapter();
        dAdapter.SelectCommand = new OleDbCommand(selectStr, cxn);

        DataSet dSet = new DataSet();
        // Fill creates the "Employees" table inside dSet, with columns taken from the query's
        // result, and copies every row into it.
        dAdapter.Fill(dSet, "Employees");
        // The rows now live in the DataSet, so the loop below reads only the in-memory copy after
        // the connection is closed.
        cxn.Close();

        DataTable t = dSet.Tables["Employees"];
        foreach (DataRow drow in t.Rows)
          Console.WriteLine("FirstName, LastName = " + drow["FirstName"] + ", " + drow["LastName"]);
      }
      catch (Exception exc)
      {
        Console.WriteLine("Exception, msg = " + exc.Message);
      }
      EndDemo();
    }

    // Demonstrate reader
    private static void DemoDataReader()
    {
      BeginDemo("Running DataReader Access Database Sample...");

      try
      {
        using OleDbConnection cxn = new OleDbConnection(s_JetCxnString);
        cxn.Open();

        string selectStr = "SELECT FirstName + ' ' + LastName FROM Employees";
        OleDbCommand cmd = new OleDbCommand(selectStr, cxn);
        // With CloseConnection, closing the reader also closes the connection, so this method
        // never calls cxn.Close; the using closes the reader when the demo ends.
        using OleDbDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
        // Read returns false after the last row, so an empty table prints nothing.
        while (reader.Read())
          Console.WriteLine("FirstName & LastName = " + reader.GetString(0));
      }
      catch (Exception exc)
      {
        Console.WriteLine("Exception, msg = " + exc.Message);
      }
      EndDemo();
    }


    private static void DemoException()
    {
      BeginDemo("Running Exception Sample...");

      try
      {
        Console.WriteLine("In Try{}");
        DataTable tbl = new DataTable();
        tbl.Columns.Add("myCol");
        // DataTable column names must be unique without regard to case, so this second add throws
        // DuplicateNameException, a DataException, and control jumps to the catch.
        tbl.Columns.Add("myCol");
        Console.WriteLine("We never get to this line!");
      }
      catch (DataException exc)
      {
        Console.WriteLine("In Catch(){}");
        Console.WriteLine("Sample Exception,\n msg = " + exc.Message +
                          "\n src = " + exc.Source + "\n Stack Trace =\n" +
                          exc.StackTrace);
      }
      EndDemo();
    }



    private static void DemoUpdateDataSet()
    {
      BeginDemo("Running Update DataSet Sample...");

      try
      {
        using OleDbConnection cxn = new OleDbConnection(s_JetCxnString);
        cxn.Open();

        string selectStr = "SELECT EmployeeID, firstname, lastname FROM Employees";
        OleDbDataAdapter dAdapter = new OleDbDataAdapter();
        dAdapter.SelectCommand = new OleDbCommand(selectStr, cxn);
        // The command builder derives the UPDATE, INSERT and DELETE commands from the
        // SelectCommand when Update runs, which needs a key column such as EmployeeID in the
        // select list.
        OleDbCommandBuilder cb = new OleDbCommandBuilder(dAdapter);

        DataSet dSet = new DataSet();
        dAdapter.Fill(dSet, "Employees");

        DataTable tbl = dSet.Tables["Employees"];
        // An empty table makes Rows[0] throw, and the catch below prints that message.
        DataRow dRow = tbl.Rows[0];
        Console.WriteLine("Initial value: {0}", dRow["FirstName"]);
        // Assigning a value marks the row Modified, so Update sends exactly one UPDATE for it.
        dRow["FirstName"] = DateTime.Now.ToString();

        // Update returns the count of rows it wrote back, 1 here.
        int updatecount = dAdapter.Update(dSet, "Employees");
        Console.WriteLine("Updated {0} rows", updatecount);

        cxn.Close();
      }
      catch (Exception exc)
      {
        Console.WriteLine("Exception, msg = " + exc.Message);
      }
      EndDemo();
    }

    private static void DemoUpdateDataSet2()
    {
      BeginDemo("Running Update DataSet2 Sample...");

      try
      {
        string tableName = "Employees";
        string idName    = "EmployeeID";
        string attrName  = "LastName";

        using SqlConnection cxn = new SqlConnection(s_SQLServerCxnString);
        cxn.Open();

        // With the values above this builds "SELECT EmployeeID,LastName FROM Employees".
        string selectStr = "SELECT " + idName + "," + attrName + " FROM " + tableName;
        SqlDataAdapter dAdapter = new SqlDataAdapter();
        dAdapter.SelectCommand = new SqlCommand(selectStr, cxn);
        SqlCommandBuilder cb = new SqlCommandBuilder(dAdapter);

        DataSet dSet = new DataSet();
        dAdapter.Fill(dSet, tableName);

        DataTable tbl = dSet.Tables[tableName];
        DataRow dRow = tbl.Rows[0];
        Console.WriteLine("Initial value: {0}", dRow[attrName]);
        dRow[attrName] = DateTime.Now.ToString();

        int updatecount = dAdapter.Update(dSet, tableName);
        Console.WriteLine("Updated {0} rows", updatecount);

        cxn.Close();
      }

      catch (Exception exc)
      {
        // Passing the exception itself prints its ToString, with type and stack trace, rather than
        // only the message.
        Console.WriteLine("Exception, msg:{0}", exc);
      }
      EndDemo();
    }

    // Demonstrate stored procedures
    private static void DemoStoredProcedure()
    {
      BeginDemo("Running Stored Procedure Sample...");

      try
      {
        using SqlConnection cxn = new SqlConnection(s_SQLServerCxnString);
        cxn.Open();

        // This runs as a plain text command, so the procedure name and its argument 1 travel as
        // one string.
        string selectStr = "Prc_GetEmployeeById 1";
        SqlDataAdapter dAdapter = new SqlDataAdapter();
        dAdapter.SelectCommand = new SqlCommand(selectStr, cxn);

        DataSet dSet = new DataSet();
        // Fill adds the result's columns to this empty table and fills it.
        dSet.Tables.Add("Employees");
        dAdapter.Fill(dSet, "Employees");

        DataTable t = dSet.Tables["Employees"];
        Console.WriteLine("# rows in result: {0}", t.Rows.Count);
        // A result with no rows makes Rows[0] throw, which the catch reports.
        DataRow drow = t.Rows[0];

        cxn.Close();
        // The row was copied into memory by Fill, so reading it after Close still works.
        Console.WriteLine("FirstName, LastName: Id = " + drow["FirstName"] + ", " + drow["LastName"] + ": " + drow["EmployeeId"]);
      }
      catch (Exception exc)
      {
        Console.WriteLine("Exception, msg = " + exc.Message);
      }
      EndDemo();
    }


    private static void DemoDataSetCreation()
    {
      BeginDemo("Running DataSet Creation Sample...");

      try
      {
        DataSet dset = new DataSet();
        dset.DataSetName = "BookAuthors";

        // Create two tables
        DataTable authors = new DataTable("Author");
        DataTable books = new DataTable("Book");

        //Create columns and adding them to tables
        DataColumn col;
        col = authors.Columns.Add("ID", typeof(System.Int32));
        // With the default seed 0 and step 1, the first author row gets ID 0.
        col.AutoIncrement = true;
        authors.PrimaryKey = new DataColumn[] { col };
        col = authors.Columns.Add("Name", typeof(System.String));

        col = books.Columns.Add("ISBN", typeof(System.String));
        books.PrimaryKey = new DataColumn[] { col };
        col = books.Columns.Add("Title", typeof(System.String));
        col = books.Columns.Add("AuthID", typeof(System.Int32));
        DataColumn[] child_dcols = { col };

        // Add the tables to dataset
        dset.Tables.Add(authors);
        dset.Tables.Add(books);

        // Add rows as in tables and accept changes
        DataRow dr = authors.NewRow();
        // NewRow has already assigned the auto-increment ID, so dr["ID"] is 0 before the row is
        // added.
        dr["Name"] = "William Shakespeare";
        authors.Rows.Add(dr);

        // Create data relationship: parent/child
        DataRelation br = new DataRelation("BookAuthors", authors.PrimaryKey, child_dcols);
        // Adding the relation also adds a foreign-key constraint on books.AuthID, so every book
        // row added later must carry an existing author ID.
        dset.Relations.Add(br);

        DataRow bookRow = books.NewRow();
        // AuthID takes 0 from the author row, which satisfies the new constraint.
        bookRow["AuthID"] = dr["ID"];
        bookRow["ISBN"] = "1000-XYZ";
        bookRow["Title"] = "MacBeth";
        books.Rows.Add(bookRow);

        // AcceptChanges marks every row in both tables Unchanged.
        dset.AcceptChanges();
        // Prints 2, for the Author and Book tables.
        Console.WriteLine("Tables created in dataset: " + dset.Tables.Count);
      }
      catch (Exception exc)
      {
        Console.WriteLine("Exception, msg = " + exc.Message);
      }
      EndDemo();
    }
  }          // class DemoDataAccess

}            // namespace DemoDataAccessNS
