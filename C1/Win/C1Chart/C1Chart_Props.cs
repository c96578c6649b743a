using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Drawing;
using System.Xml;

namespace C1.Win.C1Chart
{
    /// <summary>
    /// Represents a line style.
    /// </summary>
    public class ChartLineStyle {
        internal LinePatternEnum m_pattern;
        internal int m_thickness = 1;
        internal Color m_color = Color.Empty;
        internal bool m_colorModified = false;

        internal iNotifyChanges m_notify;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Win.C1Chart.ChartLineStyle"/> class.
        /// </summary>
        public ChartLineStyle() {
        }

        internal ChartLineStyle(iNotifyChanges notify) {
            m_notify = notify;
        }

        internal void setNotifyChanges(iNotifyChanges notify) {
            m_notify = notify;
        }

        internal virtual void NotifyChanges() {
            if(m_notify != null) {
                m_notify.NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the thickness of lines.
        /// </summary>
        [ DefaultValue(1), XmlAttribute]
        public int Thickness
        {
            get{return m_thickness;}
            set{ if(m_thickness != value) { 
					if(value < 0)
						value=0;
					m_thickness = value;
					NotifyChanges();
				}}
        }

        /// <summary>
        /// Gets or sets the color of the line.
        /// </summary>
        [XmlAttribute]
        public virtual Color Color {
            get{ return m_color ; }
            set{
                m_colorModified = true;
                if(m_color != value) { 
                    m_color = value;
                    NotifyChanges();
                }
            }
        }
        /// <summary>
        /// Gets or sets the line pattern.
        /// </summary>
         [ DefaultValue(LinePatternEnum.Solid)]
        [XmlAttribute]
        public virtual LinePatternEnum Pattern {
            get {
                return m_pattern;
            }
            set {
                if(m_pattern != value){
                    m_pattern = value; 
                    NotifyChanges();
                }
            }
        }
        internal virtual Pen _createPen(bool transIfNull) {
            Pen p = null;
            if(m_pattern.Equals(LinePatternEnum.None)) {
                if(transIfNull) {
                    p = new Pen(Color.Transparent);
                }
            } else {
                p = new Pen(m_color, m_thickness);
                p.DashStyle = (System.Drawing.Drawing2D.DashStyle)m_pattern;
            }
            return p;
        }

        internal virtual Pen _createPen() {
            return _createPen(false);
        }

        internal virtual C1ChartBase.CFPen _createCFPen(bool transIfNull) {
            C1ChartBase.CFPen p = null;
            if(m_pattern.Equals(LinePatternEnum.None)) {
                if(transIfNull) {
                    p = new C1ChartBase.CFPen(Color.Transparent);
                }
            } else {
                p = new C1ChartBase.CFPen(m_color, m_thickness);
                p.DashStyle = (C1ChartBase.DashStyle)m_pattern;
            }
            return p;
        }

        internal virtual C1ChartBase.CFPen _createCFPen(Bitmap bm) {
            C1ChartBase.CFPen p = _createCFPen(false);
            if(p != null){
                p.Bitmap = bm;
            }
            return p;
        }

        /// <summary>
        /// Overrides the ToString.
        /// </summary>
        /// <returns>A string that represents the line style.</returns>
        public override string ToString()
        {
            return m_pattern.ToString() + ", " + m_color.ToString() + ", " + m_thickness.ToString() + " pixel";
        }
    }

	/// <summary>
	/// Represents the grid style.
	/// </summary>
    public class ChartGridStyle : ChartLineStyle {
        internal bool m_visible = false;
        internal bool m_autoSpace = true;
        internal double m_spacing=0; // manual space

		/// <summary>
		/// Initializes a new instance of the <see cref="C1.Win.C1Chart.ChartGridStyle"/> class.
		/// </summary>
        public ChartGridStyle() {
            setDefaults();
        }

        internal ChartGridStyle(iNotifyChanges notify)
            : base(notify)
        {
            setDefaults();
        }

        private void setDefaults() {
            m_pattern = LinePatternEnum.Dash;
            m_color = Color.LightGray;
            m_thickness = 1;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the grid is displayed.
        /// </summary>
        [ DefaultValue(false),XmlAttribute]
        public bool Visible
        {
            get{return m_visible;}
            set{m_visible = value;NotifyChanges();}
        }

        /// <summary>
        /// Gets or sets the grid line spacing in pixel.
        /// </summary>
        [ DefaultValue(0d),XmlAttribute]
        public double Spacing
        {
            get{return m_spacing;}
            set{ if(value!=m_spacing){
                    m_spacing = value;
                    if(m_notify != null)
                        m_autoSpace = false;
                    NotifyChanges();
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to draw the grid lines when space between lines is larger than 2 pixels.
        /// </summary>
        [ DefaultValue(true),XmlAttribute]
        public bool AutoSpace
        {
            get { return m_autoSpace; }
            set { m_autoSpace = value; NotifyChanges(); }
        }

        /// <summary>
        /// Gets or sets the color of the line.
        /// </summary>
        [XmlAttribute]
        public override Color Color {
            get {
                return base.Color;
            }
            set {
                base.Color = value;
            }
        }
        /// <summary>
        /// Serializes the <see cref="P:C1.Win.C1Chart.ChartGridStyle.Color"/> property at design time.
        /// </summary>
        /// <returns><see langword="true"/> if the Color is different from light gray; otherwise, <see langword="false"/>.</returns>
        [ EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeColor() {
           return !(Color.Equals(Color.LightGray));
        }
		/// <summary>
		/// Resets the <see cref="P:C1.Win.C1Chart.ChartGridStyle.Color"/> to the default value.
		/// </summary>
        [ EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetColor() {
            Color = Color.LightGray;
        }

        /// <summary>
        /// Gets or sets the pattern.
        /// </summary>
        [  DefaultValue(LinePatternEnum.Dash), XmlAttribute]
        public override LinePatternEnum Pattern {
            get {
                return base.Pattern;
            }
            set {
                base.Pattern = value;
            }
        }
        
        internal override Pen _createPen() {
            if(m_visible)
                return base._createPen();
            return null;
        }

        /// <summary>
        /// Overrides the ToString.
        /// </summary>
        /// <returns>A string that represents the grid style.</returns>
        public override string ToString()
        {
            string str=string.Empty;
            if(m_autoSpace) str="AutoSpace";
            else str = "ManualSpacing";
            str += ","+base.ToString();
            str += ",Spacing="+m_spacing.ToString()+",";
            if(!m_visible)
                str+=" Not ";
            str += "Visible";
            return str;
        }

        internal bool IsDefault() {
            if(m_color != Color.LightGray) return false;
            if(m_pattern != LinePatternEnum.Dash) return false;
            if(!m_autoSpace) return false;
            if(m_spacing!=0) return false;
            if(m_visible) return false;
            if(m_thickness!=1) return false;

            return true;
        }

        #region TypeConverter

        /// <summary>
        /// Converts a ChartGridStyle object from one data type to another and back using 
        /// a string representation.
        /// </summary>
        public class TypeConverter : C1ChartBase.c1ChartToStringTypeConverter
        {
            // Overrides the converter method.
            protected override object ObjFromString(object obj, string str)
            {
                ChartGridStyle style = new ChartGridStyle();
                return base.ObjFromString(style,str);
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents a value label.
    /// </summary>
    public class ValueLabel {
        private double m_value;
        private string m_text = string.Empty;

        internal iNotifyChanges m_owner;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Win.C1Chart.ValueLabel"/> class.
        /// </summary>
        public ValueLabel() 
        {
        }
        internal ValueLabel(iNotifyChanges owner) 
        {
            m_owner = owner;
        }

		/// <summary>
		/// Notifies the changes to the owner.
		/// </summary>
        public void NotifyChanges() {
            if(m_owner!=null) {
                m_owner.NotifyChanges();
            }
        }

        internal void setOwner(iNotifyChanges owner) {
            m_owner = owner;
        }

        internal double doubleVal
        {
            get {return m_value;}
        }

        static DateTime maxEditorDate = new DateTime(9998,12,31);

        internal bool isEqual(double testval) {
            if(Double.IsInfinity(testval) || Double.IsNaN(testval))
                return false;
            return m_value.Equals(testval);
        }

        /// <summary>
        /// Gets or sets the text associated with the label at the value.
        /// </summary>
        [ XmlAttribute,DefaultValue("")]
        public string Text {
            get { return m_text; }
            set { m_text = value; NotifyChanges(); }
        }

        /// <summary>
        /// Gets or sets the value associated with the label.
        /// </summary>
        [XmlAttribute,EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(0d)]
        public double Value {
            get { return m_value; }
            set { m_value = value; NotifyChanges(); }
        }

        /// <summary>
        /// Gets or sets the value associated with the label as a double value.
        /// </summary>
        [XmlAttribute,C1ChartBase.DesignerSerializationVisibilityAttribute(C1ChartBase.DesignerSerializationVisibility.Hidden)]
        public double NumericValue { // xml serialization
            get { return m_value; }
            set { m_value = value; NotifyChanges(); }
        }
        
        /// <summary>
        /// Gets or sets the value associated with the label as a date.
        /// </summary>
        [C1ChartBase.DesignerSerializationVisibilityAttribute(C1ChartBase.DesignerSerializationVisibility.Hidden)]
        public DateTime DateTimeValue {
            get {
                C1ChartDataConverter conv = new C1ChartDataConverter(m_value);
                if ( conv.DateVal >= maxEditorDate )
                    return maxEditorDate;
                return conv.DateVal;
            }
            set { // no need to track the changes here
                C1ChartDataConverter conv = new C1ChartDataConverter(value);
                m_value = conv.DoubleVal;
            }
        }
             
        /// <summary>
        /// Overrides the ToString.
        /// </summary>
        /// <returns>A string that represents the label.</returns>
        public override string ToString()
        {
            string str = m_value.ToString();
            if(m_text != null && m_text.Length > 0) {
                str += "," + m_text;
            }
            return str;
        }

        internal object Clone() {
            ValueLabel newlabel = new ValueLabel();
            newlabel.m_text = m_text;
            newlabel.m_value = m_value;
            return newlabel;
        }
        
    }

    /// <summary>
    /// Represents a collection of ValueLabels.
    /// </summary>
    public class ValueLabelsCollection : System.Collections.CollectionBase {
        private iNotifyChanges m_owner;

        private string[] m_labs;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Win.C1Chart.ValueLabelsCollection"/> class.
        /// </summary>
        public ValueLabelsCollection() 
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Win.C1Chart.ValueLabelsCollection"/> class with an owner.
        /// </summary>
        public ValueLabelsCollection(iNotifyChanges owner) 
        {
            m_owner = owner;
        }

        /// <summary>
        /// Notifies the changes to the owner.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void NotifyChanges() {
            if(m_owner!=null) {
                m_owner.NotifyChanges();
            }
        }

        internal void fromOther(ValueLabelsCollection other) {
            if (other != null)
            {
                foreach (ValueLabel item in other)
                {
                    Add(item.doubleVal, item.Text);
                }
            }
        }

        internal double[] getSortedDataValues(double fmin, double fmax) {
            int i,len=Count;
            double[] vals = (double[])Array.CreateInstance(typeof(double),len);
            string[] sts = (string[])Array.CreateInstance(typeof(string),len);

            // fill arrays
            for(i=0;i<len;i++) {
                ValueLabel vl = this[i];
                vals[i] = vl.doubleVal;
                sts[i] = vl.Text;
            }
            Array.Sort(vals,sts);

            int ndup = 0;
            if(vals.Length>0) {
                if(vals[0]<fmin || vals[0]>fmax)
                    ndup++;
            }
            for(i=1;i<len;i++) {
                if(vals[i] == vals[i-1] || vals[i]<fmin || vals[i]>fmax)
                    ndup++;
            }
            if(ndup>0) { // remove the duplicates
                ndup = (len-ndup);
                double[] nvals = (double[])Array.CreateInstance(typeof(double),ndup);
                string[] nsts = (string[])Array.CreateInstance(typeof(string),ndup);
                for(i=0;i<len;i++) {  // clean up at front
                    if(vals[i]<fmin) {
                        continue;
                    }
                    if(vals[i]>fmax) {
                        m_labs = null;
                        return null;
                    }
                    nvals[0] = vals[i];
                    nsts[0] = sts[i];
                    break;
                }
                if(i>=len) {
                    m_labs = null;
                    return null;
                }
                ndup = 0;
                for(;i<len;i++) {
                    if( vals[i]>fmax)
                        continue;
                    if(vals[i] == nvals[ndup])
                        continue;
                    ndup++;
                    nvals[ndup] = vals[i];
                    nsts[ndup] = sts[i];
                }
                vals = nvals;
                sts = nsts;
            }

            m_labs = sts;
            return vals;
        }

        internal string[] getSortedStrings() {
            return m_labs;
        }

        internal string getStringValue(int index) {
            if(m_labs == null) {
                if(index<0 || index>=Count) return "";
                return this[index].Text;
            }
            if(index>=m_labs.Length)
                return "";
            return m_labs[index];
        }

        /// <summary>
        /// Gets the number of labels.
        /// </summary>
        public new int Count        // new to remove obsolete warning
        {
            get{return List.Count;} 
        }
        /// <summary>
        /// Create a new ValueLabel object.
        /// </summary>
        /// <returns>The new ValueLabel object.</returns>
        public ValueLabel AddNewLabel() {
            ValueLabel vl = new ValueLabel(m_owner);
            List.Add(vl);
            return vl;
        }
        /// <summary>
        /// Gets the ValueLabel at the specified index.
        /// </summary>
        public ValueLabel this[int index] { get { return (ValueLabel)List[index]; } }

        /// <summary>
        /// Gets the ValueLabel with the specified value.
        /// </summary>
        public ValueLabel this[double dval] { get { return GetValueLabel(dval,true); } }

        internal ValueLabel GetValueLabel(double dval,bool first) {
            if(Double.IsInfinity(dval) || Double.IsNaN(dval))
                return null;
            int cnt = List.Count;
            ValueLabel mt=null;
            for(int i=0;i<cnt;i++) {
                ValueLabel vl = (ValueLabel)List[i];
                double dv = vl.doubleVal;
                if(Double.IsInfinity(dv) || Double.IsNaN(dv))
                    continue;
                if(dv.Equals(dval)) {
                    if(first)
                        return vl;
                    else
                        mt = vl;
                }
            }
            return mt;
        }

        /// <summary>
        /// Gets the ValueLabel with the specified time stamp value.
        /// </summary>
        public ValueLabel this[DateTime dval] { get { 
                C1ChartDataConverter conv = new C1ChartDataConverter(dval);
                return this[conv.DoubleVal];
            } 
        }

        /// <summary>
        /// Gets the ValueLabel with the specified text.
        /// </summary>
        public ValueLabel this[string text] { get {
            int cnt = List.Count;
            for(int i=0;i<cnt;i++) {
                ValueLabel vl = (ValueLabel)List[i];
                if(vl.Text.Equals(text))
                    return vl;
            }
            return null;
        } }



        /// <summary>
        /// Adds a ValueLabel to the collection.
        /// </summary>
        /// <param name="label">The ValueLabel to be added.</param>
        /// <returns>The position into which the new element was inserted.</returns>
        public int Add(ValueLabel label) {
            return List.Add(label);
        }
        /// <summary>
        /// Adds a ValueLabel to the collection.
        /// </summary>
        /// <param name="val">The Value to be added.</param>
        /// <param name="text">The value text to be added.</param>
        /// <returns>The position into which the new element was inserted.</returns>
        public int Add(object val,string text) {
            ValueLabel vl = new ValueLabel(m_owner);
            if(val is double)
                vl.Value = (double)val;
            else {
                C1ChartDataConverter conv = new C1ChartDataConverter(val);
                vl.Value = conv.DoubleVal;
            }

            vl.Text = text;
            return List.Add(vl);
        }

        ///<summary>
        /// Performs additional custom processes after inserting a new element into the list.
        ///</summary>
        protected override void OnInsert(int index,object value) {
            if(value is ValueLabel) {
                ValueLabel vl = (ValueLabel)value;
                if(vl.m_owner == null)
                    vl.m_owner = m_owner;
                base.OnInsert(index,value);
                NotifyChanges();
            }
        }

        ///<summary>
        /// Performs additional custom processes when setting a value in the list.
        ///</summary>
        protected override void OnSet(int index,object oldValue,object newValue) {
            if(newValue is ValueLabel) {
                ValueLabel vl = (ValueLabel)newValue;
                vl.m_owner = m_owner;
            }
            if(oldValue is ValueLabel) {
                ValueLabel vl = (ValueLabel)oldValue;
                vl.m_owner = null;
            }
            base.OnSet(index,oldValue,newValue);

            NotifyChanges();
        }

        ///<summary>
        /// Performs additional custom processes when clearing the contents of the list.
        ///</summary>
        protected override void OnClearComplete() {
            base.OnClearComplete ();
            NotifyChanges();
        }

        ///<summary>
        /// Performs additional custom processes after removing an element from the list.
        ///</summary>
        protected override void OnRemoveComplete(int index, object value) {
            base.OnRemoveComplete (index, value);
            NotifyChanges();
        }
    }
}
