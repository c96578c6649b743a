/*
 * Serves as the base for objects whose properties round-trip as XML text through Serializer. Save
 * writes this object to memory and returns the text; Load builds a new instance of the runtime
 * type and hands it to initChart, which subclasses override to copy state in. The adjustSerializer
 * hook runs in both directions so saving and loading use the same settings.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace C1.Win.C1ChartBase
{
    internal class baseChartPropBag
    {
		public string Data
		{
			get
			{
				return m_data;
			}
			// Setting loads at once and Load() then empties m_data, so the getter returns an empty
			// string after a successful set.
			set
			{
				m_data = value;
				Load();
			}
		}
		private string m_data = string.Empty;

		public baseChartPropBag()
		{
		}

		public virtual void adjustSerializer(Serializer sz)
		{
			;
		}

		public virtual string Save(bool withFormat)
		{
			System.IO.MemoryStream ms = new MemoryStream();
			System.Xml.XmlTextWriter  xWriter;			

			Serializer sz = new Serializer();
			if (withFormat)
			{
				sz.Formatting = System.Xml.Formatting.Indented;
				sz.Indentation = 2;
			}
			adjustSerializer(sz);
			string data = "";

			sz.Serialize(ms, this, null, out xWriter);
			// Writing leaves the stream at its end, so it must be rewound before reading the text
			// back.
			ms.Seek(0, System.IO.SeekOrigin.Begin);
			System.IO.StreamReader sr = new StreamReader(ms);
			data = sr.ReadToEnd();
			sr.Close();
			xWriter.Close();
			return data;
		}

		public virtual string Save()
		{
			return this.Save(false);
		}

		/// <summary>
		/// Null or empty text is ignored; reset goes to initChart, true from LoadFromFile and false
		/// from Data.
		/// </summary>
		public virtual void Load(string s, bool reset)
		{
			if (s == null || s.Length == 0)
				return;

			MemoryStream ms = null;
			StreamWriter sw = null;
			baseChartPropBag bag=null;

			ms = new MemoryStream();
			sw = new StreamWriter(ms);
			sw.Write(s);
			sw.Flush();
			ms.Seek(0, SeekOrigin.Begin);
			Serializer sr = new Serializer();
			this.adjustSerializer(sr);
			// Deserializes as the runtime type, so a subclass receives an instance of its own
			// type.
			bag = (baseChartPropBag)sr.Deserialize(ms, this.GetType());
			if (sw != null)
				sw.Close();
			if (ms != null)
				ms.Close();

			if (bag != null)
				this.initChart(bag, reset);

		}
		public virtual void Load()
		{
			this.Load(m_data, false);
			m_data = string.Empty;
		}

		protected virtual void initChart(baseChartPropBag bag, bool reset)
		{
		}

		public virtual void LoadFromFile(string filename)
		{
			StreamReader stringReader = File.OpenText(filename);
			String s = ((TextReader)stringReader).ReadToEnd();
			((TextReader)stringReader).Close();
        
			this.Load(s, true);
		}

		/// <summary>
		/// Files are written with two-space indentation, unlike Save(), which writes unformatted
		/// output.
		/// </summary>
		public virtual void SaveToFile(string filename)
		{
			string s = this.Save(true);
			StreamWriter stringWriter = File.CreateText(filename);
			((TextWriter)stringWriter).Write(s);
			((TextWriter)stringWriter).Close();
		}
    }
}
