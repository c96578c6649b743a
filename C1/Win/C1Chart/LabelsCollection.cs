/*
 * Manages a chart's text labels. LabelsCollection holds Label wrappers around ChartLabel objects,
 * and ChartLabels owns that collection together with the chart and a default label style. Each
 * label added is bound to the chart, given a style derived from the default when it has none, and
 * named automatically when unnamed. Collection changes and default-style changes go through
 * ChartLabels.NotifyChanges, which invalidates the chart. Visible labels are drawn in index order
 * and hit-tested in reverse, so the one drawn last is found first.
 */
using System;
using System.Collections;
using C1.Util.Localization;

namespace C1.Win.C1Chart
{
	public class LabelsCollection : System.Collections.CollectionBase 
	{
		/// <summary>
		/// Owner reached back through for the chart and default style; while it is null, _chart is
		/// null and _initLabel does nothing.
		/// </summary>
		private ChartLabels m_labels;
		
		public LabelsCollection()
			: base()
		{
		}

		/// <summary>
		/// Appends a copy of each label in labs, built with this collection's chart and default
		/// style, so m_labels must already be set.
		/// </summary>
		internal void fromOther(LabelsCollection labs)
		{
			foreach(Label l in labs)
			{
				ChartLabel nl=l._label.createNewChartLabel(m_labels._chart,m_labels._defaultLabelStyle);
				nl.fromOther(l._label);
				Label nlex=new Label(nl);
				this.Add(nlex);
			}
		}

		public LabelsCollection(ChartLabels labels)
			: base()
		{
			m_labels=labels;
		}

		internal void setLabels(ChartLabels labels)
		{
			m_labels=labels;
		}

		internal void NotifyChanges()
		{
			if (m_labels!=null)
				m_labels.NotifyChanges();
		}

		public Label this[int index]
		{
			get
			{
				return (Label)InnerList[index];
			}
		}

		/// <summary>
		/// Linear scan that returns the first label whose Name equals name exactly, or null when
		/// none matches.
		/// </summary>
		public Label this[String name]
		{
			get{
				int c=this.Count;
				for(int i=0;i<c;i++)
				{
					Label l=this[i];
					if (l.Name==name)
						return l;
				}
				return null;
			}
		}

		internal C1Chart _chart
		{
			get
			{
				if (m_labels==null)return null;
				return m_labels._chart;
			}
		}

		/// <summary>
		/// Labels are only bound, styled, checked and named once a chart is reachable; without one
		/// the label is left untouched.
		/// </summary>
		internal void _initLabel(ChartLabel label)
		{
			if (this._chart!=null)
			{
				if (label._chart==null)
					label._chart=this._chart;

				if (label.Style==null)
				{
					C1.Win.C1ChartBase.baseChartStyle labelStyle=m_labels._defaultLabelStyle.createNewStyleFromName(null);
					label.StyleName=labelStyle.getStyleName();
					label.setStyle(labelStyle);
				}

				if (!label.IsValidName())
					throw new ArgumentException(
						C1Localizer.GetString("Labels must have unique names.")
						);

				// Probes Label0, Label1, … until no existing name has the same hash; with Label0
				// and Label1 present, the label becomes Label2.
				if (label.m_name==null||label.m_name.Length==0)
				{
					int LabelIndex=0;
					while(true)
					{
						String newName="Label"+LabelIndex.ToString();
						long newHash=newName.GetHashCode();
						bool duplicate=false;
						foreach(Label l in this)
						{
							if (newHash==l.Name.GetHashCode())
							{
								duplicate=true;
								break;
							}
						}
						if (!duplicate)
						{
							label.m_name=newName; break;
						}
						LabelIndex++;
					}
				}
			}
		}

		/// <summary>
		/// InnerList bypasses the CollectionBase OnInsert hook, so the label is initialized here
		/// directly.
		/// </summary>
		internal int Add(Label label)
		{
			_initLabel(label._label);
			return InnerList.Add(label);
		}

		internal void Insert(int index, Label label)
		{
			_initLabel(label._label);
			InnerList.Insert(index,label);
		}

		public Label AddNewLabel()
		{
			Label newLabel=new Label(new ChartLabel());
			this.Add(newLabel);
			return newLabel;
		}

		public Label InsertNewLabel(int index)
		{
			Label newLabel=new Label(new ChartLabel());
			this.Insert(index,newLabel);
			return newLabel;
		}

		/// <summary>
		/// List.Remove runs OnRemove, which disposes the label, then OnRemoveComplete, which
		/// notifies the chart.
		/// </summary>
		public void Remove(Label label)
		{
			List.Remove(label);
		}

		protected override void OnInsert(int index, Object value)
		{
			Label label=(Label)value;

			_initLabel(label._label);
			base.OnInsert(index, value);

			NotifyChanges();
		}

		/// <summary>
		/// Disposes the label before it leaves the list, so a removed Label must not be reused.
		/// </summary>
		protected override void OnRemove(int index, Object value)
		{
			Label label=(Label)value;
			label.Dispose();
		}

