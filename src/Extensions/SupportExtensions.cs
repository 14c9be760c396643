/*
 * Reads an item's creation timestamp straight from the SQL Server Items table of the item's
 * database. CreateDataApi turns the database's connection string name into a connection string and
 * throws InvalidOperationException if either is empty. GetItemCreationDateTime then runs a
 * parameterized query by item ID.
 */
using System;
using Sitecore.Configuration;
using Sitecore.Data;
using Sitecore.Data.DataProviders.Sql;
using Sitecore.Data.Items;
using Sitecore.Data.SqlServer;

namespace Sitecore.Support.Extensions
{
  public static class SupportExtensions
  {
    public static DateTime GetItemCreationDateTime(this Item item)
    {
      SqlDataApi api = CreateDataApi(item.Database);
      // The brace placeholders are left for the data API to fill with its name quoting and
      // parameter markers.
      const string query = "select {0}Created{1} from {0}Items{1} where {0}ID{1} = {2}itemId{3}";
      using (var reader = api.CreateReader(query, "itemId", item.ID))
      {
        // When no row matches the ID, the result is DateTime.MinValue rather than an exception.
        return reader.Read() ? api.GetDateTime(0, reader) : DateTime.MinValue;
      }
    }

    private static SqlDataApi CreateDataApi(Database database)
    {
      string connectionStringName = database.ConnectionStringName;
      string exceptionMessage = "SupportExtensions, invalid ConnectionStringName. Database: " + database.Name;

      if (string.IsNullOrEmpty(connectionStringName))
      {
        throw new InvalidOperationException(exceptionMessage);
      }

      string connectionString = Settings.GetConnectionString(connectionStringName);
      if (string.IsNullOrEmpty(connectionString))
      {
        throw new InvalidOperationException(exceptionMessage);
      }

      return new SqlServerDataApi(connectionString);
    }
  }
}
