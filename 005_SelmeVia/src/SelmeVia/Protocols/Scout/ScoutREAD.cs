/*
 * Holds a Scout repeater route as an ordered list of addresses with a lazily built byte form, plus
 * a module input identifier for inputs A to D. ScoutRoute clears its cached bytes on every change,
 * so the next Value read rebuilds them, and setting Value parses bytes back into addresses.
 * ScoutModuleInputID converts between char, int and text, with -1 meaning no specific input.
 */
using System;
using System.Resources;
using System.Text;
using SelmeVia;
using SelmeVia.Communication;

namespace SelmeVia.Protocols.Scout
{
	public class ScoutRoute
	{
		private ScoutAddress[] _Address;
		/// <summary>
		/// Cached byte form; null means Value rebuilds it from _Address on the next read.
		/// </summary>
		private byte[] _Value;

		public int Count {
			get { return _Address.Length; }
			// Shrinking drops trailing addresses, growing pads with null entries.
			set { Array.Resize(ref _Address, value); _Value = null; }
		}
		public ScoutAddress this[int aIndex] {
			get { return _Address[aIndex]; }
			set {
				// An index past the end pads with nulls first; length 1 and aIndex 3 adds two
				// nulls, then appends value.
				while (aIndex > _Address.Length) {
					Add(null);
				}
				if (aIndex == _Address.Length) {
					Add(value);
				} else {
					_Address[aIndex] = value;
				}
				_Value = null;
			}
		}
		public byte[] Value {
			get {
				if (_Value == null) {
					int lLength = _Address.Length;
					// One count byte followed by six bytes per address; two repeaters give 1 + 2*6
					// = 13 bytes with 2 at index 0.
					_Value = new byte[_Address.Length * 6 + 1];
					_Value[0] = (byte)lLength;
					for (int lInx = 0; lInx < lLength; lInx++) {
						Array.Copy(_Address[lInx].Value, 0, _Value, 1 + lInx * 6, 6);
					}
				}
				return _Value;
			}
			set {
				// The given array itself becomes the cache, and its first byte sets how many
				// six-byte addresses are read.
				_Value = value;
				int lCount = value[0];
				_Address = new ScoutAddress[lCount];
				for (int lInx = 0; lInx < lCount; lInx++) {
					_Address[lInx] = new ScoutAddress(value, 1 + lInx * 6);
				}
			}
		}

		public ScoutRoute() {
			_Address = new ScoutAddress[0];
		}
		public ScoutRoute(ScoutAddress aRepeater1, ScoutAddress aRepeater2, ScoutAddress aRepeater3) {
			int lCount;

			// Counting stops at the first null argument, so a null aRepeater2 also drops
			// aRepeater3.
			if (aRepeater1 == null) lCount = 0;
			else if (aRepeater2 == null) lCount = 1;
			else if (aRepeater3 == null) lCount = 2;
			else lCount = 3;
			_Address = new ScoutAddress[lCount];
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
		public ScoutRoute(byte[] aValue) {
			Value = aValue;
		}
		public ScoutRoute(byte[] aValue, int aOffset) {
			// Takes the count byte plus six bytes per address from aOffset; a count of 3 takes 19
			// bytes.
			int lCount = 1 + aValue[aOffset] * 6;
			byte[] lValue = new byte[lCount];
			Array.Copy(aValue, aOffset, lValue, 0, lCount);
			Value = lValue;
		}

		public void Add(ScoutAddress aAddress) {
			int lCount = _Address.Length;
			ScoutAddress[] lNew = new ScoutAddress[lCount + 1];
			if (lCount > 0) {
				_Address.CopyTo(lNew, 0);
			}
			lNew[lCount] = aAddress;
			_Address = lNew;
			_Value = null;
		}

		public static implicit operator byte[](ScoutRoute aRoute) {
			return aRoute.Value;
		}
		public static bool Equals(ScoutRoute aValue, ScoutRoute bValue) {
			byte[] lValue;
			byte[] lBValue;
			if (aValue == null) return (bValue == null);
			if (bValue == null) return false;
			// Equal counts make byte 0 equal, so the loop compares from index 1.
			if (aValue.Count != bValue.Count) return false;
			lValue = aValue.Value;
			lBValue = bValue.Value;
			for (int lInx = 1; lInx < lValue.Length; lInx++) {
				if (lValue[lInx] != lBValue[lInx]) return false;
			}
			return true;
		}
	}

	public struct ScoutModuleInputID
	{
		/// <summary>
		/// A to D map to 0 to 3.
		/// </summary>
		public const int All = -1;
		public const int A = 0;
		public const int B = 1;
		public const int C = 2;
		public const int D = 3;
		private int _Value;

		internal static string rsInvalidInputSpec { get { return ScoutAddress.rm.GetString("rsInvalidInputSpec"); } }

		public override string ToString() {
			if (_Value == -1) return "";
			return new string((char)('A' + _Value), 1);
		}
		public static ScoutModuleInputID Parse(string aValue) {
			if (aValue != null) {
				aValue = aValue.Trim();
				// Only one character after trimming is parsed, and letters outside A to D throw;
				// null, empty or longer text gives -1.
				if (aValue.Length == 1) {
					return new ScoutModuleInputID(aValue[0]);
				}
			}
			return new ScoutModuleInputID(-1);
		}
		public static implicit operator int(ScoutModuleInputID aValue) {
			return aValue._Value;
		}
		public static implicit operator char(ScoutModuleInputID aValue) {
			// -1 becomes character zero, which the char constructor maps back to -1.
			if (aValue._Value == -1) return (char)0;
			return (char)('A' + aValue._Value);
		}
		public static implicit operator ScoutModuleInputID(char aValue) {
			return new ScoutModuleInputID(aValue);
		}
		public static implicit operator ScoutModuleInputID(int aValue) {
			return new ScoutModuleInputID(aValue);
		}
		private ScoutModuleInputID(char aValue) {
			aValue = char.ToUpper(aValue);
			if (aValue == 0) _Value = -1;
			else if (aValue >= 'A' && aValue <= 'D') _Value = aValue - 'A';
			else throw new ScoutException(ScoutExceptionKind.InvalidInputSpecification, rsInvalidInputSpec);
		}
		private ScoutModuleInputID(int aValue) {
			// Out-of-range integers become -1 instead of throwing, unlike the char path.
			if (aValue >= A && aValue <= D) _Value = aValue;
			else _Value = -1;
		}
	}
}
