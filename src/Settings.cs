/*
 * Static defaults for the update server URL and the ini and status file names.
 */
namespace prireVik
{
  static class Settings
  {
    public static string DEFAULT_SERVER_URL = "http://upd-server.example/upclients.php";
    public static string IniFileName = "prireVik.ini";
    public static string StatusFileName = "prireVik.status";
  }
}
