/*
 * Keeps a named set of display attributes that takes any value it does not set from its parent
 * chain and finally from the context's base style. Each style's own values sit in a Hashtable
 * keyed by attribute name, and GetAttribute resolves a name by checking that table, then the
 * parent, then the base style. Changes that notify raise StyleChanged on the style itself and then
 * pass the same event data to the owning StyleContext. All drawing and measuring is passed to the
 * context with this style as an argument, so the context reads the resolved attributes to lay out
 * content.
 */
using System;
using System.Collections;
using System.Drawing;

namespace C1.Util.Styles
{
    public class Style
    {
        /// <summary>
        /// Owning context, set by both constructors; it supplies the base style, receives forwarded
        /// change events and does all rendering.
        /// </summary>
        internal StyleContext m_Context;
        internal string m_Name;
        internal Style m_Parent;
        /// <summary>
        /// Holds only values set on this style itself; inherited values are never copied in here.
        /// </summary>
        internal Hashtable m_Atts;

        /// <summary>
        /// The name must be non-empty and not already known to the context, and a parent must come
        /// from the same context; any failure throws ArgumentException.
        /// </summary>
        public Style(StyleContext context, string name, Style parent)
        {
            if (context == null)
                throw new ArgumentException("Invalid context");
            if (name == null || name.Length == 0 || context.HasStyle(name))
                throw new ArgumentException("Invalid name");
            // The casts to object force a reference comparison rather than any overloaded
            // equality.
            if (parent != null && (object)parent.GetContext() != (object)context)
                throw new ArgumentException("Invalid parent style");

            m_Context = context;
            m_Atts = new Hashtable();
            m_Name = name;
            m_Parent = parent;
        }

        /// <summary>
        /// Used by Clone and DeepClone: it skips all validation and gives an empty name, so copies
        /// never clash with the context's HasStyle check.
        /// </summary>
        private Style(StyleContext context, Style parent)
        {
            m_Context = context;
            m_Atts = new Hashtable();
            m_Name = "";
            m_Parent = parent;
        }

        public event StyleEventHandler StyleChanged;

        /// <summary>
        /// Subscribers on this instance hear first, then the context, so context listeners see
        /// changes to every style that uses this path.
        /// </summary>
        public virtual void OnStyleChanged(StyleEventArgs e)
        {
            if (StyleChanged != null)
                StyleChanged(this, e);
            m_Context.OnStyleChanged(e);
        }

        /// <summary>
        /// Old and new values are both null for removals and for Clear.
        /// </summary>
        public virtual void NotifyChange(string attName, object oldValue, object newValue)
        {
            StyleEventArgs args = new StyleEventArgs(this, attName, oldValue, newValue);
            OnStyleChanged(args);
        }

        public string GetName()
        {
            return m_Name;
        }

        public Style GetParent()
        {
            return m_Parent;
        }

        /// <summary>
        /// A call with the current parent does nothing; passing the context's base style stores
        /// null, because GetAttribute already falls back to the base style when there is no parent,
        /// so GetParent then returns null.
        /// </summary>
        public void SetParent(Style parent, bool notify)
        {
            if ((object)parent == (object)m_Parent)
                return;
            if ((object)parent == (object)m_Context.GetBaseStyle())
                parent = null;

            object oldParent = m_Parent;
            m_Parent = parent;
            // Callers that wire parents in bulk pass false to avoid a change event per link.
            if (notify)
                NotifyChange("Parent", oldParent, m_Parent);
        }

        public void SetParent(Style parent)
        {
            SetParent(parent, true);
        }

        public StyleContext GetContext()
        {
            return m_Context;
        }