		protected override void OnRemoveComplete(int index, Object value)
		{
			base.OnRemoveComplete(index,value);
			NotifyChanges();
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			NotifyChanges();
		}
	}

	public class ChartLabels
	{
		private C1Chart m_chart;
		private C1.Win.C1ChartBase.baseChartStyle m_defStyle;
		private LabelsCollection m_labelsCollection;
		private int m_unique=0;
		
		public ChartLabels()
		{
			m_labelsCollection=new LabelsCollection(this);
		}

		public ChartLabels(C1Chart chart)
		{
			m_chart=chart;
			// The default label style is a "LabelStyleDefault" child of the chart's own style with
			// a transparent background; its changes invalidate the chart.
			m_defStyle=new C1.Win.C1ChartBase.baseChartStyle(m_chart.AddStyle("LabelStyleDefault",m_chart.Style._style));
			m_defStyle.BackColor=System.Drawing.Color.Transparent;
			m_defStyle.setAsDefaultStyle();
			m_defStyle.StyleChanged+=new C1.Win.C1ChartBase.baseChartStyleEventHandler(onDefStyleChanged);
			m_labelsCollection=new LabelsCollection(this);
		}

		/// <summary>
		/// Post-increment counter: the first call returns 0, the next 1.
		/// </summary>
		internal int _unique()
		{
			int u=m_unique;
			m_unique++;
			return u;
		}

		internal void setChart(C1Chart chart)
		{
			m_chart=chart;
		}

		internal void setDefaultStyle(C1.Util.Styles.Style bcStyle)
		{
			// Unhooks the handler while the style is replaced so the swap itself does not
			// invalidate the chart.
			this.m_defStyle.StyleChanged-=new C1.Win.C1ChartBase.baseChartStyleEventHandler(onDefStyleChanged);
			this.m_defStyle.setStyle(bcStyle);
			this.m_defStyle.StyleChanged+=new C1.Win.C1ChartBase.baseChartStyleEventHandler(onDefStyleChanged);
		}

		internal void replaceContext(C1.Win.C1ChartBase.baseChartStyle styleInNewContext)
		{
			this.m_defStyle.replaceStyle(styleInNewContext.utilStyle());
		}

		internal C1Chart _chart
		{
			get{return m_chart;}
		}

		internal int Count
		{
			get{return m_labelsCollection.Count;}
		}

		public bool LabelFromCoord(int XCoord, int YCoord, ref int LabelIndex)
		{
			int regionCode;

			LabelIndex=getLabelAtCoord(XCoord, YCoord, out regionCode);
			return (LabelIndex>=0);
		}

		/// <summary>
		/// Walks from the last index down so the label drawn on top wins; returns -1 with
		/// regionCode 0 when no visible label reports a nonzero code.
		/// </summary>
		internal int getLabelAtCoord(int XCoord, int YCoord, out int regionCode)
		{
			int i=Count;
			if (i>0)
			{
				for(int j=i-1;j>=0;j--)
				{
					ChartLabel nl=this[j]._label;
					if (nl!=null)
					{
						if (nl.Visible)
						{
							int ncode=nl.getRegionCode(XCoord, YCoord);
							if (ncode!=0)
							{
								regionCode=ncode;
								return j;
							}
						}
					}
				}
			}

			regionCode=0;
			return -1;
		}

		internal int getRegionCode(int XCoord, int YCoord)
		{
			int regionCode;
			getLabelAtCoord(XCoord, YCoord, out regionCode);
			return regionCode;
		}

		internal void setLabelsCollection(LabelsCollection labColl)
		{
			m_labelsCollection=labColl;
		}

		/// <summary>
		/// Drawing in index order puts later labels above earlier ones, matching the reverse
		/// hit-test order.
		/// </summary>
		internal void DrawLabels(System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{
			int i=m_labelsCollection.Count;
			if (i>0)
			{
				for(int j=0;j<i;j++)
				{
					Label labEx=this[j];
					ChartLabel label=labEx._label;
					if (label.Visible)
						label.Draw(g,r);
				}
			}
		}
		internal void NotifyChanges()
		{
			if (m_chart!=null)
				m_chart.Invalidate();
		}
		private void onDefStyleChanged(System.Object sender, C1.Win.C1ChartBase.baseChartStyleEventArgs e)
		{
			NotifyChanges();
		}
		internal C1.Win.C1ChartBase.baseChartStyle _defaultLabelStyle
		{
			set{
				m_defStyle=value; NotifyChanges();
			}
			get{return m_defStyle;}
		}

		private Style dl_style;

		/// <summary>
		/// Created on first access from m_defStyle and cached afterwards.
		/// </summary>
		public Style DefaultLabelStyle
		{
			get{
				if (dl_style==null)
				{
					dl_style=Style.newStyleFromBaseStyle(m_defStyle);
				}
				return dl_style;
			}
		}

		public LabelsCollection LabelsCollection
		{
			get{
				return m_labelsCollection;
			}
		}
		public Label this[int index]
		{
			get
			{
				return m_labelsCollection[index];
			}
		}

		public Label this[String name]
		{
			get{
				return m_labelsCollection[name];
			}
		}
	}
}
