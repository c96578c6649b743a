using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.C1ChartBase;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.Util.Styles;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Describes an alarm zone of the chart plot area.
	/// </summary>
	public class AlarmZone
	{
		private ChartPlot m_plotarea;
		private string m_name;
		private Color m_backColor = Color.Empty;
		private Color m_foreColor = Color.Empty;
		private HatchStyle m_pattern = HatchStyle.BackwardDiagonal;

		private bool m_patternVisible;
		private RectangleD m_extents = RectangleD.Empty;
		private bool m_visible;

		public AlarmZone()
		{
		}

		internal AlarmZone(ChartPlot plotarea)
		{
			m_plotarea = plotarea;
		}

		internal void fromOther(AlarmZone other)
		{
			if (other == null)
				return;
			m_name = other.m_name;
			m_backColor = other.m_backColor;
			m_foreColor = other.m_foreColor;
			m_pattern = other.m_pattern;
			m_extents = other._extents;
			m_patternVisible = other.m_patternVisible;
			m_visible = other.m_visible;
		}

		internal void _init(ChartPlot plotarea, string name)
		{
			this.m_plotarea = plotarea;
			if (this.m_name == null || !IsValidName(this.m_name))
				this.m_name = name;
		}

		internal ChartPlot _plotarea
		{
			get { return this.m_plotarea; }
			set { this.m_plotarea = value; }
		}


		/// <summary>
		/// Notify parent plot area that alarm zones were changed
		/// by individual zone.
		/// </summary>
		internal void NotifyChanges()
		{
			if (m_plotarea != null)
				m_plotarea.NotifyChanges();
		}

		// Returns brush to fill zone by the settings of this object.
		// Returns null if zone is not visible.
		internal Brush _getBrush()
		{
			Brush br = null;
			if (m_visible)
				br = new SolidBrush(this.BackColor);
			return br;
		}

		// Returns pen to draw zone borders by the settings of this object.
		// Returns null if zone is not visible.
		internal Pen _getPen()
		{
		    Pen pen = null;
            if (m_visible)
                pen = new Pen(this.ForeColor);
            return pen;
		}

		internal RectangleD _extents
		{
			get { return m_extents; }
		}

		#region Properties
		[XmlAttribute]
		public string Name
		{
			get { return this.m_name; }
			set
			{
				if (!String.Equals(this.m_name, value))
				{
					if (!IsValidName(value))
						throw new ArgumentException(C1.Util.Localization.C1Localizer.GetString("Alarm zones must have unique names."));

					this.m_name = value;
				}
			}
		}

		private bool IsValidName(string name)
		{
			if (this._plotarea != null && this._plotarea.AlarmZones != null)
			{
				foreach (AlarmZone az in this._plotarea.AlarmZones)
				{
					if (String.Equals(az.Name, name))
						return false;
				}
			}
			return true;
		}

		private Color getBackColor(Color color, Color defColor)
		{
			if (color.IsEmpty)
			{
				if (this.m_plotarea == null)
					color = defColor;
				else
					color = this.m_plotarea.Style.BackColor;
			}
			return color;
		}

		private Color getForeColor(Color color, Color defColor)
		{
			if (color.IsEmpty)
			{
				if (m_plotarea == null)
					color = defColor;
				else
					color = this.m_plotarea.Style.ForeColor;
			}
			return color;
		}


		[XmlAttribute]
		public Color BackColor
		{
			get { return this.getBackColor(this.m_backColor, Color.LightGray); }
			set
			{
				this.m_backColor = value;
				NotifyChanges();
			}
		}

		[XmlAttribute]
		public Color ForeColor
		{
			get { return this.getForeColor(this.m_foreColor, Color.Black); }
			set
			{
				this.m_foreColor = value;
				NotifyChanges();
			}
		}

		[DefaultValue(false)]
		[XmlAttribute]
		public bool Visible
		{
			get { return this.m_visible; }
			set
			{
				this.m_visible = value; NotifyChanges();
			}
		}

		[XmlAttribute]
		public double NearExtent
		{
			get { return m_extents.X; }
			set { m_extents.X = value; NotifyChanges(); }
		}
		[XmlAttribute]
		public double FarExtent
		{
			get { return m_extents.Width; }
			set { m_extents.Width = value; NotifyChanges(); }
		}
		[XmlAttribute]
		public double LowerExtent
		{
			get { return m_extents.Y; }
			set { m_extents.Y = value; NotifyChanges(); }
		}
		[XmlAttribute]
		public double UpperExtent
		{
			get { return m_extents.Height; }
			set { m_extents.Height = value; NotifyChanges(); }
		}
		#endregion
	}

	/// <summary>
	/// Collection of AlarmZone objects.
	/// </summary>
	public class AlarmZonesCollection : System.Collections.CollectionBase
	{
		private ChartPlot m_plotarea;
        
		/// <summary>
		/// Initializes new collection.
		/// </summary>
		public AlarmZonesCollection()
		{
			this.m_plotarea = null;
		}

		/// <summary>
		/// Initializes new collection.
		/// </summary>
		internal AlarmZonesCollection(ChartPlot plotarea)
		{
			this.m_plotarea = plotarea;
		}

		internal void fromOther(AlarmZonesCollection other)
		{
			Clear();

			AlarmZone az;
			foreach (AlarmZone azone in other)
			{
				az = this.AddNewZone();
				az.fromOther(azone);
			}
		}

		internal ChartPlot _parent
		{
			get { return m_plotarea; }
			set { this.m_plotarea = value; }
		}

		private string getUniqueName()
		{
			string name = null;
			int i = 0;
			do
			{
				name = "zone" + i.ToString();
				i++;
			} while (this[name] != null);
			return name;
		}

		/// <summary>
		/// Notify parent plot area that alarm zones were changed
		/// by collection.
		/// </summary>
		internal void NotifyChanges()
		{
			if (_parent != null)
				_parent.NotifyChanges();
		}
    
		/// <summary>
		/// Gets the AlarmZone item at the specified index.
		/// </summary>
		/// <returns>The AlarmZone at the specified index.</returns>
		public AlarmZone this[int index]
		{
			get{ return (AlarmZone)( this.List[index]); }
		}		
        
		/// <summary>
		/// Gets AlarmZone with the specified name in the collection.
		/// </summary>
		/// <returns>The AlarmZone with specified name in the collection.</returns>
		public AlarmZone this[string name]
		{
			get
			{
				for(int i=0; i< this.InnerList.Count; i++)
				{
					AlarmZone z = (AlarmZone)this.InnerList[i];
					if (z.Name == name)
						return z;
				}
				return null;
			}
		}

		/// <summary>
		/// Removes an AlarmZone from the collection
		/// </summary>
		/// <param name="azone">The AlarmZone object to remove from the collection</param>
		public void Remove(AlarmZone azone)
		{
			this.List.Remove(azone);
		}
       
		private void _initZone(AlarmZone az)
		{
			if (az != null && az._plotarea == null)
				az._init(this.m_plotarea, getUniqueName());
		}

		/// <summary>
		/// Adds an AlarmZone object to the collection
		/// </summary>
		/// <param name="azone">The AlarmZone object to add to the collection.</param>
		public int Add(AlarmZone azone)
		{
			return this.List.Add(azone);
		}

		/// <summary>
		/// Inserts an AlarmZone object into the collection.
		/// </summary>
		/// <param name="index">The position into which to insert the AlarmZone.</param>
		/// <param name="azone">The AlarmZone to insert into the collection.</param>
		public void Insert(int index,AlarmZone azone)
		{
			this.List.Insert(index,azone);
		}

		/// <summary>
		/// Creates a new alarm zone and adds it into the collection.
		/// </summary>
		/// <returns>The new alarm zone.</returns>
		public AlarmZone AddNewZone()
		{
			AlarmZone az = new AlarmZone();
			this.List.Add(az);
			return az;
		}
		
		/// <summary>
		/// Creates a new alarm zone and inserts it into the collection at the
		/// specified position.
		/// </summary>
		/// <param name="index">The position into which to insert the new AlarmZone.</param>
		/// <returns>The new alarm zone.</returns>
		public AlarmZone InsertNewZone(int index)
		{
			AlarmZone az = new AlarmZone();
			this.Insert(index, az);
			return az;
		}

		/// <summary>
		/// Checks and initializes an alarm zone before it is inserted into the collection.
		/// </summary>
		/// <param name="index">The position into which the AlarmZone is inserted.</param>
		/// <param name="value">The AlarmZone to insert.</param>
		protected override void OnInsert(int index ,object value)
		{
			AlarmZone az = value as AlarmZone;
			if (az != null && az._plotarea != null &&
				( m_plotarea != null && m_plotarea != az._plotarea) || this.List.Contains(value))
				throw new Exception("The object already attached to the collection.");

			this._initZone((AlarmZone)value);

			base.OnInsert(index,value);
		}

		#region overrides
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index,value);
			this.NotifyChanges();
		}
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index,value);
			AlarmZone az = value as AlarmZone;
			if (az != null)
				az._plotarea = null;
			this.NotifyChanges();
		}
		protected override void OnClearComplete()
		{
			base.OnClearComplete ();
			NotifyChanges();
		}
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete (index, oldValue, newValue);
			NotifyChanges();
		}
		#endregion overrides
	}
}
