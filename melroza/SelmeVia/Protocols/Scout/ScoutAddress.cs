/*
 * Holds the 6-byte address of a Scout module or repeater and converts it to and from text.
 * FromString accepts several text forms, and ToString writes the canonical form
 * "PPPPP-MM-SSSSSSSS": a 16-bit prefix from bytes 0–1, a middle byte 2, and a 24-bit serial from
 * bytes 3–5. The all-zero address with first byte 0xff is the broadcast address, shown as
 * "Broadcast". In the same file, ScoutModuleInputID maps inputs A–D to 0–3 and uses -1 to mean all
 * inputs, and it borrows this class's resource manager for its error text.
 */
using System;


namespace SelmeVia.Protocols.Scout {

/// <summary>address of a Scout module or repeater</summary>
public class ScoutAddress {

/// <summary>number of bytes of a Scout address</summary>
public const int Length = 6;

/// <summary>
/// Message for every format error raised by FromString.
/// </summary>
internal static string rsInvalidAddrFmt {
    get { return rm.GetString("rsInvalidAddrFmt"); }
}

public string AsString {
    get { return ToString(); }
    // The setter accepts any form that FromString accepts, not only the canonical one.
    set { Value = FromString(value); }
}

public string AsHexString {
    get { return ByteBuffer.ToHexString(Value); }
    set { Value = FromString(value); }
}

/// <summary>
/// The raw address bytes; every constructor and conversion fills exactly Length (6) bytes.
/// </summary>
public byte[] Value = new byte[Length];

public ScoutAddress(byte aVal0, byte aVal1, byte aVal2, byte aVal3, byte aVal4, byte aVal5) {
    Value[0] = aVal0;
    Value[1] = aVal1;
    Value[2] = aVal2;
    Value[3] = aVal3;
    Value[4] = aVal4;
    Value[5] = aVal5;
}

public ScoutAddress(byte[] aValue) {
    // A source shorter than 6 bytes leaves the remaining bytes zero; a longer one makes CopyTo
    // throw.
    aValue.CopyTo(Value, 0);
}

public ScoutAddress(byte[] aValue, int aIndex) {
    Array.Copy(aValue, aIndex, Value, 0, Length);
}

public ScoutAddress(ByteBuffer aValue, int aIndex) {
    for (int i = 0; i < Length; i++)
        Value[i] = aValue[aIndex + i];
}

public ScoutAddress(string aValue) {
    Value = FromString(aValue);
}

public override string ToString() {
    if (Value[0] == 0xff && Value[1] == 0 && Value[2] == 0 && Value[3] == 0 && Value[4] == 0 && Value[5] == 0)
        return ssBroadcast;
    ushort cPrefix = (ushort)((Value[0] << 8) + Value[1]);
    uint cSerial = ((uint)Value[3] << 16) + ((uint)Value[4] << 8) + Value[5];
    // Example: bytes 01 02 03 04 05 06 give prefix 0x0102=258, middle 3 and serial
    // 0x040506=263430, so the result is "00258-03-00263430", which is always 17 characters long.
    return cPrefix.ToString("D5") + '-' + Value[2].ToString("D2") + '-' + cSerial.ToString("D8");
}

/// <summary>returns the last aLength characters of the address</summary>
public string GetShortFormat(int aLength) {
    string cText = ToString();
    if (cText != ssBroadcast)
        cText = "." + cText.Substring(17 - aLength);
    return cText;
}

public static ScoutAddress Parse(string aAddress) {
    return new ScoutAddress(FromString(aAddress));
}

/// <summary>converts the text form of an address into its byte representation</summary>
public static byte[] FromString(string aAddress) {
    if (aAddress == null)
        throw new ScoutException(ScoutExceptionKind.InvalidAddressFormat, rsInvalidAddrFmt);
    byte[] cResult = null;
    if (String.Compare(aAddress, ssBroadcast, true) == 0) {
        byte[] cBroadcast = new byte[Length];
        cBroadcast[0] = 0xff;
        return cBroadcast;
    }
    // With no separator present, 12 characters are read as hex, and 15 characters are read as
    // digits split 5/2/8, e.g. "002580300263430" becomes "00258-03-00263430".
    if (aAddress.IndexOf("-") == -1 && aAddress.IndexOf(".") == -1 && aAddress.IndexOf(",") == -1) {
        if (aAddress.Length == 12) {
            cResult = ByteBuffer.FromHexString(aAddress);
            if (cResult.Length != Length)
                throw new ScoutException(ScoutExceptionKind.InvalidAddressFormat, rsInvalidAddrFmt);
            return cResult;
        }
        if (aAddress.Length != 15)
            throw new ScoutException(ScoutExceptionKind.InvalidAddressFormat, rsInvalidAddrFmt);
        aAddress = aAddress.Substring(0, 5) + "-" + aAddress.Substring(5, 2) + "-" + aAddress.Substring(7);
    }
    // Any of '-', ',' or '.' can separate the three parts, and the parts may be mixed.
    string[] cParts = aAddress.Split(new char[] { '-', ',', '.' });
    if (cParts.Length != 3)
        throw new ScoutException(ScoutExceptionKind.InvalidAddressFormat, rsInvalidAddrFmt);
    try {
        ushort cPrefix = ushort.Parse(cParts[0]);
        byte cMiddle = byte.Parse(cParts[1]);
        uint cSerial = uint.Parse(cParts[2]);
        // The serial must fit in 3 bytes; the prefix and middle ranges are enforced by
        // ushort.Parse and byte.Parse.
        if (cSerial >= 0x1000000)
            throw new ScoutException(ScoutExceptionKind.InvalidAddressFormat, rsInvalidAddrFmt);
        cResult = new byte[Length];
        cResult[0] = (byte)(cPrefix >> 8);
        cResult[1] = (byte)(cPrefix % 256);
        cResult[2] = cMiddle;
        cResult[3] = (byte)(cSerial >> 16);
        cResult[4] = (byte)((cSerial % 0x10000) >> 8);
        cResult[5] = (byte)(cSerial % 256);
    }
    catch {
        // Parse errors, overflows and the range exception above all come out as the same
        // InvalidAddressFormat exception.
        throw new ScoutException(ScoutExceptionKind.InvalidAddressFormat, rsInvalidAddrFmt);
    }
    return cResult;
}

public static bool IsValid(string aAddress) {
    try {
        FromString(aAddress);
        return true;
    }
    catch {
        return false;
    }
}

public bool IsSame(ScoutAddress aOther) {
    if (aOther == null)
        return false;
    for (int i = 0; i < Length; i++)
        if (Value[i] != aOther.Value[i])
            return false;
    return true;
}

public static implicit operator byte[](ScoutAddress aAddress) {
    // Returns the instance's own array, so writing to the result changes this address.
    return aAddress.Value;
}

public void ToByteBuffer(ByteBuffer aByteBuffer, int aOffset) {
    for (int i = 0; i < Length; i++)
        aByteBuffer[aOffset + i] = Value[i];
}

internal static System.Resources.ResourceManager rm = new ResourceManagerEx("SelmeVia.Protocols.Scout.ScoutAddress");
private static string ssBroadcast = "Broadcast";
public static ScoutAddress Broadcast = new ScoutAddress(0xff, 0, 0, 0, 0, 0);
} // ScoutAddress


/// <summary>identifies one input (A to D) of a Scout module, or all inputs</summary>
public struct ScoutModuleInputID {

/// <summary>magic value for all inputs</summary>
public const int All = -1;
/// <summary>value for input A</summary>
public const int A = 0;
/// <summary>value for input B</summary>
public const int B = 1;
/// <summary>value for input C</summary>
public const int C = 2;
/// <summary>value for input D</summary>
public const int D = 3;
/// <summary>input not given (all inputs)</summary>
public const int Unknown = All;
/// <summary>inputs 1 to 4 (A to D)</summary>
public const int In1 = A;
public const int In2 = B;
public const int In3 = C;
public const int In4 = D;
/// <summary>no input given (all inputs)</summary>
public const int NoInput = All;

/// <summary>
/// Holds -1 (all) or 0–3; a default-constructed value holds 0, which is input A.
/// </summary>
private int _Value;

public override string ToString() {
    if (_Value == All)
        return "";
    return new string((char)('A' + _Value), 1);
}

public static ScoutModuleInputID Parse(string aValue) {
    if (aValue != null) {
        aValue = aValue.Trim();
        // Only a single non-blank character is parsed and may throw if it is not A–D, e.g. " b "
        // gives 1; null, empty or longer text gives All.
        if (aValue.Length == 1)
            return new ScoutModuleInputID(aValue[0]);
    }
    return new ScoutModuleInputID(All);
}

public static implicit operator int(ScoutModuleInputID aValue) {
    return aValue._Value;
}

public static implicit operator char(ScoutModuleInputID aValue) {
    if (aValue._Value == All)
        return '\0';
    return (char)('A' + aValue._Value);
}

public static implicit operator ScoutModuleInputID(char aValue) {
    return new ScoutModuleInputID(aValue);
}

public static implicit operator ScoutModuleInputID(int aValue) {
    return new ScoutModuleInputID(aValue);
}


private ScoutModuleInputID(char aValue) {
    aValue = Char.ToUpper(aValue);
    if (aValue == 0) {
        _Value = All;
        return;
    }
    if (aValue >= 'A' && aValue <= 'D') {
        _Value = aValue - 'A';
        return;
    }
    throw new ScoutException(ScoutExceptionKind.InvalidInputSpecification, rsInvalidInputSpec);
}

private ScoutModuleInputID(int aValue) {
    // Any number outside 0–3 becomes All, e.g. 7 converts to All without an error, unlike an
    // invalid letter.
    if (aValue >= 0 && aValue <= 3)
        _Value = aValue;
    else
        _Value = All;
}

internal static string rsInvalidInputSpec {
    get { return ScoutAddress.rm.GetString("rsInvalidInputSpec"); }
}
} // ScoutModuleInputID

} // SelmeVia.Protocols.Scout
