/*
 * Turns numeric codes and enum values from MBus data into display text read from the resource set
 * named SelmeVia.Protocols.MBus.MBusStrings. One shared resource manager backs a long list of
 * private lookup properties, and four public methods switch on a code or enum value to choose
 * among them. GetRemark also fills placeholders in some templates with words or factors derived
 * from bits of the code. Every method returns null when the input has no matching case, so callers
 * must be ready for a missing description. Nothing in the class is assigned after type
 * initialization, so the methods can be called in any order.
 */
namespace SelmeVia.Protocols.MBus
{
	/// <summary>
	/// The text itself lives in the resource file, so adding a description means adding a resource
	/// key, a matching private property and a case in the right method here.
	/// </summary>
	public static class MBusStrings
	{
		#region 资源字符串
		/// <summary>
		/// Created once when the class is first used and shared by every lookup below; every key
		/// the properties ask for is read from the resource set named by this string.
		/// </summary>
		private static System.Resources.ResourceManager rm = new ResourceManagerEx("SelmeVia.Protocols.MBus.MBusStrings");

		/// <summary>
		/// Each property asks rm for its key on every access and keeps no copy of the text. The
		/// ErrorNN names carry the hex code that GetRemark maps to them.
		/// </summary>
		private static string rsError01 { get { return rm.GetString("Error01"); } }
		private static string rsError02 { get { return rm.GetString("Error02"); } }
		private static string rsError03 { get { return rm.GetString("Error03"); } }
		private static string rsError04 { get { return rm.GetString("Error04"); } }
		private static string rsError05 { get { return rm.GetString("Error05"); } }
		private static string rsError06 { get { return rm.GetString("Error06"); } }
		private static string rsError07 { get { return rm.GetString("Error07"); } }
		private static string rsError0B { get { return rm.GetString("Error0B"); } }
		private static string rsError0C { get { return rm.GetString("Error0C"); } }
		private static string rsError0D { get { return rm.GetString("Error0D"); } }
		private static string rsError0E { get { return rm.GetString("Error0E"); } }
		private static string rsError0F { get { return rm.GetString("Error0F"); } }
		private static string rsError15 { get { return rm.GetString("Error15"); } }
		private static string rsError16 { get { return rm.GetString("Error16"); } }
		private static string rsError17 { get { return rm.GetString("Error17"); } }
		private static string rsError18 { get { return rm.GetString("Error18"); } }
		private static string rsError1C { get { return rm.GetString("Error1C"); } }
		/// <summary>
		/// RemarkNN keys are also named after the code that selects them, but several serve a whole
		/// group: Remark28 covers 0x28–0x29, Remark40 covers 0x40 and 0x48, and Remark50 covers
		/// 0x50–0x5F.
		/// </summary>
		private static string rsRemark20 { get { return rm.GetString("Remark20"); } }
		private static string rsRemark21 { get { return rm.GetString("Remark21"); } }
		private static string rsRemark22 { get { return rm.GetString("Remark22"); } }
		private static string rsRemark23 { get { return rm.GetString("Remark23"); } }
		private static string rsRemark24 { get { return rm.GetString("Remark24"); } }
		private static string rsRemark25 { get { return rm.GetString("Remark25"); } }
		private static string rsRemark26 { get { return rm.GetString("Remark26"); } }
		private static string rsRemark27 { get { return rm.GetString("Remark27"); } }
		private static string rsRemark28 { get { return rm.GetString("Remark28"); } }
		private static string rsRemark2A { get { return rm.GetString("Remark2A"); } }
		private static string rsRemark2C { get { return rm.GetString("Remark2C"); } }
		private static string rsRemark2D { get { return rm.GetString("Remark2D"); } }
		private static string rsRemark2E { get { return rm.GetString("Remark2E"); } }
		private static string rsRemark2F { get { return rm.GetString("Remark2F"); } }
		private static string rsRemark30 { get { return rm.GetString("Remark30"); } }
		private static string rsRemark31 { get { return rm.GetString("Remark31"); } }
		private static string rsRemark32 { get { return rm.GetString("Remark32"); } }
		private static string rsRemark33 { get { return rm.GetString("Remark33"); } }
		private static string rsRemark34 { get { return rm.GetString("Remark34"); } }
		private static string rsRemark35 { get { return rm.GetString("Remark35"); } }
		private static string rsRemark36 { get { return rm.GetString("Remark36"); } }
		private static string rsRemark37 { get { return rm.GetString("Remark37"); } }
		private static string rsRemark38 { get { return rm.GetString("Remark38"); } }
		private static string rsRemark39 { get { return rm.GetString("Remark39"); } }
		private static string rsRemark3A { get { return rm.GetString("Remark3A"); } }
		private static string rsRemark3B { get { return rm.GetString("Remark3B"); } }
		private static string rsRemark3C { get { return rm.GetString("Remark3C"); } }
		private static string rsRemark40 { get { return rm.GetString("Remark40"); } }
		private static string rsRemark41 { get { return rm.GetString("Remark41"); } }
		private static string rsRemark42 { get { return rm.GetString("Remark42"); } }
		private static string rsRemark50 { get { return rm.GetString("Remark50"); } }
		private static string rsRemark60 { get { return rm.GetString("Remark60"); } }
		private static string rsRemark69 { get { return rm.GetString("Remark69"); } }
		private static string rsRemark6A { get { return rm.GetString("Remark6A"); } }
		private static string rsRemark6D { get { return rm.GetString("Remark6D"); } }
		private static string rsRemark70 { get { return rm.GetString("Remark70"); } }
		private static string rsRemark78 { get { return rm.GetString("Remark78"); } }
		private static string rsRemark7D { get { return rm.GetString("Remark7D"); } }
		private static string rsRemark7E { get { return rm.GetString("Remark7E"); } }
		private static string rsRemark7F { get { return rm.GetString("Remark7F"); } }
		/// <summary>
		/// Lower/Upper, Begin/End and First/Last are never returned on their own; GetRemark inserts
		/// them as words into the Remark40, Remark41, Remark42, Remark50, Remark60 and Remark6A
		/// templates.
		/// </summary>
		private static string rsLower { get { return rm.GetString("Lower"); } }
		private static string rsUpper { get { return rm.GetString("Upper"); } }
		private static string rsBegin { get { return rm.GetString("Begin"); } }
		private static string rsEnd { get { return rm.GetString("End"); } }
		private static string rsFirst { get { return rm.GetString("First"); } }
		private static string rsLast { get { return rm.GetString("Last"); } }

