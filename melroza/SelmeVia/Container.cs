/*
 * Holds rows of untyped values in a list-backed table, addressed by column index or name, with an
 * optional filtered view. Filter builds the view from all rows. While the view is set, the row
 * indexer, RowCount, Sort and FindPartial work on it. Select returns a fresh filtered and sorted
 * array and leaves the view untouched. Sorting by column picks a typed comparer from the column's
 * declared type or, failing that, from the first non-null value; FilterProc and SortProc delegates
 * can replace either step. SimpleRow stores one object per column and resolves column names
 * through its table.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace SelmeVia
{

	/// <summary>
	/// Summary description for SimpleTable.
	/// </summary>
	public class SimpleTable
	{
		/// <summary>
		/// Every row in append order. _Filtered, when not null, is a separate list that references
		/// a subset of these same row objects, so an edit made through either list shows in both.
		/// </summary>
		protected ArrayList _Data = new ArrayList();
		protected ArrayList _Filtered;
		/// <summary>
		/// Optional per-column types used for sorting, aligned with column indexes. A null entry,
		/// or no list at all, means the type is taken from the data.
		/// </summary>
		protected ArrayList _ColumnTypes;
		protected ColNamesCollection _ColumnNames;

		public ColNamesCollection ColumnNames
		{
			get { return _ColumnNames; }
		}

		public int RowCount
		{
			// Counts the view while a filter is set, otherwise all rows.
			get { return _Filtered != null ? _Filtered.Count : _Data.Count; }
		}

		public int ColumnCount
		{
			get { return ColumnNames.Count; }
		}

		public SimpleRow this[int aRowIndex]
		{
			get { return _Filtered != null ? (SimpleRow)_Filtered[aRowIndex] : (SimpleRow)_Data[aRowIndex]; }
		}

		public object this[int aRowIndex, int aColIndex]
		{
			get { return this[aRowIndex][aColIndex]; }
			set	{ this[aRowIndex][aColIndex] = value;  }
		}

		public object this[int aRowIndex, string aColName]
		{
			// An unknown name gives index -1, which the row's array rejects with an exception.
			get { return this[aRowIndex][ColumnNames.IndexOf(aColName)]; }
			set { this[aRowIndex][ColumnNames.IndexOf(aColName)] = value;  }
		}

		#region Public methods

		public SimpleTable()
		{ // new empty table, zero columns, zero rows
			_ColumnNames = new ColNamesCollection();
		}

		public SimpleTable( string[] aColNames )
		{
			_ColumnNames = new ColNamesCollection( aColNames );
		}


		public void Clear()
		{
			_Data.Clear();
			// Also drops the filtered view, since it would still reference the removed rows.
			_Filtered = null;
		}


		/// <summary>
		/// Returns the new column's index. Rows appended earlier keep their shorter value arrays,
		/// so all columns must be added before the first Append.
		/// </summary>
		public int AddColumn( string aColName )
		{
			return ColumnNames.Add( aColName );
		}


		public int AddColumn( string aColName, Type aType )
		{
			if (_ColumnTypes == null)
				_ColumnTypes = new ArrayList();

			// Pads with nulls for untyped columns added through the other overload, so the new
			// type lands at the new column's index. For example, after two plain columns, adding a
			// typed "x" gives [null, null, type] and returns 2.
			while (_ColumnTypes.Count < ColumnNames.Count)
				_ColumnTypes.Add( null );

			_ColumnTypes.Add( aType );

			return ColumnNames.Add( aColName );
		}


		/// <summary>
		/// The new row has one null per current column. It is also added to the view, so it stays
		/// visible even though it was never tested against the filter.
		/// </summary>
		public SimpleRow Append()
		{
			SimpleRow	row = new SimpleRow( this );

			_Data.Add( row );

			if (_Filtered != null)
				_Filtered.Add( row );

			return row;
		}


		public void Sort( string aColName, bool aDesc )
		{
			Sort( _ColumnNames.IndexOf( aColName ), aDesc );
		}


		/// <summary>
		/// Sorts the view when one is set, leaving _Data in its original order.
		/// </summary>
		public void Sort( int aColIndex, bool aDesc )
		{
			DoSort( _Filtered != null ? _Filtered : _Data, aColIndex, aDesc );
		}

		public void Sort( SortProc aProc, bool aDesc )
		{
			DoSort( _Filtered != null ? _Filtered : _Data, aProc, aDesc );
		}

		/// <summary>
		/// A null name clears the filter. An unknown name gives -1, which the int overload also
		/// treats as clearing.
		/// </summary>
		public void Filter( string aColName, object aValue )
		{
			if (aColName == null)
			{
				_Filtered = null;
				return;
			}

			Filter( _ColumnNames.IndexOf(aColName), aValue );
		}


		public void Filter( int aColIndex, object aValue )
		{
			if (aColIndex == -1)
			{ // no filter
				_Filtered = null;
				return;
			}

			// The view is rebuilt from all rows, not from the current view, so successive filters
			// do not combine.
			_Filtered = DoFilter( aColIndex, aValue );
		}


		public void Filter( FilterProc aProc, object aValue )
		{
			if (aProc == null)
			{ // no filter
				_Filtered = null;
				return;
			}

			_Filtered = DoFilter( aProc, aValue );
		}

		#region Select

		public SimpleRow[] Select( string aFilterColName, object aFilterColValue, string aSortColName, bool aDesc )
		{
			return Select( _ColumnNames.IndexOf( aFilterColName ), aFilterColValue, _ColumnNames.IndexOf( aSortColName ), aDesc );
		}


		/// <summary>
		/// An index of -1 skips filtering or sorting. Without a filter, _Data is copied, so sorting
		/// never reorders the table itself. The current view plays no part.
		/// </summary>
		public SimpleRow[] Select( int aFilterColIndex, object aFilterColValue, int aSortColIndex, bool aDesc )
		{
			ArrayList	op;

			if (aFilterColIndex != -1)
				op = DoFilter( aFilterColIndex, aFilterColValue );
			else
				op = new ArrayList(_Data);
		
			if (aSortColIndex != -1)
				DoSort( op, aSortColIndex, aDesc );

			return (SimpleRow[])op.ToArray(typeof(SimpleRow));
		}

		public SimpleRow[] Select( FilterProc aFilterProc, object aFilterValue, string aSortColName, bool aDesc )
		{
			return Select( aFilterProc, aFilterValue, _ColumnNames.IndexOf( aSortColName ), aDesc );
		}

		public SimpleRow[] Select( FilterProc aFilterProc, object aFilterValue, int aSortColIndex, bool aDesc )
		{
			ArrayList	op;

			if (aFilterProc != null)
				op = DoFilter( aFilterProc, aFilterValue );
			else
				op = new ArrayList(_Data);
		
			if (aSortColIndex != -1)
				DoSort( op, aSortColIndex, aDesc );

			return (SimpleRow[])op.ToArray(typeof(SimpleRow));
		}

		public SimpleRow[] Select( string aFilterColName, object aFilterColValue, SortProc aSortProc, bool aDesc )
		{
			return Select( _ColumnNames.IndexOf( aFilterColName ), aFilterColValue, aSortProc, aDesc );
		}


		public SimpleRow[] Select( int aFilterColIndex, object aFilterColValue, SortProc aSortProc, bool aDesc )
		{
			ArrayList	op;

			if (aFilterColIndex != -1)
				op = DoFilter( aFilterColIndex, aFilterColValue );
			else
				op = new ArrayList(_Data);
		
			if (aSortProc != null)
				DoSort( op, aSortProc, aDesc );

			return (SimpleRow[])op.ToArray(typeof(SimpleRow));
		}


		public SimpleRow[] Select( FilterProc aFilterProc, object aFilterValue, SortProc aSortProc, bool aDesc )
		{
			ArrayList	op;

			if (aFilterProc != null)
				op = DoFilter( aFilterProc, aFilterValue );
			else
				op = new ArrayList(_Data);
		
			if (aSortProc != null)
				DoSort( op, aSortProc, aDesc );

			return (SimpleRow[])op.ToArray(typeof(SimpleRow));
		}

		#endregion

		public int FindPartial( string aColName, string aRefValue, int aStartRow )
		{
			return FindPartial( _ColumnNames.IndexOf( aColName), aRefValue, aStartRow );
		}

		/// <summary>
		/// Scans the current view from aStartRow and returns a view index. It tests each non-null
		/// value's ToString as a prefix, case-insensitive in the current culture, so "ab" matches
		/// "Abc".
		/// </summary>
		public int FindPartial( int aColIndex, string aRefValue, int aStartRow )
		{
			ArrayList	ds = _Filtered != null ? _Filtered : _Data;

			for (int ix = aStartRow; ix < ds.Count; ix++)
				if (((SimpleRow)ds[ix])[aColIndex] != null && ((SimpleRow)ds[ix])[aColIndex].ToString().StartsWith( aRefValue, StringComparison.CurrentCultureIgnoreCase ))
					return ix;

			return -1;
		}


		public void Delete( string aColName, object aValue )
		{
			Delete( _ColumnNames.IndexOf( aColName ), aValue );
		}


		/// <summary>
		/// Matches against all rows, not just the view, and removes each match from both lists.
		/// </summary>
		public void Delete( int aColIndex, object aValue )
		{
			ArrayList	ds = DoFilter( aColIndex, aValue );

			foreach (SimpleRow row in ds)
			{
				if (_Filtered != null)
					_Filtered.Remove( row );
				_Data.Remove( row );
			}
		}

		public object[] DistinctValues( string aColName )
		{
			return DistinctValues( _ColumnNames.IndexOf( aColName ) );
		}

		/// <summary>
		/// Reads all rows regardless of the filter and returns values in first-seen order, skipping
		/// nulls; duplicates are detected with Equals.
		/// </summary>
		public object[] DistinctValues( int aColIndex )
		{
			ArrayList result = new ArrayList();

			for (int ix = 0; ix < _Data.Count; ix++)
			{
				SimpleRow row = (SimpleRow)_Data[ix];
				object value = row[aColIndex];
				if (value != null && result.IndexOf(value) < 0)
					result.Add(value);
			}

			return result.ToArray();
		}
	
		#endregion

		#region Protected methods

		/// <summary>
		/// Matches with object.Equals, so a boxed int 5 does not match a boxed long 5, and a null
		/// aValue matches null cells.
		/// </summary>
		protected ArrayList DoFilter( int aColIndex, object aValue )
		{
			ArrayList op = new ArrayList();

			for (int ix = 0; ix < _Data.Count; ix++)
			{
				SimpleRow row = (SimpleRow)_Data[ix];

				if (object.Equals( row[aColIndex], aValue ))
					op.Add( row );
			}

			return op;
		}


		protected ArrayList DoFilter( FilterProc aProc, object aValue )
		{
			ArrayList op = new ArrayList();

			for (int ix = 0; ix < _Data.Count; ix++)
			{
				SimpleRow row = (SimpleRow)_Data[ix];

				if (aProc(row, aValue))
					op.Add( row );
			}

			return op;
		}

		/// <summary>
		/// With no declared type, the first non-null value decides. An all-null column, or a type
		/// outside the listed ones, leaves the list unsorted.
		/// </summary>
		protected void DoSort( ArrayList aData, int aColIndex, bool aDesc )
		{
			if (aData.Count == 0)
				return;

			Type type;

			if (_ColumnTypes != null && aColIndex < _ColumnTypes.Count && _ColumnTypes[aColIndex] != null)
				type = (Type)_ColumnTypes[aColIndex];
			else
			{
				object val = null;
				for (int ix = 0; ix < aData.Count && val == null; ix++)
					val = ((SimpleRow)aData[ix])[aColIndex];
				if (val == null)
					return;
				type = val.GetType();
			}

			System.Collections.IComparer comp;

			if (type == typeof(byte))
				comp = new ByteComparer( aColIndex, aDesc );
			else if (type == typeof(short))
				comp = new ShortComparer( aColIndex, aDesc );
			else if (type == typeof(int))
				comp = new IntComparer( aColIndex, aDesc );
			else if (type == typeof(double))
				comp = new DoubleComparer( aColIndex, aDesc );
			else if (type == typeof(DateTime))
				comp = new DateTimeComparer( aColIndex, aDesc );
			else if (type == typeof(bool))
				comp = new BoolComparer( aColIndex, aDesc );
			else if (type == typeof(string))
				comp = new StringComparer( aColIndex, aDesc, false );
			else
				return;

			aData.Sort( comp );
		}


		/// <summary>
		/// aDesc is passed on to the delegate, which must apply the direction itself.
		/// </summary>
		protected void DoSort( ArrayList aData, SortProc aProc, bool aDesc )
		{
			if (aData.Count == 0)
				return;

			aData.Sort( new CustomComparer( aProc, aDesc ) );
		}

		#endregion

		#region ColNamesCollection

		public class ColNamesCollection
		{
			protected ArrayList _ColumnNames;

			public int Count
			{
				get { return _ColumnNames.Count; }
			}

			public string this[int aColIndex]
			{
				get { return (string)_ColumnNames[aColIndex]; }
				set
				{
					// An index at or past the end appends, so with two names, setting index 5
					// stores the name at index 2.
					if (aColIndex >= _ColumnNames.Count)
						_ColumnNames.Add( value );
					else
						_ColumnNames[aColIndex] = value; 
				}
			}

			public int IndexOf( string aColName)
			{
				return _ColumnNames.IndexOf( aColName );
			}

			public ColNamesCollection()
			{
				_ColumnNames = new ArrayList();
			}

			public ColNamesCollection( string[] aColumnNames )
			{
				_ColumnNames = new ArrayList( aColumnNames );
			}

			public int Add( string aColName )
			{
				return _ColumnNames.Add( aColName );
			}
		}

		#endregion
	
		#region inner comparers
		
		#region ByteComparer

		/// <summary>
		/// Each column comparer orders null before any value when ascending. It negates its result
		/// for descending, which puts nulls last.
		/// </summary>
		private class ByteComparer : System.Collections.IComparer
		{
			private bool	_Desc;
			private int		_Index;

			public ByteComparer( int aIndex, bool aDesc )
			{
				_Index = aIndex;
				_Desc = aDesc;
			}

			int System.Collections.IComparer.Compare(Object x, Object y)
			{
				int result;
				object a = ((SimpleRow)x)[_Index];
				object b = ((SimpleRow)y)[_Index];

				if (a == null)
				{
					if (b == null)
						return 0;

					result = -1;
				}
				else if (b == null)
					result = 1;
				else
					result = (byte)a - (byte)b;

				if (_Desc)
					return -result;

				return result;
			
			}

		}

		#endregion
		
		#region ShortComparer

		private class ShortComparer : System.Collections.IComparer
		{
			private bool	_Desc;
			private int		_Index;

			public ShortComparer( int aIndex, bool aDesc )
			{
				_Index = aIndex;
				_Desc = aDesc;
			}

			int System.Collections.IComparer.Compare(Object x, Object y)
			{
				int result;
				object a = ((SimpleRow)x)[_Index];
				object b = ((SimpleRow)y)[_Index];

				if (a == null)
				{
					if (b == null)
						return 0;

					result = -1;
				}
				else if (b == null)
					result = 1;
				else
					result = (short)a - (short)b;

				if (_Desc)
					return -result;

				return result;
			
			}
		}

		#endregion

		#region IntComparer

		private class IntComparer : System.Collections.IComparer
		{
			private bool	_Desc;
			private int		_Index;

			public IntComparer( int aIndex, bool aDesc )
			{
				_Index = aIndex;
				_Desc = aDesc;
			}

			int System.Collections.IComparer.Compare(Object x, Object y)
			{
				int result;
				object a = ((SimpleRow)x)[_Index];
				object b = ((SimpleRow)y)[_Index];

				if (a == null)
				{
					if (b == null)
						return 0;

					result = -1;
				}
				else if (b == null)
					result = 1;
				else
					result = ((int)a).CompareTo( (int)b );

				if (_Desc)
					return -result;

				return result;
			}

		}
		#endregion

		#region DoubleComparer

		private class DoubleComparer : System.Collections.IComparer
		{
			private bool	_Desc;
			private int		_Index;

			public DoubleComparer( int aIndex, bool aDesc )
			{
				_Index = aIndex;
				_Desc = aDesc;
			}

			int System.Collections.IComparer.Compare(Object x, Object y)
			{
				int result;
				object a = ((SimpleRow)x)[_Index];
				object b = ((SimpleRow)y)[_Index];

				if (a == null)
				{
					if (b == null)
						return 0;

					result = -1;
				}
				else if (b == null)
					result = 1;
				else
				{
					// Only the sign of the difference is used; casting it to int would turn 0.5
					// into 0 and report equal values.
					double test = (double)a - (double)b;

					if (test > 0)
						result = 1;
					else if (test < 0)
						result = -1;
					else
						result = 0;
				}

				if (_Desc)
					return -result;

				return result;
			}

		}

		#endregion

		#region DateTimeComparer

		private class DateTimeComparer : System.Collections.IComparer
		{
			private bool	_Desc;
			private int		_Index;

			public DateTimeComparer( int aIndex, bool aDesc )
			{
				_Index = aIndex;
				_Desc = aDesc;
			}

			int System.Collections.IComparer.Compare(Object x, Object y)
			{
				int result;
				object a = ((SimpleRow)x)[_Index];
				object b = ((SimpleRow)y)[_Index];

				if (a == null)
				{
					if (b == null)
						return 0;

					result = -1;
				}
				else if (b == null)
					result = 1;
				else if ((DateTime)a < (DateTime)b)
					result = -1;
				else if((DateTime)a > (DateTime)b)
					result = 1;
				else
					return 0;

				if (_Desc)
					return -result;

				return result;
			}
		}

		#endregion
		
		#region BoolComparer

		private class BoolComparer : System.Collections.IComparer
		{
			private bool	_Desc;
			private int		_Index;

			public BoolComparer( int aIndex, bool aDesc )
			{
				_Index = aIndex;
				_Desc = aDesc;
			}

			/// <summary>
			/// false counts as 0 and true as 1, so ascending order puts false first.
			/// </summary>
			int System.Collections.IComparer.Compare(Object x, Object y)
			{
				int result;
				object a = ((SimpleRow)x)[_Index];
				object b = ((SimpleRow)y)[_Index];

				if (a == null)
				{
					if (b == null)
						return 0;

					result = -1;
				}
				else if (b == null)
					result = 1;
				else
					result = Convert.ToInt32((bool)a) - Convert.ToInt32((bool)b);

				if (_Desc)
					return -result;

				return result;
			}
		}

		#endregion

		#region StringComparer

		private class StringComparer : System.Collections.IComparer
		{
			private bool	_Desc;
			private bool	_IgnoreCase;
			private int		_Index;

			public StringComparer( int aIndex, bool aDesc, bool aIgnoreCase )
			{
				_Index = aIndex;
				_Desc = aDesc;
				_IgnoreCase = aIgnoreCase;
			}

			/// <summary>
			/// Always uses a case-insensitive String.Compare in the current culture.
			/// </summary>
			int System.Collections.IComparer.Compare(Object x, Object y)
			{
				int result;
				object a = ((SimpleRow)x)[_Index];
				object b = ((SimpleRow)y)[_Index];

				if (a == null)
				{
					if (b == null)
						return 0;

					result = -1;
				}
				else if (b == null)
					result = 1;
				else
					result = String.Compare( (string)a, (string)b, true );

				if (_Desc)
					return -result;

				return result;
			}
		}
		
		#endregion

		#region CustomComparer

		private class CustomComparer : System.Collections.IComparer
		{
			private SortProc		_Proc;
			private bool			_Desc;

			public CustomComparer( SortProc aProc, bool aDesc )
			{
				_Desc = aDesc;
				_Proc = aProc;
			}

			int System.Collections.IComparer.Compare(Object x, Object y)
			{
				return _Proc( (SimpleRow)x, (SimpleRow)y, _Desc ) ;
			}
		}

		#endregion

		#endregion

	}

	/// <summary>
	/// Summary description for SimpleRow.
	/// </summary>
	public class SimpleRow
	{
		/// <summary>
		/// One slot per column, sized when the row is created.
		/// </summary>
		protected object[] _Data;

		public object this[int aIndex]
		{
			get { return _Data[aIndex]; }
			set { _Data[aIndex] = value; }
		}

		/// <summary>
		/// Set only by the table constructor. Rows built from a column count have no table, so name
		/// lookups need the other constructor.
		/// </summary>
		protected SimpleTable _Table;

		public object this[string aColName]
		{
			get { return _Data[_Table.ColumnNames.IndexOf(aColName)]; }
			set { _Data[_Table.ColumnNames.IndexOf(aColName)] = value; }
		}

		public SimpleRow( int aColCount )
		{
			_Data = new object[aColCount];
		}

		public SimpleRow( SimpleTable aTable )
		{
			_Table = aTable;
			_Data = new object[aTable.ColumnCount];
		}

		public void Fill( object[] aData)
		{
			// Copies into the row from its first slot. Array.CopyTo throws if aData does not fit.
			aData.CopyTo( _Data, 0 );
		}

		public void Fill( object[] aData, int aOffset )
		{
			aData.CopyTo( _Data, aOffset);
		}
	}
}
