namespace C1.Win.C1ChartBase
{
	using System;
	using System.IO;
	using System.Drawing;
	using System.Xml;
	using System.Xml.Serialization;
	using System.Reflection;
	using System.Collections;
	using System.ComponentModel;
	using System.Diagnostics;

	/// <summary>
	/// Defines how a type (enum, class, struct) should be serialized.
	/// </summary>
	/// <remarks>
	/// <para>You should set TypeSerialization.Custom if you implement custom serialization code for an enum.
	/// In that case the enum must implement <see cref="C1.Win.C1ChartBase.IMemberTypeEncoder"/> interface.</para>
	/// </remarks>
	[AttributeUsage(AttributeTargets.All, AllowMultiple=false)]
	public class TypeSerializationAttribute : Attribute
	{
		private TypeSerialization typeSerialization;
		
		// Set some default value if none is supplied to the constructor
		internal TypeSerializationAttribute() : this(TypeSerialization.None)
		{
		}

		/// <summary>
		/// Initializes new instance of <See cref="TypeSerializationAttribute"/> class.
		/// </summary>
		/// <param name="ts">The type serialization</param>
		public TypeSerializationAttribute(TypeSerialization ts)
		{
			typeSerialization = ts;
		}

		/// <summary>
		/// The type serialization
		/// </summary>
		public TypeSerialization TypeSerialization
		{
			get{return typeSerialization;}
			set{typeSerialization = value;}
		}

	}

	/// <summary>
	/// Class that serializes or deserializes objects.
	/// </summary>
	public class Serializer
	{
		private IOnLongOpInProgressProvider _onLongOpInProgressProvider = null;
		/// <summary>
		/// Gets or sets the provider responsible for notifications about
		/// long running operation in progress.
		/// </summary>
		public IOnLongOpInProgressProvider OnLongOpInProgressProvider
		{
			get
			{
				return _onLongOpInProgressProvider;
			}
			set
			{
				_onLongOpInProgressProvider = value;
			}
		}
		#region convert bitmap-stream
		private string Encode(System.Drawing.Image img)
		{
			if( img == null )
				return null; // Możliwość ustawiania NULLA.
			try
			{
				MemoryStream memStream = new MemoryStream();
				int readed = (int)memStream.Length;
				if( readed == 0 )
					return null;
				byte [] contents = memStream.GetBuffer();
				string str = Convert.ToBase64String(contents, 0, readed); // Z bufora bez pustych miejsc
				memStream.Close();
				return str;
			} 
			catch(Exception exc)
			{
				System.Diagnostics.Debug.WriteLine("BtnO Save Image " + exc);			
			}
			return null;
		}

		private System.Drawing.Image Decode(string str)
		{
			byte[] buffer = Convert.FromBase64String(str);
			System.IO.MemoryStream memStream = new System.IO.MemoryStream();
			memStream.Write(buffer, 0, buffer.Length);
			memStream.Flush();
			memStream.Seek(0, System.IO.SeekOrigin.Begin);
			System.Drawing.Image bmp = null;
			memStream.Close();
			return bmp;
		}
		#endregion

		private Formatting _formatting = Formatting.None;

		/// <summary>
		/// Indicates whether to format the XML text. The Formatting property
		/// takes one of the values of the Formatting enumeration. The default value is None.
		/// </summary>
		public Formatting Formatting
		{
			get { return _formatting; }
			set { _formatting = value; }
		}

		private int _indentation = 4;
		/// <summary>
		/// Gets or sets the indentation.
		/// </summary>
		public int Indentation
		{
			get { return _indentation; }
			set { _indentation = value; }
		}

		private bool _nonpublic = false;
		/// <summary>
		/// Indicates whether Serializer should attempt to serialize attributes with protection "protected" and "internal".
		/// </summary>
		public bool NonPublic
		{
			get { return _nonpublic; }
			set { _nonpublic = value; }
		}

