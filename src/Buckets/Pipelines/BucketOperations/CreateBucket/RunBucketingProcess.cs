/*
 * Overrides the create-bucket step so the date folder for each moved item is picked from the
 * item's creation time in the database, passed with its ID.
 */
using Sitecore.Buckets.Pipelines.BucketOperations.CreateBucket;
using Sitecore.Data.Items;
using Sitecore.Support.Extensions;

namespace Sitecore.Support.Buckets.Pipelines.BucketOperations.CreateBucket
{
  public class RunBucketingProcess : Sitecore.Buckets.Pipelines.BucketOperations.CreateBucket.RunBucketingProcess
  {
    protected override Item CreateAndReturnDateFolderDestination(Item topParent, Item itemToMove)
    {
      return this.CreateAndReturnDateFolderDestination(topParent, itemToMove.GetItemCreationDateTime(), itemToMove.ID);
    }
  }
}