        /// <summary>
        /// The base style's value for the name does two jobs: a null result rejects unknown names,
        /// and its runtime type is the template, so the new value must be that type or derived from
        /// it. A null attVal fails at GetType, so RemoveAttribute is the way to unset a value.
        /// </summary>
        public void SetAttribute(string name, object attVal)
        {
            object baseVal = m_Context.GetBaseStyle().GetAttribute(name);
            if (baseVal == null)
                throw new ArgumentException("Invalid attribute name");
            if (!baseVal.GetType().IsAssignableFrom(attVal.GetType()))
                throw new ArgumentException("Incompatible attribute value for '" + name + "'");

            // Hashtable returns null for a missing key, so oldVal is null when the value was only
            // inherited.
            object oldVal = m_Atts[name];
            m_Atts[name] = attVal;
            NotifyChange(name, oldVal, attVal);
        }

        public void SetAttribute(StyleAttributesEnum sa, object attVal)
        {
            SetAttribute(sa.ToString(), attVal);
        }

        /// <summary>
        /// A null own value counts as unset; the final step reads the base style's table directly,
        /// which ends the walk without recursing.
        /// </summary>
        public object GetAttribute(string name)
        {
            object val = m_Atts[name];
            if (val != null)
                return val;
            if (m_Parent != null)
                return m_Parent.GetAttribute(name);
            return m_Context.GetBaseStyle().m_Atts[name];
        }

        public object GetAttribute(StyleAttributesEnum sa)
        {
            return GetAttribute(sa.ToString());
        }

        /// <summary>
        /// Reports only values set on this style, not inherited ones.
        /// </summary>
        public bool HasAttribute(string name)
        {
            return m_Atts.Contains(name);
        }

        public bool HasAttribute(StyleAttributesEnum sa)
        {
            return HasAttribute(sa.ToString());
        }

        /// <summary>
        /// Raises a change even when the name was not present.
        /// </summary>
        public void RemoveAttribute(string name)
        {
            m_Atts.Remove(name);
            NotifyChange(name, null, null);
        }

        public void RemoveAttribute(StyleAttributesEnum sa)
        {
            RemoveAttribute(sa.ToString());
        }

        /// <summary>
        /// One event with the name "clear" stands for all removed attributes; ClearQuietly does the
        /// same removal without any event.
        /// </summary>
        public void Clear()
        {
            m_Atts.Clear();
            NotifyChange("clear", null, null);
        }

        public void ClearQuietly()
        {
            m_Atts.Clear();
        }

        /// <summary>
        /// Returns the style's own values only, without their names.
        /// </summary>
        public ICollection GetAttributes()
        {
            return m_Atts.Values;
        }

        /// <summary>
        /// Returns the number of own attributes, not a flag.
        /// </summary>
        public int HasAttributes()
        {
            return m_Atts.Count;
        }

        /// <summary>
        /// Shallow copy: same parent, a new table holding the same value objects, an empty name and
        /// no event subscribers.
        /// </summary>
        public Style Clone()
        {
            Style copy = new Style(m_Context, m_Parent);
            copy.m_Atts = (Hashtable)m_Atts.Clone();
            return copy;
        }

        /// <summary>
        /// Flattens the chain: for every name the base style holds, the resolved value is stored on
        /// a parentless copy, so the copy no longer follows later changes to former parents.
        /// </summary>
        public Style DeepClone()
        {
            Style copy = new Style(m_Context, (Style)null);
            foreach (string key in m_Context.GetBaseStyle().m_Atts.Keys)
                copy.m_Atts[key] = GetAttribute(key);
            return copy;
        }

        /// <summary>
        /// Overwrites matching names on s with this style's own values; it writes the table
        /// directly, so there is no type check and no change event on s.
        /// </summary>
        public void ApplySpecializedAttributes(Style s)
        {
            if (m_Atts.Count > 0)
            {
                foreach (object key in m_Atts.Keys)
                    s.m_Atts[key] = m_Atts[key];
            }
        }

        internal int half(int num)
        {
            return m_Context.half(num);
        }

        /// <summary>
        /// Each Render overload passes this style to the matching context method, which reads the
        /// resolved attributes.
        /// </summary>
        public void Render(Graphics g, Rectangle r, string str)
        {
            m_Context.Render(this, g, r, str);
        }