		/// <summary>
		/// Serializes the object into stream
		/// </summary>
		/// <param name="stream">The stream serialized to.</param>
		/// <param name="o">The serialized object.</param>
		/// <param name="namespaces">The XML serializer namespaces.</param>
		/// <param name="writer">The xml writer used for serialization.
		/// You should use this if you are planning to serialize multiple objects to one stream.</param>
		public void Serialize(System.IO.Stream stream, object o, System.Xml.Serialization.XmlSerializerNamespaces namespaces, out XmlTextWriter writer)
		{
			Serialize(stream, o, null, namespaces, out writer);
		}

		
		/// <summary>
		/// Serializes the object into stream
		/// </summary>
		/// <param name="stream">The stream serialized to.</param>
		/// <param name="o">The serialized object.</param>
		/// <param name="namespaces">The XML serializer namespaces.</param>
		public void Serialize(System.IO.Stream stream, object o, System.Xml.Serialization.XmlSerializerNamespaces namespaces)
		{
			Serialize(stream, o, null, namespaces);
		}

		/// <summary>
		/// Serializes the object into an xml writer
		/// </summary>
		/// <param name="writer">The xml writer serialized to.</param>
		/// <param name="o">The serialized object.</param>
		/// <param name="namespaces">The XML serializer namespaces.</param>
		public void Serialize(System.Xml.XmlTextWriter writer, object o, System.Xml.Serialization.XmlSerializerNamespaces namespaces)
		{
			Serialize(writer, o, null, namespaces);
		}

		/// <summary>
		/// Serializes the object into stream
		/// </summary>
		/// <param name="stream">The stream serialized to.</param>
		/// <param name="o">The serialized object.</param>
		/// <param name="mi">Current member info used for serialization settings</param>
		/// <param name="namespaces">The XML serializer namespaces.</param>
		/// <param name="writer">The xml writer used for serialization.
		/// You should use this if you are planning to serialize multiple objects to one stream.</param>
		public void Serialize(System.IO.Stream stream, object o, MemberInfo mi, System.Xml.Serialization.XmlSerializerNamespaces namespaces, out XmlTextWriter writer)
		{
			writer = new XmlTextWriter(stream, null);

			writer.Formatting = Formatting;
			writer.Indentation = Indentation;

			if (o is ICollection && ((ICollection)o).Count < 1)
				return;

			writer.WriteStartDocument();
			Serialize(writer, o, mi, namespaces);
			writer.WriteEndDocument();
			writer.Flush();
		}

		/// <summary>
		/// Serializes the object into stream
		/// </summary>
		/// <param name="stream">The stream serialized to.</param>
		/// <param name="o">The serialized object.</param>
		/// <param name="mi">Current member info used for serialization settings</param>
		/// <param name="namespaces">The XML serializer namespaces.</param>
		public void Serialize(System.IO.Stream stream, object o, MemberInfo mi, System.Xml.Serialization.XmlSerializerNamespaces namespaces)
		{
			XmlTextWriter writer;

			this.Serialize(stream, o, mi, namespaces, out writer);

			writer.Close();
		}

