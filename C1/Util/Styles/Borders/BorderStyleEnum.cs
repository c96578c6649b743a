using System;

namespace C1.Util.Styles.Borders {
    /// <summary>
    /// Style designators for borders.
    /// </summary>
    public enum BorderStyleEnum {
        /// <summary>
        /// Styling not set.
        /// </summary>
        NotSet = 0, 
        /// <summary>
        /// Same as border with zero thickness
        /// </summary>
        None = 1,
        /// <summary>
        /// Empty border, which leaves blank space
        /// (used for the gaps in BorderMulti).
        /// </summary>
        Empty = 2,
        /// <summary>
        /// Border
        /// </summary>
        Solid = 3,  // Border
        /// <summary>
        /// Raised
        /// </summary>
        Raised = 4, // color, with shading effects
        /// <summary>
        /// Inset
        /// </summary>
        Inset = 5,  // color, with shading effects
        /// <summary>
        /// RaisedBevel
        /// </summary>
        RaisedBevel = 6,
        /// <summary>
        /// Inset Bevel
        /// </summary>
        InsetBevel = 7,
        /// <summary>
        /// Groove
        /// </summary>
        Groove = 8,
        /// <summary>
        /// Fillet
        /// </summary>
        Fillet = 9,
        /// <summary>
        /// Double
        /// </summary>
        Double = 10,
        /// <summary>
        /// Dashed
        /// </summary>
        Dashed = 11
    }

}
