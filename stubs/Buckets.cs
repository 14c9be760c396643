// Stand-in for the host's item buckets: the processors that the patch derives from.
using Sitecore.Buckets.Managers;
using Sitecore.Data;
using Sitecore.Data.Items;

namespace Sitecore.Buckets.Managers
{
  public static class BucketManager
  {
    public static readonly BucketProvider Provider = new BucketProvider();

    public static bool IsBucket(Item item) => item.IsBucket;

    public static bool IsBucketable(Item item) => item.IsBucketable;
  }

  public class BucketProvider
  {
    // The folder of a date is yyyy/MM/dd/HH/mm below the bucket, made where missing.
    public Item CreateAndReturnBucketFolderDestination(Item bucket, DateTime created, ID itemId)
    {
      Item folder = bucket;
      foreach (string name in created.ToString("yyyy MM dd HH mm").Split(' '))
      {
        folder = folder.Children.FirstOrDefault(child => child.Name == name) ?? new Item(name, folder);
      }

      return folder;
    }
  }
}

namespace Sitecore.Buckets.Pipelines
{
  public abstract class BucketProcessor
  {
    protected abstract Item CreateAndReturnDateFolderDestination(Item topParent, Item itemToMove);

    protected Item CreateAndReturnDateFolderDestination(Item topParent, DateTime created, ID itemId) =>
      BucketManager.Provider.CreateAndReturnBucketFolderDestination(topParent, created, itemId);

    protected void Sort(Item bucket)
    {
      foreach (Item item in Below(bucket).Where(BucketManager.IsBucketable).ToList())
      {
        item.MoveTo(this.CreateAndReturnDateFolderDestination(bucket, item));
      }
    }

    private static IEnumerable<Item> Below(Item item) => item.Children.SelectMany(child => Below(child).Prepend(child));
  }
}

namespace Sitecore.Buckets.Pipelines.BucketOperations.CreateBucket
{
  public abstract class RunBucketingProcess : BucketProcessor
  {
    public void Process(Item item)
    {
      item.IsBucket = true;
      this.Sort(item);
    }
  }
}

namespace Sitecore.Buckets.Pipelines.BucketOperations.SyncBucket
{
  public abstract class RunSyncProcess : BucketProcessor
  {
    public void Process(Item bucket) => this.Sort(bucket);
  }
}

namespace Sitecore.Buckets.Pipelines.ItemOperations.CopyItem
{
  public abstract class RunCopying : BucketProcessor
  {
    public Item Process(Item item, Item bucket) => item.CloneTo(this.CreateAndReturnDateFolderDestination(bucket, item), item.Name, true);
  }
}

namespace Sitecore.Buckets.Pipelines.ItemOperations.MoveItem
{
  public abstract class RunMoving : BucketProcessor
  {
    public void Process(Item item, Item bucket) => item.MoveTo(this.CreateAndReturnDateFolderDestination(bucket, item));
  }
}

namespace Sitecore.Buckets.Pipelines.ItemOperations.CloneItem
{
  public abstract class CloneItemIntoBucketProcessor
  {
    public abstract void Process(CloneItemIntoBucketArgs args);
  }

  public class CloneItemIntoBucketArgs
  {
    public Item Source { get; set; }
    public Item Target { get; set; }
    public bool Deep { get; set; }
    public Item Result { get; set; }
    public bool ItemCloned { get; set; }
  }
}