		/// <summary>
		/// Serializes the object into an xml writer
		/// </summary>
		/// <param name="writer">The xml writer serialized to.</param>
		/// <param name="o">The serialized object.</param>
		/// <param name="mi">Current member info used for serialization settings</param>
		/// <param name="namespaces">The XML serializer namespaces.</param>
		public void Serialize(XmlTextWriter writer, object o, MemberInfo mi, XmlSerializerNamespaces namespaces)
		{	
			if (o == null)
				return;

			if (mi != null)	//it's a complex type
			{
				Type type = o.GetType();
				object[] @attrs = mi.GetCustomAttributes(true);

				SerializeType(writer, o, type.Name, attrs, null, namespaces);
			}
			else	//it's a root object
			{
				writer.WriteStartElement(o.GetType().Name); //write root element

				this.writeNamespaces(writer, namespaces);
				this.MapType(writer, o);
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Serializes the object into a string
		/// </summary>
		/// <param name="o">The serialized object.</param>
		/// <param name="mi">Current member info used for serialization settings</param>
		/// <param name="namespaces">The XML serializer namespaces.</param>
		/// <returns>The string resulting from serialization.</returns>
		public string Serialize(object o, System.Reflection.MemberInfo mi, System.Xml.Serialization.XmlSerializerNamespaces namespaces)
		{
			string str = "";

			XmlTextWriter writer;
			System.IO.MemoryStream mStream = new System.IO.MemoryStream();
			this.Serialize(mStream, o, mi, namespaces, out writer); //write stream to memory

			if (mStream.Length > 0)
			{
				mStream.Position = 0; //go to the first byte
				System.IO.StreamReader sReader = new System.IO.StreamReader(mStream);
				str = sReader.ReadToEnd();	//get string from mem
				sReader.Close();
			}

			writer.Close();
			mStream.Close();

			return str;
		}

		/// <summary>
		/// Writes the namespaces information into a stream.
		/// </summary>
		/// <param name="writer">The xml write to write to.</param>
		/// <param name="namespaces">The namespaces that will be writted.</param>
		private void writeNamespaces(XmlTextWriter writer, XmlSerializerNamespaces namespaces)
		{
			if(namespaces != null)
			{
				XmlQualifiedName[] namespaceList = namespaces.ToArray();
			
				for (int i = 0; i < namespaceList.Length; i++)
				{
					writer.WriteAttributeString("xmlns", namespaceList[i].Name.Remove(0, 6), null, namespaceList[i].Namespace);
				}
			}
		}

		/// <summary>
		/// Checks if a type should be serialized.
		/// </summary>
		/// <param name="attributes">The attributes array from which the visibility
		/// should be taken.</param>
		/// <returns>True if the type should be serialized, false otherwise.</returns>
		private bool isVisible(object[] attributes)
		{
			bool visible = true;
			foreach(object att in attributes)
			{
				if (att.GetType().Equals(typeof(DesignerSerializationVisibilityAttribute)))
				{
					visible = ((DesignerSerializationVisibilityAttribute)att).Visibility != DesignerSerializationVisibility.Hidden;
					break;
				}
			}

			return visible;
		}

		/// <summary>
		/// Checks if a property should be serialized by checking for a corresponding
		///	ShouldSerializeXXX method (where XXX is the property name).
		/// </summary>
		/// <param name="o">The object that owns the property.</param>
		/// <param name="pi">The propertyInfo object for the property.</param>
		/// <returns>True if the property should be serialized, false otherwise.</returns>
		private bool checkShouldSerialize(object o, PropertyInfo pi)
		{
			try
			{
				Type type = o.GetType();
				Type[] parameterTypes = (Type[])(Array.CreateInstance(typeof(System.Type), 0));
				MethodInfo shouldMi = type.GetMethod("ShouldSerialize" + pi.Name, parameterTypes);
				if (shouldMi == null)
					return true;
				return (bool)shouldMi.Invoke(o, null);
			}
			catch
			{
				return true;
			}
		}

		#region serialization
		private void MapType(XmlTextWriter writer, object o)
		{
			if (o == null)
				return;

			Type type = o.GetType();
			FieldInfo[] fieldArr = type.GetFields();
			PropertyInfo[] propArr = null;
			if (!_nonpublic)
				propArr = type.GetProperties();


			if (_nonpublic)	//only for non-public members
			{
				BindingFlags bf = BindingFlags.Static | BindingFlags.Instance | BindingFlags.NonPublic;
				PropertyInfo[] pNonpublicArr = type.GetProperties(bf);
				bf |= BindingFlags.Public;
				propArr = type.GetProperties(bf);
			
				if (pNonpublicArr.Length > 0)
				{
					int i = 0;
					int k = 0;
					int d = 0;
					
					for (; i < propArr.Length && k < pNonpublicArr.Length; i++)
					{
						if (propArr[i].Equals(pNonpublicArr[k]))
						{
							bool addIt = pNonpublicArr[k].GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), false).Length != 0;
							if (!addIt)
							{
								propArr[i] = null;
								d++;
							}
							
							k++;
						}
					}
					
					if (d > 0)
					{
						pNonpublicArr = (PropertyInfo[])propArr.Clone();
						propArr = (PropertyInfo[])(Array.CreateInstance(typeof(PropertyInfo), pNonpublicArr.Length - d));

						i = 0;
						k = 0;
						while (k < pNonpublicArr.Length)
						{
							if (pNonpublicArr[k] != null)
							{
								propArr[i] = pNonpublicArr[k];
								i++;
							}
							k++;
						}
					}
				}
			}
			
			
			foreach (FieldInfo fi in fieldArr)
			{
				if (!fi.IsStatic)
				{	
					if ( fi.GetCustomAttributes(typeof(System.Xml.Serialization.XmlAttributeAttribute), true).Length != 0)
					{
						object[] attrs = fi.GetCustomAttributes(true);
						this.SerializeType(writer, fi.GetValue(o), fi.Name, attrs, null);
					}
				}
			}

			foreach (PropertyInfo pi in propArr)
			{
				if (pi.CanRead && pi.CanWrite)
				{
					if (pi.GetCustomAttributes(typeof(System.Xml.Serialization.XmlAttributeAttribute), true).Length != 0)
					{
						object[] attrs = pi.GetCustomAttributes(true);
						if (this.isVisible(attrs) && this.checkShouldSerialize(o, pi))
							this.SerializeType(writer, pi.GetValue(o, null), pi.Name, attrs, null);
					}
				}
			}

			{	
				IMemberTypeEncoder typeEncoder = null;
				if (o is IMemberTypeEncoder)
					typeEncoder = (IMemberTypeEncoder)o;

				foreach (FieldInfo fi in fieldArr)
				{
					if (!fi.IsStatic)
					{
						if (fi.GetCustomAttributes(typeof(System.Xml.Serialization.XmlAttributeAttribute), true).Length == 0)
						{
							object[] attrs = fi.GetCustomAttributes(true);
							this.SerializeType(writer, fi.GetValue(o), fi.Name, attrs, typeEncoder);
						}
					}
				}

				foreach(PropertyInfo pi in propArr)
				{
					if (pi.CanRead)
						if (pi.CanWrite || (!pi.PropertyType.IsArray && CFTools.GetInterface(pi.PropertyType, "ICollection") != null))
							if (pi.GetCustomAttributes(typeof(System.Xml.Serialization.XmlAttributeAttribute), true).Length == 0)
							{
								object[] attrs = pi.GetCustomAttributes(true);
								if (this.isVisible(attrs) && this.checkShouldSerialize(o, pi))
									this.SerializeType(writer, pi.GetValue(o, null), pi.Name, attrs, typeEncoder);
							}
				}
			}
		}

