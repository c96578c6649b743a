using System;
using System.Reflection;
using System.Resources;
using System.Globalization;

namespace SelmeVia
{
  // resource manager by base name over this assembly; reads its strings in the static Culture
  public class ResourceManagerEx : ResourceManager
  {
    public static CultureInfo Culture = CultureInfo.CurrentUICulture;

    public ResourceManagerEx(string baseName) : base(baseName, Assembly.GetExecutingAssembly())
    {}

    public override string GetString(string name)
    {
      return base.GetString(name, Culture);
    }
  }
}
