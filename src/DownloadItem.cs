/*
 * Models one download row for data binding. Setting Status also picks a matching pack URI image,
 * and each setter raises PropertyChanged so bound views refresh.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace prireVik
{
	public class DownloadItem : INotifyPropertyChanged
	{
		public DownloadItem(DownloadStatus status, string itemName)
		{
			ItemName = itemName;
			Status = status;
		}

		string _itemName;
		public string ItemName
		{
			get
			{
				return _itemName;
			}
			set
			{
				_itemName = value;
				NotifyPropertyChanged();
			}
		}

		DownloadStatus _status;
		public DownloadStatus Status
		{
			get
			{
				return _status;
			}
			set
			{
				_status = value;
				// Any status other than Downloading or Done, including Waiting, falls to the
				// default branch and gets the waiting image.
				switch (value)
				{
					default:    // DownloadStatus.Waiting
						StatusImage = new Uri(@"pack://application:,,,/images/status.waiting.png");
						break;
					case DownloadStatus.Downloading:
						StatusImage = new Uri(@"pack://application:,,,/images/status.downloading.png");
						break;
					case DownloadStatus.Done:
						StatusImage = new Uri(@"pack://application:,,,/images/status.done.png");
						break;
				}
				// StatusImage has already raised its own notification, so Status is reported
				// second.
				NotifyPropertyChanged();
			}
		}

		Uri _statusImage;
		public Uri StatusImage
		{
			get
			{
				return _statusImage;
			}
			private set
			{
				_statusImage = value;
				NotifyPropertyChanged();
			}
		}


		public event PropertyChangedEventHandler PropertyChanged;
		private void NotifyPropertyChanged([CallerMemberName]string propertyName = "")
		{
			// The handler is copied to a local so a subscriber leaving between the check and the
			// call cannot cause a null call.
			var handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

	} //class DownloadItem


}
