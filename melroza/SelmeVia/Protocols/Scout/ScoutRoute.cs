using System;


namespace SelmeVia.Protocols.Scout {

/// <summary>describes a transmitter repeater route</summary>
/// <remarks>
/// A route always consists of 0 to 3 intermediate repeaters by
/// which the data must travel between transmitter and reader.
/// If the reader has a direct connection to the transmitter then
/// no repeater will be needed.
/// A Route can be converted to and from its Scout byte array
/// representation.
/// Objects of this class behave like Lists. There's a member to
/// control the number of contained route elements. Furthermore
/// it's possible to access each route element with an index
/// operator. If an item at an index position is accessed which
/// is not (yet) present, the number of route elements is expanded
/// accordingly.
/// </remarks>
public class ScoutRoute {

private ScoutAddress[] _Address;
private byte[] _Value;

public int Count {
    get { return _Address.Length; }
    set { Array.Resize(ref _Address, value); _Value = null; }
}

public ScoutAddress this[int aIndex] {
    get { return _Address[aIndex]; }
    set {
        while (aIndex > _Address.Length)
            Add(null);
        if (aIndex == _Address.Length)
            Add(value);
        else
            _Address[aIndex] = value;
        _Value = null;
    }
}

public byte[] Value {
    get {
        if (_Value == null) {
            int cCount = _Address.Length;
            _Value = new byte[_Address.Length * 6 + 1];
            _Value[0] = (byte)cCount;
            for (int i = 0; i < cCount; i++) {
                Array.Copy(_Address[i].Value, 0, _Value, 1 + i * 6, 6);
            }
        }
        return _Value;
    }
    set {
        _Value = value;
        int cCount = value[0];
        _Address = new ScoutAddress[cCount];
        for (int i = 0; i < cCount; i++) {
            _Address[i] = new ScoutAddress(value, 1 + i * 6);
        }
    }
}

/// <summary>initialize an empty route</summary>
public ScoutRoute() {
    _Address = new ScoutAddress[0];
}

/// <summary>initializes a new route with a possibly null list of repeaters</summary>
public ScoutRoute(ScoutAddress aRepeater1, ScoutAddress aRepeater2, ScoutAddress aRepeater3) {
    int cCount = 0;
    if (aRepeater1 != null) {
        cCount = 1;
        if (aRepeater2 != null) {
            cCount = 2;
            if (aRepeater3 != null)
                cCount = 3;
        }
    }
    _Address = new ScoutAddress[cCount];
    if (aRepeater1 != null) {
        _Address[0] = aRepeater1;
        if (aRepeater2 != null) {
            _Address[1] = aRepeater2;
            if (aRepeater3 != null) {
                _Address[2] = aRepeater3;
            }
        }
    }
}

/// <summary>initializes a route from its scout byte representation</summary>
public ScoutRoute(byte[] aValue) {
    Value = aValue;
}

/// <summary>initializes a route from its scout byte representation</summary>
public ScoutRoute(byte[] aValue, int aOffset) {
    int cLen = 1 + aValue[aOffset] * 6;
    byte[] cValue = new byte[cLen];
    Array.Copy(aValue, aOffset, cValue, 0, cLen);
    Value = cValue;
}

/// <summary>adds a new route element</summary>
public void Add(ScoutAddress aAddress) {
    int cCount = _Address.Length;
    ScoutAddress[] cAddress = new ScoutAddress[cCount + 1];
    if (cCount > 0)
        _Address.CopyTo(cAddress, 0);
    cAddress[cCount] = aAddress;
    _Address = cAddress;
    _Value = null;
}

public static implicit operator byte[](ScoutRoute aRoute) {
    return aRoute.Value;
}

public static bool Equals(ScoutRoute aValue, ScoutRoute bValue) {
    if (aValue == null)
        return bValue == null;
    if (bValue == null)
        return false;
    if (aValue.Count != bValue.Count)
        return false;
    byte[] aData = aValue.Value;
    byte[] bData = bValue.Value;
    for (int i = 1; i < aData.Length; i++)
        if (aData[i] != bData[i])
            return false;
    return true;
}

} // ScoutRoute

} // SelmeVia.Protocols.Scout
