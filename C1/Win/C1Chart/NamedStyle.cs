/*
 * Stores one style as plain strings for XML serialization: its name, its parent's name and an
 * encoded list of its own attributes. An instance built from a live Style reads those strings
 * straight from it each time; an instance filled from XML stores whatever the setters receive.
 * buildString encodes attributes as "Key=Value;" pairs, and populateStyle parses that text back
 * into a Style through SetAttribute. Values go through CFTools' invariant-culture conversions,
 * brushes are written as their colours, and borders as comma-separated style, colour and
 * thickness.
 */
using System;
using System.IO;
using System.Collections;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing;

using C1.Util.Styles;
using C1.Util.Styles.Borders;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
    internal class NamedStyle
    {
        /// <summary>
        /// Live style being saved; null in an instance created from serialized data, where the
        /// string fields are used instead.
        /// </summary>
        private C1.Util.Styles.Style m_style;
        private string m_name = string.Empty;
        private string m_parentName = string.Empty;
        private string m_styleData = string.Empty;
        private string m_borderData = string.Empty;

        /// <summary>
        /// Leaves m_style null, so every property returns its stored string.
        /// </summary>
        public NamedStyle()
        {
        }

        public NamedStyle(string name, C1.Util.Styles.Style style)
        {
            m_name = name;
            m_style = style;
        }

        /// <summary>
        /// The getter prefers the wrapped style's name over m_name whenever a style is present.
        /// </summary>
        [XmlAttribute]
        public string Name
        {
            get
            {
                if (m_style != null)
                    return m_style.GetName();
                else
                    return m_name;
            }
            set
            {
                m_name = value;
            }
        }
 
        /// <summary>
        /// Empty when there is no parent; the DefaultValue lets the XML serializer leave the
        /// attribute out in that case.
        /// </summary>
        [XmlAttribute, DefaultValue("")]
        public string ParentName
        {
            get
            {
                if (m_style != null && m_style.GetParent() != null)
                    return m_style.GetParent().GetName();
                else
                    return m_parentName;
            }
            set
            {
                m_parentName = value;
            }
        }

        /// <summary>
        /// Re-encodes the wrapped style on every read, so it reflects the style's current own
        /// attributes.
        /// </summary>
        [XmlAttribute, DefaultValue("")]
        public string StyleData
        {
            get
            {
                if (m_style != null)
                    return buildString(m_style);
                else
                    return m_styleData;
            }
            set
            {
                m_styleData = value;
            }
        }

        /// <summary>
        /// Returns an empty string for anything that is not a Border; otherwise style, colour and
        /// thickness joined by commas, and the colour text itself may hold commas.
        /// </summary>
        internal string buildBorder(Object val)
        {
            C1.Util.Styles.Borders.Border val2 = null;
            string s = string.Empty;

            if (val is C1.Util.Styles.Borders.Border)
                val2 = (C1.Util.Styles.Borders.Border)val;

            if (val2 != null)
            {
                s = toString(val2.BorderStyle);
                s += "," + toString(val2.Color);
                s += "," + toString(val2.Thickness);
            }

            return s;
        }

        /// <summary>
        /// Accepts exactly seventeen names; any other key throws ArgumentException, which aborts
        /// both encoding and parsing.
        /// </summary>
        internal StyleAttributesEnum stringToStyleAttributes(string s)
        {
            switch (s)
            {
                case "AlignHorz": return StyleAttributesEnum.AlignHorz;
                case "AlignImage": return StyleAttributesEnum.AlignImage;
                case "AlignVert": return StyleAttributesEnum.AlignVert;
                case "BackColor": return StyleAttributesEnum.BackColor;
                case "BackColor2": return StyleAttributesEnum.BackColor2;
                case "Border": return StyleAttributesEnum.Border;
                case "Font": return StyleAttributesEnum.Font;
                case "ForeColor": return StyleAttributesEnum.ForeColor;
                case "GradientStyle": return StyleAttributesEnum.GradientStyle;
                case "HatchStyle": return StyleAttributesEnum.HatchStyle;
                case "Margins": return StyleAttributesEnum.Margins;
                case "Opaque": return StyleAttributesEnum.Opaque;
                case "Padding": return StyleAttributesEnum.Padding;
                case "Rotation": return StyleAttributesEnum.Rotation;
                case "Spacing": return StyleAttributesEnum.Spacing;
                case "Trimming": return StyleAttributesEnum.Trimming;
                case "Wrap": return StyleAttributesEnum.Wrap;
            }
            throw (new System.ArgumentException());
        }

        /// <summary>
        /// Only the style's own table is written, so inherited values are recovered through
        /// ParentName instead; Hashtable gives no fixed order, so pair order can vary between
        /// saves.
        /// </summary>
        internal string buildString(C1.Util.Styles.Style style)
        {
            string s = "";

            IDictionaryEnumerator x = style.m_Atts.GetEnumerator();
	    while (x.MoveNext())
            {
                string sKey = toString(x.Key);
                Object oValue = x.Value;

                // Resolving the key first makes an unknown attribute throw before its value is
                // converted.
                StyleAttributesEnum saType = stringToStyleAttributes(sKey);

                if (saType == StyleAttributesEnum.Border)
                    oValue = buildBorder(oValue);
                else if (oValue.GetType().Equals(typeof(SolidBrush)))
                {
                    SolidBrush sb = (SolidBrush)oValue;

                    oValue = sb.Color;

                    // For the wrapper named "Control.default", a BackColor equal to
                    // SystemColors.Control or a ForeColor equal to SystemColors.ControlText is
                    // left out of the text entirely.
                    if (m_name == "Control.default") 
                        if (saType == StyleAttributesEnum.BackColor && sb.Color == SystemColors.Control ||
                            saType == StyleAttributesEnum.ForeColor && sb.Color == SystemColors.ControlText)
                            continue;

                }

                string sValue = toString(oValue);
                // Each pair must end in ';' and its value must not contain one, since
                // populateStyle cuts each pair at the first semicolon.
                s += sKey + "=" + sValue + ";";
            }

            return s;
        }
        
        /// <summary>
        /// The colour is rebuilt from every middle part: "Solid,Red,2" gives three parts and colour
        /// "Red", while "Solid,10, 20, 30,2" gives five parts, colour "10, 20, 30" and thickness 2.
        /// Fewer than two parts makes moos[1] throw.
        /// </summary>
        internal object createBorder(string str)
        {
            char[] delim = {','};
            string[] moos = str.Split(delim);

            BorderStyleEnum styleVal;
            styleVal = (BorderStyleEnum)fromString(moos[0], typeof(BorderStyleEnum));

            string colorVal = moos[1];

            if (moos.Length > 3)
                for (int i=2; i<moos.Length-1; i++) colorVal += ","+moos[i];

            Color colorVal2 = (Color)fromString(colorVal, typeof(Color));
            int sizeVal = (int)fromString(moos[moos.Length-1], typeof(int));

            C1.Util.Styles.Borders.Border bd = AnyBorder.Create((C1.Util.Styles.Borders.BorderStyleEnum)styleVal, colorVal2, sizeVal);

            return bd;
        }

        /// <summary>
        /// Each pass takes the key up to the first '=' and the value up to the first ';', then
        /// drops everything through that ';'. For "Opaque=True;Spacing=2;" the first pass reads
        /// Opaque and "True", leaving "Spacing=2;", and the second reads Spacing and "2", leaving
        /// an empty body. A pair with no ';' makes IndexOf return -1 and Substring throw.
        /// </summary>
        internal void populateStyle(string body, C1.Util.Styles.Style style)
        {
            while (body.Length > 0)
            {
                int eqIndex = body.IndexOf('=');
                string sAtt = body.Substring(0, eqIndex);
                int semiIndex = body.IndexOf(';');
                string sStr = body.Substring(eqIndex + 1, semiIndex - eqIndex - 1);

                body = body.Substring(semiIndex + 1);

                StyleAttributesEnum saType = stringToStyleAttributes(sAtt);

                Object oVal = null;

                switch (saType)
                {
                    case StyleAttributesEnum.BackColor:
                        // BackColor and ForeColor are stored as brushes, matching how buildString
                        // unwraps them; BackColor2 stays a bare Color.
                        oVal = new SolidBrush((Color)fromString(sStr, typeof(Color)));
                        break;
                    case StyleAttributesEnum.ForeColor:
                        oVal = new SolidBrush((Color)fromString(sStr, typeof(Color)));
                        break;
                    case StyleAttributesEnum.Opaque:
                        oVal = fromString(sStr, typeof(bool)); 
                        break;
                    case StyleAttributesEnum.Font:
                        oVal = fromString(sStr, typeof(Font));
                        break;
                    case StyleAttributesEnum.Wrap:
                        oVal = fromString(sStr, typeof(bool));
                        break;
                    case StyleAttributesEnum.Margins:
                        oVal = fromString(sStr, typeof(Margins));
                        break;
                    case StyleAttributesEnum.Padding:
                        oVal = fromString(sStr, typeof(Margins));
                        break;
                    case StyleAttributesEnum.Border:
                        oVal = createBorder(sStr);
                        break;
                    case StyleAttributesEnum.AlignHorz:
                        oVal = fromString(sStr, typeof(C1.Util.Styles.AlignHorzEnum));
                        break;
                    case StyleAttributesEnum.AlignVert:
                        oVal = fromString(sStr, typeof(C1.Util.Styles.AlignVertEnum));
                        break;
                    case StyleAttributesEnum.AlignImage:
                        oVal = fromString(sStr, typeof(C1.Util.Styles.AlignImageEnum));
                        break;
                    case StyleAttributesEnum.Spacing:
                        oVal = fromString(sStr, typeof(int));
                        break;
                    case StyleAttributesEnum.Rotation:
                        oVal = fromString(sStr, typeof(C1.Util.Styles.RotationEnum));
                        break;
                    case StyleAttributesEnum.BackColor2:
                        oVal = fromString(sStr, typeof(Color));
                        break;
                    case StyleAttributesEnum.GradientStyle:
                        oVal = fromString(sStr, typeof(C1.Util.Styles.GradientStyleEnum));
                        break;
                    case StyleAttributesEnum.HatchStyle:
                        oVal = fromString(sStr, typeof(HatchStyleEnum));
                        break;
                }
                // Trimming has no case above and fromString can return null, so those values are
                // skipped; the rest still pass SetAttribute's checks and raise change events.
                if (oVal != null)
                    style.SetAttribute(saType, oVal);
            }

        }

        /// <summary>
        /// Simple types use invariant-culture text, so saved data reads back the same under any
        /// current culture.
        /// </summary>
        internal string toString(object o)
        {
            if (CFTools.IsSimpleType(o))
                return CFTools.ConvertToInvariantString(o);
            else
                return o.ToString();
        }

        /// <summary>
        /// Returns null for types CFTools does not treat as simple, and populateStyle then leaves
        /// that attribute unset.
        /// </summary>
        internal object fromString(string s, Type type)
        {
            if (CFTools.IsSimpleType(type))
                return CFTools.ConvertFromInvariantString(type, s);
            else
                return null;
        }

    }
}