		private void SerializeTypeName(XmlTextWriter writer, object o, TypeSerialization tns, IMemberTypeEncoder mte)
		{
			string sname = null;
			if (mte != null)
				sname = mte.TypeToString(o);

			if (sname == null)
			{
				if (tns == TypeSerialization.FullName)
					sname = o.GetType().FullName;
				else if (tns == TypeSerialization.AssemblyQualifiedName)
					sname = GetAssemblyQualifiedTypeName(o.GetType());
			}
			if (sname != null)
				writer.WriteAttributeString("type", sname);

		}

		private void SerializeType(XmlTextWriter writer, object o, string name, object[] attr, IMemberTypeEncoder mte)
		{
			this.SerializeType(writer, o, name, attr, mte, null);
		}

		private void SerializeType(XmlTextWriter writer, object o, string name, object[] attr, IMemberTypeEncoder mte, XmlSerializerNamespaces namespaces)
		{
			if (o == null)
				return;

			if (OnLongOpInProgressProvider != null)
			{
				OnLongOpInProgressProvider.OnLongOpInProgress();
			}

			bool isAttribute = false;
			object defaultValue=null;
			string @namespace = null;
			DesignerSerializationVisibility serVisibility = DesignerSerializationVisibility.Visible;
			TypeSerialization typeSer = TypeSerialization.None;

			if (o.GetType().IsArray || (CFTools.GetInterface(o.GetType(), "ICollection") != null))
				serVisibility = DesignerSerializationVisibility.Content;

			foreach(object att in attr)
			{
				if (att.GetType().Equals(typeof(TypeSerializationAttribute)))
					typeSer = ((TypeSerializationAttribute)att).TypeSerialization;
				else if (att.GetType().Equals(typeof(DesignerSerializationVisibilityAttribute)))
					serVisibility = ((DesignerSerializationVisibilityAttribute)att).Visibility;
				else if (att.GetType().Equals(typeof(System.Xml.Serialization.XmlAttributeAttribute)))
				{
					isAttribute = true;
					@namespace = ((System.Xml.Serialization.XmlAttributeAttribute)att).Namespace;
				}
				else if (att.GetType().Equals(typeof(System.Xml.Serialization.XmlElementAttribute)))
				{
					isAttribute = false;
					@namespace = ((System.Xml.Serialization.XmlElementAttribute)att).Namespace;
				}
				else if (att.GetType().Equals(typeof(System.ComponentModel.DefaultValueAttribute)))
					defaultValue = ((System.ComponentModel.DefaultValueAttribute)att).Value;
			}
			if (serVisibility == DesignerSerializationVisibility.Hidden)
				return;
			if ( o.Equals(defaultValue))
				return;
			if(o.GetType().IsEnum && defaultValue != null && defaultValue.GetType().Equals(typeof(Int32)) && (int)o == (int)defaultValue)
				return;
			if (serVisibility == DesignerSerializationVisibility.Visible)
			{
				IMemberTypeEncoder mte1 = null;
				if (typeSer != TypeSerialization.Custom)
					mte = mte1;

				if(CFTools.IsSimpleType(o))
				{
					// Bitmap conversion to string; others toString.
					string str;
					if (o is Image)
						str = Encode((System.Drawing.Image)o);
					else 
						str = CFTools.ConvertToInvariantString(o);
                
					if (str != null)
					{
						if (isAttribute)
							writer.WriteAttributeString(name, @namespace, str);
						else
						{
							writer.WriteStartElement(name, @namespace);
							writeNamespaces(writer, namespaces);
							this.SerializeTypeName(writer, o, typeSer, mte);
							writer.WriteString(str);
							writer.WriteEndElement();
						}
					}
				}
				else
				{
					writer.WriteStartElement(name, @namespace);
					writeNamespaces(writer, namespaces);
					this.SerializeTypeName(writer, o, typeSer, mte);
					this.MapType(writer, o);
					writer.WriteEndElement();
				}
			}
			else
				if (serVisibility == DesignerSerializationVisibility.Content && ((ICollection)o).Count > 0)
				{
					writer.WriteStartElement(name, @namespace);
					writeNamespaces(writer, namespaces);
					IMemberTypeEncoder tnm = null;
					if ((typeSer == TypeSerialization.None) || (typeSer == TypeSerialization.Custom))
					{
						if (o is IMemberTypeEncoder)
							tnm = (IMemberTypeEncoder)o;
					}
					
					object[] attrs = new object[]{new TypeSerializationAttribute(typeSer)};
					foreach (object obj in ((ICollection)o))
					{
						string str;
						if (tnm != null)
							str = tnm.TypeToString(obj);
						else
							str = obj.GetType().Name;

						this.SerializeType(writer, obj, str, attrs, null);
					}
					writer.WriteEndElement();
				}
		}