		/// <summary>
		/// One key per CounterResultMedium member handled in GetMediumStr. Unknown is an ordinary
		/// entry with its own text, distinct from the null returned for unlisted values.
		/// </summary>
		private static string rsUnknown { get { return rm.GetString("Unknown"); } }
		private static string rsEnergy { get { return rm.GetString("Energy"); } }
		private static string rsVolume { get { return rm.GetString("Volume"); } }
		private static string rsMass { get { return rm.GetString("Mass"); } }
		private static string rsOnTime { get { return rm.GetString("OnTime"); } }
		private static string rsOperatingTime { get { return rm.GetString("OperatingTime"); } }
		private static string rsPower { get { return rm.GetString("Power"); } }
		private static string rsVolumeFlow { get { return rm.GetString("VolumeFlow"); } }
		private static string rsMassFlow { get { return rm.GetString("MassFlow"); } }
		private static string rsFlowTemperature { get { return rm.GetString("FlowTemperature"); } }
		private static string rsReturnTemperature { get { return rm.GetString("ReturnTemperature"); } }
		private static string rsTemperatureDifference { get { return rm.GetString("TemperatureDifference"); } }
		private static string rsExternalTemperature { get { return rm.GetString("ExternalTemperature"); } }
		private static string rsPressure { get { return rm.GetString("Pressure"); } }
		private static string rsTimePoint { get { return rm.GetString("TimePoint"); } }
		private static string rsUnitsForHCA { get { return rm.GetString("UnitsForHCA"); } }
		private static string rsAveragingDuration { get { return rm.GetString("AveragingDuration"); } }
		private static string rsActualityDuration { get { return rm.GetString("ActualityDuration"); } }
		private static string rsFabricationNo { get { return rm.GetString("FabricationNo"); } }
		private static string rsEnhancedID { get { return rm.GetString("EnhancedID"); } }
		private static string rsBussAddress { get { return rm.GetString("BussAddress"); } }
		private static string rsTemperature { get { return rm.GetString("Temperature"); } }
		/// <summary>
		/// Extended00 to Extended54 serve the Extended branch of GetMediumStr, where each key is
		/// reached from exactly one extendedNo value.
		/// </summary>
		private static string rsExtended00 { get { return rm.GetString("Extended00"); } }
		private static string rsExtended01 { get { return rm.GetString("Extended01"); } }
		private static string rsExtended02 { get { return rm.GetString("Extended02"); } }
		private static string rsExtended03 { get { return rm.GetString("Extended03"); } }
		private static string rsExtended04 { get { return rm.GetString("Extended04"); } }
		private static string rsExtended05 { get { return rm.GetString("Extended05"); } }
		private static string rsExtended06 { get { return rm.GetString("Extended06"); } }
		private static string rsExtended07 { get { return rm.GetString("Extended07"); } }
		private static string rsExtended08 { get { return rm.GetString("Extended08"); } }
		private static string rsExtended09 { get { return rm.GetString("Extended09"); } }
		private static string rsExtended10 { get { return rm.GetString("Extended10"); } }
		private static string rsExtended11 { get { return rm.GetString("Extended11"); } }
		private static string rsExtended12 { get { return rm.GetString("Extended12"); } }
		private static string rsExtended13 { get { return rm.GetString("Extended13"); } }
		private static string rsExtended14 { get { return rm.GetString("Extended14"); } }
		private static string rsExtended15 { get { return rm.GetString("Extended15"); } }
		private static string rsExtended16 { get { return rm.GetString("Extended16"); } }
		private static string rsExtended17 { get { return rm.GetString("Extended17"); } }
		private static string rsExtended18 { get { return rm.GetString("Extended18"); } }
		private static string rsExtended19 { get { return rm.GetString("Extended19"); } }
		private static string rsExtended20 { get { return rm.GetString("Extended20"); } }
		private static string rsExtended21 { get { return rm.GetString("Extended21"); } }
		private static string rsExtended22 { get { return rm.GetString("Extended22"); } }
		private static string rsExtended23 { get { return rm.GetString("Extended23"); } }
		private static string rsExtended24 { get { return rm.GetString("Extended24"); } }
		private static string rsExtended25 { get { return rm.GetString("Extended25"); } }
		private static string rsExtended26 { get { return rm.GetString("Extended26"); } }
		private static string rsExtended27 { get { return rm.GetString("Extended27"); } }
		private static string rsExtended28 { get { return rm.GetString("Extended28"); } }
		private static string rsExtended29 { get { return rm.GetString("Extended29"); } }
		private static string rsExtended30 { get { return rm.GetString("Extended30"); } }
		private static string rsExtended31 { get { return rm.GetString("Extended31"); } }
		private static string rsExtended32 { get { return rm.GetString("Extended32"); } }
		private static string rsExtended33 { get { return rm.GetString("Extended33"); } }
		private static string rsExtended34 { get { return rm.GetString("Extended34"); } }
		private static string rsExtended35 { get { return rm.GetString("Extended35"); } }
		private static string rsExtended36 { get { return rm.GetString("Extended36"); } }
		private static string rsExtended37 { get { return rm.GetString("Extended37"); } }
		private static string rsExtended38 { get { return rm.GetString("Extended38"); } }
		private static string rsExtended39 { get { return rm.GetString("Extended39"); } }
		private static string rsExtended40 { get { return rm.GetString("Extended40"); } }
		private static string rsExtended41 { get { return rm.GetString("Extended41"); } }
		private static string rsExtended42 { get { return rm.GetString("Extended42"); } }
		private static string rsExtended43 { get { return rm.GetString("Extended43"); } }
		private static string rsExtended44 { get { return rm.GetString("Extended44"); } }
		private static string rsExtended45 { get { return rm.GetString("Extended45"); } }
		private static string rsExtended46 { get { return rm.GetString("Extended46"); } }
		private static string rsExtended47 { get { return rm.GetString("Extended47"); } }
		private static string rsExtended48 { get { return rm.GetString("Extended48"); } }
		private static string rsExtended49 { get { return rm.GetString("Extended49"); } }
		private static string rsExtended50 { get { return rm.GetString("Extended50"); } }
		private static string rsExtended51 { get { return rm.GetString("Extended51"); } }
		private static string rsExtended52 { get { return rm.GetString("Extended52"); } }
		private static string rsExtended53 { get { return rm.GetString("Extended53"); } }
		private static string rsExtended54 { get { return rm.GetString("Extended54"); } }
		/// <summary>
		/// Seven keys, one for each CounterResultValue case handled in GetValueTypeStr.
		/// </summary>
		private static string rsInstantaneousValue { get { return rm.GetString("InstantaneousValue"); } }
		private static string rsMaxValue { get { return rm.GetString("MaxValue"); } }
		private static string rsMinValue { get { return rm.GetString("MinValue"); } }
		private static string rsValueDuringError { get { return rm.GetString("ValueDuringError"); } }
		private static string rsFixedDateValue { get { return rm.GetString("FixedDateValue"); } }
		private static string rsActualValue { get { return rm.GetString("ActualValue"); } }
		private static string rsHistoricValue { get { return rm.GetString("HistoricValue"); } }
		/// <summary>
		/// Keys for GetPhysicalMediumStr; codes 0x10 to 0x14 have no key and so get no text.
		/// </summary>
		private static string rsPhysicalMedium00 { get { return rm.GetString("PhysicalMedium00"); } }
		private static string rsPhysicalMedium01 { get { return rm.GetString("PhysicalMedium01"); } }
		private static string rsPhysicalMedium02 { get { return rm.GetString("PhysicalMedium02"); } }
		private static string rsPhysicalMedium03 { get { return rm.GetString("PhysicalMedium03"); } }
		private static string rsPhysicalMedium04 { get { return rm.GetString("PhysicalMedium04"); } }
		private static string rsPhysicalMedium05 { get { return rm.GetString("PhysicalMedium05"); } }
		private static string rsPhysicalMedium06 { get { return rm.GetString("PhysicalMedium06"); } }
		private static string rsPhysicalMedium07 { get { return rm.GetString("PhysicalMedium07"); } }
		private static string rsPhysicalMedium08 { get { return rm.GetString("PhysicalMedium08"); } }
		private static string rsPhysicalMedium09 { get { return rm.GetString("PhysicalMedium09"); } }
		private static string rsPhysicalMedium0A { get { return rm.GetString("PhysicalMedium0A"); } }
		private static string rsPhysicalMedium0B { get { return rm.GetString("PhysicalMedium0B"); } }
		private static string rsPhysicalMedium0C { get { return rm.GetString("PhysicalMedium0C"); } }
		private static string rsPhysicalMedium0D { get { return rm.GetString("PhysicalMedium0D"); } }
		private static string rsPhysicalMedium0E { get { return rm.GetString("PhysicalMedium0E"); } }
		private static string rsPhysicalMedium0F { get { return rm.GetString("PhysicalMedium0F"); } }
		private static string rsPhysicalMedium15 { get { return rm.GetString("PhysicalMedium15"); } }
		private static string rsPhysicalMedium16 { get { return rm.GetString("PhysicalMedium16"); } }
		private static string rsPhysicalMedium17 { get { return rm.GetString("PhysicalMedium17"); } }
		private static string rsPhysicalMedium18 { get { return rm.GetString("PhysicalMedium18"); } }
		private static string rsPhysicalMedium19 { get { return rm.GetString("PhysicalMedium19"); } }
		private static string rsPhysicalMedium1A { get { return rm.GetString("PhysicalMedium1A"); } }
		private static string rsPhysicalMedium1B { get { return rm.GetString("PhysicalMedium1B"); } }
		private static string rsPhysicalMedium1C { get { return rm.GetString("PhysicalMedium1C"); } }
		private static string rsPhysicalMedium1D { get { return rm.GetString("PhysicalMedium1D"); } }
		private static string rsPhysicalMedium1E { get { return rm.GetString("PhysicalMedium1E"); } }
		private static string rsPhysicalMedium1F { get { return rm.GetString("PhysicalMedium1F"); } }

