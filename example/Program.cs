// Does the host's part: makes a content tree, runs each job of the patch, prints the tree.
using Sitecore.Buckets.Pipelines.ItemOperations.CloneItem;
using Sitecore.Configuration;
using Sitecore.Data;
using Sitecore.Data.Items;
using Patch = Sitecore.Support.Buckets.Pipelines;

// Builds a small content tree in a temporary SQLite file, runs each patched bucket job against the
// news item and prints every path. first and second are sorted into date folders when news becomes
// a bucket, third only by the later sync, and moved, the copy of other and its clone are placed by
// the move, copy and clone jobs.
Settings.ConnectionStrings["master"] = "Data Source=" + Path.GetTempFileName();
var content = new Item("content", new Database("master", "master"));
var news = new Item("news", content);
// Each item gets a database row with its creation date at 07:08 on 6 May, so first, dated 2019,
// ends at /content/news/2019/05/06/07/08/first.
Item Add(string name, Item parent, int year) => new Item(name, parent, new DateTime(year, 5, 6, 7, 8, 0)) { IsBucketable = true };
Add("first", news, 2019);
Add("second", news, 2020);
Item other = Add("other", content, 2021);
new Patch.BucketOperations.CreateBucket.RunBucketingProcess().Process(news);
Add("third", news, 2022);
new Patch.BucketOperations.SyncBucket.RunSyncProcess().Process(news);
new Patch.ItemOperations.MoveItem.RunMoving().Process(Add("moved", content, 2023), news);
new Patch.ItemOperations.CopyItem.RunCopying().Process(other, news);
new Patch.ItemOperations.CloneItem.RunCloning().Process(new CloneItemIntoBucketArgs { Source = other, Target = news });
Print(content);

void Print(Item item)
{
  Console.WriteLine(item.Path);
  item.Children.ForEach(Print);
}
