using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections;
using System.Reflection;

namespace C1.Win.C1ChartBase
{
	/// <summary>
	/// <b>c1ChartToStringTypeConverter</b> is the base class for type converters
	/// of all non-basic property types used with the Designer.
	/// <p>Set the properties in the property inspector, and click the OK button. 
	/// The converter will get the string out of the property object that
	/// you just set the properties for, and the string will be
	/// interpreted by the class ToString functions to set the captions in the
	/// Designer.</p>
	/// </summary>
	public abstract class c1ChartToStringTypeConverter : TypeConverter 
	{
		internal c1ChartToStringTypeConverter(){}
		
		protected virtual object ObjFromString(object o, string str)
		{
			if (o != null) 
			{
				o.GetType().GetProperties();
				string[] data1 = str.Split(new Char[]{','});
				if (data1 != null)
				{
					foreach(string s1 in data1)
					{
						string[] data = s1.Split(new Char[]{'='});
						if (data != null)
						{
							int length = data.Length;
						}
					}
				}
			}
			return o; 
		}

		protected virtual string[] GetSortOrder()
		{
			return null;
		}

		protected virtual IComparer GetIComparer()
		{
			return null;
		}

		protected virtual string StringFromObj(object o)
		{
			PropertyInfo[] pinfo = o.GetType().GetProperties();
			string ret = "";
			IComparer icomp = GetIComparer();
			string[] propertyOrder = GetSortOrder();
			foreach(PropertyInfo p in pinfo)
			{
				if (p.CanWrite)
				{
					if (ret.Length != 0)
						ret += ",";
					object value = p.GetValue(o, null);
					ret += p.Name + "=" + (value != null ? value.ToString() : "");
				}
			}
			return ret;
		}
	}
}