		#endregion

		#region Public Methods

		/// <summary>
		/// Describes one byte code. Fixed codes return their resource text directly, while grouped
		/// codes share a template whose placeholders are filled from bits of the byte. 0x00, gaps
		/// such as 0x08–0x0A, 0x44 or 0x7C, and every value from 0x80 up return null.
		/// </summary>
		public static string GetRemark(byte vifeo)
		{
			// Codes 0x01–0x1C read Error keys and codes from 0x20 read Remark keys; each fixed
			// case returns its text without any formatting.
			switch (vifeo)
			{
			// Zero is listed on its own but gives the same null as an unknown code, so callers
			// cannot tell the two apart from the result.
			case 0x00: return null;
			case 0x01: return rsError01;
			case 0x02: return rsError02;
			case 0x03: return rsError03;
			case 0x04: return rsError04;
			case 0x05: return rsError05;
			case 0x06: return rsError06;
			case 0x07: return rsError07;
			case 0x0B: return rsError0B;
			case 0x0C: return rsError0C;
			case 0x0D: return rsError0D;
			case 0x0E: return rsError0E;
			case 0x0F: return rsError0F;
			case 0x15: return rsError15;
			case 0x16: return rsError16;
			case 0x17: return rsError17;
			case 0x18: return rsError18;
			case 0x1C: return rsError1C;
			case 0x20: return rsRemark20;
			case 0x21: return rsRemark21;
			case 0x22: return rsRemark22;
			case 0x23: return rsRemark23;
			case 0x24: return rsRemark24;
			case 0x25: return rsRemark25;
			case 0x26: return rsRemark26;
			case 0x27: return rsRemark27;
			case 0x28:
			// 0x28 and 0x29 differ only in the 0x01 bit. The template's {0} receives
			// MBusFrame.FirstBits(vifeo, 1), so the text for the two codes differs only by that
			// argument.
			case 0x29: return string.Format(rsRemark28, MBusFrame.FirstBits(vifeo, 1));
			case 0x2A:
			// Same scheme as 0x28/0x29, using the Remark2A template.
			case 0x2B: return string.Format(rsRemark2A, MBusFrame.FirstBits(vifeo, 1));
			case 0x2C: return rsRemark2C;
			case 0x2D: return rsRemark2D;
			case 0x2E: return rsRemark2E;
			case 0x2F: return rsRemark2F;
			case 0x30: return rsRemark30;
			case 0x31: return rsRemark31;
			case 0x32: return rsRemark32;
			case 0x33: return rsRemark33;
			case 0x34: return rsRemark34;
			case 0x35: return rsRemark35;
			case 0x36: return rsRemark36;
			case 0x37: return rsRemark37;
			case 0x38: return rsRemark38;
			case 0x39: return rsRemark39;
			case 0x3A: return rsRemark3A;
			case 0x3B: return rsRemark3B;
			case 0x3C: return rsRemark3C;
			// 0x40 and 0x48 differ only in the 0x08 bit. The Bit test with index 4 picks Upper or
			// Lower for the template's {0}, and 0x41/0x49 below repeat this with Remark41.
			case 0x40:
			case 0x48:
				if (MBusFrame.Bit(vifeo, 4)) return string.Format(rsRemark40, rsUpper);
				return string.Format(rsRemark40, rsLower);
			case 0x41:
			case 0x49:
				if (MBusFrame.Bit(vifeo, 4)) return string.Format(rsRemark41, rsUpper);
				return string.Format(rsRemark41, rsLower);
			// These eight codes are every combination of the 0x01, 0x04 and 0x08 bits added to
			// 0x42. Three Bit tests (indices 1, 3 and 4) turn those bits into {0} Begin/End, {1}
			// First/Last and {2} Lower/Upper for Remark42. 0x44, 0x45, 0x4C and 0x4D are not in
			// this group and return null.
			case 0x42:
			case 0x43:
			case 0x46:
			case 0x47:
			case 0x4A:
			case 0x4B:
			case 0x4E:
			case 0x4F:
				// Each case group declares its own locals under new names (s1, ss1, sss1, ssss1)
				// because all sections of a C# switch share one declaration space, so reusing a
				// name would not compile.
				string s1;
				if (MBusFrame.Bit(vifeo, 1)) s1 = rsEnd;
				else s1 = rsBegin;
				string s2;
				if (MBusFrame.Bit(vifeo, 3)) s2 = rsLast;
				else s2 = rsFirst;
				string s3;
				if (MBusFrame.Bit(vifeo, 4)) s3 = rsUpper;
				else s3 = rsLower;
				// Worked trace: if the Bit tests at indices 1, 3 and 4 come out true, false and
				// true, the result is Remark42 formatted with End, First and Upper.
				return string.Format(rsRemark42, s1, s2, s3);

			// All sixteen codes 0x50–0x5F share Remark50. Only the Bit tests at indices 3 and 4
			// feed the text, as {0} First/Last and {1} Lower/Upper, so the other low bits change
			// nothing in the output.
			case 0x50:
			case 0x51:
			case 0x52:
			case 0x53:
			case 0x54:
			case 0x55:
			case 0x56:
			case 0x57:
			case 0x58:
			case 0x59:
			case 0x5A:
			case 0x5B:
			case 0x5C:
			case 0x5D:
			case 0x5E:
			case 0x5F:
				string ss1;
				if (MBusFrame.Bit(vifeo, 3)) ss1 = rsLast;
				else ss1 = rsFirst;
				string ss2;
				if (MBusFrame.Bit(vifeo, 4)) ss2 = rsUpper;
				else ss2 = rsLower;
				return string.Format(rsRemark50, ss1, ss2);
			// Codes 0x60–0x67 use Remark60 with a single placeholder, First or Last from the Bit
			// test at index 3. 0x68 has no case and returns null.
			case 0x60:
			case 0x61:
			case 0x62:
			case 0x63:
			case 0x64:
			case 0x65:
			case 0x66:
			case 0x67:
				string sss1;
				if (MBusFrame.Bit(vifeo, 3)) sss1 = rsLast;
				else sss1 = rsFirst;
				return string.Format(rsRemark60, sss1);
			// 0x69 and 0x6D are fixed texts that sit between the templated codes; 0x6C has no
			// case.
			case 0x69: return rsRemark69;
			// Follows the Remark42 scheme without the Lower/Upper word: the tests at indices 1 and
			// 3 choose Begin/End and First/Last for Remark6A.
			case 0x6A:
			case 0x6B:
			case 0x6E:
			case 0x6F:
				string ssss1;
				if (MBusFrame.Bit(vifeo, 1)) ssss1 = rsEnd;
				else ssss1 = rsBegin;
				string ssss2;
				if (MBusFrame.Bit(vifeo, 3)) ssss2 = rsLast;
				else ssss2 = rsFirst;
				return string.Format(rsRemark6A, ssss1, ssss2);
			case 0x6D: return rsRemark6D;
			// The template's {0} is a power of ten whose exponent is MBusFrame.FirstBits(vifeo, 3)
			// minus 6. A result of 0 gives 10^-6 and a result of 7 gives 10^1 = 10. Math.Pow
			// returns a double, so default formatting prints the smallest factors in exponent form
			// rather than as plain decimals.
			case 0x70:
			case 0x71:
			case 0x72:
			case 0x73:
			case 0x74:
			case 0x75:
			case 0x76:
			case 0x77:
				return string.Format(rsRemark70, System.Math.Pow(10, MBusFrame.FirstBits(vifeo, 3) - 6));
			// Same idea with a two-bit result and an offset of 3: FirstBits results 0 to 3 give
			// the factors 0.001, 0.01, 0.1 and 1 for Remark78.
			case 0x78:
			case 0x79:
			case 0x7A:
			case 0x7B:
				return string.Format(rsRemark78, System.Math.Pow(10, MBusFrame.FirstBits(vifeo, 2) - 3));
			// 0x7C has no case, so it falls through to the null below along with the other gaps.
			case 0x7D: return rsRemark7D;
			case 0x7E: return rsRemark7E;
			case 0x7F: return rsRemark7F;
			}
			// Reached for any byte that no case claims, including every value from 0x80 up.
			return null;
		}

