/*
 * Overrides the move step so the date folder an item is moved into is chosen from its stored
 * creation time and its ID.
 */
using Sitecore.Buckets.Pipelines.ItemOperations.MoveItem;
using Sitecore.Data.Items;
using Sitecore.Support.Extensions;

namespace Sitecore.Support.Buckets.Pipelines.ItemOperations.MoveItem
{
  public class RunMoving : Sitecore.Buckets.Pipelines.ItemOperations.MoveItem.RunMoving
  {
    protected override Item CreateAndReturnDateFolderDestination(Item topParent, Item itemToMove)
    {
      return this.CreateAndReturnDateFolderDestination(topParent, itemToMove.GetItemCreationDateTime(), itemToMove.ID);
    }
  }
}
