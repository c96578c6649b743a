/*
 * Wraps a ChartAxis so its scale, ticks, grid lines, annotations, font and placement can be set
 * from code and the forms designer. Most members forward a single value. Max, Min, UnitMajor and
 * UnitMinor are saved only while the matching Auto flag is off. Compass carries the only real
 * logic. For axes wrapped from the chart, it accepts only sides that fit the axis direction and
 * moves the label alignment to match. GetDefaultCompass supplies each axis's default side for
 * reset and for the save decision, and axes from the public constructor skip the checks.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using C1.Win.C1ChartBase;
using C1.Util.Licensing;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// ChartAxis class allowing access to Axis properties of the chart.
	/// </summary>
	public class Axis
	{
		/// <summary>
		/// The wrapped axis; every property reads and writes it, and _axis hands it back to other
		/// assembly code.
		/// </summary>
		internal ChartAxis m_axis;
		/// <summary>
		/// True only for axes made by the public constructor. The internal constructor leaves it at
		/// the bool default of false, so wrapped chart axes run the full Compass checks.
		/// </summary>
		internal bool m_nocalc;
		
		///<summary>Creates a new instance of a ChartAxis class.</summary>
		public Axis()
		{
			m_axis = new ChartAxis();
			// Makes the Compass setter store any value as given, without orientation checks or
			// alignment changes.
			m_nocalc = true;
		}

		internal Axis(ChartAxis axis)
		{
			m_axis = axis;
		}

		internal ChartAxis _axis
		{
			get 
			{
				return m_axis;
			}
		}
		
		internal static C1.Win.C1Chart.Axis newAxisFromChartAxis(ChartAxis axis)
		{
			if(axis == null)
			{
				return null;
			}
			return new C1.Win.C1Chart.Axis(axis);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Rectangle GetAxisRect()
		{
			// A circular X axis is laid out in _circularRect, so that rectangle is returned
			// instead of the plain _rect.
			if(m_axis._isAxisX && m_axis._isCircular)
			{
				return m_axis._circularRect;
			}
			return m_axis._rect;
		}

		///<summary>The foreground color of the element that has style.</summary>
		[C1.Win.C1ChartBase.DesignerSerializationVisibility(C1.Win.C1ChartBase.DesignerSerializationVisibility.Hidden), XmlAttribute]
		public Color ForeColor
		{
			get
			{
				return m_axis.Style.ForeColor;
			}
			set 
			{
				m_axis.Style.ForeColor = value;
			}
		}
		
		/// <summary>Determines whether property value should be serialized.</summary>
		/// <returns>True if value differs from the default value, false otherwise.</returns>
		public bool ShouldSerializeForeColor()
		{
			return m_axis.Style._ForeColorSpecialized();
		}
		
		/// <summary>Resets property value to its default.</summary> 
		public void ResetForeColor()
		{
			m_axis.Style._ForeColorReset();
		}
		
		///<summary>The font with which the element is drawn.</summary>     
		[C1.Win.C1ChartBase.DesignerSerializationVisibility(C1.Win.C1ChartBase.DesignerSerializationVisibility.Hidden)]
		public Font Font
		{
			get
			{
				return m_axis.Style.Font;
			}
			set
			{
				m_axis.Style.Font=value;
			}
		}

		/// <summary>Determines whether the property value should be serialized.</summary>
		/// <returns>True if value differs from the default value, false otherwise.</returns>
		public bool ShouldSerializeFont()
		{
			return m_axis.Style._FontSpecialized();
		}
		
		/// <summary>Resets property value to its default.</summary> 
		public void ResetFont()
		{
			m_axis.Style._FontReset();
		}
		
		///<summary>The string alignment of the axis values.</summary>     
		[DefaultValue(StringAlignment.Center), XmlAttribute]
		[C1.Win.C1ChartBase.DesignerSerializationVisibility(C1.Win.C1ChartBase.DesignerSerializationVisibility.Hidden)]
		public StringAlignment Alignment
		{
			get
			{
				// Reads a field of the base axis directly rather than its style, unlike ForeColor
				// and Font.
				return m_axis._alignment;
			}
			set
			{
				m_axis._alignment=value;
			}
		}
		
		[XmlAttribute, EditorBrowsable(EditorBrowsableState.Never)]
		[C1.Win.C1ChartBase.DesignerSerializationVisibility(C1.Win.C1ChartBase.DesignerSerializationVisibility.Hidden)]
		internal RotationEnum Rotation
		{
			get
			{
				return (RotationEnum)m_axis.Style.Rotation;
			}
			set
			{
				m_axis.Style.Rotation=(C1.Util.Styles.RotationEnum)value;
			}
		}
		
		///<summary>Overwritten text of the axis.</summary>     
		[DefaultValue("")]
		public string Text
		{
			get
			{
				return m_axis.Text;
			}
			set
			{
				m_axis.Text=value;
			}
		}
		
		///<summary>Maximum value on the axis. The maximum shown value may differ.</summary> 
		///<see cref="AutoMax"/>
		///<see cref="UnitMajor"/>
		///<see cref="UnitMinor"/>
		///<see cref="Min"/>
		///<see cref="AutoMin"/>
		[XmlAttribute]
		public double Max
		{
			get
			{
				return m_axis.Max;
			}
			set
			{
				m_axis.Max=value;
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeMax()
		{
			// Max is saved only while AutoMax is false; while automatic, the current maximum is
			// not written out.
			return !m_axis.AutoMax;
		}
		
		///<summary>Minimum value on the axis. The minimum shown value may differ.</summary> 
		///<see cref="AutoMin"/>
		///<see cref="UnitMajor"/>
		///<see cref="UnitMinor"/>
		[XmlAttribute]
		public double Min
		{
			get
			{
				return m_axis.Min;
			}
			set
			{
				m_axis.Min=value;
			}
		}

        public bool ShouldSerializeMin()
		{
			// Same rule as Max: Min is saved only when AutoMin is false.
			return !m_axis.AutoMin;
		}
		
		///<summary>The name of the axis.</summary>     
		[C1.Win.C1ChartBase.DesignerSerializationVisibility(C1.Win.C1ChartBase.DesignerSerializationVisibility.Hidden)]
		public string Name
		{
			get
			{
				return m_axis.Name;
			}
		}
		///<summary>Returns the name of the axis.</summary> 
		public override string ToString()
		{
			// Returns the base axis name, so lists that show this object display that name.
			return m_axis.Name;
		}

		[XmlAttribute, EditorBrowsable(EditorBrowsableState.Never), DefaultValue(0)]
		internal int AnnotationRotation
		{
			get
			{
				return m_axis.AnnotationRotation;
			}
			set
			{
				m_axis.AnnotationRotation=value;
			}
		}
		
		///<summary>The number format method for displaying the annotations.</summary> 
		///<seealso cref=" AnnoFormatString"/>
		[XmlAttribute]
		[DefaultValue(FormatEnum.NumericGeneral)]
		public virtual FormatEnum AnnoFormat
		{
			get
			{
				return m_axis.AnnoFormat;
			}
			set
			{
				m_axis.AnnoFormat=value;
			}
		}
		
		///<summary>The number/date format string for displaying the annotations.</summary>     
		///<seealso cref=" AnnoFormat"/>
		[DefaultValue("")]
		public virtual string AnnoFormatString
		{
			get
			{
				return m_axis.AnnoFormatString;
			}
			set
			{
				m_axis.AnnoFormatString=value;
			}
		}
		
		///<summary>Axis thickness in pixel.</summary> 
		[XmlAttribute]
		[DefaultValue(2)]
		public int Thickness
		{
			get
			{
				return m_axis.Thickness;
			}
			set
			{
				m_axis.Thickness=value;
			}
		}
		
		///<summary>True if the axis is reversed.</summary>     
		[XmlAttribute]
		[DefaultValue(false)]
		public bool Reversed
		{
			get
			{
				return m_axis.Reversed;
			}
			set
			{
				m_axis.Reversed=value;
			}
		}

        /// <summary>Gets ot sets the distance between major ticks on the axis.</summary> 
        /// <seealso cref="AutoMajor"/>
        /// <seealso cref="Max"/>				
        /// <seealso cref="Min"/>
        /// <seealso cref="AutoMax"/>
        /// <seealso cref="AutoMin"/>
        [XmlAttribute]
		public double UnitMajor
		{
			get
			{
				return m_axis.UnitMajor;
			}
			set
			{
				m_axis.UnitMajor=value;
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeUnitMajor()
		{
			// The major unit is saved only for a manual setting, that is, when AutoMajor is false.
			return !m_axis.AutoMajor;
		}
		
		///<summary>The distance between minor ticks on the axis.</summary> 
		///<seealso cref="AutoMinor"/>
		///<seealso cref="Max"/>				
		///<seealso cref="Min"/>
		///<seealso cref="AutoMax"/>
		///<seealso cref="AutoMin"/>
        [XmlAttribute]			
        public double UnitMinor
		{
			get
			{
				return m_axis.UnitMinor;
			}
			set
			{
				m_axis.UnitMinor=value;
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeUnitMinor()
		{
			// The minor unit follows AutoMinor the same way.
			return !m_axis.AutoMinor;
		}
		
		///<summary>True if the automatically set unit major is used instead of the the manual Unit property.</summary> 
		///<seealso cref="UnitMajor"/>
		///<seealso cref="AutoMinor"/>
		///<seealso cref="AutoMax"/>
		///<seealso cref="AutoMin"/>
		[XmlAttribute, DefaultValue(true)]
		public bool AutoMajor
		{
			get
			{
				return m_axis.AutoMajor;
			}
			set
			{
				m_axis.AutoMajor=value;
			}
		}
		
		///<summary>True if the automatically set unit minor is used instead of the the manual setting of Unit.</summary> 
		///<seealso cref="UnitMinor"/>
		///<seealso cref="AutoMajor"/>
		///<seealso cref="AutoMax"/>
		///<seealso cref="AutoMin"/>
		[XmlAttribute, DefaultValue(true)]
		public bool AutoMinor
		{
			get
			{
				return m_axis.AutoMinor;
			}
			set
			{
				m_axis.AutoMinor=value;
			}
		}
		
		///<summary>True if the automatically set max is used instead of the manual setting of Max.</summary> 
		///<seealso cref="Max"/>
		///<seealso cref="AutoMajor"/>
		///<seealso cref="AutoMinor"/>
		///<seealso cref="AutoMin"/>
		[XmlAttribute]
		[DefaultValue(true)]
		public bool AutoMax
		{
			get
			{
				return m_axis.AutoMax;
			}
			set
			{
				m_axis.AutoMax=value;
			}
		}
		
		///<summary>True if the automatically set min is used instead of the manual setting of Min.</summary> 
		///<seealso cref="Min"/>
		///<seealso cref="AutoMajor"/>
		///<seealso cref="AutoMinor"/>
		///<seealso cref="AutoMax"/>
		[XmlAttribute]
		[DefaultValue(true)]
		public bool AutoMin
		{
			get
			{
				return m_axis.AutoMin;
			}
			set
			{
				m_axis.AutoMin=value;
			}
		}
		
		///<summary>Determines if and where the major ticks will be drawn for this axis.</summary>     
		[XmlAttribute]
		[DefaultValue(TickMarksEnum.Outside)]
		public TickMarksEnum TickMajor
		{
			get
			{
				return m_axis.TickMajor;
			}
			set
			{
				m_axis.TickMajor=value;
			}
		}
		
		///<summary>Determines if and where the minor ticks will be drawn for this axis.</summary> 
		[XmlAttribute]
		[DefaultValue(TickMarksEnum.Outside)]
		public TickMarksEnum TickMinor
		{
			get
			{
				return m_axis.TickMinor;
			}
			set
			{
				m_axis.TickMinor=value;
			}
		}
		
		///<summary>The level of detail of which the tick labels will be drawn.</summary>     
		[XmlAttribute]
		[DefaultValue(TickLabelsEnum.NextToAxis)]
		public TickLabelsEnum TickLabels
		{
			get
			{
				return m_axis.TickLabels;
			}
			set
			{
				m_axis.TickLabels=value;
			}
		}
		
		///<summary>Determines if to draw a major grid lines for this axis.</summary> 
		public ChartGridStyle GridMajor
		{
			get
			{
				return m_axis.GridMajor;
			}
			set
			{
				m_axis.GridMajor=value;
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeGridMajor()
		{
			// Saved only when ChartGridStyle.IsDefault reports a change from its defaults.
			return !m_axis.GridMajor.IsDefault();
		}
		
		///<summary>Determines if to draw a minor grid lines for this axis.</summary> 
		public ChartGridStyle GridMinor
		{
			get
			{
				return m_axis.GridMinor;
			}
			set
			{
				m_axis.GridMinor=value;
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeGridMinor()
		{
			// Same test for the minor grid.
			return !m_axis.GridMinor.IsDefault();
		}
		
		///<summary>The method in which the annotations will be determined.</summary> 
		[XmlAttribute, DefaultValue(AnnotationMethodEnum.Values)]
		public AnnotationMethodEnum AnnoMethod
		{
			get
			{
				return m_axis.AnnoMethod;
			}
			set
			{
				m_axis.AnnoMethod=value;
			}
		}
		
		///<summary>Determines the way in which the Annotation values will be overwritten.</summary> 
		///<seealso cref="AnnoMethod"/>
		///<remarks>If AnnotationMethod is "No Annotations" or "Values", there is no effect.</remarks>
		[C1.Win.C1ChartBase.DesignerSerializationVisibility(C1.Win.C1ChartBase.DesignerSerializationVisibility.Content)]
		[C1.Win.C1ChartBase.CollectionElementType(typeof(ValueLabel))]
		public ValueLabelsCollection ValueLabels
		{
			get
			{
				// Read-only: the collection belongs to the base axis and is changed through its
				// own members.
				return m_axis.ValueLabels;
			}
		}
		
		/// <summary>
		/// Axis onTop value.
		/// </summary>
		[XmlAttribute, DefaultValue(0), C1.Win.C1ChartBase.DesignerSerializationVisibility(C1.Win.C1ChartBase.DesignerSerializationVisibility.Visible)]
		internal int _onTop
		{
			get
			{
				// The raw integer behind OnTop; whether OnTop is saved is judged from it being
				// non-zero.
				return m_axis._onTop;
			}
			set
			{
				m_axis._onTop = value;
			}
		}

		///<summary>Determines if the values of the axis will be clipped or extended drawn outside the chart area.</summary> 
		/// <seealso cref="Reversed"/>					
		[C1.Win.C1ChartBase.DesignerSerializationVisibility(C1.Win.C1ChartBase.DesignerSerializationVisibility.Hidden)]
		public bool OnTop
		{
			get
			{
				return m_axis.OnTop;
			}
			set
			{
				m_axis.OnTop=value;
			}
		}
		
		/// <summary>Determines whether the property value should be serialized.</summary>
		/// <returns>True if value differs from the default value, false otherwise.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeOnTop()
		{
			// Zero is the default, so any other stored value means OnTop was set.
			return m_axis._onTop !=0;
		}
		
		/// <summary>Resets property value to its default.</summary> 
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetOnTop()
		{
			// The field is written directly, so NotifyChanges is called by hand. The check skips
			// the notification when the value is already 0.
			if(m_axis._onTop !=0)
			{
				m_axis._onTop = 0;
				m_axis.NotifyChanges();
			}
		}
		
		///<summary>Compass position of the title. </summary>
		///<seealso cref="Alignment"/>
		///<seealso cref="Visible"/>
		[XmlAttribute]
		public CompassEnum Compass
		{
			get
			{
				return m_axis.Compass;
			}
			set
			{
				// Axes from the public constructor take any compass as given, with no alignment
				// change.
				if(m_nocalc)
				{
					m_axis.Compass = value;
					return;
				}

				// Orientation and circularity are read once up front. mcompass starts at the
				// current side, so a rejected value leaves the axis where it was.
				bool b_isvertical = m_axis.isVertical;
				bool b_isCircular = m_axis._isCircular;
				CompassEnum mcompass = m_axis.Compass;
				
				switch (value)
				{
					// Top or bottom placement is accepted only for horizontal axes or any circular
					// one, and the vertical label alignment follows the chosen side.
					case CompassEnum.North :
						if(!b_isvertical || b_isCircular)
						{
							m_axis.Style.VerticalAlignment = C1.Util.Styles.AlignVertEnum.Top;
							mcompass = value;
						}
						break;
					case CompassEnum.South :
						if(!b_isvertical || b_isCircular)
						{
							m_axis.Style.VerticalAlignment = C1.Util.Styles.AlignVertEnum.Bottom;
							mcompass = value;
						}
						break;
					// Left or right placement is accepted for vertical or circular axes; East
					// aligns labels Far and West aligns them Near. For a vertical, non-circular
					// axis at West, setting North changes nothing, while setting East moves it and
					// sets Far.
					case CompassEnum.East :
						if(b_isvertical || b_isCircular)
						{
							m_axis.Style.HorizontalAlignment = C1.Util.Styles.AlignHorzEnum.Far;
							mcompass = value;
						}
						break;
					case CompassEnum.West :
						if(b_isvertical || b_isCircular)
						{
							m_axis.Style.HorizontalAlignment = C1.Util.Styles.AlignHorzEnum.Near; 
							mcompass = value;
						}
						break;
				}
				
				// Assigns only on a real change, so rejected or repeated values never rewrite the
				// base axis.
				if(m_axis.Compass != mcompass)
				{
					m_axis.Compass = mcompass;
				}
			}
		}
		
		/// <summary>Determines whether the property value should be serialized.</summary>
		/// <returns>True if value differs from the default value, false otherwise.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeCompass()
		{
			// A circular X axis always has its compass saved, whatever the value.
			if(_axis._isCircular && _axis._isAxisX)
			{
				return true;
			}
			// If the base axis marks its compass as default, nothing is saved. Otherwise the
			// compass is saved only when it differs from GetDefaultCompass.
			if(_axis.m_defCompass)
			{
				return false;
			}
			return !(this.Compass == GetDefaultCompass());
		}
		
		/// <summary>Resets property value to its default.</summary> 
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetCompass()
		{
			// Goes through the Compass setter, so on wrapped axes the default side is checked and
			// the label alignment is updated as well.
			Compass = GetDefaultCompass();
		}
		
		private CompassEnum GetDefaultCompass()
		{
			// West is the fallback when the axis is none of X, Y or Y2.
			CompassEnum compass = CompassEnum.West;
			bool b_vert = m_axis.isVertical;
			
			//Origonal compass setting
			if(b_vert)
			{		
				// Vertical axes: X and Y default to West, and Y2 to East.
				if(m_axis._isAxisX)
				{
					compass = CompassEnum.West;
				}
				else if(m_axis._isAxisY)
				{
					compass = CompassEnum.West;
				}
				else if(m_axis._isAxisY2)
				{
					compass = CompassEnum.East;
				}
			}
			else
			{
				// Horizontal axes: X and Y default to South, and Y2 to North.
				if(m_axis._isAxisX)
				{
					compass = CompassEnum.South;
				}
				else if(m_axis._isAxisY)
				{
					compass = CompassEnum.South;
				}
				else if(m_axis._isAxisY2)
				{
					compass = CompassEnum.North;
				}
			}
			return compass;
		}
		
		///<summary>True if the axis is visible.</summary> 
		[DefaultValue(true), XmlAttribute]
		public bool Visible
		{
			get
			{
				return m_axis.Visible;
			}
			set
			{
				m_axis.Visible=value;
			}
		}
        
        /// <summary>
        /// Determines whether the value axis is rendered on the logarithmic scale.
        /// </summary>
        /// <remarks>
        /// <para>If the value axis is rendered on the logarithmic scale the distance between the axis labels on 
        /// the value axis is not the same as on the linear scale axis. The distance has log10 multiplicative 
        /// property instead.</para>
        /// For example: 
        /// <Para>
        /// - 0.1 0.2 0.5 1 2 5 10 20 50 100 200 500 1000 2000 // logarithmic scale numbers
        /// - 0 500 1000 1500 2000 2500 3000 3500 4000             // linear scale numbers
        /// </Para>
        /// <para>Lables on the logarithmic scale axis are not visible on 0, 0.5, 1, and 1.5. 
        /// Adding or substracting 0.5 from any label value shifts the label on the axas by constant number of pixels. 
        /// </para>
        /// Multiplication/division of any label valueby 10 shifts the label on the axas by constant number of pixels.
        ///</remarks>        
        [DefaultValue(false), XmlAttribute]
        public bool IsLogarithmic
        {
            get
            {
                return m_axis.IsLogarithmic;
            }
            set
            {
                // Forwarded as is; the base axis handles the change of scale.
                m_axis.IsLogarithmic = value;
            }
        }
    }
}
