/*
 * Models a SIRT telegram as a byte frame: a command byte, two parameter bytes, a big-endian 32-bit
 * address, a payload length byte and the payload, with a two-byte CRC trailer for some commands. A
 * telegram holds either a raw frame in _Data or separate fields. Getters read the frame while it
 * exists, and setters first unpack it into the fields and drop it, so Data rebuilds it lazily on
 * the next read. Static Is* tests inspect the command byte and the first payload byte so Create
 * can pick a subclass, decrypting with a key where one is given. Also holds the payload cipher,
 * the CRC-16 routine and fixed-width string helpers.
 */
using System;
using System.Text;

namespace SelmeVia.Protocols.AlrenoRF
{
    /// <summary>
    /// Wraps a command byte with implicit conversions both ways, so the byte constants compare and
    /// assign directly against SIRTCommand values.
    /// </summary>
    public struct SIRTCommand
    {
        public const byte TelegramFromAir = 17;//x11
        public const byte CommandResponse = 18;//x12
        public const byte AlertMessage = 20;//x14
        public const byte WriteToPAMRegister = 129;//x81
        public const byte ReadFromPAMRegister = 130;//x82
        public const byte WriteToControllerAddress = 132;//x84
        public const byte ReadFromControllerAddress = 135;//x87
        public const byte WriteToPAM = WriteToPAMRegister;
        public const byte WriteToCtrl = WriteToControllerAddress;
        public const byte ReadFromCtrl = ReadFromControllerAddress;
        // sent command of the answer that carries a controller value read
        public const byte Write = ReadFromControllerAddress;

        byte _Value;

        SIRTCommand(byte aValue)
        {
            _Value = aValue;
        }

        public static implicit operator Byte(SIRTCommand aValue)
        {
            return aValue._Value;
        }

        public static implicit operator SIRTCommand(Byte aValue)
        {
            return new SIRTCommand(aValue);
        }

        /// <summary>
        /// Aliases share values with the primary constants, so they print under the primary name;
        /// for example Write (0x87) prints "ReadFromControllerAddress" and 0x3F prints "Unknown
        /// (3F)".
        /// </summary>
        public override String ToString()
        {
            switch (_Value)
            {
                case TelegramFromAir: return "TelegramFromAir";
                case CommandResponse: return "CommandResponse";
                case AlertMessage: return "AlertMessage";
                case WriteToPAMRegister: return "WriteToPAMRegister";
                case ReadFromPAMRegister: return "ReadFromPAMRegister";
                case WriteToControllerAddress: return "WriteToControllerAddress";
                case ReadFromControllerAddress: return "ReadFromControllerAddress";
                default: return "Unknown (" + _Value.ToString("X2") + ')';
            }
        }

        public static String ToString(byte aValue)
        {
            return new SIRTCommand(aValue).ToString();
        }
    }

    public class SIRTTelegram
    {
        /// <summary>
        /// Frame offsets: command 0, parameters 1 and 2, address bytes 3 to 6 with the high byte
        /// first, payload length 7, payload from 8.
        /// </summary>
        public const Int32 iCommand = 0;
        public const Int32 iParam1 = 1;
        public const Int32 iParam2 = 2;
        public const Int32 iAddress = 3;
        public const Int32 iLength = 7;
        public const Int32 iPayload = 8;

        /// <summary>
        /// Set only by constructors and kept outside the frame, so Data never contains it.
        /// </summary>
        protected Byte _Param;

        /// <summary>
        /// When non-null this frame is the authoritative copy, and the separate fields below may be
        /// stale.
        /// </summary>
        protected Byte[] _Data;

        internal SIRTCommand _Command;

        internal Byte _Param1;

        internal Byte _Param2;

        internal UInt32 _Address;

        internal Byte[] _Payload;

        public Byte Param
        {
            get { return _Param; }
        }

