/*
 * Interprets a command-response telegram held in the inherited _Data buffer: offset 1 holds an
 * SIRTP12 flag, offset 2 the command being answered, and value bytes start at offset 8. One
 * constructor wraps received bytes; the other assembles a frame from parts, writing a big-endian
 * address into offsets 3 to 6. CtrlValue and PayloadToString both key on the address: the first
 * turns a Write response's value into a typed object when its length matches, the second renders
 * the payload as text. A payload carrying a particular two-byte marker can also be read as a
 * PAMEntry, built on first request and cached.
 */
using SelmeVia.Protocols.MBus;
using System;

namespace SelmeVia.Protocols.AlrenoRF
{
	public class SIRTTelegramCommandResponse : SIRTTelegram
	{
		public const int iSentCommand = 2;

		/// <summary>
		/// Cache for the PAMEntry property; stays null until a qualifying payload is first read.
		/// </summary>
		private PAMEntry _PAMEntry;

		public SIRTP12 Param12
		{
			get
			{
				return (SIRTP12)this._Data[1];
			}
		}

		public SIRTCommand SentCommand
		{
			get
			{
				return (SIRTCommand)this._Data[2];
			}
		}

		public SIRTCtrlAddress Address
		{
			get
			{
				// Reinterprets the inherited numeric address as the SIRTCtrlAddress enum;
				// CtrlValue casts it back to uint to switch on it.
				return (SIRTCtrlAddress)base.Address;
			}
		}

		public SIRTTelegramCommandResponse(byte aParam, byte[] aData) : base(aParam, aData)
		{
		}

		public SIRTTelegramCommandResponse(byte aParam, byte aSentCommand, uint aAddress, byte[] aPayload)
		{
			// The buffer size comes from the payload's leading count byte: seven header bytes,
			// that byte itself and the bytes it counts. For aPayload {2, 0x34, 0x12} the buffer is
			// 10 bytes and offsets 7 to 9 receive all three payload bytes, so the value begins at
			// offset 8, where CtrlValue reads.
			this._Data = new byte[aPayload[0] + 8];
			this._Data[0] = 18;
			this._Data[1] = aParam;
			this._Data[2] = aSentCommand;
			this._Data[3] = (byte)(aAddress >> 24 & 255u);
			this._Data[4] = (byte)(aAddress >> 16 & 255u);
			this._Data[5] = (byte)(aAddress >> 8 & 255u);
			this._Data[6] = (byte)(aAddress & 255u);
			Array.Copy(aPayload, 0, this._Data, 7, (int)(aPayload[0] + 1));
		}

		public bool IsPAMEntry
		{
			get
			{
				// A PAM entry needs at least seven payload bytes, since PAMEntry reads its address
				// from offsets 3 to 6, and payload bytes 1 and 2 must be 32 and 255.
				return this.Payload != null && this._Payload.Length >= 7 && this._Payload[1] == 32 && this._Payload[2] == 255;
			}
		}

		public PAMEntry PAMEntry
		{
			get
			{
				if (this._PAMEntry == null && this.IsPAMEntry)
				{
					// The whole payload is copied into the entry, so later changes to _Payload do
					// not reach it.
					this._PAMEntry = new PAMEntry(this._Payload, 0, this._Payload.Length);
				}
				return this._PAMEntry;
			}
		}

