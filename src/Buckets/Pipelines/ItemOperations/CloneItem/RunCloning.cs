/*
 * Clones an item in a pipeline step. If the target is a bucket and the source is bucketable, the
 * clone goes into a date-based bucket folder; otherwise it goes straight under the target. Process
 * acts only when args is set and ItemCloned is still false. It then hands off to the args
 * overload, which runs with security disabled, raises the cloning and cloned events unless events
 * are disabled, and stores the new item in args.Result.
 */
using Sitecore.Buckets.Managers;
using Sitecore.Buckets.Pipelines.ItemOperations.CloneItem;
using Sitecore.Data.Events;
using Sitecore.Data.Items;
using Sitecore.Diagnostics;
using Sitecore.Events;
using Sitecore.SecurityModel;
using Sitecore.Support.Extensions;

namespace Sitecore.Support.Buckets.Pipelines.ItemOperations.CloneItem
{
  public class RunCloning : CloneItemIntoBucketProcessor
  {
    internal Item CloneItem(Item source, Item target, bool deep)
    {
      Log.Audit(this, "Clone item: {0}", AuditFormatter.FormatItem(source), target.Uri.ToString());

      // The copy's name is worked out from the source name and the target it is cloned under.
      string copyOfName = ItemUtil.GetCopyOfName(target, source.Name);
      return source.CloneTo(target, copyOfName, deep);
    }

    protected virtual bool CloneItem(Item source, Item target, bool deep, CloneItemIntoBucketArgs args)
    {
      using (new SecurityDisabler())
      {
        if (!BucketManager.IsBucket(target) || !BucketManager.IsBucketable(source))
        {
          args.Result = this.CloneItem(source, target, args.Deep);
          return args.Result != null;
        }

        // If a handler cancels the cloning event, nothing is cloned and false is returned, so
        // ItemCloned stays false.
        if (!EventDisabler.IsActive && Event.RaiseEvent("item:bucketing:cloning", args, this).Cancel)
        {
          Log.Info(string.Format("Event {0} was cancelled", "item:bucketing:cloning"), this);
          return false;
        }

        // The bucket folder is chosen from the source's database creation time and its ID.
        Item itemBucketFolderDestination = BucketManager.Provider.CreateAndReturnBucketFolderDestination(target, source.GetItemCreationDateTime(), source.ID);
        args.Result = this.CloneItem(source, itemBucketFolderDestination, args.Deep);

        if (!EventDisabler.IsActive)
        {
          Event.RaiseEvent("item:bucketing:cloned", args, this);
        }

        return args.Result != null;
      }
    }

    public override void Process(CloneItemIntoBucketArgs args)
    {
      if (args != null && !args.ItemCloned)
      {
        Item source = args.Source;
        Item target = args.Target;
        bool deep = args.Deep;

        if (source != null && target != null)
        {
          args.ItemCloned = CloneItem(source, target, deep, args);
        }
      }
    }
  }
}
