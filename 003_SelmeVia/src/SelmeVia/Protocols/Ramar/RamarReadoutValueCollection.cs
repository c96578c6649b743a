/*
 * Builds a list of readout records from a string of '#'-led 25-character slots and looks records
 * up by numeric transponder ID.
 */
using System.Collections;

namespace SelmeVia.Protocols.Ramar
{
	public class RamarReadoutValueCollection : ArrayList
	{
		public new RamarReadoutValue this[int aIndex]
		{
			get { return (RamarReadoutValue) base[aIndex]; }
		}
		/// <summary>
		/// Compares as integers, so "00000042" and "42" match; a linear scan returns the first hit,
		/// or null if none matches.
		/// </summary>
		public RamarReadoutValue this[string aTransponderID]
		{
			get
			{
				int tIDasInt = int.Parse(aTransponderID);

				RamarReadoutValue tResult = null;

				foreach(RamarReadoutValue tRRV in this)
				{
					if (tRRV.TransponderIDAsInt == tIDasInt)
					{
						tResult = tRRV;
						break;
					}//if
				}//foreach

				return tResult;
			}
		}//this[string]

		internal RamarReadoutValueCollection(string aSource)
		{
			if (aSource != null)
			{
				// Stops at the end of the string or at the first slot that does not open with '#'.
				for(int tOffset = 0; tOffset < aSource.Length && aSource[tOffset] == '#'; tOffset += 25)
				{
					Add(new RamarReadoutValue(aSource, tOffset));
				}//for tOffset
			}//if aSource
		}//RamarReadoutValueCollection(aSource)

	}//RamarReadoutValueCollection
}//SelmeVia.Protocols.Ramar