		/// <summary>
		/// Names the quantity described by a CounterResultMedium. extendedNo is read only when
		/// medium is Extended and is ignored otherwise. An unlisted medium, or an Extended medium
		/// whose extendedNo has no case, returns null.
		/// </summary>
		public static string GetMediumStr(CounterResultMedium medium, uint extendedNo)
		{
			switch (medium)
			{
			case CounterResultMedium.Unknown: return rsUnknown;
			case CounterResultMedium.Energy: return rsEnergy;
			case CounterResultMedium.Volume: return rsVolume;
			case CounterResultMedium.Mass: return rsMass;
			case CounterResultMedium.OnTime: return rsOnTime;
			case CounterResultMedium.OperatingTime: return rsOperatingTime;
			case CounterResultMedium.Power: return rsPower;
			case CounterResultMedium.VolumeFlow: return rsVolumeFlow;
			case CounterResultMedium.MassFlow: return rsMassFlow;
			case CounterResultMedium.FlowTemperature: return rsFlowTemperature;
			case CounterResultMedium.ReturnTemperature: return rsReturnTemperature;
			case CounterResultMedium.TemperatureDifference: return rsTemperatureDifference;
			case CounterResultMedium.ExternalTemperature: return rsExternalTemperature;
			case CounterResultMedium.Pressure: return rsPressure;
			case CounterResultMedium.TimePoint: return rsTimePoint;
			case CounterResultMedium.UnitsForHCA: return rsUnitsForHCA;
			case CounterResultMedium.AveragingDuration: return rsAveragingDuration;
			case CounterResultMedium.ActualityDuration: return rsActualityDuration;
			case CounterResultMedium.FabricationNo: return rsFabricationNo;
			case CounterResultMedium.EnhancedID: return rsEnhancedID;
			case CounterResultMedium.BussAddress: return rsBussAddress;
			case CounterResultMedium.Temperature: return rsTemperature;
			case CounterResultMedium.Extended:
				// Resource numbers here are the decimal value of extendedNo. For example, 0x0A
				// (10) reads Extended10 and 0x2F (47) reads Extended47. extendedNo is a uint, so
				// large values simply miss every case.
				switch (extendedNo)
				{
				case 0x00: return rsExtended00;
				case 0x01: return rsExtended01;
				case 0x02: return rsExtended02;
				case 0x03: return rsExtended03;
				case 0x04: return rsExtended04;
				case 0x05: return rsExtended05;
				case 0x06: return rsExtended06;
				case 0x07: return rsExtended07;
				case 0x08: return rsExtended08;
				case 0x09: return rsExtended09;
				case 0x0A: return rsExtended10;
				case 0x0B: return rsExtended11;
				case 0x0C: return rsExtended12;
				case 0x0D: return rsExtended13;
				case 0x0E: return rsExtended14;
				case 0x0F: return rsExtended15;
				case 0x10: return rsExtended16;
				case 0x11: return rsExtended17;
				case 0x12: return rsExtended18;
				case 0x13: return rsExtended19;
				case 0x14: return rsExtended20;
				case 0x15: return rsExtended21;
				case 0x16: return rsExtended22;
				case 0x17: return rsExtended23;
				case 0x18: return rsExtended24;
				case 0x19: return rsExtended25;
				case 0x1A: return rsExtended26;
				case 0x1B: return rsExtended27;
				case 0x1C: return rsExtended28;
				case 0x1D: return rsExtended29;
				case 0x1E: return rsExtended30;
				case 0x1F: return rsExtended31;
				case 0x20: return rsExtended32;
				case 0x21: return rsExtended33;
				case 0x22: return rsExtended34;
				case 0x23: return rsExtended35;
				case 0x24: return rsExtended36;
				case 0x25: return rsExtended37;
				case 0x26: return rsExtended38;
				case 0x27: return rsExtended39;
				case 0x28: return rsExtended40;
				case 0x29: return rsExtended41;
				case 0x2A: return rsExtended42;
				case 0x2B: return rsExtended43;
				case 0x2C: return rsExtended44;
				case 0x2D: return rsExtended45;
				case 0x2E: return rsExtended46;
				case 0x2F: return rsExtended47;
				// 0x32–0x36 keep the decimal naming (50–54). 0x30, 0x31 and 0x37–0x39 have no
				// case.
				case 0x32: return rsExtended50;
				case 0x33: return rsExtended51;
				case 0x34: return rsExtended52;
				case 0x35: return rsExtended53;
				case 0x36: return rsExtended54;
				// 0x3A and 0x3B (58 and 59) break the decimal naming: they read Extended48 and
				// Extended49, the two keys that the run above skips.
				case 0x3A: return rsExtended48;
				case 0x3B: return rsExtended49;
				}
				// Leaves the outer switch so that an unmatched extendedNo reaches the shared null
				// return.
				break;
			}
			return null;
		}

