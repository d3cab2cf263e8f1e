/*
 * Runs a local UpdServer.Server over a temp folder and points Config at it through the ini's
 * CustomURL. It then checks that WebUpdater lists the served files and downloads each byte for
 * byte. A missing file must raise an UpdateException naming it, and the status file must hold
 * STATUS_NO_NEW. It shares the Config collection because Config.Init changes the shared instance.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;

using Xunit;

namespace prireVik.Tests
{
  [Collection("Config")]
  public class WebUpdaterTests
  {
    [Fact]
    public void ListsAndDownloadsFromTheServer_MissingFileFails_StatusFileSaysNoNew()
    {
      var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
      var served = Directory.CreateDirectory(Path.Combine(dir, "served")).FullName;
      var target = Directory.CreateDirectory(Path.Combine(dir, "target")).FullName;
      File.WriteAllText(Path.Combine(served, "a.txt"), "обновление");
      // The bytes 0 and 255 and the Cyrillic text check that content passes through unchanged.
      File.WriteAllBytes(Path.Combine(served, "b.bin"), new byte[] { 0, 1, 2, 255 });

      // Binding to port 0 lets the OS pick a free port, which is released so the update server can
      // take it.
      var probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();
      var port = ((IPEndPoint)probe.LocalEndpoint).Port;
      probe.Stop();
      var server = new UpdServer.Server(port, served);
      server.Start();
      try
      {
        var ini = Path.Combine(dir, "prireVik.ini");
        File.WriteAllText(ini, "[server]\nCustomURL=http://127.0.0.1:" + port + "/upclients.php\n");
        Config.Init(ini);

        var files = WebUpdater.GetFileList();
        // Names are sorted because the test does not rely on the order GetFileList returns.
        Assert.Equal(new[] { "a.txt", "b.bin" }, files.OrderBy(name => name));
        foreach (var name in files)
        {
          WebUpdater.DownloadFile(name, target);
          Assert.Equal(File.ReadAllBytes(Path.Combine(served, name)), File.ReadAllBytes(Path.Combine(target, name)));
        }
        var error = Assert.Throws<UpdateException>(() => WebUpdater.DownloadFile("c.txt", target));
        Assert.Contains("c.txt", error.Message);

        // Pointing the status file into the temp folder means the finally block deletes it with
        // everything else.
        Settings.StatusFileName = Path.Combine(dir, "prireVik.status");
        WebUpdater.ChangeStatusFileToNoNew();
        Assert.Equal(WebUpdater.STATUS_NO_NEW, File.ReadAllText(Settings.StatusFileName));
      }
      finally
      {
        server.Stop();
        Directory.Delete(dir, true);
      }
    }
  }
}
