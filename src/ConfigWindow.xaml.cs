/*
 * Links the window to the shared Config singleton. The constructor copies client ID, update URL
 * and proxy settings into the text boxes. Save writes the trimmed values back and persists them
 * through Config.Save, which throws unless Config.Init ran first.
 */
using System;
using System.Windows;

namespace prireVik
{
  /// <summary>
  /// Interaction logic for ConfigWindow.xaml
  /// </summary>
  public partial class ConfigWindow : Window
  {
    public ConfigWindow()
    {
      InitializeComponent();
      tabs.SelectedIndex = 0;
      edt_ID.Focus();
      var config = Config.Instance;
      edt_ID.Text = config.CbId;
      edt_ServerUrl.Text = config.UpdServerUrl;
      edt_ProxyAddress.Text = config.ProxyAddress;
      edt_Port.Text = config.ProxyPort.ToString();
    }


    private void btn_Cancel_Click(object sender, RoutedEventArgs e)
    {
      Close();
    }

    private void btn_Save_Click(object sender, RoutedEventArgs e)
    {
      var config = Config.Instance;
      config.CbId = edt_ID.Text.Trim();
      config.UpdServerUrl = edt_ServerUrl.Text.Trim();
      config.ProxyAddress = edt_ProxyAddress.Text.Trim();
      int port;
      // An empty or non-numeric port such as "abc" is saved as 8080.
      if (!Int32.TryParse(edt_Port.Text.Trim(), out port))
        port = 8080;
      config.ProxyPort = port;
      config.Save();
      Close();
    }
  }
}
