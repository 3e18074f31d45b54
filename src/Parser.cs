using System;
using System.Xml;
using System.Windows.Forms;

namespace ramen
{
	/// <summary>
	/// BLLCode: Business Logic Layer
	/// </summary>
	static public class Parser
	{
		/// <summary>
		/// Fills an instance of objType by reflection from the element the reader is on; child
		/// elements are matched to properties through their OFXAttribute tags and filled
		/// recursively. A string target takes the element's trimmed text instead.
		/// </summary>
		public static object FillObjectFromXml(Type objType, System.Xml.XmlReader reader, int nestLevel)
		{
			object obj;
			if (objType.Name == "String") // can't create a new instance of a string.
			{
				obj = "";
			}
			else
			{
				// The type needs a public parameterless constructor; without one ctor is null and
				// the Invoke call throws.
				System.Reflection.ConstructorInfo ctor = objType.GetConstructor(Type.EmptyTypes);
				obj = ctor.Invoke(null);
			}
			reader.Read(); //FromSubTree start at the xml node itself rather than children.  We don't want that.
			string objElement = reader.Name; //capture the Node name of this object in case we are using sub-node structure.
			// The element's name and depth together mark its own end tag, so a nested child with
			// the same name does not end the loop early.
			int depth = reader.Depth;
			reader.Read(); //somehow the previous readsubtree may leave us at </ any content END info.

			while ((reader.Name != objElement || reader.NodeType != XmlNodeType.EndElement || depth != reader.Depth) && !reader.EOF)
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					string tabs = "";
					for (int i = 0; i < nestLevel; i++)
					{ tabs += "    "; }

					// Elements whose tag has no OFXAttribute on any property come back as "" and
					// are skipped, not treated as errors.
					string propertyName = ConvertOFXAttributeToPropertyName(objType, reader.Name);
					if (propertyName != "")
					{
						System.Reflection.PropertyInfo propertyInfo = objType.GetProperty(propertyName);

						if (nestLevel < verbose)
						{ Console.Write("{0} {1}", tabs, propertyName); }
						
						// The subtree reader lets the recursive call stop at the child's end tag
						// without consuming the siblings that follow.
						propertyInfo.SetValue(obj, FillObjectFromXml(propertyInfo.PropertyType, reader.ReadSubtree(), nestLevel + 1), null);

						if (nestLevel < verbose)
						{ Console.WriteLine(); }
					}
					else
					{
						if (nestLevel < verboseWarn)
						{ Console.WriteLine("{0} skipping property: {1}", tabs, reader.Name); }
					}
					// Skip moves the outer reader past the child element the subtree just
					// consumed, so the same child is not read twice.
					reader.Skip();
				}
				else if (reader.NodeType == XmlNodeType.Text)
				{
					// Text content replaces the constructed object, which is how string leaves get
					// their value.
					obj = reader.Value.Trim();
					if (nestLevel-1 < verbose)
					{ Console.Write(": {0}", obj); }
					reader.Read();
				}
				else if (reader.NodeType == XmlNodeType.EndElement)
				{
					//sub-node structure - we label the node with the name of the object so we know when to end.
					if (reader.Name==objElement && depth == reader.Depth)
					{
						reader.Close();
						break;
					}
					reader.Read();
				}
				else
				{ reader.Read(); }//we sometimes stumble over non-Element Nodes we don't need to pay attention to.
			}

			return obj;
		}

		static int verbose = 0;
		static int verboseWarn = 3;

		/// <summary>
		/// Returns the first property whose OFXAttribute tag matches ofxname, or "" when none does;
		/// callers test for "" rather than null.
		/// </summary>
		public static string ConvertOFXAttributeToPropertyName(Type type, string ofxname)
		{
			System.Reflection.PropertyInfo[] properties = type.GetProperties();
			foreach (System.Reflection.PropertyInfo pi in properties)
			{
				OFXAttribute[] attrs = (OFXAttribute[])pi.GetCustomAttributes(typeof(OFXAttribute), false);
				if (attrs != null && attrs.Length > 0)
				{
					for (int a = 0; a < attrs.Length; a++)
					{
						if (attrs[a].OFXTag == ofxname)
						{ return pi.Name; }
					}
				}
			}
			return "";
		}

		/// <summary>
		/// Same lookup over enum fields; an unmatched tag maps to TYPE_Unknown instead of throwing.
		/// </summary>
		public static TransactionType ConvertOFXAttributeToTransactionType(string ofxname)
		{
			System.Reflection.FieldInfo[] fields = typeof(TransactionType).GetFields();
			foreach (System.Reflection.FieldInfo fi in fields)
			{
				OFXAttribute[] attrs = (OFXAttribute[])fi.GetCustomAttributes(typeof(OFXAttribute), false);
				if (attrs != null && attrs.Length > 0)
				{
					for (int a = 0; a < attrs.Length; a++)
					{
						if (attrs[a].OFXTag == ofxname)
						{ return (TransactionType)System.Enum.Parse(typeof(TransactionType), fi.Name, true); }
					}
				}
			}
			return TransactionType.TYPE_Unknown;
		}

		/// <summary>
		/// Converts an SgmlReader-compatible OFX socket to a parsable string.
		/// Note: crashes cause by this function here are not only by this function.
		/// </summary>
		public static string ConvertToXML(string sgml)
		{
			int index = 0;
			int found = 0;
			while (index < sgml.Length && index != -1) //SgmlReader says Closed '>' is missing when there is content and end tags.
			{
				string element = "";
				index = sgml.IndexOf("<", found); //find open tag of element.
				if (index != -1)
				{
					found = sgml.IndexOf(">", index); //find close tag of element.
					if (found != -1)
					{
						element = sgml.Substring(index + 1, found - index - 1);
						if (!element.StartsWith("/")) //not an end element
						{
						    // The search for a closing tag starts after this tag, so an end tag of
						    // the same name found anywhere later counts as closing it.
						    if (sgml.IndexOf("</" + element + ">", found) == -1) //element wasn't closed.
						    {
							    index = sgml.IndexOf("<", found); //find open tag of next element or content.
							    if (index == -1)
							    { sgml = sgml + "</" + element + ">"; } //last element, close at the end.
							    else
							    { sgml = sgml.Insert(index, "</" + element + ">"); } //close open tag without content.
						    }
						}
					}
					else
					{ index = -1; }
				}
			}
			return sgml;
		}

		/// <summary>
		/// This is a horrible, nasty, worthless hack.
		/// </summary>
		internal static object FillObjectFromEXml(Type objType, EXMLObject node, int nestLevel)
		{
			object obj;
			if (objType.Name == "String") // can't create a new instance of a string.
			{
				obj = "";
			}
			else
			{
				System.Reflection.ConstructorInfo ctor = objType.GetConstructor(Type.EmptyTypes);
				obj = ctor.Invoke(null);
			}
			if (node.subobjects.Count>0)
			{
				for (int i = 0; i < node.subobjects.Count; i++)
				{
					string propertyName = ConvertOFXAttributeToPropertyName(objType, node.subobjects[i].key);
					if (propertyName != "")
					{
						System.Reflection.PropertyInfo propertyInfo = objType.GetProperty(propertyName);

						propertyInfo.SetValue(obj, FillObjectFromEXml(propertyInfo.PropertyType, node.subobjects[i], nestLevel + 1), null);
					}
					else
					{
						if (nestLevel < verboseWarn)
						{ Console.WriteLine("{0} skipping property: {1}", "    ", node.subobjects[i].key); }
					}
				}

			}
			else
			{ obj = node.value; }
			return obj;
		}
	}
}
