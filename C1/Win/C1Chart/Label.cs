using System.Drawing;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.Win.C1ChartBase;
using DesignerSerializationVisibility = C1.Win.C1ChartBase.DesignerSerializationVisibility;
using DesignerSerializationVisibilityAttribute = C1.Win.C1ChartBase.DesignerSerializationVisibilityAttribute;


namespace C1.Win.C1Chart
{
	/// <summary>
	/// A text label which can optionally be linked to a specific point of data.
	/// </summary>
	public class Label
	{
		private ChartLabel m_label;
		private Style l_style;

		public Label()
		{
			m_label = new ChartLabel();
		}
		internal Label(ChartLabel label)
		{
			m_label = label;
		}

		internal ChartLabel _label
		{
			get { return m_label; }
		}

		public void Dispose()
		{
			if (m_label != null)
			{
				m_label.Dispose();
			}
		}

		// Notifies the associated chart that changes were made
		internal void NotifyChanges()
		{
			if (m_label != null)
			{
				m_label.NotifyChanges();
			}
		}

		/// <summary>
		/// For internal use. Allows an object to connect with a part of the chart.
		/// </summary>
		public AttachMethodData AttachMethodData
		{
			get { return m_label.AttachMethodData; }
			set { m_label.AttachMethodData = value; }
		}

		/// <summary>
		/// Determines how the label is to be attached to the chart area.
		/// </summary>

		[XmlAttribute]
		public AttachMethodEnum AttachMethod
		{
			get { return m_label.AttachMethod; }
			set { m_label.AttachMethod = value; }
		}

		/// <summary>
		/// Determines whether to show a line from the label to the point.
		/// </summary>
		[XmlAttribute]
		public bool Connected
		{
			get { return m_label.Connected; }
			set { m_label.Connected = value; }
		}

		/// <summary>
		/// Offset for the label.
		/// </summary>
		[XmlAttribute]
		public int Offset
		{
			get { return m_label.Offset; }
			set { m_label.Offset = value; }
		}

		/// <summary>
		/// Preferred directional offset. North is typically up, but when
		/// inverted, the Label will be positioned to the right.
		/// </summary>
		[XmlAttribute]
		public LabelCompassEnum Compass
		{
			get { return m_label.Compass; }
			set { m_label.Compass = value; }
		}

		internal baseChartStyle _style { get { return m_label.Style; } }
		
		/// <summary>
		/// Provides access to style for this label.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Style Style
		{
			get
			{
				if (l_style == null)
					l_style = Style.newStyleFromBaseStyle(m_label.Style);
				return l_style;
			}
		}

		/// <summary>
		/// Makes the designer aware that the Style property should be serialized.
		/// </summary>
		/// <returns>True if the style is in any way specialized.</returns>
		public bool ShouldSerializeStyle()
		{
			return Style._style.isSpecialized();
		}

		/// <summary>
		/// Clears any specialization in the style to allow for its assignment from
		/// a different point in the style heirarchy.
		/// </summary>
		public void ResetStyle()
		{
			if (_label._chart != null)
				_label._chart.StartBatchUpdate();
			Style._style.clearSpecialization();
			if (_label._chart != null)
				_label._chart.EndBatchUpdate();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal string StyleName
		{
			get
			{
				return m_label.StyleName;
			}
			set { m_label.StyleName = value; }
		}

		/// <summary>
		/// Left and top corner of the label in client coordinates.
		/// </summary>
		[XmlAttribute]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Point Location
		{
			get { return m_label.Location; }
		}

		/// <summary>
		/// Size in screen pixels.
		/// </summary>
		[XmlAttribute]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Size Size
		{
			get { return m_label.Size; }
		}

		/// <summary>
		/// The text to display.
		/// </summary>
		public string Text
		{
			get { return m_label.Text; }
			set
			{
				m_label.Text = value;
			}
		}

		/// <summary>
		/// A unique identifier for a label in this chart.
		/// </summary>
		public string Name
		{
			get
			{
				if (m_label == null)
					return null;
				return m_label.Name;
			}
			set { m_label.Name = value; }
		}

		/// <summary>
		/// Visibility of the label.
		/// </summary>
		[XmlAttribute]
		public bool Visible
		{
			get { return m_label.Visible; }
			set { m_label.Visible = value; }
		}
	} // Label class.
}
