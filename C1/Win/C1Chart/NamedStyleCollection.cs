/*
 * Holds NamedStyle wrappers and converts between them and a style context. SetStyles fills the
 * list from the live context; GetStyles rebuilds the context in two passes, first creating and
 * filling every named style and then linking parents, so a parent may appear after its child. The
 * context is the owning chart's when attached, otherwise a private one.
 */
using System;
using System.Collections;

using C1.Util.Styles;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart 
{
    internal class NamedStyleCollection : CollectionBase
    {
        baseStyleContext m_styleContext;

        C1Chart m_owner = null;

        public NamedStyleCollection()
        {
            m_styleContext = new baseStyleContext();
        }

        /// <summary>
        /// No private context is made here; StyleContext reads the chart's.
        /// </summary>
        public NamedStyleCollection(C1Chart owner)
        {
            m_owner = owner;
        }

        /// <summary>
        /// A fresh empty private context means later GetStyles calls fill it rather than the
        /// chart's.
        /// </summary>
        internal void detachFromChart()
        {
            m_owner = null;

            m_styleContext = new baseStyleContext();
        }

        public baseStyleContext StyleContext
        {
            get
            {
                if (m_owner == null)
                    return m_styleContext;
                else
                    return m_owner.StyleContext;
            }
        }

        string baseStyleName = String.Empty;

        /// <summary>
        /// Linear search returning the first match by Name, or null.
        /// </summary>
        public NamedStyle this[string name]
        {
            get 
            {
                foreach (NamedStyle ns in List)
                    if (ns.Name==name)
                        return ns;

                return null;
            }

        }

        public void SetStyles()
        {
            Clear();
			foreach (C1.Util.Styles.Style style in StyleContext.GetStyles())
                List.Add(new NamedStyle(style.GetName(), style));
        }

        public baseStyleContext GetStyles()
        {
			foreach (NamedStyle nstyle in this)
            {
                if (nstyle != null && nstyle.Name != null && nstyle.Name.Length > 0)
                {
					C1.Util.Styles.Style style = StyleContext.AddStyle(nstyle.Name);
                    nstyle.populateStyle(nstyle.StyleData, style);
                }
            }
			// Parents are linked only after all styles exist, so GetStyle can find any parent;
			// links are made without change events.
			foreach (NamedStyle nstyle in this)
            {
                if (nstyle != null && nstyle.ParentName != null && nstyle.ParentName.Length > 0)
                {
					C1.Util.Styles.Style st1 = StyleContext.GetStyle(nstyle.Name);
					C1.Util.Styles.Style st2 = StyleContext.GetStyle(nstyle.ParentName);
                    st1.SetParent(st2, false);
                }
            }
            return StyleContext;
        }
    }
}