		public object CtrlValue
		{
			get
			{
				// Typed values are produced only for responses to Write commands flagged as
				// Response; anything else yields null rather than the raw payload.
				if (this.SentCommand != SIRTCommand.Write || this.Param12 != SIRTP12.Response)
				{
					return null;
				}
				// Each case group names the decoder for an address and the exact Length it
				// expects; a mismatched length breaks out to the raw-payload fallback at the end.
				uint address = (uint)this.Address;
				switch (address)
				{
				case 285218816u:
				case 285218944u:
				case 285218950u:
				case 285218952u:
				case 285218954u:
				case 285218956u:
				case 285218958u:
				case 285218960u:
				case 285218964u:
				case 285218966u:
				case 285218968u:
				case 302013440u:
				case 302013452u:
				case 536871076u:
				case 536871078u:
				case 536871080u:
				case 536871082u:
				case 536871084u:
				case 536871086u:
				case 536871088u:
				case 536871094u:
					if (this.Length == 2)
					{
						// Two-byte values are read as a word starting at offset 8, the first value
						// byte.
						return SIRT.GetWord(this._Data, 8);
					}
					break;
				case 285218832u:
				case 285218836u:
				case 302013444u:
				case 536870940u:
				case 536871096u:
					if (this.Length == 4)
					{
						return SIRT.GetDWord(this._Data, 8);
					}
					break;
				case 285218840u:
				case 302013448u:
					if (this.Length == 4)
					{
						return SIRT.GetDate(this._Data, 8);
					}
					break;
				case 285218848u:
				case 285218856u:
					if (this.Length == 8)
					{
						// Eight bytes are handed to SIRTIDNumber, the same type PayloadToString
						// uses to list production and device details.
						return new SIRTIDNumber(this._Data, 8);
					}
					break;
				case 285218864u:
				case 285218928u:
					if (this.Length == 16)
					{
						// Each string address has its own fixed width, 16, 32, 12 or 4 bytes,
						// which must equal Length exactly.
						return SIRT.GetString(this._Data, 8, 16);
					}
					break;
				case 285218880u:
					if (this.Length == 32)
					{
						return SIRT.GetString(this._Data, 8, 32);
					}
					break;
				case 285218912u:
					if (this.Length == 12)
					{
						return SIRT.GetString(this._Data, 8, 12);
					}
					break;
				case 285218924u:
					if (this.Length == 4)
					{
						return SIRT.GetString(this._Data, 8, 4);
					}
					break;
				case 285218946u:
				case 285218947u:
				case 285218948u:
				case 285218949u:
				case 285218962u:
				case 285218963u:
				case 285218970u:
				case 285218971u:
				case 285218972u:
				case 285218973u:
				case 285218974u:
				case 285218975u:
				case 536870916u:
				case 536870917u:
				case 536870919u:
				case 536871090u:
				case 536871091u:
				case 536871092u:
					if (this.Length == 1)
					{
						// Boxed as int here, while a later group returns the byte itself boxed as
						// byte, so callers checking the runtime type get different types for
						// one-byte values.
						return (int)this._Data[8];
					}
					break;
				case 302013442u:
					if (this.Length == 2)
					{
						// The word is wrapped in an MBusManufacturer instead of being returned as
						// a number.
						return new MBusManufacturer(SIRT.GetWord(this._Data, 8));
					}
					break;
				case 302013454u:
					if (this.Length == 2)
					{
						return (SIRTFirmwareInfo)SIRT.GetWord(this._Data, 8);
					}
					break;
				case 536870912u:
					if (this.Length == 1)
					{
						// From here on, many one-byte addresses map to their own enum by casting
						// the value byte directly; the cast does not check that the byte is a
						// defined member.
						return (SIRTCtrl00Operating)this._Data[8];
					}
					break;
				case 536870913u:
					if (this.Length == 1)
					{
						return (SIRTCtrl01Bluetooth)this._Data[8];
					}
					break;
				case 536870914u:
				case 536870915u:
					if (this.Length == 1)
					{
						return (SIRTCtrl02RadioMode)this._Data[8];
					}
					break;
				case 536870918u:
				case 536871074u:
				case 536871075u:
				case 536871093u:
				case 536871148u:
					if (this.Length == 1)
					{
						return this._Data[8];
					}
					break;
				case 536870920u:
					if (this.Length == 1)
					{
						return (SIRTCtrl08Calibration)this._Data[8];
					}
					break;
				case 536870921u:
					if (this.Length == 1)
					{
						return (SIRTCtrl09Charging)this._Data[8];
					}
					break;
				case 536870922u:
					if (this.Length == 1)
					{
						return (SIRTCtrl10ResetErrors1)this._Data[8];
					}
					break;
				case 536870923u:
					if (this.Length == 1)
					{
						return (SIRTCtrl11ResetErrors2)this._Data[8];
					}
					break;
				case 536871040u:
					if (this.Length == 1)
					{
						return (SIRTStatus00SystemError1)this._Data[8];
					}
					break;
				case 536871041u:
					if (this.Length == 1)
					{
						return (SIRTStatus01SystemError2)this._Data[8];
					}
					break;
				case 536871042u:
					if (this.Length == 1)
					{
						return (SIRTStatus02SystemError3)this._Data[8];
					}
					break;
				case 536871043u:
					if (this.Length == 1)
					{
						return (SIRTStatus03ChargeError1)this._Data[8];
					}
					break;
				case 536871044u:
					if (this.Length == 1)
					{
						return (SIRTStatus04ChargeError2)this._Data[8];
					}
					break;
				case 536871045u:
					if (this.Length == 1)
					{
						return (SIRTStatus05USBError1)this._Data[8];
					}
					break;
				case 536871046u:
					if (this.Length == 1)
					{
						return (SIRTStatus06USBError2)this._Data[8];
					}
					break;
				case 536871047u:
					if (this.Length == 1)
					{
						return (SIRTStatus07BluetoothError1)this._Data[8];
					}
					break;
				case 536871048u:
					if (this.Length == 1)
					{
						return (SIRTStatus08BluetoothError2)this._Data[8];
					}
					break;
				case 536871049u:
					if (this.Length == 1)
					{
						return (SIRTStatus09I2CError)this._Data[8];
					}
					break;
				case 536871050u:
					if (this.Length == 1)
					{
						return (SIRTStatus10ADConverteError)this._Data[8];
					}
					break;
				case 536871051u:
				case 536871052u:
					if (this.Length == 1)
					{
						return (SIRTStatus11RFModuleError)this._Data[8];
					}
					break;
				case 536871053u:
					if (this.Length == 1)
					{
						return (SIRTStatus13SystemStatus1)this._Data[8];
					}
					break;
				case 536871054u:
					if (this.Length == 1)
					{
						return (SIRTStatus14SystemStatus2)this._Data[8];
					}
					break;
				case 536871055u:
					if (this.Length == 1)
					{
						return (SIRTStatus15SystemStatus3)this._Data[8];
					}
					break;
				case 536871056u:
					if (this.Length == 1)
					{
						return (SIRTStatus16SystemStatus4)this._Data[8];
					}
					break;
				case 536871057u:
					if (this.Length == 1)
					{
						return (SIRTStatus17ChargeStatus1)this._Data[8];
					}
					break;
				case 536871058u:
					if (this.Length == 1)
					{
						return (SIRTStatus18ChargeStatus2)this._Data[8];
					}
					break;
				case 536871059u:
					if (this.Length == 1)
					{
						return (SIRTStatus19ChargeStatus3)this._Data[8];
					}
					break;
				case 536871060u:
					if (this.Length == 1)
					{
						return (SIRTStatus20ChargeStatus4)this._Data[8];
					}
					break;
				case 536871061u:
					if (this.Length == 1)
					{
						return (SIRTStatus21USBStatus1)this._Data[8];
					}
					break;
				case 536871062u:
					if (this.Length == 1)
					{
						return (SIRTStatus22USBStatus2)this._Data[8];
					}
					break;
				case 536871063u:
					if (this.Length == 1)
					{
						return (SIRTStatus23USBStatus3)this._Data[8];
					}
					break;
				case 536871064u:
					if (this.Length == 1)
					{
						return (SIRTStatus24USBStatus4)this._Data[8];
					}
					break;
				case 536871065u:
					if (this.Length == 1)
					{
						return (SIRTStatus25BluetoothStatus1)this._Data[8];
					}
					break;
				case 536871066u:
					if (this.Length == 1)
					{
						return (SIRTStatus26BluetoothStatus2)this._Data[8];
					}
					break;
				case 536871067u:
					if (this.Length == 1)
					{
						return (SIRTStatus27BluetoothStatus3)this._Data[8];
					}
					break;
				case 536871068u:
					if (this.Length == 1)
					{
						return (SIRTStatus28EEPROMStatus1)this._Data[8];
					}
					break;
				case 536871069u:
				case 536871070u:
					if (this.Length == 1)
					{
						return (SIRTStatus29RFModuleStatus)this._Data[8];
					}
					break;
				case 536871071u:
					if (this.Length == 1)
					{
						return (SIRTStatus31ADConverterStatus)this._Data[8];
					}
					break;
				case 536871072u:
				case 536871073u:
					if (this.Length == 1)
					{
						return (SIRTStatus32CommandFIFOStatus)this._Data[8];
					}
					break;
				case 536871100u:
					if (this.Length == 1)
					{
						return (int)this._Data[8];
					}
					break;
				case 536871136u:
				case 536871138u:
				case 536871140u:
				case 536871142u:
				case 536871144u:
				case 536871146u:
				case 536871150u:
					if (this.Length == 2)
					{
						return SIRT.GetWord(this._Data, 8);
					}
					break;
				case 536871149u:
					if (this.Length == 2)
					{
						return (SIRTParam13SystemState)this._Data[8];
					}
					break;
				}
				// Reached for unlisted addresses and for length mismatches, so callers can get the
				// raw payload where a typed value was expected.
				return this.Payload;
			}
		}

