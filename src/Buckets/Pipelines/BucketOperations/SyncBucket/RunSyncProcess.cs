/*
 * Overrides the sync-bucket step so each item's date folder is picked from its creation time read
 * from the database, together with its ID.
 */
using Sitecore.Buckets.Pipelines.BucketOperations.SyncBucket;
using Sitecore.Data.Items;
using Sitecore.Support.Extensions;

namespace Sitecore.Support.Buckets.Pipelines.BucketOperations.SyncBucket
{
  public class RunSyncProcess : Sitecore.Buckets.Pipelines.BucketOperations.SyncBucket.RunSyncProcess
  {
    protected override Item CreateAndReturnDateFolderDestination(Item topParent, Item itemToMove)
    {
      return this.CreateAndReturnDateFolderDestination(topParent, itemToMove.GetItemCreationDateTime(), itemToMove.ID);
    }
  }
}