        public Byte[] Data
        {
            get
            {
                // Built once from the fields and cached until a setter clears it; the size is the
                // 8 header bytes plus the payload, plus a 2-byte CRC for WriteToPAMRegister.
                if (_Data == null)
                {
                    Int32 aSize = this.Length + 8;
                    if (_Command == SIRTCommand.WriteToPAMRegister/*0x81*/)
                    {
                        aSize += 2;
                    }
                    _Data = new Byte[aSize];
                    _Data[0] = _Command;
                    _Data[1] = _Param1;
                    _Data[2] = _Param2;

                    // Big-endian: address 0x01020304 yields bytes 01 02 03 04 at offsets 3 to 6.
                    _Data[3] = (Byte)((_Address >> 24) & 0xff);
                    _Data[4] = (Byte)((_Address >> 16) & 0xff);
                    _Data[5] = (Byte)((_Address >> 8) & 0xff);
                    _Data[6] = (Byte)((_Address) & 0xff);
                    _Data[7] = (Byte)Length;

                    if (_Payload != null)
                        Array.Copy(_Payload, 0, _Data, 8, this.Length);

                    if (_Command == SIRTCommand.WriteToPAMRegister/*0x81*/)
                    {
                        // The CRC covers every byte before the trailer, header included; for a
                        // 4-byte payload that is bytes 0 to 11, stored at offsets 12 and 13.
                        Byte[] aCRC = SIRTTelegram.CalculateCRC(_Data, 0, aSize - 2);
                        _Data[this.Length + 8] = aCRC[0];
                        _Data[this.Length + 8 + 1] = aCRC[1];
                    }

                }
                return _Data;
            }
        }

        public SIRTCommand Command
        {
            get
            {
                return (_Data != null) ? (SIRTCommand)_Data[0] : _Command;
            }
            set
            {
                // Unpacking before clearing _Data copies the other values out of the frame, so
                // changing one field does not lose the rest.
                Unpack();
                _Command = value;
                _Data = null;
            }
        }

        public Byte Param1
        {
            get
            {
                return (_Data != null) ? _Data[1] : _Param1;
            }
            set
            {
                Unpack();
                _Param1 = value;
                _Data = null;
            }
        }

        public Byte Param2
        {
            get
            {
                return (_Data != null) ? _Data[2] : _Param2;
            }
            set
            {
                Unpack();
                _Param2 = value;
                _Data = null;
            }
        }

