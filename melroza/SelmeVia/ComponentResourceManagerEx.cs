/*
 * Resource manager for components that resolves strings and applies component resources with one
 * shared, settable static culture.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Globalization;

namespace SelmeVia
{
  class ComponentResourceManagerEx : System.ComponentModel.ComponentResourceManager
  {
    /// <summary>
    /// Set from the UI culture when the type is initialized; later changes to the thread culture
    /// are not seen unless this field is reassigned.
    /// </summary>
    public static CultureInfo Culture = CultureInfo.CurrentUICulture;

    public ComponentResourceManagerEx(System.Type t) : base(t) 
    {}

    public override string GetString(string name)
    {
      return base.GetString(name, Culture);      
    }

    public override void ApplyResources(object value, string objectName, CultureInfo culture)
    {
      if (culture == null)
        culture = Culture;
      base.ApplyResources(value, objectName, culture);
    }

  }
}
