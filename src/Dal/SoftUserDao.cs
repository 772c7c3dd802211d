/*
 * Reads and writes rows of the SQLite users table as SoftUser objects. Every method opens its own
 * connection from DbUtils.LiteDbCon inside a using block, runs one parameterized text command and
 * closes the connection before returning, so calls share no connection or state. Methods that read
 * rows pass each one through SetObj to build a SoftUser. A SQLiteException is wrapped in a plain
 * Exception that keeps the original as InnerException; other exceptions pass through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;

using System.Data.SQLite;
using BarcodeTracker.DbService;
using BarcodeTracker.Entities;

namespace BarcodeTracker.Dal
{
public class SoftUserDao
{
  /// <summary>
  /// Maps the reader's current row to a new SoftUser, so the reader must already be positioned on a
  /// row by Read. UserId is set only when the column is not DBNull, and otherwise keeps the
  /// SoftUser default. The text columns go through ToString, so a NULL name, password or role
  /// becomes an empty string.
  /// </summary>
  private SoftUser SetObj(SQLiteDataReader dr)
  {
    SoftUser user = new SoftUser();
    if (!(dr["UserId"] is System.DBNull))
    {
      user.UserId = Convert.ToInt32(dr["UserId"]);
    }
    user.UserName = dr["UserName"].ToString();
    user.UserPass = dr["UserPass"].ToString();
    user.Role = dr["Role"].ToString();
    return user;
  }
  //insert data
  public int Insert(SoftUser user)
  {
    // Returns the row count that ExecuteNonQuery reports, which is 1 for a successful single-row
    // insert. The new UserId is not read back into the object; callers that need the key use
    // InsertReturnId.
    string dBconnectionString = DbUtils.LiteDbCon;
    int rowCount = 0;
    using (SQLiteConnection con = new SQLiteConnection(dBconnectionString))
    {
      string sqlStatement = "Insert INTO users (UserName, UserPass, Role) Values(@UserName, @UserPass, @Role);";
      SQLiteCommand command = new SQLiteCommand(sqlStatement, con);
      command.CommandType = CommandType.Text;
      command.Parameters.AddWithValue("@UserName", user.UserName);
      command.Parameters.AddWithValue("@UserPass", user.UserPass);
      command.Parameters.AddWithValue("@Role", user.Role);

      try
      {
        con.Open();
        rowCount = command.ExecuteNonQuery();
        con.Close();
      }
      catch (SQLiteException ex)
      {
        // The original SQLite error, with its message and stack, stays reachable as InnerException
        // of the thrown Exception.
        throw new Exception("SQL Error: {0}", ex);
      }
      return rowCount;
    }
  }

  //insert data return id
  public int InsertReturnId(SoftUser theUser)
  {
    string dBconnectionString = DbUtils.LiteDbCon;
    int Id = 0;
    using (SQLiteConnection con = new SQLiteConnection(dBconnectionString))
    {
      // The INSERT and the SELECT run in one command on the same connection because
      // last_insert_rowid() reports the most recent insert made on that connection. A separate
      // connection would not see this insert.
      string sqlStatement = "Insert INTO users (UserName, UserPass, Role) Values(@UserName, @UserPass, @Role); SELECT Last_Insert_Rowid();";
      SQLiteCommand command = new SQLiteCommand(sqlStatement, con);
      command.CommandType = CommandType.Text;
      command.Parameters.AddWithValue("@UserName", theUser.UserName);
      command.Parameters.AddWithValue("@UserPass", theUser.UserPass);
      command.Parameters.AddWithValue("@Role", theUser.Role);


      try
      {
        con.Open();
        // ExecuteScalar returns the first column of the first row produced, here the new rowid as
        // a 64-bit value; for example, an insert that gets rowid 42 returns 42. Convert.ToInt32
        // throws OverflowException if the rowid exceeds Int32.MaxValue.
        Id = Convert.ToInt32(command.ExecuteScalar());
        con.Close();
      }
      catch (SQLiteException ex)
      {
        throw new Exception("SQL Error: {0}", ex);
      }
      return Id;
    }
  }

  //update data
  public int Update(SoftUser theUser)
  {
    string dBconnectionString = DbUtils.LiteDbCon;
    int rowCount = 0;
    using (SQLiteConnection con = new SQLiteConnection(dBconnectionString))
    {
      // UserId selects the row, and all three other columns are overwritten, so the caller must
      // pass a fully filled SoftUser or fields will be replaced with whatever the object holds.
      string sqlStatement = "Update users set UserName=@UserName, UserPass=@UserPass, Role=@Role where UserId=@UserId;";
      SQLiteCommand command = new SQLiteCommand(sqlStatement, con);
      command.CommandType = CommandType.Text;
      command.Parameters.AddWithValue("@UserId", theUser.UserId);
      command.Parameters.AddWithValue("@UserName", theUser.UserName);
      command.Parameters.AddWithValue("@UserPass", theUser.UserPass);
      command.Parameters.AddWithValue("@Role", theUser.Role);


      try
      {
        con.Open();
        // Returns 1 when UserId matches a row and 0 when no such user exists; a missing user
        // raises no exception.
        rowCount = command.ExecuteNonQuery();
        con.Close();
      }
      catch (SQLiteException ex)
      {
        throw new Exception("SQL Error: {0}", ex);
      }
      return rowCount;
    }
  }

  //delete data
  public int Delete(int theUserId)
  {
    string dBconnectionString = DbUtils.LiteDbCon;
    int rowCount = 0;
    using (SQLiteConnection con = new SQLiteConnection(dBconnectionString))
    {
      string sqlStatement = "DELETE FROM users WHERE UserId = @UserId;";
      SQLiteCommand command = new SQLiteCommand(sqlStatement, con);
      command.CommandType = CommandType.Text;
      command.Parameters.AddWithValue("@UserId", theUserId);

      try
      {
        con.Open();
        // A result of 0 means no user had that id; deleting a missing id is not treated as an
        // error.
        rowCount = command.ExecuteNonQuery();
        con.Close();
      }
      catch (SQLiteException ex)
      {
        throw new Exception("SQL Error: {0}", ex);
      }
      return rowCount;
    }
  }

  //get count
  public int GetCount()
  {
    string dBconnectionString = DbUtils.LiteDbCon;
    int count = 0;
    using (SQLiteConnection con = new SQLiteConnection(dBconnectionString))
    {
      string sqlStatement = "SELECT count(*) FROM users;";
      SQLiteCommand command = new SQLiteCommand(sqlStatement, con);
      command.CommandType = CommandType.Text;

      try
      {
        con.Open();
        // count(*) comes back as a 64-bit integer and is narrowed to int here.
        count = Convert.ToInt32(command.ExecuteScalar());
        con.Close();
      }
      catch (SQLiteException ex)
      {
        throw new Exception("SQL Error: {0}", ex);
      }
      return count;
    }
  }

  //get all paged
  public IEnumerable<SoftUser> GetPaged(int startIndex, int rowCount)
  {
    string dBconnectionString = DbUtils.LiteDbCon;
    var users = new List<SoftUser>();
    using (SQLiteConnection con = new SQLiteConnection(dBconnectionString))
    {
      // SQLite reads LIMIT a, b as offset a and count b. With startIndex 20 and rowCount 10, the
      // query skips 20 rows and returns up to the next 10, fewer on the last page and none past
      // the end.
      string sqlStatement = "SELECT * FROM users limit @startIndex, @rowCount;";
      SQLiteCommand command = new SQLiteCommand(sqlStatement, con);
      command.CommandType = CommandType.Text;
      command.Parameters.AddWithValue("@startIndex", startIndex);
      command.Parameters.AddWithValue("@rowCount", rowCount);

      try
      {
        con.Open();
        SQLiteDataReader dr = command.ExecuteReader();
        while (dr.Read())
        {
          var user = SetObj(dr);
          users.Add(user);
        }
        // The list is filled completely and the reader is closed before returning, so callers
        // never hold an open reader or connection.
        dr.Close();
        con.Close();
      }
      catch (SQLiteException ex)
      {
        throw new Exception("SQL Error: {0}", ex);
      }
      return users;
    }
  }

  //get all
  public IEnumerable<SoftUser> GetAll()
  {
    string dBconnectionString = DbUtils.LiteDbCon;
    var users = new List<SoftUser>();
    using (SQLiteConnection con = new SQLiteConnection(dBconnectionString))
    {
      // Loads every row into memory at once; an empty table gives an empty list, not null.
      string sqlStatement = "SELECT * FROM users;";
      SQLiteCommand command = new SQLiteCommand(sqlStatement, con);
      command.CommandType = CommandType.Text;

      try
      {
        con.Open();
        SQLiteDataReader dr = command.ExecuteReader();
        while (dr.Read())
        {
          var user = SetObj(dr);
          users.Add(user);
        }
        dr.Close();
        con.Close();
      }
      catch (SQLiteException ex)
      {
        throw new Exception("SQL Error: {0}", ex);
      }
      return users;
    }
  }

  //get one 
  public SoftUser GetSingleId(int id)
  {
    string dBconnectionString = DbUtils.LiteDbCon;
    // Starts from a new SoftUser, so an id with no matching row returns this empty object rather
    // than null. Callers must check its fields to detect a miss.
    SoftUser theData = new SoftUser();
    using (SQLiteConnection con = new SQLiteConnection(dBconnectionString))
    {
      string sqlStatement = "SELECT * FROM users where UserId=@UserId;";
      SQLiteCommand command = new SQLiteCommand(sqlStatement, con);
      command.CommandType = CommandType.Text;
      command.Parameters.AddWithValue("@UserId", id);

      try
      {
        con.Open();
        SQLiteDataReader dr = command.ExecuteReader();
        // If several rows matched, each one would overwrite theData and the last one read would be
        // returned.
        while (dr.Read())
        {
          theData = SetObj(dr);
        }
        dr.Close();
        con.Close();
      }
      catch (SQLiteException ex)
      {
        throw new Exception("SQL Error: {0}", ex);
      }
      return theData;
    }
  }

  //get userName return bool if exists
  public bool IsExists(string userName)
  {
    string dBconnectionString = DbUtils.LiteDbCon;
    bool exists = false;
    using (SQLiteConnection con = new SQLiteConnection(dBconnectionString))
    {
      string sqlStatement = "SELECT * FROM users where UserName=@UserName;";
      SQLiteCommand command = new SQLiteCommand(sqlStatement, con);
      command.CommandType = CommandType.Text;
      command.Parameters.AddWithValue("@UserName", userName);

      try
      {
        con.Open();
        SQLiteDataReader dr = command.ExecuteReader();
        // HasRows reports whether the query produced at least one row without reading any of them.
        // The match is a plain SQL equality on UserName.
        exists = dr.HasRows;
        dr.Close();
        con.Close();
      }
      catch (SQLiteException ex)
      {
        throw new Exception("SQL Error: {0}", ex);
      }
      return exists;
    }
  }


  //get userName return SoftUser
  public SoftUser GetByName(string userName)
  {
    string dBconnectionString = DbUtils.LiteDbCon;
    // As in GetSingleId, an unknown name yields a fresh SoftUser rather than null.
    SoftUser theData = new SoftUser();
    using (SQLiteConnection con = new SQLiteConnection(dBconnectionString))
    {
      // limit 1 lets the loop run at most once, so when names are duplicated, the first row SQLite
      // returns is the one mapped.
      string sqlStatement = "SELECT * FROM users where UserName=@UserName limit 1;";
      SQLiteCommand command = new SQLiteCommand(sqlStatement, con);
      command.CommandType = CommandType.Text;
      command.Parameters.AddWithValue("@UserName", userName);

      try
      {
        con.Open();
        SQLiteDataReader dr = command.ExecuteReader();
        while (dr.Read())
        {
          theData = SetObj(dr);
        }
        dr.Close();
        con.Close();
      }
      catch (SQLiteException ex)
      {
        throw new Exception("SQL Error: {0}", ex);
      }
      return theData;
    }
  }
}
}
