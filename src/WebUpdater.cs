using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace prireVik
{
  /// <summary>
  /// Обновяване от сървъра: списъкът с файлове за клиента и изтеглянето им
  /// </summary>
  static class WebUpdater
  {
    /// <summary>
    /// Думата в статус файла, когато не чакат нови обновления.
    /// </summary>
    public const string STATUS_NO_NEW = "nonew";

    /// <summary>
    /// Записва в статус файла, че не чакат нови обновления.
    /// </summary>
    public static void ChangeStatusFileToNoNew()
    {
      File.WriteAllText(Settings.StatusFileName, STATUS_NO_NEW);
    }

    /// <summary>
    /// Едно цяло обновяване в извикващата нишка. Грешка при заявка се показва с GresE.
    /// </summary>
    public static void Update(IWebUpdateUI ui)
    {
      try
      {
        ui.SetStatusLabel("Проверка за обновления...");
        ui.SetProgressVisible(true);
        ui.SetProgressIsMarquee(true);
        var files = GetFileList();

        ui.SetUpdListBox(files);
        ui.SetUpdListBoxVisible(true);
        ui.ProgressMax = files.Count;
        ui.SetProgressIsMarquee(false);

        var folder = AppDomain.CurrentDomain.BaseDirectory;
        for (int i = 0; i < files.Count; ++i)
        {
          ui.AbortIfCancelled();
          ui.SetUpdListBoxItemIndex(i);
          ui.SetUpdListBoxChecked(i, true);
          ui.SetStatusLabel("Изтегляне на " + files[i]);
          DownloadFile(files[i], folder);
          ui.SetProgress(i + 1);
        }
        ui.Success(string.Join(",", files));
      }
      catch (UpdateException e)
      {
        ui.GresE(e.Message);
      }
      catch (OperationCanceledException)
      {
        ui.SetStatusLabel("Обновяването е прекъснато");
      }
    }

    /// <summary>
    /// Имената на файловете, които сървърът има за клиента.
    /// </summary>
    public static List<string> GetFileList()
    {
      var text = Encoding.UTF8.GetString(Request(ClientUrl(), "списъка с обновления"));
      return text.Split('\n').Select(line => line.Trim()).Where(line => line.Length > 0).ToList();
    }

    /// <summary>
    /// Изтегля файла от сървъра и го записва със същото име в папката.
    /// </summary>
    public static void DownloadFile(string fileName, string folder)
    {
      var data = Request(ClientUrl() + "&file=" + Uri.EscapeDataString(fileName), "файла " + fileName);
      File.WriteAllBytes(Path.Combine(folder, fileName), data);
    }

    private static string ClientUrl()
    {
      var config = Config.Instance;
      return config.UpdServerUrl + "?KlientID=" + Uri.EscapeDataString(config.CbId);
    }

    /// <param name="what">Какво се тегли - за съобщението при грешка</param>
    private static byte[] Request(string url, string what)
    {
      var config = Config.Instance;
      using (var client = new WebClient())
      {
        if (!string.IsNullOrWhiteSpace(config.ProxyAddress))
          client.Proxy = new WebProxy(config.ProxyAddress, config.ProxyPort);
        try
        {
          return client.DownloadData(url);
        }
        catch (WebException e)
        {
          throw new UpdateException("Грешка при изтегляне на " + what + ": " + e.Message);
        }
      }
    }
  }
}