		/// <summary>
		/// Maps a physical medium code to its text. The parameter is an int, so negative values,
		/// anything above 0x1F and the 0x10–0x14 gap all return null.
		/// </summary>
		public static string GetPhysicalMediumStr(int physicalMedium)
		{
			switch (physicalMedium)
			{
			case 0x00: return rsPhysicalMedium00;
			case 0x01: return rsPhysicalMedium01;
			case 0x02: return rsPhysicalMedium02;
			case 0x03: return rsPhysicalMedium03;
			case 0x04: return rsPhysicalMedium04;
			case 0x05: return rsPhysicalMedium05;
			case 0x06: return rsPhysicalMedium06;
			case 0x07: return rsPhysicalMedium07;
			case 0x08: return rsPhysicalMedium08;
			case 0x09: return rsPhysicalMedium09;
			case 0x0A: return rsPhysicalMedium0A;
			case 0x0B: return rsPhysicalMedium0B;
			case 0x0C: return rsPhysicalMedium0C;
			case 0x0D: return rsPhysicalMedium0D;
			case 0x0E: return rsPhysicalMedium0E;
			case 0x0F: return rsPhysicalMedium0F;
			// Numbering resumes at 0x15; 0x10–0x14 have no resource key.
			case 0x15: return rsPhysicalMedium15;
			case 0x16: return rsPhysicalMedium16;
			case 0x17: return rsPhysicalMedium17;
			case 0x18: return rsPhysicalMedium18;
			case 0x19: return rsPhysicalMedium19;
			case 0x1A: return rsPhysicalMedium1A;
			case 0x1B: return rsPhysicalMedium1B;
			case 0x1C: return rsPhysicalMedium1C;
			case 0x1D: return rsPhysicalMedium1D;
			case 0x1E: return rsPhysicalMedium1E;
			case 0x1F: return rsPhysicalMedium1F;
			}
			return null;
		}

		/// <summary>
		/// Names a CounterResultValue. Any value outside the seven listed cases, such as an integer
		/// cast to the enum, returns null.
		/// </summary>
		public static string GetValueTypeStr(CounterResultValue valueType)
		{
			switch (valueType)
			{
			case CounterResultValue.InstantaneousValue: return rsInstantaneousValue;
			case CounterResultValue.MaxValue: return rsMaxValue;
			case CounterResultValue.MinValue: return rsMinValue;
			case CounterResultValue.ValueDuringError: return rsValueDuringError;
			case CounterResultValue.FixedDateValue: return rsFixedDateValue;
			case CounterResultValue.ActualValue: return rsActualValue;
			case CounterResultValue.HistoricValue: return rsHistoricValue;
			}
			return null;
		}

		#endregion
	}
}
