// Stand-in for the host content management system, and for its SQL Server data API on SQLite.
using System.ComponentModel;
using System.Data;
using Microsoft.Data.Sqlite;
using Sitecore.Configuration;
using Sitecore.Data.Items;
using Sitecore.Data.SqlServer;

namespace Sitecore.Configuration
{
  public static class Settings
  {
    public static readonly Dictionary<string, string> ConnectionStrings = new();

    public static string GetConnectionString(string name) => ConnectionStrings.GetValueOrDefault(name);
  }
}

namespace Sitecore.Data
{
  public class ID
  {
    public Guid Guid { get; } = Guid.NewGuid();
  }

  public record Database(string Name, string ConnectionStringName);
}

namespace Sitecore.Data.Items
{
  public class Item(string name, Database database)
  {
    public Item(string name, Item parent) : this(name, parent.Database)
    {
      this.MoveTo(parent);
    }

    // Writes the item's row, as the host does for each item it makes.
    public Item(string name, Item parent, DateTime created) : this(name, parent)
    {
      const string sql = "create table if not exists Items (ID, Created); insert into Items values (@id, @created)";
      string connectionString = Settings.GetConnectionString(this.Database.ConnectionStringName);
      new SqlServerDataApi(connectionString).CreateReader(sql, "id", this.ID, "created", created).Dispose();
    }

    public ID ID { get; } = new();
    public string Name { get; } = name;
    public Database Database { get; } = database;
    public Item Parent { get; private set; }
    public List<Item> Children { get; } = new();
    public bool IsBucket { get; set; }
    public bool IsBucketable { get; set; }
    public string Path => this.Parent?.Path + "/" + this.Name;
    public string Uri => this.Database.Name + ":" + this.Path;

    // A new item stamped now; the stand-in copies no children, whatever deep says.
    public Item CloneTo(Item destination, string name, bool deep) => new Item(name, destination, DateTime.Now) { IsBucketable = this.IsBucketable };

    public void MoveTo(Item destination)
    {
      this.Parent?.Children.Remove(this);
      this.Parent = destination;
      destination.Children.Add(this);
    }
  }

  public static class ItemUtil
  {
    public static string GetCopyOfName(Item destination, string name)
    {
      while (destination.Children.Any(child => child.Name == name))
      {
        name = "Copy of " + name;
      }

      return name;
    }
  }
}

namespace Sitecore.Data.Events
{
  public class EventDisabler : IDisposable
  {
    public EventDisabler() => IsActive = true;

    public static bool IsActive { get; private set; }

    /// <summary>
    /// Clears the flag outright, so an inner disabler ends an outer one early; the host's
    /// EventDisabler restores the state it found.
    /// </summary>
    public void Dispose() => IsActive = false;
  }
}

namespace Sitecore.Events
{
  public static class Event
  {
    public static Action<string, CancelEventArgs> Handlers;

    /// <summary>
    /// Handlers see only the name and shared cancel args, and the parameters are dropped, whereas
    /// the host hands them on in the event arguments.
    /// </summary>
    public static CancelEventArgs RaiseEvent(string name, params object[] parameters)
    {
      var args = new CancelEventArgs();
      Handlers?.Invoke(name, args);
      return args;
    }
  }
}

namespace Sitecore.Diagnostics
{
  public static class Log
  {
    /// <summary>
    /// Writes to the console rather than to the host's log.
    /// </summary>
    public static void Audit(object owner, string format, params string[] parameters) => Console.WriteLine("AUDIT " + string.Format(format, parameters));

    public static void Info(string message, object owner) => Console.WriteLine("INFO " + message);
  }

  public static class AuditFormatter
  {
    public static string FormatItem(Item item) => item.Uri + ", " + item.ID.Guid;
  }
}

namespace Sitecore.SecurityModel
{
  public class SecurityDisabler : IDisposable
  {
    /// <summary>
    /// Does nothing here; the host's SecurityDisabler turns security checks off until it is
    /// disposed.
    /// </summary>
    public void Dispose()
    {
    }
  }
}

namespace Sitecore.Data.DataProviders.Sql
{
  public abstract class SqlDataApi
  {
    public abstract IDataReader CreateReader(string sql, params object[] nameValuePairs);

    public DateTime GetDateTime(int column, IDataReader reader) => reader.GetDateTime(column);
  }
}

namespace Sitecore.Data.SqlServer
{
  public class SqlServerDataApi(string connectionString) : DataProviders.Sql.SqlDataApi
  {
    // Disposing the reader closes its connection.
    public override IDataReader CreateReader(string sql, params object[] nameValuePairs)
    {
      var connection = new SqliteConnection(connectionString);
      connection.Open();
      SqliteCommand command = connection.CreateCommand();
      command.CommandText = string.Format(sql, "[", "]", "@", "");
      for (int i = 0; i < nameValuePairs.Length; i += 2)
      {
        object value = nameValuePairs[i + 1];
        command.Parameters.AddWithValue("@" + nameValuePairs[i], value is ID id ? id.Guid : value);
      }

      return command.ExecuteReader(CommandBehavior.CloseConnection);
    }
  }
}