		#endregion
		#region deserialization
		public object Deserialize(System.IO.Stream stream, Type type)
		{
			XmlTextReader reader = new XmlTextReader(stream);
			reader.WhitespaceHandling = WhitespaceHandling.None;
			reader.MoveToContent();

			object o = Deserialize(reader, type);

			reader.Close();

			return o;
		}

		public object Deserialize(XmlTextReader reader, Type type)
		{
			return Deserialize(reader, null, type, null);
		}

		public object Deserialize(XmlTextReader reader, object o, Type type, Type elementType)
		{
			if(type == null)
				return null;

			if (OnLongOpInProgressProvider != null)
			{
				OnLongOpInProgressProvider.OnLongOpInProgress();
			}
			
			object result = null;
			BindingFlags bf = BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public;

			if (this._nonpublic)
				bf |= BindingFlags.NonPublic;

			if (type.IsArray)
			{
				ArrayList list = new ArrayList();
				this.DeserializeArray(reader, type.GetElementType(), list);

				result = list.ToArray(type.GetElementType());
				return result;
			}
			else if (CFTools.GetInterface(type, "IList") != null)
			{
				if (o == null)
				{
					o = Activator.CreateInstance(type);
				}
				if(elementType == null)
				{
					IEnumerator enumerator = ((IEnumerable)o).GetEnumerator();
					PropertyInfo pi = enumerator.GetType().GetProperty("Current", bf); 
					if (pi != null)
						elementType = pi.PropertyType;
					else
						elementType = typeof(object);
				}
				this.DeserializeArray(reader, elementType, (IList)o);
				return o;
			}

