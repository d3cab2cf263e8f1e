/*
 * Implements IWebUpdateUI twice: once over a WPF MainWindow and once as a stub that shows no UI.
 * The window version sends each UI call to Application.Current.Dispatcher so that a caller off the
 * UI thread can drive the list, progress bar, cursor, status text and message boxes. Plain updates
 * use BeginInvoke and return at once. Reads, dialogs, cursor changes, SetProgressMax and Success
 * use Invoke and block until the UI thread has run them. Because the dispatcher runs same-priority
 * work in queue order, SetUpdListBox should come before SetUpdListBoxChecked so the items exist
 * when their status is set.
 */
using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

namespace prireVik
{
    class WebUpdateUI_Dispather : IWebUpdateUI
    {
        private MainWindow mainWindow;
        /// <summary>
        /// Only IsCancelled and AbortIfCancelled read this token, and this class never cancels it
        /// itself.
        /// </summary>
        private System.Threading.CancellationToken cancelToken;

        public WebUpdateUI_Dispather(MainWindow mainWindow, System.Threading.CancellationToken cancelToken)
        {
            this.mainWindow = mainWindow;
            this.cancelToken = cancelToken;
        }

        public void SetUpdListBox(List<string> aFileList)
        {
            // The lambda reads aFileList when the UI thread runs it, not when this method returns.
            System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    // Clearing first makes each call replace the list rather than append to it,
                    // and every entry starts as Waiting.
                    mainWindow.DownloadItems.Clear();
                    foreach (var fileData in aFileList)
                    {
                        DownloadItem item = new DownloadItem(DownloadStatus.Waiting, fileData);
                        mainWindow.DownloadItems.Add(item);
                    };

                })
            );
        }


        public void SetUpdListBoxVisible(bool aVisible)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    // Hidden keeps the control's layout space, unlike Collapsed, so the window
                    // layout does not shift when it is shown or hidden.
                    if (aVisible)
                        mainWindow.list_Download.Visibility = System.Windows.Visibility.Visible;
                    else
                        mainWindow.list_Download.Visibility = System.Windows.Visibility.Hidden;
                })
            );
        }

        public void SetUpdListBoxItemIndex(int aItemIndex)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                mainWindow.list_Download.SelectedIndex = aItemIndex;
                // This assumes the ListBox template's first visual child is a Border whose first
                // child is the ScrollViewer; if the template differs, either cast throws on the UI
                // thread.
                var border = (Border)VisualTreeHelper.GetChild(mainWindow.list_Download, 0);
                var scrollViewer = (ScrollViewer)VisualTreeHelper.GetChild(border, 0);
                // The offset is one less than the index. For example, index 5 scrolls to offset 4.
                scrollViewer.ScrollToVerticalOffset(aItemIndex - 1);
            })
            );
        }

        public void SetUpdListBoxChecked(int aIndex, Boolean aChecked)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                // Status is derived from position alone: for aIndex 2, items 0 and 1 become Done
                // and item 2 becomes Downloading.
                for (int i = 0; i < aIndex; ++i)
                    mainWindow.DownloadItems[i].Status = DownloadStatus.Done;
                mainWindow.DownloadItems[aIndex].Status = DownloadStatus.Downloading;
            })
            );
        }

        public Cursor GetScreenCursor()
        {
            // Arrow is only a starting value; Invoke blocks until the lambda has run, so the
            // window's real cursor is returned.
            Cursor valoare = System.Windows.Input.Cursors.Arrow;
            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                valoare = mainWindow.Cursor;
            })
            );
            return valoare;
        }

        public void SetScreenCursor(Cursor aCursor)
        {
            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                mainWindow.Cursor = aCursor;
            })
            );
        }

        public void GresI(string aMsg)
        {
            // The caller waits until the user closes the box. GresW and GresE differ from this
            // only in caption and icon.
            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                MessageBox.Show(aMsg, "Информация", MessageBoxButton.OK, MessageBoxImage.Information);
            })
            );
        }

        public void GresW(string aMsg)
        {
            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                MessageBox.Show(aMsg, "Предупреждение", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            })
            );
        }

        public void GresE(string aMsg)
        {
            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                MessageBox.Show(aMsg, "Грешка", MessageBoxButton.OK, MessageBoxImage.Hand);
            })
            );
        }

        public void ShowNag(string aMsg)
        {
        }

        public void SetProgress(int aPosition)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    // WPF coerces Value into the bar's Minimum..Maximum range, so a position
                    // beyond Maximum shows as full.
                    mainWindow.pb.Value = aPosition;
                })
            );
        }

        public void SetProgressMax(int aMax)
        {
            // This uses Invoke rather than BeginInvoke, so by the time the call returns the new
            // Maximum is already set. A later SetProgress is then checked against it and not
            // against the old limit.
            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    mainWindow.pb.Maximum = aMax;
                })
            );

        }

        public void SetProgressVisible(bool aVisible)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    if (aVisible)
                        mainWindow.pb.Visibility = System.Windows.Visibility.Visible;
                    else
                        mainWindow.pb.Visibility = System.Windows.Visibility.Hidden;
                })
            );
        }


        public void SetProgressIsMarquee(bool aIsMarquee)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                mainWindow.pb.IsIndeterminate = aIsMarquee;
            })
            );
        }

        public int GetProgressMax()
        {
            // The value 100 is replaced once Invoke returns, and the cast truncates the double
            // Maximum toward zero.
            int valoare = 100;
            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                valoare = (int)mainWindow.pb.Maximum;
            })
            );
            return valoare;
        }

        public void SetStatusLabel(string aStatusMsg)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                mainWindow.lbl_Status.Text = aStatusMsg;
            })
            );
        }

        public void SetSpeedLabel(string aSpeedMsg)
        {
        }

        public MessageBoxResult MessageDlg(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            MessageBoxResult rz = MessageBoxResult.None;
            // The caller blocks until the user answers, and the button they clicked is returned.
            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                rz = System.Windows.MessageBox.Show(messageBoxText,
                    caption, button, icon);
            })
            );
            return rz;
        }

        /// <summary>
        /// Both properties go through the methods above, so they block on the dispatcher in the
        /// same way.
        /// </summary>
        public Cursor ScreenCursor
        {
            get { return GetScreenCursor(); }
            set { SetScreenCursor(value); }
        }

        public int ProgressMax
        {
            get { return GetProgressMax(); }
            set { SetProgressMax(value); }
        }

        public bool IsCancelled()
        {
            // This only reads the flag, whereas AbortIfCancelled throws OperationCanceledException
            // once cancellation has been requested.
            return this.cancelToken.IsCancellationRequested;
        }

        public void AbortIfCancelled()
        {
            this.cancelToken.ThrowIfCancellationRequested();
        }

        public void Success(string aChangeLogList)
        {
            // Вдигам прозореца - показвам промените ако има такива
            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
            {

                mainWindow.btn_CancelExit.IsDefault = true; // Превръщам Exit в бутона по подразбиране

                if (!string.IsNullOrWhiteSpace(aChangeLogList))
                {
                   // The window grows about its centre. For example, at Height 300, dh is 200, so
                   // Top moves up by 100 while the window grows by 200.
                   int dh = 500 - (int)mainWindow.Height;
                   mainWindow.Height = 500;
                   mainWindow.Top = mainWindow.Top - dh / 2;
                   // The update button is hidden and the browser takes its place to show the
                   // change list passed in.
                   mainWindow.btn_Aktu.Visibility = System.Windows.Visibility.Hidden;
                   mainWindow.browser.Height = 400;
                   mainWindow.browser.Visibility = System.Windows.Visibility.Visible;
                   mainWindow.browser.Navigate("http://updates.example/changes.php?exe=" + aChangeLogList);
                }

                // This runs whether or not there was a change log, on the UI thread, after the
                // window changes, and before Success returns to its caller.
                WebUpdater.ChangeStatusFileToNoNew();
            })
            );
        }
    }

    class WebUpdateUI_Mock : IWebUpdateUI
    {
        public void SetUpdListBox(List<string> aFileList) { }
        public void SetUpdListBoxVisible(bool aVisible) { }
        public void SetUpdListBoxItemIndex(int aItemIndex) { }
        public void SetUpdListBoxChecked(int aIndex, Boolean aChecked) { }
        public Cursor GetScreenCursor()
        {
            return System.Windows.Input.Cursors.Arrow;
        }
        public void SetScreenCursor(Cursor aCursor) { }
        public void GresI(string aMsg) { }
        public void GresW(string aMsg) { }
        public void GresE(string aMsg) { }
        public void ShowNag(string aMsg) { }
        public void SetProgress(int aPosition) { }
        public void SetProgressMax(int aMax) { }
        public void SetProgressVisible(bool aVisible) { }
        public void SetProgressIsMarquee(bool aIsMarquee) {}
        /// <summary>
        /// Unlike the window version's fallback of 100, this returns 0, so ProgressMax here always
        /// reads 0 whatever was set.
        /// </summary>
        public int GetProgressMax() { return 0; }
        public void SetStatusLabel(string aStatusMsg) { }
        public void SetSpeedLabel(string aSpeedMsg) { }
        public MessageBoxResult MessageDlg(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return MessageBoxResult.OK;
        }
        public Cursor ScreenCursor
        {
            get { return GetScreenCursor(); }
            set { SetScreenCursor(value); }
        }

        public int ProgressMax
        {
            get { return GetProgressMax(); }
            set { SetProgressMax(value); }
        }

        public bool IsCancelled() { return false; }
        public void AbortIfCancelled() { }
        public void Success(string aChangeLogList) { }
    }

}
