/*
 * Builds write-to-PAM telegrams whose payload is the remote commands' byte blocks laid end to end.
 * If any command needs authorization, a 6-byte authorization block follows, and a 2-byte CRC
 * always comes last. _RemoteCommands and _Payload hold the same content in two forms. Assigning
 * RemoteCommands serializes the commands into _Payload. Reading it when no commands are cached
 * parses _Payload back into commands with AlrenoRFRemoteCommand.Create.
 */
using System;
using System.Collections.Generic;

namespace SelmeVia.Protocols.AlrenoRF
{
    public class SIRTTelegramWriteToPAM : SIRTTelegram
    {
        /// <summary>
        /// Cache of the parsed commands; null means nothing has been parsed yet or there is no
        /// payload.
        /// </summary>
        internal AlrenoRFRemoteCommand[] _RemoteCommands;
        public AlrenoRFRemoteCommand RemoteCommand
        {
            // Parses on demand and returns only the first command, or null when there is no
            // payload.
            get
            {
                if (_RemoteCommands == null)
                    ParsePayload();
                if (_RemoteCommands == null)
                    return null;
                return _RemoteCommands[0];
            }
            set
            {
                // Null clears both forms, so neither one keeps stale content.
                if (value == null)
                {
                    _RemoteCommands = null;
                    Payload = null;
                    return;
                }
                // Goes through the RemoteCommands setter so the payload, authorization block and
                // CRC are rebuilt.
                RemoteCommands = new AlrenoRFRemoteCommand[] { value };
            }
        }
        public AlrenoRFRemoteCommand[] RemoteCommands
        {
            get
            {
                if ((_RemoteCommands == null) && (Payload != null))
                    ParsePayload();
                return _RemoteCommands;
            }
            set
            {
                _RemoteCommands = value;
                if (value == null)
                {
                    Payload = null;
                    return;
                }
                // Tracks the highest authorization level among the commands, so only one
                // authorization block is written. For example, commands needing levels 1 and 2 get
                // one block for level 2.
                Authorization auth = Authorization.None;
                // Scratch buffer: the commands, the optional 6 authorization bytes and the 2 CRC
                // bytes together must fit in 128 bytes, or Array.Copy throws.
                byte[] lBytes = new byte[128];
                int pos = 0;
                foreach (AlrenoRFRemoteCommand rc in value)
                {
                    byte[] lRCBytes = rc.Data;
                    Array.Copy(lRCBytes, 0, lBytes, pos, lRCBytes.Length);
                    pos += lRCBytes.Length;
                    if (rc.Authorization > auth)
                        auth = rc.Authorization;
                }
                if (auth > 0)
                {
                    Array.Copy(GetAuthorization(auth), 0, lBytes, pos, 6);
                    pos += 6;
                }
                // The CRC covers the command bytes and the authorization block, which is why it is
                // computed after both are written.
                byte[] crc = CalculateCRC(lBytes, 0, pos);
                lBytes[pos++] = crc[0];
                lBytes[pos++] = crc[1];

                // Trims the scratch buffer down to the bytes actually written.
                _Payload = new byte[pos];
                Array.Copy(lBytes, _Payload, pos);
                // Resets _Data so that no earlier value is kept beside the new payload.
                _Data = null;
            }
        }

        /// <summary>
        /// Walks the payload from offset 0, letting Create read one command at each position.
        /// </summary>
        private void ParsePayload()
        {
            if (_Payload == null)
            {
                _RemoteCommands = null;
                return;
            }
            List<AlrenoRFRemoteCommand> lRemoteCommands = new List<AlrenoRFRemoteCommand>();
            int pos = 0;
            while (pos < _Payload.Length)
            {
                AlrenoRFRemoteCommand lRemoteCommand = AlrenoRFRemoteCommand.Create(_Payload, pos);
                lRemoteCommands.Add(lRemoteCommand);
                // Moves forward by the size of the command just read, so the next Create starts
                // where this one ended.
                pos += lRemoteCommand.Data.Length;
            }
            _RemoteCommands = lRemoteCommands.ToArray();
        }

        /// <summary>
        /// Lays out 6 bytes: the marker 0x43, the level, then the key for that level from
        /// SIRT.AuthorizationKey, most significant byte first. For example, the key 0x11223344
        /// becomes 11 22 33 44.
        /// </summary>
        internal byte[] GetAuthorization(Authorization aLevel)
        {
            UInt32 key = SIRT.AuthorizationKey[(int)aLevel];
            byte[] retval = new byte[6];
            retval[0] = 0x43;
            retval[1] = (byte)aLevel;       //Access-Level
            retval[2] = (byte)(key >> 24);  //MSB Key
            retval[3] = (byte)(key >> 16);  //Key 2
            retval[4] = (byte)(key >> 8);   //Key 3
            retval[5] = (byte)(key >> 0);   //LSB Key
            return retval;
        }

        public SIRTTelegramWriteToPAM(
            SIRTP81_1 aParam1,
            UInt32 aAddress,
            AlrenoRFRemoteCommand aCommand
            )
        {
            _Command = SIRTCommand.WriteToPAM;
            _Param1 = aParam1;
            _Param2 = 0x00;
            _Address = aAddress;
            // A null command leaves the payload unset; otherwise the command is serialized with
            // authorization and CRC.
            if (aCommand != null)
                RemoteCommands = new AlrenoRFRemoteCommand[] { aCommand };
        }
        public SIRTTelegramWriteToPAM(
            SIRTP81_1 aParam1,
            UInt32 aAddress,
            AlrenoRFRemoteCommand[] aCommands
            )
        {
            _Command = SIRTCommand.WriteToPAM;
            _Param1 = aParam1;
            _Param2 = 0x00;
            _Address = aAddress;
            // A null array leaves the payload unset.
            if (aCommands != null)
                RemoteCommands = aCommands;
        }
        public SIRTTelegramWriteToPAM(
            SIRTP81_1 aParam1,
            UInt32 aAddress,
            byte[] aCommand,
            int aLength
            )
        {
            _Command = SIRTCommand.WriteToPAM;
            _Param1 = aParam1;
            _Param2 = 0x00;
            _Address = aAddress;
            // A null array or a zero length means no payload. Otherwise the first aLength bytes
            // are copied as they are, with no authorization block or CRC added, and are parsed
            // into commands only when they are first read.
            if ((aCommand == null) || (aLength == 0))
            {
                _Payload = null;
                return;
            }
            _Payload = new byte[aLength];
            Array.Copy(aCommand, _Payload, aLength);
        }
    }
}