        public void Render(Graphics g, Rectangle r, Image img)
        {
            m_Context.Render(this, g, r, img);
        }

        public void Render(Graphics g, Rectangle r, string str, Image img)
        {
            m_Context.Render(this, g, r, str, img);
        }

        public void Render(Graphics g, Rectangle r, string str, Image img, bool renderBorder)
        {
            m_Context.Render(this, g, r, str, img, renderBorder);
        }

        public void RenderContent(Graphics g, Rectangle r, string str, Image img)
        {
            m_Context.RenderContent(this, g, r, str, img);
        }

        public void RenderBorder(Graphics g, Rectangle r)
        {
            m_Context.RenderBorder(this, g, r);
        }

        public virtual int GetWidth(Graphics g, string str, Image img)
        {
            return m_Context.GetWidth(this, g, str, img);
        }

        /// <summary>
        /// Overloads without a string or image pass an explicitly typed null so the context's
        /// overload is chosen by type.
        /// </summary>
        public virtual int GetWidth(Graphics g, string str)
        {
            return m_Context.GetWidth(this, g, str, (Image)null);
        }

        public virtual int GetWidth(Graphics g, Image img)
        {
            return m_Context.GetWidth(this, g, (string)null, img);
        }

        public virtual int GetWidth(Graphics g, int height, string str, Image img)
        {
            return m_Context.GetWidth(this, g, height, str, img);
        }

        public virtual int GetWidth(Graphics g, int height, string str)
        {
            return m_Context.GetWidth(this, g, height, str, (Image)null);
        }

        public virtual int GetWidth(Graphics g, int height, Image img)
        {
            return m_Context.GetWidth(this, g, height, (string)null, img);
        }

        public virtual int GetHeight(Graphics g, int wid, string str, Image img)
        {
            return m_Context.GetHeight(this, g, wid, str, img);
        }

        public virtual int GetHeight(Graphics g, int wid, string str)
        {
            return m_Context.GetHeight(this, g, wid, str, null);
        }

        public virtual int GetHeight(Graphics g, int wid, Image img)
        {
            return m_Context.GetHeight(this, g, wid, null, img);
        }

        public virtual SizeF GetSize(Graphics g, SizeF sz, string str, Image img)
        {
            return m_Context.GetSize(this, g, sz, str, img);
        }

        public virtual SizeF GetSize(Graphics g, SizeF sz, string str)
        {
            return m_Context.GetSize(this, g, sz, str, null);
        }

        public virtual SizeF GetSize(Graphics g, SizeF sz, Image img)
        {
            return m_Context.GetSize(this, g, sz, null, img);
        }

        public virtual int GetContentWidth(Graphics g, string str, Image img)
        {
            return m_Context.GetContentWidth(this, g, str, img);
        }

        public virtual int GetContentWidth(Graphics g, int height, string str, Image img)
        {
            return m_Context.GetContentWidth(this, g, height, str, img);
        }

        public virtual int GetContentHeight(Graphics g, int wid, string str, Image img)
        {
            return m_Context.GetContentHeight(this, g, wid, str, img);
        }

        public virtual SizeF GetContentSize(Graphics g, SizeF sz, string str, Image img)
        {
            return m_Context.GetContentSize(this, g, sz, str, img);
        }

        public virtual Rectangle GetInnermostRect(Rectangle r)
        {
            return m_Context.GetInnermostRect(this, r);
        }

        /// <summary>
        /// Only Far maps to Far; Near, Center or any other alignment comes back as Near, so this
        /// method never returns a centred value.
        /// </summary>
        public virtual AlignHorzEnum GetGeneralAlignment(string str)
        {
            StringAlignment alignment = m_Context._getGeneralAlignment(str);
            if (alignment == StringAlignment.Far)
                return AlignHorzEnum.Far;
            return AlignHorzEnum.Near;
        }

        public override string ToString()
        {
            return "{Style: " + GetName() + "}";
        }
    }
}
