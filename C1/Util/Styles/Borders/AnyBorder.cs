using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.C1Chart;

namespace C1.Util.Styles.Borders {
    /// <summary>
    /// AnyBorder is a helper class that will create any border object in this palette
    /// </summary>
    public class AnyBorder {
        /// <summary>
        /// creates any border object in this palette.  Ignores color and thickness if the border
        /// does not use them.
        /// </summary>
        public static Border Create(BorderStyleEnum style, Color color, int thickness) {
            switch (style) {
                default:
                case BorderStyleEnum.Solid: return new Border(color, thickness); 
                case BorderStyleEnum.NotSet:
                case BorderStyleEnum.None: return new Border(BorderStyleEnum.None, color, thickness);
                case BorderStyleEnum.Empty: return new BorderEmpty(color, thickness);
                case BorderStyleEnum.Raised: return new BorderRaised(color, thickness);
                case BorderStyleEnum.Inset: return new BorderInset(color, thickness);
                case BorderStyleEnum.RaisedBevel: return new BorderRaisedBevel(color, thickness);
                case BorderStyleEnum.InsetBevel: return new BorderInsetBevel(color, thickness);
                case BorderStyleEnum.Groove: return new BorderGroove(color, thickness);
                case BorderStyleEnum.Fillet: return new BorderFillet(color, thickness);
                case BorderStyleEnum.Double: return new BorderDouble(color, thickness);
                case BorderStyleEnum.Dashed: return new BorderDashed(color, thickness);
            }
        }

        // convert an old style border ("Border", the base class) to the given style.
        public static Border NewStyleFromOldStyle(BorderStyleEnum bs, Border oldBorder) {
            return Create(bs, oldBorder.Color, oldBorder.Thickness);
        }
    }
}