		public string PayloadToString()
		{
			// Text accumulates across passes and is returned even if decoding fails partway.
			string text = "";
			try
			{
				int num = 0;
				// The address does not change inside the loop, so every pass decodes the next item
				// of the same kind; each case advances num by the bytes it used, and the default
				// ends the loop by jumping to Length with nothing added.
				while (num < this.Length)
				{
					uint address = (uint)this.Address;
					switch (address)
					{
					case 536870912u:
						text = text + ((SIRTCtrl00Operating)this.Payload[num]).ToString() + " | ";
						num++;
						break;
					case 536870913u:
						text = text + ((SIRTCtrl01Bluetooth)this.Payload[num]).ToString() + " | ";
						num++;
						break;
					case 536870914u:
					case 536870915u:
						text = text + ((SIRTCtrl02RadioMode)this.Payload[num]).ToString() + " | ";
						num++;
						break;
					case 536870916u:
						text = text + this.Payload[num].ToString() + " min | ";
						num++;
						break;
					case 536870917u:
						text = text + this.Payload[num].ToString() + " sec | ";
						num++;
						break;
					case 536870918u:
						// Hex digits are appended with no separator, so several bytes join into
						// one hex string.
						text += this.Payload[num].ToString("X2");
						num++;
						break;
					case 536870919u:
						text = text + this.Payload[num].ToString() + " min | ";
						num++;
						break;
					case 536870940u:
						// The four bytes are printed highest offset first: 78 56 34 12 at num
						// gives 12345678.
						text = string.Concat(new string[]
						{
							text,
							this.Payload[num + 3].ToString("X2"),
							this.Payload[num + 2].ToString("X2"),
							this.Payload[num + 1].ToString("X2"),
							this.Payload[num].ToString("X2")
						});
						num += 4;
						break;
					case 536871090u:
						text = text + this.Payload[num].ToString() + " %";
						num++;
						break;
					case 302013440u:
					case 302013442u:
						// Two bytes, the second one first: 34 12 gives 1234.
						text = text + this.Payload[num + 1].ToString("X2") + this.Payload[num].ToString("X2") + " | ";
						num += 2;
						break;
					case 285218836u:
					case 302013444u:
						// Dotted, unpadded hex with the highest offset first: 04 03 02 01 gives
						// 1.2.3.4.
						text = string.Concat(new object[]
						{
							text,
							this.Payload[num + 3].ToString("X"),
							'.',
							this.Payload[num + 2].ToString("X"),
							'.',
							this.Payload[num + 1].ToString("X"),
							'.',
							this.Payload[num].ToString("X"),
							" | "
						});
						num += 4;
						break;
					case 285218840u:
					case 302013448u:
						// The first two bytes print unpadded, then offsets num+3 and num+2 are
						// joined with the latter padded: 15 03 24 20 gives 15.3.2024.
						text = string.Concat(new object[]
						{
							text,
							this.Payload[num].ToString("X"),
							'.',
							this.Payload[num + 1].ToString("X"),
							'.',
							this.Payload[num + 3].ToString("X"),
							this.Payload[num + 2].ToString("X2"),
							" | "
						});
						num += 4;
						break;
					case 285218848u:
					case 285218856u:
					{
						SIRTIDNumber sIRTIDNumber = new SIRTIDNumber(this.Payload, num);
						// The production year is prefixed with 20 and padded to two digits, so 5
						// prints as 2005.
						text += "Production year: 20";
						text = text + sIRTIDNumber.ProductionYear.ToString("D2") + ", ";
						text += "Production week: ";
						text = text + sIRTIDNumber.ProductionWeek.ToString() + ", ";
						text += "Device: ";
						text = text + sIRTIDNumber.DeviceType.ToString() + ", ";
						text += "Manufacturer: ";
						text = text + sIRTIDNumber.Manufacturer.ToString() + ", ";
						text += "RadioNumber: ";
						text += sIRTIDNumber.RadioNumber.ToString();
						text += " | ";
						num += 8;
						break;
					}
					case 285218832u:
						text = string.Concat(new string[]
						{
							text,
							this.Payload[num + 3].ToString("X2"),
							this.Payload[num + 2].ToString("X2"),
							this.Payload[num + 1].ToString("X2"),
							this.Payload[num].ToString("X2"),
							" | "
						});
						num += 4;
						break;
					case 335544320u:
					case 352321536u:
						// These two addresses consume eight bytes per item without adding any
						// text.
						num += 8;
						break;
					default:
						num = this.Length;
						break;
					}
				}
				if (text != "")
				{
					// Removes the last three characters, the trailing separator that most cases
					// append after their item.
					text = text.Substring(0, text.Length - 3);
				}
			}
			catch (Exception ex)
			{
				// A failure, such as reading past the end of the payload, appends the exception
				// message to whatever was built and skips the trim.
				text += ex.Message;
			}
			return text;
		}
	}
}
