using Sitecore.Buckets.Pipelines.ItemOperations.CloneItem;
using Sitecore.Configuration;
using Sitecore.Data;
using Sitecore.Data.Events;
using Sitecore.Data.Items;
using Sitecore.Events;
using Sitecore.Support.Extensions;
using Patch = Sitecore.Support.Buckets.Pipelines;
using Xunit;

// The host's settings and event handlers are static: one class keeps them apart.
public class JobTests
{
  /// <summary>
  /// From created 2020-01-02 03:04:05 the folders run 2020/01/02/03/04; the seconds are dropped.
  /// </summary>
  private const string FolderOfA = "/content/bucket/2020/01/02/03/04/a";
  private readonly DateTime created = new DateTime(2020, 1, 2, 3, 4, 5);
  /// <summary>
  /// Made without a date, so the bucket has no row in Items.
  /// </summary>
  private readonly Item bucket = new Item("bucket", new Item("content", new Database("master", "test"))) { IsBucket = true };
  private readonly Item a;

  public JobTests()
  {
    // Each test gets a new instance and so a new temp database, keeping rows of earlier tests out.
    Settings.ConnectionStrings["test"] = "Data Source=" + Path.GetTempFileName();
    Event.Handlers = null;
    // Must follow the connection string line, since this constructor writes a's row through it.
    this.a = new Item("a", this.bucket, this.created) { IsBucketable = true };
  }

  [Fact]
  public void CreateBucketSortsItemsByStoredDate()
  {
    new Patch.BucketOperations.CreateBucket.RunBucketingProcess().Process(this.bucket);
    Assert.Equal(FolderOfA, this.a.Path);
  }

  [Fact]
  public void SyncBucketKeepsUnchangedItemInItsFolder()
  {
    var sync = new Patch.BucketOperations.SyncBucket.RunSyncProcess();
    sync.Process(this.bucket);
    // The second sync must leave a in the folder object the first one chose.
    Item folder = this.a.Parent;
    sync.Process(this.bucket);
    Assert.Same(folder, this.a.Parent);
    Assert.Equal(FolderOfA, this.a.Path);
  }

  [Fact]
  public void CopyAndMoveLandInFolderOfStoredDate()
  {
    // The copy's own stamp is the current time, yet it must land in the folder of a's stored date.
    Assert.Equal(FolderOfA, new Patch.ItemOperations.CopyItem.RunCopying().Process(this.a, this.bucket).Path);
    new Patch.ItemOperations.MoveItem.RunMoving().Process(this.a, this.bucket);
    Assert.Equal(FolderOfA, this.a.Path);
  }

  [Fact]
  public void CloneIsAuditedAndLandsInFolderOfStoredDateBetweenEvents()
  {
    var events = new List<string>();
    Event.Handlers = (name, args) => events.Add(name);
    var output = new StringWriter();
    // Captures the audit line; output is not restored afterwards.
    Console.SetOut(output);
    Assert.Equal(FolderOfA, this.Clone(this.bucket).Result.Path);
    Assert.Equal(new[] { "item:bucketing:cloning", "item:bucketing:cloned" }, events);
    Assert.StartsWith("AUDIT Clone item: master:/content/bucket/a", output.ToString());
  }

  [Fact]
  public void CloneIsSkippedForClonedArgsAndStoppedByCancelUnlessEventsAreDisabled()
  {
    // Args already marked cloned make the job do nothing, leaving Result null.
    Assert.Null(this.Clone(this.bucket, true).Result);
    Event.Handlers = (name, args) => args.Cancel = true;
    Assert.False(this.Clone(this.bucket).ItemCloned);
    using (new EventDisabler())
    {
      // While events are disabled the cancelling handler no longer stops the clone.
      Assert.True(this.Clone(this.bucket).ItemCloned);
    }
  }

  [Fact]
  public void CloneGoesStraightUnderTargetThatIsNoBucketOrForSourceThatCannotBeBucketed()
  {
    Event.Handlers = (name, args) => args.Cancel = true;
    // The cancelling handler does not stop these clones; a target that is no bucket takes the
    // clone directly, named a.
    Assert.Equal("/content/a", this.Clone(this.bucket.Parent).Result.Path);
    this.a.IsBucketable = false;
    // An item that cannot be bucketed goes straight under the bucket, where a already exists, so
    // the clone is named Copy of a.
    Assert.Equal("/content/bucket/Copy of a", this.Clone(this.bucket).Result.Path);
  }

  [Fact]
  public void CreationDateIsReadFromItemsTable()
  {
    Assert.Equal(this.created, this.a.GetItemCreationDateTime());
    // No row for the bucket yields DateTime.MinValue rather than an error.
    Assert.Equal(DateTime.MinValue, this.bucket.GetItemCreationDateTime());
    // An empty or unregistered connection string name must throw InvalidOperationException.
    Assert.Throws<InvalidOperationException>(() => new Item("x", new Database("master", "")).GetItemCreationDateTime());
    Assert.Throws<InvalidOperationException>(() => new Item("x", new Database("master", "none")).GetItemCreationDateTime());
  }

  private CloneItemIntoBucketArgs Clone(Item target, bool itemCloned = false)
  {
    var args = new CloneItemIntoBucketArgs { Source = this.a, Target = target, ItemCloned = itemCloned };
    new Patch.ItemOperations.CloneItem.RunCloning().Process(args);
    return args;
  }
}
