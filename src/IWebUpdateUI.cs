/*
 * Declares everything an update reports to while it runs: a file list with check marks and a
 * selected row, the screen cursor, messages at three levels, a progress bar that can be a marquee,
 * status and speed labels, message dialogs, cancellation checks and a final success call with a
 * change log. MainWindow passes an implementation to WebUpdater.Update, which it runs on a worker
 * task.
 */
using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Input;

namespace prireVik
{
    /// <summary>
    /// The user interface that an update reports to: the main window, or nothing when there is none.
    /// </summary>
    interface IWebUpdateUI
    {
        void SetUpdListBox(List<string> aFileList);
        void SetUpdListBoxVisible(bool aVisible);
        void SetUpdListBoxItemIndex(int aItemIndex);
        void SetUpdListBoxChecked(int aIndex, Boolean aChecked);
        Cursor GetScreenCursor();
        void SetScreenCursor(Cursor aCursor);
        void GresI(string aMsg);
        void GresW(string aMsg);
        void GresE(string aMsg);
        void ShowNag(string aMsg);
        void SetProgress(int aPosition);
        void SetProgressMax(int aMax);
        void SetProgressVisible(bool aVisible);
        void SetProgressIsMarquee(bool aIsMarquee);
        int GetProgressMax();
        void SetStatusLabel(string aStatusMsg);
        void SetSpeedLabel(string aSpeedMsg);
        /// <summary>
        /// Takes the same arguments as MessageBox.Show and returns the button the user chose.
        /// </summary>
        MessageBoxResult MessageDlg(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult);
        Cursor ScreenCursor { get; set; }
        int ProgressMax { get; set; }
        bool IsCancelled();
        void AbortIfCancelled();
        void Success(string aChangeLogList);
    }
}
