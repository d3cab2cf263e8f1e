using System;
using System.Linq;
using System.Windows;

namespace prireVik
{
  /// <summary>
  /// Interaction logic for App.xaml
  /// </summary>
  public partial class App : Application
  {
    private void Application_Startup(object sender, StartupEventArgs e)
    {
      // Before any window opens: ConfigWindow edits the shared Config instance.
      Config.Init(Settings.IniFileName);
      // With /silent no window opens: one update runs and the program ends.
      if (e.Args.Any(arg => arg.Equals("/silent", StringComparison.OrdinalIgnoreCase)))
      {
        WebUpdater.Update(new WebUpdateUI_Mock());
        Shutdown();
        return;
      }
      new MainWindow().Show();
    }
  }
}
