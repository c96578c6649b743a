using System.Collections;


namespace C1.Win.C1Chart
{
	/// <summary>
	/// Internal class used for serialization of the axes
	/// </summary>
	internal class AxesCollectionForSerialization : System.Collections.CollectionBase
	{
		public AxesCollectionForSerialization()
		{
		}

		public AxesCollectionForSerialization(AxesCollection axes)
		{
		    foreach (Axis axis in axes)
		    {
		        InnerList.Add(axis);
		    }
		}

		public Axis this[int index]
		{
			get
			{
				return (Axis) InnerList[index];
			}
		}
	}

	/// <summary>
	/// Collection of x, y, and y2 axes that always contains exactly 3 axes.
	/// This collection is less-generic than the System.Collections.CollectionBase-derived classes because it always contains exactly three axis classes.
	/// This collection does not clear; calling the Clear method will always throw a NotSupportedException exception.
	/// </summary>
	public class AxesCollection : CollectionBase
	{
		ChartArea m_parent;

		internal AxesCollection(ChartArea parent)
		{
			m_parent = parent;

			Area area = Area.newAreaFromChartArea(m_parent);
			InnerList.AddRange(new Axis[]{area.AxisX, area.AxisY, area.AxisY2});

			InnerList.TrimToSize();
		}

		/// <summary>
		/// The Axis at the specified index.
		/// </summary>
		public Axis this[int index]
		{
			get
			{
				return (Axis) InnerList[index];
			}
		}

		/// <summary>
		/// The Axis with the specified name. Only 'X', 'Y', and 'Y2' are valid values.
		/// </summary>
		public Axis this[string AxisName]
		{
			get
			{
                int age = 0;
				switch(AxisName)
				{
					case "X": case "x": age = 0; break;
					case "Y": case "y": age = 1; break;
					case "Y2": case "y2": age = 2; break;
					default: throw new System.ArgumentOutOfRangeException("AxisName");
				}
				return this[age];
			}
		}

		/// <summary>
		/// This collection does not support clearing.
		/// </summary>
		public new void Clear()
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// This collection does not support removing elements by index.
		/// </summary>
		public new void RemoveAt(int index)
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Returns an <see cref="AxesCollectionForSerialization"/> derived from this instance.
		/// </summary>
		internal AxesCollectionForSerialization serialAxes()
		{
		    return new AxesCollectionForSerialization(this);
		}

		/// <summary>
		/// Sets the axes to the specified axes.
		/// This function should only be called internally by the parent.
		/// </summary>
		internal void SetAxes(ChartAxis axisX, ChartAxis axisY, ChartAxis axisY2)
		{
			if (axisX != null)
			{
				InnerList[0] = axisX;
                m_parent.AxisX = axisX;
			}

			if (axisY != null)
			{
				InnerList[1] = axisY;
                m_parent.AxisY = axisY;
			}

			if (axisY2 != null)
			{
				InnerList[2]= axisY2;
                m_parent.AxisY2 = axisY2;
			}

            foreach(Axis axis in this){
                axis._axis._setOwner(m_parent);
            }
			m_parent.NotifyChanges();
		}
	}
}
