/*
 * Overrides the copy step so each copied item's date folder comes from the creation time stored in
 * the database, passed along with the item's ID.
 */
using Sitecore.Buckets.Pipelines.ItemOperations.CopyItem;
using Sitecore.Data.Items;
using Sitecore.Support.Extensions;

namespace Sitecore.Support.Buckets.Pipelines.ItemOperations.CopyItem
{
  public class RunCopying : Sitecore.Buckets.Pipelines.ItemOperations.CopyItem.RunCopying
  {
    protected override Item CreateAndReturnDateFolderDestination(Item topParent, Item itemToMove)
    {
      return this.CreateAndReturnDateFolderDestination(topParent, itemToMove.GetItemCreationDateTime(), itemToMove.ID);
    }
  }
}
