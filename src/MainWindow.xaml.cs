/*
 * Starts an update on a thread-pool task, handing it a UI wrapper built over this window and a
 * fresh cancellation token. While the update runs, cancelSource is set and the update button is
 * disabled. Both are reset in a continuation that runs on the UI thread. The cancel button
 * therefore cancels while an update runs and closes the window otherwise.
 */
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace prireVik
{
  /// <summary>
  /// Interaction logic for MainWindow.xaml
  /// </summary>
  public partial class MainWindow : Window
  {
    /// <summary>
    /// Редовете, които list_Download показва.
    /// </summary>
    public ObservableCollection<DownloadItem> DownloadItems { get; } = new ObservableCollection<DownloadItem>();

    // Set only while an update runs.
    private CancellationTokenSource cancelSource;

    public MainWindow()
    {
      InitializeComponent();
      // Binding the collection here means rows added to DownloadItems appear in the list without
      // further code.
      list_Download.ItemsSource = DownloadItems;
    }

    private void btn_Aktu_Click(object sender, RoutedEventArgs e)
    {
      cancelSource = new CancellationTokenSource();
      var ui = new WebUpdateUI_Dispather(this, cancelSource.Token);
      btn_Aktu.IsEnabled = false;
      // ContinueWith without options runs whether Update completes, faults or is cancelled, so the
      // button always comes back. FromCurrentSynchronizationContext keeps the reset on the UI
      // thread, which is required to touch btn_Aktu.
      Task.Run(() => WebUpdater.Update(ui)).ContinueWith(t =>
      {
        cancelSource = null;
        btn_Aktu.IsEnabled = true;
      }, TaskScheduler.FromCurrentSynchronizationContext());
    }

    private void btn_CancelExit_Click(object sender, RoutedEventArgs e)
    {
      // A null cancelSource is the idle state, so the same button serves as Cancel during an
      // update and as Exit otherwise.
      if (cancelSource != null)
        cancelSource.Cancel();
      else
        Close();
    }

    private void btn_Config_Click(object sender, RoutedEventArgs e)
    {
      new ConfigWindow { Owner = this }.ShowDialog();
    }
  }
}
