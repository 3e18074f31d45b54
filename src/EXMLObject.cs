/*
 * Loads XML from a file or a string into a tree of objects, each holding an element's name, its
 * trimmed text, its attributes and its child elements. The string-based constructor reads the
 * input as a fragment and passes each top-level element's subtree to the reader-based constructor.
 * That constructor recurses by building a new child object from every nested element's subtree.
 * Lookup methods find direct children by name or walk a path of names, and two debug helpers
 * render the children as a tree view or as indented text.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Collections.Generic;

namespace ramen {
    class EXMLObject {
        public string key;
        /// <summary>
        /// Holds the trimmed text of the last text node seen directly under the element, and stays
        /// null when the element has no text.
        /// </summary>
        public string value;
        /// <summary>
        /// Attribute values are trimmed when read, and names keep their document order.
        /// </summary>
        public List<KVPStr> attributes = new List<KVPStr>();
        public List<EXMLObject> subobjects = new List<EXMLObject>();

        protected EXMLObject() { /* Derived objects call this when they don't want the base constructors behaviours */ }

        public EXMLObject(XmlReader reader) {
            Constructor(reader);
        }

        public EXMLObject(string filename)
            : this(filename, false) {
        }

        public EXMLObject(string text, bool StringAsXMLNotFilename) {
            Constructor(text, StringAsXMLNotFilename);
        }

        /// <summary>
        /// The flag chooses whether text is parsed as XML or opened as a file path. Fragment
        /// conformance allows several top-level elements, and each one's contents are added to this
        /// same object.
        /// </summary>
        protected void Constructor(string text, bool StringAsXMLNotFilename) {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ConformanceLevel = ConformanceLevel.Fragment;
            settings.IgnoreWhitespace = true;
            settings.IgnoreComments = true;
            // With no resolver, external resources referenced by the document are not fetched.
            settings.XmlResolver = null;
            XmlReader reader;
            if (StringAsXMLNotFilename) {
                reader = XmlReader.Create(new System.IO.StringReader(text), settings);
            } else {
                reader = XmlReader.Create(text, settings);
            }

            try {
                reader.MoveToContent();

                while (!reader.EOF) {
                    // The loop relies on ReadSubtree leaving the outer reader on the element's end
                    // tag once the subtree reader is closed, so the Read that follows moves on to
                    // the next top-level node.
                    XmlReader subreader = reader.ReadSubtree();
                    Constructor(subreader);
                    reader.Read();
                    reader.MoveToContent();
                }
            } finally {
                reader.Close();
            }
        }

        /// <summary>
        /// Skips any leading non-element nodes, so a fresh subtree reader in its initial state gets
        /// positioned on its root element first.
        /// </summary>
        protected void Constructor(XmlReader reader) {
            while (reader.NodeType != XmlNodeType.Element && !reader.EOF) {
                reader.Read();
            }
            key = reader.Name;

            if (reader.HasAttributes) {
                for (int i = 0; i < reader.AttributeCount; i++) {
                    reader.MoveToAttribute(i);
                    attributes.Add(new KVPStr(reader.Name, reader.Value.Trim()));
                }
                // Move the reader back to the element node.
                reader.MoveToElement();
            }

            // Steps past the start tag, so the loop sees only the element's content until the
            // subtree ends.
            reader.Read();
            while (!reader.EOF) {
                if (reader.NodeType == XmlNodeType.Text) {
                    value = reader.Value.Trim(); //chose to trim as i didnt know about whitespace aspects of xml!

                } else if (reader.NodeType == XmlNodeType.Element) {

                    // The child's constructor closes this subreader, which must happen before the
                    // outer reader is advanced again.
                    XmlReader subreader = reader.ReadSubtree();
                    subobjects.Add(new EXMLObject(subreader));

                }
                reader.Read();
                reader.MoveToContent();
            }
            reader.Close();
        }


        /// <summary>
        /// Returns "" when no child has that name, but null when the child exists and has no text.
        /// </summary>
        public string GetSubValue(string k) {
            EXMLObject sub = GetSubObject(k);
            if (sub != null) {
                return sub.value;
            } else {
                return "";
            }
        }

        /// <summary>
        /// Only direct children are searched, and the first one in document order wins.
        /// </summary>
        public EXMLObject GetSubObject(string k) {
            for (int i = 0; i < subobjects.Count; i++) {
                if (subobjects[i].key == k) {
                    return subobjects[i];
                }
            }
            return null;
        }

        /// <summary>
        /// The path must have at least one name. For {"a","b"} it finds child "a", then that
        /// child's child "b", and returns null if any step is missing.
        /// </summary>
        public EXMLObject GetDeepSubObject(string[] k) {
            EXMLObject sub = GetSubObject(k[0]);
            if (k.Length > 1) {
                if (sub != null) {
                    string[] kstrs = new string[k.Length - 1];
                    Array.Copy(k, 1, kstrs, 0, k.Length - 1);
                    return sub.GetDeepSubObject(kstrs);
                }
                return null;
            } else {
                return sub;
            }
        }


        public List<EXMLObject> GetSubObjects(string p) {
            List<EXMLObject> subs = new List<EXMLObject>();
            for (int i = 0; i < subobjects.Count; i++) {
                if (subobjects[i].key == p) {
                    subs.Add(subobjects[i]);
                }
            }
            return subs;
        }

        /// <summary>
        /// Clears the tree and adds this object's children as top-level nodes, each labelled "key:
        /// value".
        /// </summary>
        public void DebugPopulateTreeView(TreeView tree) {
            tree.Nodes.Clear();

            for (int i = 0; i < subobjects.Count; i++) {
                TreeNode root = new TreeNode();
                root.Text = subobjects[i].key + ": " + subobjects[i].value;

                DebugPopulateTreeView(subobjects[i], root);
                tree.Nodes.Add(root);
            }

        }

        protected void DebugPopulateTreeView(EXMLObject subnode, TreeNode treenode) {
            for (int i = 0; i < subnode.subobjects.Count; i++) {
                TreeNode root = new TreeNode();
                root.Text = subnode.subobjects[i].key + ": " + subnode.subobjects[i].value;

                DebugPopulateTreeView(subnode.subobjects[i], root);
                treenode.Nodes.Add(root);
            }
        }

        virtual public string DebugConvertToHumanReadable() {
            string result = "";
            for (int i = 0; i < subobjects.Count; i++) {
                DebugAppendXMLNodeToString(ref result, subobjects[i], "");
            }
            return result;
        }

        /// <summary>
        /// Each nesting level adds four spaces of indent, and each node ends with CRLF.
        /// </summary>
        protected void DebugAppendXMLNodeToString(ref string info, EXMLObject node, string tabs) {
            string nstr = (node.value != null ? node.value.Trim() : "");
            info += tabs + node.key + ": " + nstr + "\r\n";
            for (int i = 0; i < node.subobjects.Count; i++) {
                DebugAppendXMLNodeToString(ref info, node.subobjects[i], tabs + "    ");
            }
        }
    }
}
