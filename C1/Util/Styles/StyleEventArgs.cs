using System;
using System.Drawing.Design;
using System.Drawing.Imaging;

namespace C1.Util.Styles
{
#region Event args/handlers

	/// <summary>
	/// Arguments of Style events.
	/// </summary>
	public class StyleEventArgs : EventArgs
	{
		/// <summary>
		/// Associated Style object.
		/// </summary>
		public readonly Style style;
		/// <summary>
		/// Name of attribute to load/save.
		/// </summary>
		public readonly string attName;
		/// <summary>
		/// Original attribute value.
		/// </summary>
		public readonly object oldValue;
		/// <summary>
		/// New attribute value.
		/// </summary>
		public readonly object newValue;
		
		/// <summary>
		/// Creates a new instance of the StyleEventArgs class.
		/// </summary>
		/// <param name="s">Associated style object.</param>
		/// <param name="name">Attribute name.</param>
		/// <param name="oldVal">Current attribute value.</param>
		/// <param name="newVal">New attribute value.</param>
		public StyleEventArgs(Style s, string name, object oldVal, object newVal)
		{
			style=s;
			attName = name;
			oldValue = oldVal;
			newValue = newVal;
		}
		/// <summary>
		/// Creates a new instance of the StyleEventArgs class.
		/// </summary>
		public StyleEventArgs()
		{
			style = null;
			attName = null;
			oldValue = null;
			newValue = null;
		}
		/// <summary>
		/// Creates a new instance of the StyleEventArgs class.
		/// </summary>
		/// <param name="message">Text of the error message (if any).</param>
		public StyleEventArgs(string message)
		{
			style = null;
			attName = message;
			oldValue = null;
			newValue = null;
		}
	}
	#endregion
}
