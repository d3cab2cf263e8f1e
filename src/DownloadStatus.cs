namespace prireVik
{
  /// <summary>
  /// Състояние на ред от списъка за изтегляне
  /// </summary>
  public enum DownloadStatus
  {
    Waiting,
    Downloading,
    Done
  }
}
