/*
 * Checks that each of three download statuses points to a different image that exists in the
 * assembly's WPF resources. It also checks that setting Status raises PropertyChanged for
 * StatusImage first and then Status.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO.Packaging;
using System.Linq;
using System.Resources;
using System.Runtime.CompilerServices;

using Xunit;

namespace prireVik.Tests
{
  public class DownloadItemTests
  {
    [Fact]
    public void Status_GivesItsOwnBuiltInImage_AndNotifiesImageThenStatus()
    {
      // WPF's Application registers the pack URI scheme in the program; here WindowsBase does.
      RuntimeHelpers.RunClassConstructor(typeof(PackUriHelper).TypeHandle);
      var assembly = typeof(DownloadItem).Assembly;
      // WPF compiles Resource items into prireVik.g.resources, keyed by relative path, which is
      // why the URI path is compared after trimming its leading slash.
      var resources = new ResourceReader(assembly.GetManifestResourceStream("prireVik.g.resources"))
        .Cast<DictionaryEntry>().Select(entry => (string)entry.Key).ToList();

      var item = new DownloadItem(DownloadStatus.Waiting, "a.exe");
      var changed = new List<string>();
      item.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
      var images = new List<string>();
      foreach (var status in new[] { DownloadStatus.Waiting, DownloadStatus.Downloading, DownloadStatus.Done })
      {
        item.Status = status;
        var image = item.StatusImage.AbsolutePath.TrimStart('/');
        Assert.Contains(image, resources);
        images.Add(image);
      }

      Assert.Equal(3, images.Distinct().Count());
      Assert.Equal("images/status.done.png", images[2]);
      Assert.Equal(new[] { "StatusImage", "Status" }, changed.Take(2));
      // Three assignments at two notifications each give 6, and the first assigns Waiting over an
      // initial Waiting, so setting an unchanged status still notifies.
      Assert.Equal(6, changed.Count);
    }
  }
}
