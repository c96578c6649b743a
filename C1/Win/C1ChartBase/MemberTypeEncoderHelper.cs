/*
 * Translates between types and string names through a shared two-column table: each row holds a
 * Type in column 0 and its name in column 1, and both lookups return the first matching row or
 * null.
 */
using System;

namespace C1.Win.C1ChartBase
{
	public class MemberTypeEncoderHelper : IMemberTypeEncoder
	{
		private object[,] _namedTypes;

		public MemberTypeEncoderHelper(object[,] namedTypes)
		{
			_namedTypes = namedTypes;
			for(int i = _namedTypes.GetLowerBound(0); i < _namedTypes.GetUpperBound(0); i++)
			{
			}
		}		

		public string TypeToString(object o) //convert type to string
		{
			for(int i = _namedTypes.GetLowerBound(0); i <= _namedTypes.GetUpperBound(0); i++)
			{
				// Matches only the exact runtime type, so an instance of a subclass of a listed
				// type yields null.
				if(((Type)_namedTypes[i, 0]).Equals(o.GetType()))
				{
					return (string)_namedTypes[i, 1];
				}
			}
			return null;
		}
		public Type StringToType(string str) //convert strings to types
		{
			for(int i = _namedTypes.GetLowerBound(0); i <= _namedTypes.GetUpperBound(0); i++)
			{
				if(((string)_namedTypes[i, 1] == str))
				{
					return (Type)_namedTypes[i, 0];
				}
			}

			return null;
		}
	}	
}
