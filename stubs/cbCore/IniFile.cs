// Stand-in for the maker's core library cbCore, which is not to be had: an ini file kept through
// the ini-parser-netstandard package.
using System.Text;

using IniParser;
using IniParser.Model;

namespace cbCore
{
  /// <summary>
  /// Ini файл със секции и ключове. Зарежда се и се записва цял, така че записът пази всичко
  /// заредено.
  /// </summary>
  public class IniFile
  {
    private static readonly Encoding encoding = new UTF8Encoding(false);

    private IniData data = new IniData();

    public void Load(string fileName)
    {
      data = new FileIniDataParser().ReadFile(fileName, encoding);
    }

    public void Save(string fileName)
    {
      new FileIniDataParser().WriteFile(fileName, data, encoding);
    }

    /// <summary>
    /// Стойността на ключа, или "" когато секцията или ключът липсват.
    /// </summary>
    public string GetKeyValue(string section, string key)
    {
      var keys = data[section];
      return (keys == null ? null : keys[key]) ?? "";
    }

    /// <summary>
    /// Задава стойността, като добавя липсващата секция или ключ.
    /// </summary>
    public void SetKeyValue(string section, string key, string value)
    {
      data.Sections.AddSection(section);
      data[section][key] = value;
    }
  }
}
