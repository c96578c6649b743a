using System;

namespace C1.Win.C1ChartBase {
    /// <summary>
    /// Specifies how the type of a member is written during serialization.
    /// </summary>
    public enum TypeSerialization {
        /// <summary>
        /// Try just using the operator.ToString() of the member
        /// </summary>
        None,
        /// <summary>
        /// Write the type as a fullname
        /// </summary>
        FullName,
        /// <summary>
        /// Write the type as an AssemblyQualifiedName
        /// </summary>
        AssemblyQualifiedName,
        /// <summary>
        /// Use a custom type mapping function to fill the TYPE= attribute
        /// </summary>
        Custom
    }

    /// <summary>
    /// Provides a common interface for translating type from one name to a string.
    /// </summary>
    public interface IMemberTypeEncoder {
        /// <summary>
        /// Return the name of the Member type in some useful way that you can eventually
        /// return to the same type with StringToType().  
        /// </summary>
        string TypeToString(object member);

        /// <summary>
        /// Convert a string of the type name (from TypeToString()) back into a valid type.
        /// </summary>
        Type StringToType(string memberType);
    }
}