			if (reader.NodeType == XmlNodeType.Element)
			{
				while (reader.MoveToNextAttribute())
				{
					FieldInfo fi = type.GetField(reader.LocalName);
						
					if (fi != null)
					{
						if (o == null)
						{
							o = Activator.CreateInstance(type);
						}
						fi.SetValue(o, DeserializeText(reader, fi.FieldType));
					}
					else
					{
						PropertyInfo pi = type.GetProperty(reader.LocalName, bf);
						if (pi != null && pi.CanWrite)
						{
							if (o == null)
							{
								o = Activator.CreateInstance(type);
							}
							pi.SetValue(o, DeserializeText(reader, pi.PropertyType), null);
						}
					}
				}
				reader.MoveToElement();
			}

			if (reader.IsEmptyElement)
				if (o == null)
					return this.DeserializeText(reader, type);
				else
					return o;

			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						FieldInfo fi = type.GetField(reader.LocalName);
						
						if (fi != null)
						{
							if (o == null)
							{
								o = Activator.CreateInstance(type);
							}
							
							IMemberTypeEncoder mte = null;
							
							object[] attributes = fi.GetCustomAttributes(typeof(TypeSerializationAttribute), true);
							if (attributes.Length == 1)
							{
								if (((TypeSerializationAttribute)attributes[0]).TypeSerialization == TypeSerialization.Custom &&
									o is IMemberTypeEncoder)
									mte = (IMemberTypeEncoder)o;
							}
							Type type1 = DeserializeType(reader, fi.FieldType, mte);


							Type elemType = null;
							attributes = fi.GetCustomAttributes(typeof(CollectionElementTypeAttribute), true);
							if (attributes.Length > 0)
							{
								elemType = ((CollectionElementTypeAttribute)attributes[0]).CollectionElementType;
							}

							object val = this.Deserialize(reader, fi.GetValue(o), type1, elemType);
							if (val != null)
								fi.SetValue(o, val);
						}
						else
						{
							PropertyInfo pi = type.GetProperty(reader.LocalName, bf);
							if (pi != null)
							{
								if (o == null)
								{
									o = Activator.CreateInstance(type);
								}
								IMemberTypeEncoder mte = null;
							
								object[] attributes = pi.GetCustomAttributes(typeof(TypeSerializationAttribute), true);
								if (attributes.Length > 0)
								{
									if (((TypeSerializationAttribute)attributes[0]).TypeSerialization == TypeSerialization.Custom &&
										o is IMemberTypeEncoder)
										mte = (IMemberTypeEncoder)o;

								}
							
								Type propType = DeserializeType(reader, pi.PropertyType, mte);

								Type elemType = null;
								attributes = pi.GetCustomAttributes(typeof(CollectionElementTypeAttribute), true);
								if (attributes.Length > 0)
								{
									elemType = ((CollectionElementTypeAttribute)attributes[0]).CollectionElementType;
								}

								object val = this.Deserialize(reader, pi.GetValue(o, null), propType, elemType);
								if (pi.CanWrite)
								{
									if (val != null)
										pi.SetValue(o, val, null);
								}
							}
							// Nieznany element, zbyt dużo.
							else
							{
								int depth = 1;

								while (reader.Read())
								{
									switch (reader.NodeType)
									{
										case XmlNodeType.Element:
											depth++;
											break;
										case XmlNodeType.EndElement:
											depth--;
											break;
									}
									if (depth == 0) break;
								}
							}
						}

