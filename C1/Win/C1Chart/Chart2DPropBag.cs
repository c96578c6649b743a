/*
 * Carries a chart's settings to and from a Serializer in one of two modes. Built with an owning
 * C1Chart, each property getter hands out the chart's live objects, so serializing the bag writes
 * the chart's current state. Built without an owner, it holds fresh objects of its own, for a
 * deserialized bag to fill. initChart (on an owned bag) then copies those values from the detached
 * bag into the owner's chart. LoadChartGroups takes the same path but applies only the two chart
 * groups.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;
using System.ComponentModel;

using C1.Win.C1ChartBase;
using C1.Win.C1Chart;
using DesignerSerializationVisibility = C1.Win.C1ChartBase.DesignerSerializationVisibility;
using DesignerSerializationVisibilityAttribute = C1.Win.C1ChartBase.DesignerSerializationVisibilityAttribute;

namespace C1.Win.C1Chart {
    #region Chart2DPropBag class

	internal class Chart2DPropBag : baseChartPropBag {

		/// <summary>
		/// Null for a bag made by the parameterless constructor. Every getter checks it to choose
		/// between the chart's objects and the bag's own fields.
		/// </summary>
		C1Chart m_owner = null;

		/// <summary>
		/// Only the style collection is created here; the other fields stay null because the
		/// getters read straight from the owner.
		/// </summary>
		public Chart2DPropBag(C1Chart owner)
		{
			m_owner = owner;

            m_namedStyles = new NamedStyleCollection(owner);
		}

		/// <summary>
		/// Detached form: every field gets a fresh object, so a deserializer can fill them and
		/// initChart can read them.
		/// </summary>
		public Chart2DPropBag()
		{
			m_header = new Title();
			m_footer = new Title();
			m_legend = new Legend();
			
			m_chartArea = new AreaSerializer();
			
			m_alarmZones = new AlarmZonesCollection();

			m_axes = new AxesCollectionForSerialization();
			
			m_groups = new ChartGroupsCollectionForSerialization();

			m_labels = new LabelsCollection();

            m_namedStyles = new NamedStyleCollection();
		}

		/// <summary>
		/// Turns on the serializer's NonPublic option before any serializing or deserializing with
		/// this bag; LoadChartGroups calls it for that reason.
		/// </summary>
		public override void adjustSerializer(Serializer sz)
		{
			sz.NonPublic = true;
		}

        private string m_version = string.Empty;
        [XmlAttribute]
        public string Version
        {
            get
            {
                // A failure in the owner's getVersion is swallowed, and the stored m_version is
                // returned instead.
                try
                {
                    if (m_owner != null)
                        return m_owner.getVersion();
                }
                catch
                {
                }

                return m_version;
            }
            set
            {
                m_version = value;
            }
        }

        private NamedStyleCollection m_namedStyles = null;
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content), CollectionElementType(typeof(NamedStyle)) ]
        public NamedStyleCollection StyleCollection
        {
            get
            {
                // SetStyles runs on every read, before the collection is handed out.
                m_namedStyles.SetStyles();
                return (m_namedStyles);
            }
        }

        private ChartGroupsCollectionForSerialization m_groups;

        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content), CollectionElementType(typeof(ChartGroup))]
        public ChartGroupsCollectionForSerialization ChartGroupsCollection
        {
            get            
            {
				// When owned, the groups come from serialGroups() rather than the chart's own
				// collection object. The setter only changes m_groups, which this getter ignores
				// while an owner is set.
				if (m_owner != null)
					return m_owner.ChartGroups.ChartGroupsCollection.serialGroups();
				else
					return m_groups;
            }
            set
            {
				m_groups = value;
            }
        }
            
        private Title m_header;
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible)]
		public Title Header
        {
            get
            {        
				if (m_owner != null)
					return m_owner.Header;
				else
					return m_header;
			}
            set
            {
				m_header = value;
			}
        }
            
        private Title m_footer;
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible)]
		public Title Footer
        {
            get
            {        
				if (m_owner != null)
					return m_owner.Footer;
				else
					return m_footer;
			}
            set
            {
				m_footer = value;
			}
        }

        private Legend m_legend;
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible)]
		public Legend Legend
        {
            get
            {        
				if (m_owner != null)
					return m_owner.Legend;
				else
					return m_legend;
			}
            set
            {
				m_legend = value;
			}
        }

        private AreaSerializer m_chartArea;
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible)]
		public AreaSerializer ChartArea
        {
            get
            {        
				// When owned, returns the area's areaSerialization object, the same slot initChart
				// assigns into.
				if (m_owner != null)
					return m_owner.ChartArea._area.areaSerialization;
				else
					return m_chartArea;
			}
            set
            {
				m_chartArea = value;
			}
        }

        private AxesCollectionForSerialization m_axes;
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content), CollectionElementType(typeof(Axis))]
		public AxesCollectionForSerialization Axes
        {
            get
            {    
				// When owned, the axes come from serialAxes(). initChart reads indexes 0, 1 and 2
				// of the detached bag's collection as X, Y and Y2.
				if (m_owner != null)
					return m_owner.ChartArea.Axes.serialAxes();
				else
					return m_axes;
			}
            set
            {
				Axis axis0 = m_axes[0];
				Axis axis1 = m_axes[1];
				Axis axis2 = m_axes[2];

				m_axes = value;
			}
        }

        private AlarmZonesCollection m_alarmZones;
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content), CollectionElementType(typeof(AlarmZone))]
		public AlarmZonesCollection AlarmZones
        {
            get
            {        
				if (m_owner != null)
					return m_owner.ChartArea._area.PlotArea.AlarmZones;
				else
					return m_alarmZones;
			}
            set
            {
				m_alarmZones = value;
			}
        }

        private LabelsCollection m_labels;
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content), CollectionElementType(typeof(Label))]
		public LabelsCollection LabelsCollection
        {
            get
            {    
				if (m_owner != null)
					return m_owner.ChartLabels.LabelsCollection;
				else
					return m_labels;
			}
            set
            {
				m_labels = value;
			}
        }

		/// <summary>
		/// b must be a Chart2DPropBag, or nothing happens. This bag must have an owner, since every
		/// step writes into m_owner.
		/// </summary>
		protected override void initChart(baseChartPropBag b, bool reset)
		{

			Chart2DPropBag bag = (b is Chart2DPropBag) ? (Chart2DPropBag)b : null;

            if (bag == null)
                return;

			// Reset runs first, so the copies below land on a chart that has been set back to its
			// defaults.
			if (reset)
				m_owner.Reset();
            
			m_owner.Header.m_title.fromOther(bag.m_header.m_title);
			m_owner.Footer.m_title.fromOther(bag.m_footer.m_title);
			m_owner.Legend.m_legend.fromOther(bag.m_legend.m_legend);

			// This is an assignment, not a fromOther call. bag.ChartArea returns the bag's own
			// m_chartArea because a detached bag has no owner.
			m_owner.ChartArea._area.areaSerialization = bag.ChartArea;

			m_owner.ChartArea._area.PlotArea.AlarmZones.fromOther(bag.m_alarmZones);
			// Fixed mapping: axis index 0 goes to AxisX, 1 to AxisY and 2 to AxisY2. The first two
			// chart groups are copied the same way by index.
			m_owner.ChartArea._area.AxisX.fromOther(bag.m_axes[0]._axis);
			m_owner.ChartArea._area.AxisY.fromOther( bag.m_axes[1]._axis);
			m_owner.ChartArea._area.AxisY2.fromOther(bag.m_axes[2]._axis);
			m_owner.ChartGroups.m_groups[0].fromOther( bag.m_groups[0]);
			m_owner.ChartGroups.m_groups[1].fromOther( bag.m_groups[1]);
            m_owner.StyleContext = bag.m_namedStyles.GetStyles();
			m_owner.ChartLabels.LabelsCollection.fromOther(bag.m_labels);
		}
		/// <summary>
		/// Copies only chart groups 0 and 1 from bg into the owner's chart. Input that is not a
		/// Chart2DPropBag is ignored.
		/// </summary>
		protected void initChartGroups(baseChartPropBag bg)
		{

			Chart2DPropBag bag = (bg is Chart2DPropBag) ? (Chart2DPropBag)bg : null;

			if (bag == null)
				return;

			m_owner.ChartGroups.m_groups[0].fromOther( bag.m_groups[0]);
			m_owner.ChartGroups.m_groups[1].fromOther( bag.m_groups[1]);
		}

		public void LoadChartGroups(string s)
		{
			// A null or empty string is a no-op, leaving the chart's groups unchanged.
			if (s == null || s.Length == 0)
				return;

			MemoryStream ms = null;
			StreamWriter sw = null;
			baseChartPropBag bag=null;

			ms = new MemoryStream();
			sw = new StreamWriter(ms);
			sw.Write(s);
			sw.Flush();
			// The stream must be rewound after writing, or the deserializer would start at its end
			// and read nothing.
			ms.Seek(0, SeekOrigin.Begin);
			Serializer sr = new Serializer();
			adjustSerializer(sr);
			// Deserializes as this bag's own runtime type, so the result can pass the
			// Chart2DPropBag check in initChartGroups.
			bag = (baseChartPropBag)sr.Deserialize(ms, this.GetType());
			if (sw != null)
				sw.Close();
			if (ms != null)
				ms.Close();

			if (bag != null)
				initChartGroups(bag);
		}
	}
	#endregion


}
