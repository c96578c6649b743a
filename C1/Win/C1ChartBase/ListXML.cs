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
}
