using System;
using System.IO;

using cbCore;

namespace prireVik
{
  /// <summary>
  /// Конфигурационна информация за клиента
  /// </summary>
  public class Config
  {
    /// <summary>
    /// Адрес на сървъра за обновяване по подразбиране.
    /// </summary>
    public const string UPD_SERVER_DOMAIN = "http://upd-server.example";

    private string _iniFileName;

    /// <summary>
    /// The single instance is created eagerly, and Init reuses it rather than building a new one.
    /// Each Init call therefore points the shared object at a new file and reloads it.
    /// </summary>
    private static readonly Config instance = new Config();
    /// <summary>
    /// Конструира празен обект. За зареждане на данни се използват методи LoadFro***
    /// </summary>
    private Config() { }

    /// <summary>
    /// Зарежда конфигурационната информация от ini файл. Ако файлът е празен или липсва - създава го.
    /// </summary>
    /// <param name="iniFileName">Име на файла</param>
    public static Config Init(string iniFileName)
    {
      // Load comes before Save, so values in the file win over defaults. The save then writes
      // every key, which creates a missing or empty file with full content.
      instance._iniFileName = iniFileName;
      instance.LoadFromIni();
      instance.Save();
      return instance;
    }

    /// <summary>
    /// Записва обекта в ини файла, който е указания при Init.
    /// Файлът се създава ако липсва, но папката трябва да е създадена преди.
    /// </summary>
    public void Save()
    {
      // The file name is set only by Init, so calling Save before Init throws.
      if (string.IsNullOrWhiteSpace(_iniFileName)) 
        throw new Exception("Първо извикайте Config.Init");
      
      var 
        ini = new IniFile();
      // An existing file is loaded first so that sections and keys this class does not write are
      // kept.
      if (File.Exists(_iniFileName))
        ini.Load(_iniFileName);
      
      ini.SetKeyValue("config", "KlientID",CbId);
      ini.SetKeyValue("server", "CustomURL", UpdServerUrl);

      ini.SetKeyValue("proxy", "server", ProxyAddress);
      ini.SetKeyValue("proxy", "port", ProxyPort.ToString());

      if (_subscrEnd.HasValue)
        ini.SetKeyValue("info", "subscrEnd", CbRoutines.SqlDate((DateTime)_subscrEnd));
      else
        ini.SetKeyValue("info", "subscrEnd", "");
      ini.SetKeyValue("info", "licenceId", _licenceId);

      ini.Save(_iniFileName);
    }


    #region Fields declared under accessors
    public string CbId
    {
      get { return _cbId; }
      set
      {
        _cbId = value;
      }
    }
    private string _cbId = "config-all.txt";

    public string ProxyAddress
    {
      get { return _proxyAddress; }
      set { _proxyAddress = value; }
    }
    private string _proxyAddress = "";

    public int ProxyPort
    {
      get { return _proxyPort; }
      set { _proxyPort = value; }
    }
    private int _proxyPort = 8080;  // Това е подразбиращ данни

    public DateTime? SubscrEnd
    {
      get { return _subscrEnd; }
      set { _subscrEnd = value; }
    }
    private DateTime? _subscrEnd;

    public string LicenceId
    {
      get { return _licenceId; }
      set { _licenceId = value; }
    }
    private string _licenceId = "";

    public string UpdServerUrl
    {
      get { return _updServerUrl; }
      set { _updServerUrl = value; }
    }
    private string _updServerUrl = UPD_SERVER_DOMAIN + "/upclients.php";

    /// <summary>
    /// Единствения елемент на класа
    /// </summary>
    public static Config Instance
    {
      get { return instance; }
    }
    #endregion

    /// <summary>
    /// Зарежда данните от _iniFileName.
    /// </summary>
    private void LoadFromIni()
    {
      var
        ini = new IniFile();
      
      if (File.Exists(_iniFileName))
        ini.Load(_iniFileName);

      string 
        tmp = ini.GetKeyValue("config", "KlientID");
      // A blank KlientID or CustomURL keeps the built-in default instead of overwriting it with an
      // empty value.
      if (!string.IsNullOrWhiteSpace(tmp)) 
        _cbId = tmp;

      tmp = ini.GetKeyValue("server", "CustomURL");
      if (!string.IsNullOrWhiteSpace(tmp))
        _updServerUrl = tmp;

      // The proxy server and licence ID are taken as read, even when blank, unlike the ID and URL
      // above.
      _proxyAddress = ini.GetKeyValue("proxy", "server");
      tmp = ini.GetKeyValue("proxy", "port");
      int port;
      // A missing or unparsable port leaves the current value, which is 8080 on first load.
      if (Int32.TryParse(tmp, out port))
        _proxyPort = port;
      _subscrEnd = ini.GetKeyValue("info", "subscrEnd").ParseSqlDate();
      _licenceId = ini.GetKeyValue("info", "licenceId");
    }
  }
}
