/*
 * Tests how Config.Init loads an ini file. It creates a missing file with every default, lets
 * values in the file override the defaults while keeping keys it does not read, and treats blank
 * or unparsable entries differently per key. Config is a single shared instance, so the
 * constructor copies every private instance field from a newly built Config onto Config.Instance.
 * Each test instance also gets its own temp folder, which Dispose deletes.
 */
using System;
using System.IO;
using System.Reflection;

using cbCore;
using Xunit;

namespace prireVik.Tests
{
  /// <summary>
  /// Config is one shared instance: every test that calls Config.Init stays in this collection.
  /// </summary>
  [Collection("Config")]
  public class ConfigTests : IDisposable
  {
    /// <summary>
    /// xUnit builds a new class instance for each test, so every test writes its ini into a
    /// separate random folder.
    /// </summary>
    private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

    public ConfigTests()
    {
      // Each test starts from the defaults, as a new process does.
      var fresh = Activator.CreateInstance(typeof(Config), true);
      // Only non-public instance fields are copied; static state on Config keeps whatever earlier
      // tests left.
      foreach (var field in typeof(Config).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
        field.SetValue(Config.Instance, field.GetValue(fresh));
    }

    public void Dispose()
    {
      Directory.Delete(dir, true);
    }

    private string WriteIni(string text)
    {
      var path = Path.Combine(dir, "prireVik.ini");
      File.WriteAllText(path, text);
      return path;
    }

    [Fact]
    public void Init_OnMissingFile_CreatesItWithEveryDefault()
    {
      // Assert.Throws demands exactly System.Exception, so Save before any Init must throw that
      // base type and not a subclass.
      Assert.Throws<Exception>(() => Config.Instance.Save());
      var path = Path.Combine(dir, "prireVik.ini");
      Config.Init(path);

      var ini = new IniFile();
      ini.Load(path);
      Assert.Equal("config-all.txt", ini.GetKeyValue("config", "KlientID"));
      Assert.Equal("http://upd-server.example/upclients.php", ini.GetKeyValue("server", "CustomURL"));
      Assert.Equal("", ini.GetKeyValue("proxy", "server"));
      Assert.Equal("8080", ini.GetKeyValue("proxy", "port"));
      Assert.Equal("", ini.GetKeyValue("info", "subscrEnd"));
      Assert.Equal("", ini.GetKeyValue("info", "licenceId"));
      // The raw-text checks prove the empty keys were actually written, which GetKeyValue
      // returning "" alone would not show.
      Assert.Contains("subscrEnd", File.ReadAllText(path));
      Assert.Contains("licenceId", File.ReadAllText(path));
    }

    [Fact]
    public void Init_ValuesInFileWin_AndSaveKeepsWhatItDoesNotWrite()
    {
      var path = WriteIni("[config]\nKlientID=klient-7\nother=1\n[server]\nCustomURL=http://127.0.0.1:1/u.php\n" +
        "[proxy]\nserver=proxy.local\nport=3128\n[info]\nsubscrEnd=2027-03-01\nlicenceId=L-1\n[extra]\nkeep=Запази\n");
      var config = Config.Init(path);

      Assert.Equal("klient-7", config.CbId);
      Assert.Equal("http://127.0.0.1:1/u.php", config.UpdServerUrl);
      Assert.Equal("proxy.local", config.ProxyAddress);
      Assert.Equal(3128, config.ProxyPort);
      // The date text 2027-03-01 becomes DateTime(2027, 3, 1), while the file keeps the original
      // text, as checked below.
      Assert.Equal(new DateTime(2027, 3, 1), config.SubscrEnd);
      Assert.Equal("L-1", config.LicenceId);

      var ini = new IniFile();
      ini.Load(path);
      Assert.Equal("1", ini.GetKeyValue("config", "other"));
      Assert.Equal("Запази", ini.GetKeyValue("extra", "keep"));
      Assert.Equal("2027-03-01", ini.GetKeyValue("info", "subscrEnd"));
    }

    [Fact]
    public void Init_BlankIdAndUrlKeepDefault_BlankProxyAndLicenceAreTaken_BadPortKeepsValue()
    {
      // Non-default values are set first so the assertions can tell which blank entries overwrite
      // a value and which leave it.
      var config = Config.Instance;
      config.ProxyAddress = "proxy.local";
      config.ProxyPort = 3128;
      config.LicenceId = "L-1";
      config.SubscrEnd = new DateTime(2027, 3, 1);
      // "осем" is not a number, so the port cannot be parsed.
      Config.Init(WriteIni("[config]\nKlientID=\n[server]\nCustomURL=\n[proxy]\nserver=\nport=осем\n[info]\nsubscrEnd=\nlicenceId=\n"));

      Assert.Equal("config-all.txt", config.CbId);
      Assert.Equal(Config.UPD_SERVER_DOMAIN + "/upclients.php", config.UpdServerUrl);
      Assert.Equal("", config.ProxyAddress);
      // The unparsable port leaves the earlier 3128, whereas the blank proxy server and licence
      // replace their values with "".
      Assert.Equal(3128, config.ProxyPort);
      Assert.Equal("", config.LicenceId);
      // A blank subscrEnd clears the date to null instead of keeping 2027-03-01.
      Assert.Null(config.SubscrEnd);
    }
  }
}
