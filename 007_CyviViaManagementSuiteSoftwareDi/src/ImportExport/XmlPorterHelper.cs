/*
 * Converts object properties to XML elements and back by reflection, and writes nodes out as text.
 * Export reads each listed property and turns its value into an element. Arrays become repeated
 * Element children, Hashtables one child per key, and anything else the value's text. Import does
 * the reverse: it converts each child's text to the property's declared type and sets it, while
 * tracking which required names were seen. Only properties declared directly on the given type are
 * reachable, not inherited ones.
 */
using System;
using System.Xml;
using System.Collections;
using System.Reflection;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.ImportExport
{
	public class XmlPorterHelper
    {
		internal class XmlPorterNames
		{
			internal static readonly string ArrayElement = "Element";
		}

		protected static XmlNode CreateXmlNode(XmlDocument document, string name, string xmlValue)
		{
			XmlElement node = document.CreateElement(name);
			node.InnerText = xmlValue;
			return node;
		}

		/// <summary>
		/// Arrays are treated as string[] unless they are exactly Hashtable[]; any other element
		/// type is written and read back as strings.
		/// </summary>
		protected static Type GetArrayElementType(Type arrayType)
		{
			if (arrayType == typeof(System.Collections.Hashtable[]))
				return typeof(System.Collections.Hashtable);
			return typeof(string);
		}

		/// <summary>
		/// Example: string[] {"a","b"} named Dependencies gives
		/// &lt;Dependencies&gt;&lt;Element&gt;a&lt;/Element&gt;&lt;Element&gt;b&lt;/Element&gt;&lt;/Dependencies&gt;.
		/// A null array or Hashtable gives an empty element, and a null scalar gives empty text.
		/// </summary>
		public static XmlNode CreateXmlNodeForProperty(XmlDocument document, string propertyName, Type propertyType, object propValue)
		{
			if (propertyType.IsArray)
			{
				XmlElement arrayNode = document.CreateElement(propertyName);
				System.Array  array = (System.Array)propValue;

				if (array != null)
				{
					foreach(object element in array)
					{
						arrayNode.AppendChild(CreateXmlNodeForProperty(document, XmlPorterNames.ArrayElement,GetArrayElementType(propertyType), element));
					}
				}
				return arrayNode;
			}

			if (propertyType == typeof(System.Collections.Hashtable))
			{
				XmlElement hashTable = document.CreateElement(propertyName);
				System.Collections.Hashtable values = (System.Collections.Hashtable)propValue;
				
				if (values != null)
				{
					foreach(object key in values.Keys)
					{
						// Each key becomes an element name, so keys must be valid XML names or
						// CreateElement throws; a null value makes ToString throw.
						hashTable.AppendChild(CreateXmlNodeForProperty(document, key.ToString(),typeof(string),values[key].ToString()));
					}
				}

				return hashTable;
			}

			// Relies on ToString: bools become "True" or "False" and enums their member names,
			// which is what GetFieldValueFromXmlNode accepts back.
			return CreateXmlNode(document, propertyName,propValue == null ? "":propValue.ToString());
		}

		/// <summary>
		/// Appends one child per name in properties, in that order. A name that is not a property
		/// declared directly on type makes the reflection calls throw, and that exception reaches
		/// the caller.
		/// </summary>
		public static void FillXmlNode(XmlDocument document, ref XmlNode node, object instance, Type type, string[] properties)
		{
			foreach(string propName in properties)
			{
				BindingFlags flags = BindingFlags.DeclaredOnly | 
					BindingFlags.Instance | 
					BindingFlags.Public | 
					BindingFlags.NonPublic |
					BindingFlags.GetProperty;

				object propValue = type.InvokeMember(propName, flags, null, instance, null);
				node.AppendChild(XmlPorterHelper.CreateXmlNodeForProperty(document, propName, GetPropertyType(type, propName), propValue));
			}
		}

		/// <summary>
		/// Check for the presence of a string in a string array.
		/// </summary>
		protected static bool IsInArray(string name, ArrayList array)
		{
			// Uses ordinal comparison, so element names must match property names exactly,
			// including case.
			foreach(string element in array)
			{
				if (name == element)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Remove a string from a string array.
		/// </summary>
		protected static void RemoveFromArray(string name, ref ArrayList array)
		{
			// Removes only the first match, which suffices because each required name appears once
			// in the lists used here.
			for(int i=0; i<array.Count; i++)
			{
				if (name == (string)(array[i]))
				{
					array.RemoveAt(i); 
					return ;
				}
			}
		}

		/// <summary>
		/// Returns the .Net type of the named property of a typed instance.
		/// </summary>
		protected static Type GetPropertyType(Type objectType, string propertyName)
		{
			BindingFlags flags = BindingFlags.DeclaredOnly | 
				BindingFlags.Instance | 
				BindingFlags.Public | 
				BindingFlags.NonPublic;

			// DeclaredOnly limits the search to members declared on objectType itself. The first
			// match must be a property, otherwise ArgumentException is thrown.
			MemberInfo [] members = objectType.GetMember(propertyName,flags);
			if (members == null || members.Length == 0 || MemberTypes.Property != members[0].MemberType)
			{
				throw new ArgumentException(string.Format(ImportExport.L10n.GetString("ImportExport.PropertyNotFound"),propertyName));
			}

			PropertyInfo info = (PropertyInfo)members[0];
			return info.PropertyType;
		}

		/// <summary>
		/// Returns the value of the specified node converted to the specified type.
		/// </summary>
		public static object GetFieldValueFromXmlNode(XmlNode node, Type propertyType)
		{
			// Int32 uses Convert.ToInt32, so empty or non-numeric text throws FormatException.
			// Bool uses Convert.ToBoolean, which accepts "True" or "False" in any case. Enums
			// match exact member names, Hashtables are built from child name/text pairs, and
			// arrays are converted element by element; any other type throws InvalidCastException.
			string text = node.InnerText;
			if (propertyType.IsArray)
			{
				ArrayList array = new ArrayList();
				foreach(XmlNode element in node.ChildNodes)
				{
					array.Add(XmlPorterHelper.GetFieldValueFromXmlNode(element,GetArrayElementType(propertyType)));
				}
				return array.ToArray(GetArrayElementType(propertyType));
			}

			if (propertyType == typeof(Int32))
			{
				return Convert.ToInt32(text);
			}
			if (propertyType == typeof(string))
			{
				return text;
			}
			if (propertyType == typeof(bool))
			{
				return Convert.ToBoolean(text);
			}
			if (propertyType.BaseType == typeof(Enum))
			{
				Array array = Enum.GetValues(propertyType);
				foreach(object element in array)
				{
					if(text == element.ToString()) 
					{
						return element;
					}
				}
				throw new InvalidCastException(string.Format("ImportExport.InvalidEnumCast", node.Name, text)); 
			}
			if (propertyType == typeof(System.Collections.Hashtable))
			{
				System.Collections.Hashtable hashtable = new System.Collections.Hashtable();
				foreach(XmlNode element in node.ChildNodes)
				{
					hashtable[element.Name] = element.InnerText;
				}
				return hashtable;
			}

			throw new InvalidCastException(string.Format("ImportExport.InvalidCast", node.Name, propertyType.ToString())); 
		}


		/// <summary>
		/// Returns a string containing the element names of the specified node's parents.
		/// </summary>
		protected static string BuildXmlPath(XmlNode node)
		{
			// Example: the Options element of the first Package under a DistributionPackages root
			// with no declaration gives
			// <#document>(1)<DistributionPackages>(1)<Package>(1)<Options>(1). For the second
			// Package the index is omitted because its previous sibling has the same name.
			string path = "";
			while (node != null)
			{
				string index = "";

				//determine if we need an index, add it if we do.
				XmlNode siblingNode = node.PreviousSibling;
				// An index is added only when the previous sibling is absent or differently named.
				// It then counts the node's position among all its siblings, starting at 1.
				if (siblingNode == null || siblingNode.Name != node.Name)
				{
					int i = 1;
					while (siblingNode != null)
					{
						i++;
						siblingNode = siblingNode.PreviousSibling;
					}
					index = "(" + i.ToString() + ")";
				}
				
				path = "<" + node.Name + ">" + index + path;
				node = node.ParentNode;
			}

			return path;
		}

		/// <summary>
		/// Initializes an instance of a class using the Xml values from the specified node as property values of the instance.
		/// </summary>
		public static bool InitializeObjectFromXml(XmlNode node, object instance, Type type, string[] properties, string[] required, IPorterProcessCallback callback)
		{
			// required_not_found shrinks as required elements are seen, so whatever remains after
			// the loop is exactly the missing set.
			ArrayList required_not_found = new ArrayList(required);
			ArrayList prop_array = new ArrayList(properties);
			foreach (XmlNode child in node.ChildNodes)
			{
				if (!IsInArray(child.Name,prop_array))
				{
					callback.ReportProgress(string.Format(ImportExport.L10n.GetString("ImportExport.UnexpectedElement.Ignoring"),child.Name));
					continue;
				}
				if (IsInArray(child.Name,required_not_found))
				{
					RemoveFromArray(child.Name, ref required_not_found);
				}
				// Properties are set as they are read, so on a false return or a conversion
				// exception the instance is already partly filled. A repeated element is applied
				// again and the last one wins.
				object value = XmlPorterHelper.GetFieldValueFromXmlNode(child,GetPropertyType(type, child.Name));
				BindingFlags flags = BindingFlags.DeclaredOnly | 
					BindingFlags.Instance | 
					BindingFlags.Public | 
					BindingFlags.NonPublic |
					BindingFlags.SetProperty;

				type.InvokeMember(child.Name, flags, null, instance, new object[] {value});
			}
			if (required_not_found.Count != 0)
			{
				string requiredList = "";
				foreach(string requiredName in required_not_found)
				{
					requiredList = requiredList + requiredName + ",";
				}
				// Missing names are joined with commas, such as "Name,Id", and reported together
				// with the node's path from BuildXmlPath.
				callback.ReportProgress(string.Format(ImportExport.L10n.GetString("ImportExport.RequiredValueMissing"),requiredList.TrimEnd(new char[]{','}),BuildXmlPath(node)));
				return false;
			}
			return true;
		}

		/// <summary>
		/// Writes the node recursively, putting a newline before every element start tag. Nodes
		/// whose names start with "#", such as text nodes, are written as escaped text from their
		/// Value.
		/// </summary>
		private static void WriteNodeToXml(XmlTextWriter writer, XmlNode node)
		{
			// write out the pretty text			
			if (node.Name.StartsWith("#"))
			{
				writer.WriteString(node.Value.ToString());
				return;
			}

			writer.WriteWhitespace("\n");
			writer.WriteStartElement(node.Name);
			if (node.Attributes != null)
			{
				foreach (XmlAttribute attribute in node.Attributes)
				{
					writer.WriteAttributeString(attribute.Name, attribute.Value);
				}
			}
			if (node.ChildNodes != null)
			{
				foreach (XmlNode child in node.ChildNodes)
				{
					WriteNodeToXml(writer, child);
				}
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Example: &lt;Options&gt;&lt;Name&gt;X&lt;/Name&gt;&lt;/Options&gt; becomes
		/// "\n&lt;Options&gt;\n&lt;Name&gt;X&lt;/Name&gt;&lt;/Options&gt;". No XML declaration is
		/// written, and a null node gives an empty string.
		/// </summary>
		public static string MarshalXmlNode(XmlNode node)
		{
			if (node == null)
				return "";

			System.IO.MemoryStream ms = new System.IO.MemoryStream();
			XmlTextWriter writer = new System.Xml.XmlTextWriter(ms, null);
			WriteNodeToXml(writer, node);
			writer.Close();

			return System.Text.Encoding.UTF8.GetString(ms.ToArray());
		}
    }
}
