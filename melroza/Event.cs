/*
 * Represents an event as a positional object array, the same layout written to and read from a
 * BinFile: kind as a byte, type as a short, occurrence, disappearance, description and an optional
 * parameter array. Parameters are stored flat as alternating type and value entries, and
 * EventParameterCollection reads its pairs from that same array. EventCollection stores or loads
 * every event and sets its HasErrors and HasComment flags along the way.
 */
#region Using directives

using System;
using System.Collections;

#endregion

namespace melroza
{
  public class Event
  {
    #region Fields

    /// <summary>
    /// Slot indexes into _Value; the parameter slot is absent for events built without parameters.
    /// </summary>
    protected const int iKind = 0;
    protected const int iType = 1;
    protected const int iOccurence = 2;
    protected const int iDisappearance = 3;
    protected const int iDescription = 4;
    protected const int iParameters = 5;

    protected object[] _Value;
    private EventParameterCollection _Parameters;

    #endregion

    #region Constructors

    public Event(EventKind aKind, EventType aType)
      : this(aKind, aType, null, null, null)
    {
    }

    public Event(EventKind aKind, EventType aType, object aOccurence)
      : this(aKind, aType, aOccurence, null, null)
    {
    }

    public Event(EventKind aKind, EventType aType, object aOccurence, object aDisappearance)
      : this(aKind, aType, aOccurence, aDisappearance, null)
    {
    }

    /// <summary>
    /// Event with one parameter of type aParamType.
    /// </summary>
    public Event(EventKind aKind, EventType aType, object aOccurence,
      object aDisappearance, object aDescription, short aParamType, object aParamValue)
      : this(aKind, aType, aOccurence, aDisappearance, aDescription, new object[] { aParamType, aParamValue })
    {
    }

    public Event(EventKind aKind, EventType aType, object aOccurence,
      object aDisappearance, object aDescription)
    {
      // Kind and type are kept as byte and short, the exact types the property getters unbox.
      _Value = new object[] { (byte)aKind, (short)aType, aOccurence,
        aDisappearance, aDescription };
    }

    public Event(EventKind aKind, EventType aType, object aOccurence,
      object aDisappearance, object aDescription, object aParameters)
    {
      _Value = new object[] { (byte)aKind, (short)aType, aOccurence,
        aDisappearance, aDescription, aParameters };
    }

    /// <summary>
    /// Wraps the given array without copying, as loading does, so later property sets change the
    /// caller's array.
    /// </summary>
    public Event(object[] aValue)
    {
      _Value = aValue;
    }

    #endregion

    #region Properties

    public EventKind Kind
    {
      get { return (EventKind)(byte)_Value[iKind]; }
      set { _Value[iKind] = (byte)value; }
    }

    public EventType Type
    {
      get { return (EventType)(short)_Value[iType]; }
      set { _Value[iType] = (short)value; }
    }

    public object Occurence
    {
      get { return _Value[iOccurence]; }
      set { _Value[iOccurence] = value; }
    }

    public object Disappearance
    {
      get { return _Value[iDisappearance]; }
      set { _Value[iDisappearance] = value; }
    }

    public string Description
    {
      get { return (string)_Value[iDescription]; }
      set { _Value[iDescription] = value; }
    }

    public EventParameterCollection Parameters
    {
      get
      {
        // Built once and cached, sharing the parameter array with this event instead of copying
        // it; an event with no parameter slot, or a null one, gets a collection with Count 0.
        if (_Parameters == null)
          _Parameters = new EventParameterCollection(_Value.Length <= iParameters ? null : (object[])_Value[iParameters]);
        return _Parameters;
      }
    }

    #endregion

    #region Methods

    public void Store(BinFile aBin)
    {
      // Writes the whole slot array as a single element.
      aBin.Add((BinFileElementID)0x1000, _Value);
    }

    protected object GetParameterValue(int aIndex)
    {
      if (_Value.Length <= iParameters || _Value[iParameters] == null)
        return null;
      // Values sit at odd positions; e.g. aIndex 1 reads element 3 of the parameter array.
      return ((object[])_Value[iParameters])[aIndex*2+1];
    }

    #endregion
  }

  public class EventParameter
  {
    #region Fields

    private EventParamType _Type;
    private object _Value;

    #endregion

    #region Constructors

    public EventParameter(EventParamType aType, object aValue)
    {
      _Type = aType;
      _Value = aValue;
    }

    #endregion

    #region Properties

    public EventParamType Type
    {
      get { return _Type; }
    }

    public object Value
    {
      get { return _Value; }
    }

    #endregion
  }

  public class EventParameterCollection
  {
    #region Fields

    private object[] _Value;

    #endregion

    #region Constructors

    public EventParameterCollection(object[] aValue)
    {
      _Value = aValue;
    }

    #endregion

    #region Properties

    public int Count
    {
      // Each parameter takes two entries, so an array of 6 gives 3 and an odd trailing entry is
      // ignored; a null array gives 0.
      get { return _Value == null ? 0 : _Value.Length / 2; }
    }

    public EventParameter this[int aIndex]
    {
      // Entry 2i holds the type, unboxed as a short, and entry 2i+1 the value.
      get { return new EventParameter((EventParamType)(short)_Value[aIndex * 2], _Value[aIndex * 2 + 1]); }
      set
      {
        _Value[aIndex * 2] = value.Type;
        _Value[aIndex * 2 + 1] = value.Value;
      }
    }

    #endregion
  }

  public class EventCollection : ArrayList
  {
    #region Fields

		private bool _HasErrors;
		private bool _HasComment;
		

    #endregion

    #region Constructors

    #endregion

    #region Properties

    public bool HasErrors
    {
			get { return _HasErrors; }
    }

		public bool HasComment
		{
			get { return _HasComment; }
		}
    
    /// <summary>
    /// Hides the ArrayList indexer to return Event directly; this version is read-only.
    /// </summary>
    public new Event this[int aIndex]
    {
      get { return (Event)base[aIndex]; }
    }
    
    #endregion

    #region Methods

    public void Store(BinFile aBin)
    {
			// Flags restart on each call; once an event with a nonzero kind sets HasErrors,
			// neither flag is updated again, so HasComment, set by kind 0 with type 0, reflects
			// only events before the first error.
			_HasErrors = false;
			_HasComment = false;
      foreach (Event iEvent in this)
			{
        iEvent.Store(aBin);
				if(!_HasErrors)
				{
					if((byte)iEvent.Kind != 0)
						_HasErrors = true;
					if((byte)iEvent.Kind == 0 && (short)iEvent.Type == 0)
						_HasComment = true;
				}
			}
    }

    public void Load(BinFile aBin)
    {
      // Clearing first makes a reload replace the list instead of appending to it.
      Clear();

			_HasErrors = false;
			_HasComment = false;
      // A FormatException ends loading silently, keeping the events added before it.
      try
			{
				foreach (BinFileElement iItem in aBin.Values)
				{
					Event iEvent = new Event(iItem.AsObjects);
					Add(iEvent);
					if(!_HasErrors)
					{
						if((byte)iEvent.Kind != 0)
							_HasErrors = true;
						if((byte)iEvent.Kind == 0 && (short)iEvent.Type == 0)
							_HasComment = true;
					}
				}
			}
      catch (FormatException)
      {
        /* nothing */
      }
    }

    #endregion
  }
}