        /// <summary>
        /// Payload length
        /// </summary>
        public Int32 Length
        {
            // Prefers the payload array, then the frame's length byte; a telegram with neither has
            // length 0.
            get
            {
                if (_Payload != null)
                {
                    return _Payload.Length;
                }
                else if (_Data != null)
                {
                    return _Data[7];
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Address in PAM
        /// </summary>
        public UInt32 Address
        {
            get
            {
                return (_Data != null) ? (((UInt32)(_Data[3]) << 24) | ((UInt32)(_Data[4]) << 16) | ((UInt32)(_Data[5]) << 8) | _Data[6]) : _Address;
            }
            set
            {
                Unpack();
                _Address = value;
                _Data = null;
            }
        }

        public Byte[] Payload
        {
            get
            {
                // With a frame present, each call allocates a fresh copy of the payload and also
                // caches it in _Payload.
                if (_Data != null)
                {
                    _Payload = new Byte[_Data[7]];
                    Array.Copy(_Data, 8, _Payload, 0, _Data[7]);
                }
                return _Payload;
            }
            set
            {
                Unpack();
                _Payload = value;
                _Data = null;
            }
        }

        /// <summary>
        /// Reads Address and Payload through their properties while _Data is still set, so they
        /// decode from the frame; callers clear _Data only afterwards.
        /// </summary>
        void Unpack()
        {
            if (_Data != null)
            {
                _Command = _Data[0];
                _Param1 = _Data[1];
                _Param2 = _Data[2];
                _Address = Address;
                _Payload = Payload;
            }
        }

        public SIRTTelegram()
        { }

        public SIRTTelegram(Byte[] aData)
        {
            Init(aData, null);
        }

        public SIRTTelegram(Byte aParam, Byte[] aData)
        {
            _Param = aParam;
            Init(aData, null);
        }

        public SIRTTelegram(Byte aParam, Byte[] aData, Byte[] aEncryptionKey)
        {
            _Param = aParam;
            Init(aData, aEncryptionKey);
        }

        /// <summary>
        /// Builds a telegram with no payload; its Data is 8 bytes, or 10 for WriteToPAMRegister.
        /// </summary>
        public SIRTTelegram(SIRTCommand aCommand, Byte aParam1, Byte aParam2, UInt32 aAddress)
        {
            _Command = aCommand;
            _Param1 = aParam1;
            _Param2 = aParam2;
            _Address = aAddress;
        }

        void Init(Byte[] aData, Byte[] aEncryptionKey)
        {
            // With a key, the private Decrypt stores a decrypted copy; if the frame's length byte
            // is below 7, nothing is stored.
            if (aEncryptionKey != null)
            {
                Decrypt(aData, aEncryptionKey);
                return;
            }
            else
            {
                // The expected size is the length byte plus 8, plus 2 CRC bytes for PAM register
                // commands; for example length 5 with 0x82 gives 15 bytes, clipped to the input
                // size.
                Int32 aLength = aData[7] + 8;
                Byte aCommand = aData[0];
                if (aCommand == SIRTCommand.WriteToPAMRegister /*0x81*/ ||
                    aCommand == SIRTCommand.ReadFromPAMRegister /*0x82*/)
                {
                    aLength += 2;
                }
                if (aLength > aData.Length)
                {
                    aLength = aData.Length;
                }
                _Data = new Byte[aLength];
                Array.Copy(aData, _Data, aLength);
            }
        }

        public static UInt32 GetAddress(Byte[] aData)
        {
            return SIRT.GetDWord(aData, iAddress);
        }

        public Boolean CheckPayloadCRC()
        {
            Byte[] aCRC = CalculatePayloadCRC();
            // The CRC is expected in the last two payload bytes, high byte first.
            return ((_Data[iPayload + Length - 2] == aCRC[0]) && (_Data[iPayload + Length - 1] == aCRC[1]));
        }

        public Byte[] CalculatePayloadCRC()
        {
            // The checked range skips the first four payload bytes and the trailer; length 13
            // covers offsets 12 to 18 with the CRC at 19 and 20, while longer payloads start one
            // byte earlier.
            Int32 aOffset = 8 + 4;
            Int32 aLength = this.Length - 4 - 2;
            if (this.Length > 13)
            {
                aOffset--;
                aLength++;
            }
            return SIRTTelegram.CalculateCRC(_Data, aOffset, aLength);
        }

        /// <summary>
        /// Bitwise CRC-16 with polynomial 0x1021 and start value 0xFFFF, feeding each byte most
        /// significant bit first; returns high byte then low byte, or two zero bytes when the
        /// length is not positive.
        /// </summary>
        public static Byte[] CalculateCRC(Byte[] aData, Int32 aOffset, Int32 aLength)
        {
            Byte[] aCRC = new Byte[2];
            if (aLength > 0)
            {
                UInt16 aValue = 0xffff;
                for (Int32 i = aOffset; i < aOffset + aLength; i++)
                {
                    Byte aByte = aData[i];
                    for (Int32 j = 0; j < 8; j++)
                    {
                        Byte aMask = 0;
                        if ((aValue & 0x8000) != 0)
                            aMask = 0x80;
                        aValue <<= 1;

                        // XOR of the incoming data bit and the register's top bit decides whether
                        // the polynomial is applied.
                        if (((aByte & 0x80) ^ aMask) != 0)
                            aValue ^= 0x1021;
                        aByte <<= 1;
                    }
                }
                aCRC[0] = (Byte)(aValue >> 8);
                aCRC[1] = (Byte)(aValue & 0xff);
            }

            // return CRC in one array
            return aCRC;
        }

        /// <summary>
        /// Needs an over-the-air telegram with payload length 13 whose first payload byte is 0 or
        /// 1.
        /// </summary>
        public static Boolean IsBUP(Byte[] aData)
        {
            if (aData[iCommand] != SIRTCommand.TelegramFromAir)
                return false;
            if (aData[iLength] != 13)
                return false;
            if (aData[iPayload] != 0 && aData[iPayload] != 1)
                return false;
            return true;
        }

        public static Boolean IsRAT(Byte[] aData)
        {
            if (aData[iCommand] != SIRTCommand.TelegramFromAir)
                return false;
            if (aData[iLength] != 11)
                return false;
            if (aData[iPayload] != 4)
                return false;
            return true;
        }

        /// <summary>
        /// This test and the next two check only the command and the first payload byte, with no
        /// length check.
        /// </summary>
        public static Boolean IsSEMI(Byte[] aData)
        {
            if (aData[iCommand] != SIRTCommand.TelegramFromAir)
                return false;
            if (aData[iPayload] != 8)
                return false;
            return true;
        }

        public static Boolean IsDataLogger(Byte[] aData)
        {
            if (aData[iCommand] != SIRTCommand.TelegramFromAir)
                return false;
            if (aData[iPayload] != 9)
                return false;
            return true;
        }

        public static Boolean IsDebug(Byte[] aData)
        {
            if (aData[iCommand] != SIRTCommand.TelegramFromAir)
                return false;
            if (aData[iPayload] != 11)
                return false;
            return true;
        }

        public static Boolean IsAlert(Byte[] aData)
        {
            return (aData[iCommand] == SIRTCommand.AlertMessage);
        }

        public static Boolean IsCommandResponse(Byte[] aData)
        {
            if (aData[iCommand] != SIRTCommand.CommandResponse)
                return false;
            return true;
        }

        // payload of pam entry
        public static Boolean IsPayloadPAMEntry(Byte[] aData, Int32 aOffset, Int32 aSize)
        {
            // Requires at least 7 bytes, with byte 1 equal to 0x20 and byte 2 equal to 0xFF,
            // relative to aOffset.
            if (aSize < 7)
                return false;

            if (aData[aOffset + 1] != 0x20)
                return false;

            if (aData[aOffset + 2] != 0xff)
                return false;

            return true;
        }

        /// <summary>
        /// Replaces _Data with a copy of aData and decrypts that copy in place, passing the
        /// SIRT.Decrypt result back.
        /// </summary>
        SIRTError Decrypt(Byte[] aData, Byte[] aKey)
        {
            if (aData[iLength] < 7)
                return SIRTError.EmptyTelegram;

            _Data = new Byte[aData.Length];
            Array.Copy(aData, _Data, aData.Length);
            return SIRT.Decrypt(_Data, aKey);
        }

        /// <summary>
        /// Passes the current frame as input, so the stored frame is replaced by a decrypted copy
        /// of itself.
        /// </summary>
        public SIRTError Decrypt(Byte[] aKey)
        {
            return Decrypt(_Data, aKey);
        }

        public void Encrypt(Byte[] aKey)
        {
            if (aKey == null)
            {
                return;
            }

            // The buffer holds the four address bytes followed by the payload; reading Data first
            // ensures the frame exists before it is overwritten.
            Byte[] aBuffer = new Byte[this.Length + 4];
            Array.Copy(this.Data, 3, aBuffer, 0, 4);
            Array.Copy(this.Data, iPayload, aBuffer, 4, this.Length);

            // The static cipher also writes a CRC into the last two buffer bytes, which are the
            // last two payload bytes, before encrypting.
            SIRTTelegram.Encrypt(aBuffer, 0, aBuffer.Length, aKey);

            // results to original buffer
            Array.Copy(aBuffer, 4, _Data, 8, this.Length);

        }

        public static void Encrypt(Byte[] aData, Int32 aOffset, Int32 aLength, Byte[] aKey)
        {
            // aRIC is a rolling register of recent cleartext bytes, and aRKC selects the key byte
            // and the inversion for each step.
            Int32 aRIC = 0;
            Byte aRKC = 0xff;

            Int32 i0 = aOffset;
            Int32 i1 = aOffset + aLength;

            // The CRC covers all but the first byte and the last two; for a 17-byte buffer that is
            // bytes 1 to 14, stored at 15 and 16.
            Byte[] aCRC = SIRTTelegram.CalculateCRC(aData, aOffset + 1, aLength - 3);
            aData[i1 - 2] = aCRC[0];
            aData[i1 - 1] = aCRC[1];

            // encrypt
            for (Int32 i = 0; i < 4; i++)
            {
                // The first four bytes seed the register and are left unencrypted.
                aRIC = (aRIC << 8) + (UInt16)aData[i0++];
            }
            for (; i0 < i1; i0++)
            {
                // Adds one register byte, chosen by the low two bits of aRKC and halved when bit 6
                // is set, to the running key counter.
                aRKC += (Byte)((((aRIC >> ((aRKC & 0x3) << 3)) & 255) >> (aRKC >> 6 & 1)));
                // The cleartext byte is shifted in before XOR, so the keystream depends on the
                // plaintext.
                aRIC = (aRIC << 8) + aData[i0];
                // The index uses bits 2 to 5 of the counter, so the key needs 16 bytes; bit 7
                // additionally inverts the byte.
                aData[i0] ^= (aKey[(aRKC >> 2) & 0x0F]);
                if ((aRKC & 0x80) != 0)
                {
                    aData[i0] = (Byte)(~aData[i0]);
                }
            }
        }

        /// <summary>
        /// Picks a subclass by the Is* tests in order; for example, a frame with command 0x11 and
        /// first payload byte 9 becomes a SIRTTelegramDataLogger.
        /// </summary>
        internal static SIRTTelegram Create(Byte aParam, Byte[] aData, Byte[] aEnryptionKey)
        {
            // decrypt by encryption key by default (therefore not listed)
            if (IsBUP(aData))
            {
                return new SIRTTelegramBUP(aParam, aData, aEnryptionKey);
            }
            if (IsRAT(aData))
            {
                return new SIRTTelegramRAT(aParam, aData, aEnryptionKey);
            }
            if (IsSEMI(aData))
            {
                return new SIRTTelegramSEMI(aParam, aData, aEnryptionKey);
            }
            if (IsDataLogger(aData))
            {
                return new SIRTTelegramDataLogger(aParam, aData, aEnryptionKey);
            }
            if (IsDebug(aData))
            {
                return new SIRTTelegramDebug(aParam, aData, aEnryptionKey);
            }
            // PAM telegrams are never encrypted
            if (IsCommandResponse(aData))
            {
                return new SIRTTelegramCommandResponse(aParam, aData);
            }
            if (IsAlert(aData))
            {
                return new SIRTTelegramAlert(aParam, aData);
            }
            // Unrecognised frames get a null key, so they are copied as they are, without
            // decryption.
            return new SIRTTelegram(aParam, aData, null);
        }

        // used for communication log
        internal static SIRTTelegram Create(Byte[] aData)
        {
            // Same dispatch as above, but with parameter 0 and no key.
            if (IsBUP(aData))
            {
                return new SIRTTelegramBUP(0, aData);
            }
            if (IsRAT(aData))
            {
                return new SIRTTelegramRAT(0, aData);
            }
            if (IsSEMI(aData))
            {
                return new SIRTTelegramSEMI(0, aData);
            }
            if (IsDataLogger(aData))
            {
                return new SIRTTelegramDataLogger(0, aData);
            }
            if (IsDebug(aData))
            {
                return new SIRTTelegramDebug(0, aData);
            }
            // PAM telegrams are never encrypted
            if (IsCommandResponse(aData))
            {
                return new SIRTTelegramCommandResponse(0, aData);
            }
            if (IsAlert(aData))
            {
                return new SIRTTelegramAlert(0, aData);
            }
            return new SIRTTelegram(aData);
        }

        // used for PAM
        internal static SIRTTelegram Create(Byte[] aData, Int32 aOffset)
        {
            // Copies only the header plus the payload, with no CRC trailer; a length byte of 6 at
            // aOffset + 7 copies 14 bytes.
            Int32 aLength = aData[aOffset + iLength] + 8;
            Byte[] aTelegram = new Byte[aLength];
            Array.Copy(aData, aOffset, aTelegram, 0, aLength);
            return SIRTTelegram.Create(aTelegram);
        }

        public static String GetString(Byte[] aData, Int32 aOffset, Int32 aSize)
        {
            // Stops at the first 0 or 0xFF byte; if there is none, all aSize bytes are decoded
            // with the platform default encoding.
            for (Int32 i = 0; i < aSize; i++)
            {
                Byte aByte = aData[aOffset + i];
                if ((aByte == 0) || (aByte == 255))
                {
                    aSize = i;
                    break;
                }
            }
            return System.Text.Encoding.Default.GetString(aData, aOffset, aSize);
        }

        public static String GetSafeString(Byte[] aData, Int32 aOffset, Int32 aSize)
        {
            // Returns the text when it is printable or ends in a run of NULs, which are trimmed:
            // for example "AB\0\0" becomes "AB". Otherwise the raw bytes are returned as hex, so
            // "A\0B" becomes "410042".
            String aValue = System.Text.Encoding.Default.GetString(aData, aOffset, aSize);
            Boolean safe = true;
            Int32 i;
            for (i = 0; i < aValue.Length; i++)
            {
                Char c = aValue[i];
                if (!(Char.IsLetterOrDigit(c) || Char.IsPunctuation(c) || Char.IsSeparator(c) || Char.IsSymbol(c) || (c == ' ')))
                {
                    // A NUL is accepted only when every later character is also NUL; the Substring
                    // then ends the loop.
                    if (c == 0)
                    {
                        for (Int32 j = i + 1; j < aValue.Length; j++)
                        {
                            if (aValue[j] != 0)
                            {
                                safe = false;
                                break;
                            }
                        }
                        if (!safe)
                        {
                            break;
                        }
                        aValue = aValue.Substring(0, i);
                    }
                    else
                    {
                        safe = false;
                        break;
                    }
                }
            }
            if (!safe)
            {
                aValue = "";
                for (i = aOffset; i < aOffset + aSize; i++)
                {
                    aValue += aData[i].ToString("X2");
                }
            }
            return aValue;
        }

        public static void PutString(String aValue, Byte[] aData, Int32 aOffset, Int32 aSize)
        {
            Int32 aLength = 0;
            if (aValue != null)
            {
                aLength = aValue.Length;
                if (aLength > 0)
                {
                    if (aLength > aSize)
                    {
                        aLength = aSize;
                    }
                    // Writes at most aSize characters as ASCII, one byte each.
                    System.Text.Encoding.ASCII.GetBytes(aValue, 0, aLength, aData, aOffset);
                }
            }
            // Zero-fills the rest of the field, so a null or empty value clears all aSize bytes.
            for (Int32 i = aOffset + aLength; i < aOffset + aSize; i++)
            {
                aData[i] = 0;
            }
        }
    }
}