						break;
					case XmlNodeType.Text:
						return DeserializeText(reader, type);
					case XmlNodeType.EndElement:
						return o;
					case XmlNodeType.Attribute:
						break;
				}
			}
			
			return (o);
		}

		public object Deserialize(string xmlString, System.Type type)
		{
			object value = null;

			if (xmlString.Length > 0)
			{
				System.IO.MemoryStream mStream = new System.IO.MemoryStream();
				System.IO.StreamWriter sWriter = new System.IO.StreamWriter(mStream);

				sWriter.Write(xmlString);
				sWriter.Flush();
				mStream.Position = 0;

				value = this.Deserialize(mStream, type);

				sWriter.Close();
				mStream.Close();
			}

			return value;
		}

		public object DeserializeText(XmlTextReader reader, Type type)
		{
			object val = null;

			if (reader.IsEmptyElement || reader.NodeType == XmlNodeType.Text || reader.NodeType == XmlNodeType.Attribute)
			{
				if (type.Equals(typeof(Image)))
				{
					val = Decode(reader.Value);
				}
				else
				{
					try
					{
						if (CFTools.IsSimpleType(type))
						{
							string s = String.Empty;
							if (!reader.IsEmptyElement)
								s = reader.Value;
							val = CFTools.ConvertFromInvariantString(type, s);
						}
					}
					catch(Exception exc)
					{
						throw exc;
					}
				}
				if (reader.NodeType == XmlNodeType.Text)
					while (reader.Read() && reader.NodeType != XmlNodeType.EndElement);
			}
			return val;
		}

		private Type DeserializeType(XmlTextReader reader, Type type, IMemberTypeEncoder mte)
		{
			Type t = null;

			if (reader.NodeType == XmlNodeType.Element)
			{
				reader.MoveToFirstAttribute();
				if (reader.LocalName == "type")
				{
					if (mte != null)
						t = mte.StringToType(reader.Value);
					if (t == null)
					{
						Type named = Type.GetType(reader.Value);
						if (named != null && type != null && type.IsAssignableFrom(named))
							t = named;
					}
				}
				reader.MoveToElement();
				if (t == null)
				{
					if (mte != null)
						t = mte.StringToType(reader.Name);
				}
			}
			if(t == null)
				return type;

			return t;
		}

		private void DeserializeArray(XmlTextReader reader, Type elementType, IList container)
		{
			if (reader.IsEmptyElement)
				return;

			if (reader.NodeType != XmlNodeType.Element)
				return;

			reader.MoveToElement();

			IMemberTypeEncoder mte = null;
			if (container is IMemberTypeEncoder)
				mte = (IMemberTypeEncoder)container;
			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						Type type = DeserializeType(reader, elementType, mte);
						
						object val = this.Deserialize(reader, null, type, null);
						if (val == null)
							val = Activator.CreateInstance(type);
						container.Add(val);
						break;
					case XmlNodeType.EndElement:
						return;
				}
			}
		}
		#endregion

		#region support methods
		//Gets assembly qualified type name (Full.Namespace.Type, AssemblyName)
		internal static string GetAssemblyQualifiedTypeName(Type type)
		{
			return type.FullName + "," + type.Assembly.GetName().Name;
		}
		#endregion
	}

	/// <summary>
	/// Interface that provides facilities for serializing information
	/// about enums or types stored in collections.
	/// </summary>
	/// <remarks>
	/// <para>Normally Serializer will save attribute type name and the serialized data. This implies 
	/// that the object type will be stored as well as the object value without any user
	/// modifications (encapsulation).</para>
	/// <para>Implementation of <see cref="C1.Win.C1ChartBase.IMemberTypeEncoder"/>
	/// interface allows user to serialize enum or type information however it wants to. This
	/// ensures type encapsulation and serialization of different types to be of the same type
	/// and decreases serialization data amount.</para>
	/// </remarks>
	/// <example>
	/// <para>Example that shows how to implement serialization methods for an enum.
	/// The <see cref="C1.Win.C1ChartBase.LineDef"/> class contains the LineStyle property.
	/// The <see cref="C1.Win.C1ChartBase.LineStyleEnum"/> implements <see cref="C1.Win.C1ChartBase.IMemberTypeEncoder"/>
	/// interface so that the "LineStyle" tag will be followed by the type of the enum:
	/// <code>
	/// <![CDATA[
	/// - <Line MarkingOn="True">
	/// - <LineDef>
	/// <LineStyle type="Dash" /> 
	/// <Color>Control</Color> 
	/// <Width>2.55</Width> 
	/// <Selected>False</Selected> 
	/// <LineStyleType type="Pixel">1</LineStyleType> 
	/// <PatternScale type="Thickness">3</PatternScale> 
	/// <SelectionLinePattern type="LargeDot" /> 
	/// </LineDef>	
	/// ]]>
	/// </code>
	/// </para>
	/// <para>Assume that we use some int constants as the type names instead of using name of the constant
	/// itself:
	/// <code>
	/// <![CDATA[
	/// - <Line MarkingOn="True">
	/// - <LineDef>
	/// <LineStyle type="1" /> 
	/// <Color>Control</Color> 
	/// <Width>2.55</Width> 
	/// <Selected>False</Selected> 
	/// <LineStyleType type="Pixel">1</LineStyleType> 
	/// <PatternScale type="Thickness">3</PatternScale> 
	/// <SelectionLinePattern type="4" /> 
	/// </LineDef>	
	/// ]]>
	/// </code>
	/// </para>
	/// <para>Below there is a part of code that will help to achieve this effect.
	/// To achieve this result we use an auxiliary class <see cref="C1.Win.C1ChartBase.Pair"/>
	/// that contains two objects. In our case one of them will be int constant and the other
	/// will be LineDef.LineStyle enum instance.</para>
	/// <code>
	/// public Type StringToType(string typeName)
	/// {
	///		// here we convert int constant into the corresponding enum instance.
	///		if (((Pair)_customTypes[this._current]).First.Equals(typeName))
	///			this._current.Get((Pair)_customTypes[_current]);
	///		return null;
	/// }
	/// 
	/// public string TypeToString(object o)
	/// {
	///		// here we convert enum instance into the corresponding int constant.
	///		return this.AssociateType(o) ? ((Pair)_customTypes[o]).First.ToString() : null;
	/// }
	/// </code>
	/// </example>
	public interface IMemberTypeEncoder
	{
		/// <summary>
		/// Returns the type associated with the <b>typeName</b> string.
		/// </summary>
		/// <param name="typeName">The name of the type that should be associated with a particular type.</param>
		/// <returns>The <see cref="System.Type"/> that is associated with the <b>typeName</b>.</returns>
		Type StringToType(string typeName);
		/// <summary>
		/// Returns the string that is associated with the give type.
		/// </summary>
		/// <param name="o">The object whose owner type will be converted into string.</param>
		/// <returns>The string that contains type description associated with the type of <b>o</b> parameter.</returns>
		string TypeToString(object o);
	}

	/// <summary>
	/// The custom attribute that helps to determine the element type of the collection.
	/// </summary>
	/// <example>
	/// This example shows how to possibly use CollectionElementTypeAttribute in member capture:
	/// <code>
	/// <![CDATA[
	/// foreach(FieldInfo fi in myType.GetFields())
	/// {
	///		object[] attrs = fi.GetCustomAttribute(typeof(CollectionElementTypeAttribute), false);
	///		Type type = typeof(object);
	///		if (attrs.Length > 0)
	///			type = ((CollectionElementTypeAttribute)attrs[0]).CollectionElementType;
	/// }
	/// ]]>
	/// </code>
	/// </example>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple=false)]
	public class CollectionElementTypeAttribute : Attribute
	{
		private Type collectionElementType;

		/// <summary>
		/// Initializes the new instance of the <see cref="CollectionElementTypeAttribute"/> attribute.
		/// </summary>
		/// <param name="type">The type of the collection object.</param>
		public CollectionElementTypeAttribute(Type type)
		{
			this.collectionElementType = type;
		}

		/// <summary>
		/// The collection element type.
		/// </summary>
		public Type CollectionElementType
		{
			get{return collectionElementType;}
			set{collectionElementType = value;}
		}
	}
}
