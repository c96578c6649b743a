/*
 * Declares two attributes that tag a single property or field with serialization metadata: one
 * carries a TypeSerialization value, the other the element type of a collection. Both store their
 * constructor argument unchanged and expose it read-only.
 */
using System;

namespace C1.Win.C1ChartBase
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
	public class TypeSerializationAttribute : Attribute
	{
		private TypeSerialization _type;

		public TypeSerializationAttribute(TypeSerialization ts)
		{
			_type = ts;
		}		
		public TypeSerialization TypeSerialization
		{
			get
			{
				return _type;
			}
		}
		/// <summary>
		/// Returns the enum member's name, so the attribute prints as its setting.
		/// </summary>
		public override string ToString()
		{
			return _type.ToString();
		}
	}

	// mark collections with this: specifies the type of the elements of the collection.
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
	public class CollectionElementTypeAttribute : Attribute
	{
		private Type _type;

		public CollectionElementTypeAttribute(Type type)
		{
			_type = type;
		}		
		public Type CollectionElementType
		{
			get
			{
				return _type;
			}
		}
	}
}
