using System;
using System.Collections.Generic;
using System.Linq;



namespace ramen
{
    /// <summary>
    /// The single building block for the entire categorization tree.  A node is either a category
    /// (which may hold subcategories and transaction names) or a transaction name, and the tree can be
    /// written into an XML file and reproduced when the program is loaded again later.
    /// </summary>
    public class SimpleTreeNode : IComparable
    {
        public SimpleTreeNode() //empty constructor to allow XML stuff
        {
            // Every instance takes the next value of a static counter, including nodes built while
            // loading, so IDs reflect creation order only within one run.
            uniqueID = IDIncrementer;
            IDIncrementer++;
        }

        public SimpleTreeNode(string s, STN_NODETYPE f, ColorPair c)
        {
            Text = s;
            nodeType = f;
            colorInfo = c;
            uniqueID = IDIncrementer;
            IDIncrementer++;
        }

        #region Public Properties
        public List<SimpleTreeNode> Nodes
        {
            get { return nodes; }
            set { nodes = value; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public STN_NODETYPE NodeType
        {
            get { return nodeType; }
            set { nodeType = value; }
        }

        public ColorPair ColorInfo
        {
            get { return colorInfo; }
            set { colorInfo = value; }
        }
        #endregion
        #region Comparison Function
        //orders by node type, then by text, then by creation order
        public int CompareTo(object obj)
        {
            SimpleTreeNode other = (SimpleTreeNode)obj;
            int diff = nodeType.CompareTo(other.nodeType);
            if (diff != 0)
                return diff;
            // A null Text on this node throws here; the parameterless constructor sets Text to ""
            // but an XML element without a name attribute leaves it null.
            diff = this.Text.CompareTo(other.Text);
            if (diff != 0) return diff;
            // The creation order breaks ties, so two nodes with the same type and text are never
            // equal and both stay in a sorted set.
            return uniqueID.CompareTo(other.uniqueID);
        }
        #endregion

        #region Functions for finding stuff and manipulating the tree
        //these functions all operate on this node as the root node of a subtree

        //returns true if this subtree contains a node with the text and type specified
        public bool Contains(string s, STN_NODETYPE t)
        {
            // Children are checked before this node, and with duplicates Find returns the first
            // match in depth-first order.
            foreach (SimpleTreeNode n in Nodes)
                if (n.Contains(s, t))
                    return true;
            if (Text == s && NodeType == t)
                return true;
            return false;
        }

        //returns the node with the particular text and type, or null if not found
        internal SimpleTreeNode Find(string s, STN_NODETYPE t)
        {
            foreach (SimpleTreeNode n in Nodes)
            {
                SimpleTreeNode r = n.Find(s, t);
                if (r != null) return r;
            }
            if (Text == s && NodeType == t) return this;
            return null;  //returns null if nothing found
        }

        //finds this node in the tree and returns the parent node. 
        internal SimpleTreeNode GetParent(SimpleTreeNode child)
        {
            foreach (SimpleTreeNode n in nodes)
            {
                if (n == child) return this;
                SimpleTreeNode r = n.GetParent(child);
                if (r != null) return r;
            }
            return null;
        }

        //finds and deletes the node specified
        internal bool DeleteNode(SimpleTreeNode n)
        {
            foreach (SimpleTreeNode t in Nodes)
            {
                // Recursing before comparing lets a match deeper down be removed first; after
                // Remove the method returns at once, so the foreach never continues over a changed
                // list.
                if(t.DeleteNode(n))
                    return true;
                if (t == n)
                {
                    Nodes.Remove(t);
                    return true;
                }
            }
            return false;
        }


        //collects every node in this subtree that matches the predicate
        internal List<SimpleTreeNode> FindAll(Predicate<SimpleTreeNode> pred)
        {
            List<SimpleTreeNode> ret = new List<SimpleTreeNode>();
            foreach(SimpleTreeNode n in Nodes)
            {
                ret.AddRange(n.FindAll(pred)); //recurse down the tree!
            }
            if (pred(this))
                ret.Add(this);
            
            return ret;
        }
        #endregion
     
        #region private crap and variables

        private List<SimpleTreeNode> nodes = new List<SimpleTreeNode>();
        private string text = "";
        static private int IDIncrementer;
        private STN_NODETYPE nodeType;
        private ColorPair colorInfo;
        private int uniqueID;
        #endregion
    }

    #region helper classes 
    //holds the categorization tree used in the categorization UI: "tree" contains the known categories,
    //"treeUnknown" contains the Unknown category into which new transaction names are placed
    internal class CatTree
    {
        private bool isDirty;

        public bool IsDirty
        {
            get { return isDirty; }
            set { isDirty = value; }
        }


        public SimpleTreeNode Tree
        {
            get { return tree; }
            set
            {
                // Replacing either tree marks the data as changed, but changes made through Nodes
                // do not set the flag.
                IsDirty = true;
                tree = value;
            }
        }

        public SimpleTreeNode TreeUnknown
        {
            get { return treeUnknown; }
            set
            {
                IsDirty = true;
                treeUnknown = value;
            }
        }

        //returns the Unknown category node, creating it if it doesn't exist yet
        public SimpleTreeNode UnknownNode
        {
            get
            {
                // When the guess fails, Find searches the whole unknown tree and can return an
                // "Unknown" category nested deeper.
                if (treeUnknown.Nodes.Count > 0 && treeUnknown.Nodes[0].Text == "Unknown" && treeUnknown.Nodes[0].NodeType == STN_NODETYPE.STN_NODE_CATEGORY)
                    return treeUnknown.Nodes[0]; //speed optimization in case our guess is correct
                else
                {
                    SimpleTreeNode u = treeUnknown.Find("Unknown", STN_NODETYPE.STN_NODE_CATEGORY);
                    if (u != null)
                        return u;

                    //or else just make a new one
                    Console.WriteLine("creating unknown node");
                    // Inserting at index 0 makes the fast check above succeed on the next call.
                    treeUnknown.Nodes.Insert(0, new SimpleTreeNode("Unknown", STN_NODETYPE.STN_NODE_CATEGORY, new ColorPair(System.Drawing.Color.Black)));
                    return treeUnknown.Nodes[0];
                }
            }
        }
        
        //this and the WriteToXML function load and save the tree so that it survives closing and reopening the program
        internal void ReadFromXML(System.Xml.XmlReader reader)
        {
             // Clear also recreates the Unknown node, because the unknown tree is not part of the
             // saved file.
             Clear();
             reader.ReadToFollowing("category");
             // Stops as soon as ReadToFollowing finds no further "category" element, since the
             // reader's Name is then no longer "category"; nested categories are consumed by
             // ReadSubTreeFromXML, so only top-level ones land here.
             while (reader.Name == "category")
             {
                 tree.Nodes.Add(ReadSubTreeFromXML(reader.ReadSubtree()));
                 reader.ReadToFollowing("category");
             }
             reader.Close();
        }

        private SimpleTreeNode ReadSubTreeFromXML(System.Xml.XmlReader reader)
        {
            SimpleTreeNode ret = new SimpleTreeNode();
            reader.Read(); //read "begin element" flag
            string tstr = reader.Name;
            int depth = reader.Depth;
                 if (tstr == "category")
                 {
                     ret.NodeType = STN_NODETYPE.STN_NODE_CATEGORY;
                     ret.ColorInfo = ColorPair.FromString(reader.GetAttribute("color"));
                     ret.Text = reader.GetAttribute("name");
                 }
                 else if (tstr == "transname")
                 {
                     // The stored nodetype is the integer enum value, so reordering STN_NODETYPE
                     // would change the meaning of saved files.
                     ret.NodeType = (STN_NODETYPE)Enum.ToObject(typeof(STN_NODETYPE), Int32.Parse(reader.GetAttribute("nodetype")));
                     ret.ColorInfo = ColorPair.FromString(reader.GetAttribute("color"));
                     // ReadElementString consumes the whole leaf element, so a transname node
                     // never picks up children.
                     ret.Text = reader.ReadElementString();
                 }
            reader.Read(); // read past the trivial crud at the beginning
            // Loop until the end tag of this element at its own depth, since a nested child with
            // the same tag name must not end this node early.
            while((reader.Name != tstr || reader.NodeType != System.Xml.XmlNodeType.EndElement || depth != reader.Depth) && !reader.EOF)
            {
                if(reader.NodeType == System.Xml.XmlNodeType.Element)
                {
                    // Each child gets its own subtree reader, so a malformed child cannot read
                    // past its own end tag; the Read afterwards moves this reader past the child.
                    ret.Nodes.Add(ReadSubTreeFromXML(reader.ReadSubtree()));
                    reader.Read();
                }
                else if (reader.NodeType == System.Xml.XmlNodeType.Text) 
                {
                    Console.WriteLine("shouldn't get here A");
                }
                else if(reader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    if(reader.Name == tstr && depth == reader.Depth)
                    {
                        reader.Close();
                        break;
                    }
                    else 
                        reader.Read();
                }
                else
                {
                    reader.Read();
                }
            }
            return ret;
        }

        internal void WriteToXML(System.Xml.XmlWriter writer)
        {
            Console.WriteLine("CatMap.SaveToXML");
            writer.WriteStartElement("categories");
            foreach (SimpleTreeNode n in tree.Nodes)
            {
                WriteSubTreeToXML(writer, n);
            }
            writer.WriteEndElement();
            // The flag is cleared after writing, even though the caller still owns the writer and
            // may fail to flush it.
            isDirty = false;
        }

        private void WriteSubTreeToXML(System.Xml.XmlWriter writer, SimpleTreeNode t)
        {
            // Anything that is neither a category nor a name is written as an element named
            // "unknown", which ReadSubTreeFromXML gives no type.
            string s = "unknown";
            if (t.NodeType == STN_NODETYPE.STN_NODE_CATEGORY)
                s = "category";
            else if (t.NodeType == STN_NODETYPE.STN_NODE_UNFRIENDLYNAME || t.NodeType == STN_NODETYPE.STN_NODE_FRIENDLYNAME)
                s = "transname";
            else
                Console.WriteLine("unexpected flag");

            //transaction names are leaves: their text is the element content
            if (s == "transname")
            {
                writer.WriteStartElement(s);
                writer.WriteAttributeString("nodetype", ((int)t.NodeType).ToString());
                writer.WriteAttributeString("color", t.ColorInfo.ToString());
                writer.WriteString(t.Text);
                writer.WriteEndElement();
                return;
            }
            
                // Categories keep their text in an attribute so that child elements can follow as
                // content.
                writer.WriteStartElement(s);
                writer.WriteAttributeString("name", t.Text);
                writer.WriteAttributeString("nodetype", ((int)t.NodeType).ToString());
                writer.WriteAttributeString("color", t.ColorInfo.ToString());
                foreach (SimpleTreeNode n in t.Nodes)
                {
                    WriteSubTreeToXML(writer, n);
                }
                writer.WriteEndElement();
        }

        #region Functions useful for manipulating the tree and its modified flag
        //Clear the whole tree and the modification flag, then regenerate the unknown node
        internal void Clear()
        {
            Console.WriteLine("CatTree.Clear");
            tree.Nodes.Clear();
            treeUnknown.Nodes.Clear();
            IsDirty = false;
            // Reading UnknownNode is what rebuilds the Unknown category after the clear, and it
            // leaves IsDirty false because it adds to Nodes directly.
            SimpleTreeNode dummy = UnknownNode;
        }

        //find a node with some name and type, first in the known tree and then in the unknown tree
        internal SimpleTreeNode Find(string s, STN_NODETYPE t)
        {
            SimpleTreeNode toRet = tree.Find(s, t);
            if (toRet == null)
                toRet = treeUnknown.Find(s, t);
            return toRet;
        }

        internal void DeleteNode(SimpleTreeNode n)
        {
            if (!tree.DeleteNode(n))
                treeUnknown.DeleteNode(n);
            IsDirty = true;
        }

        //creates the default categories on first run
        internal void SetupDefaultTreesIfNotAlready()
        {
            // Default categories are only added when the known tree is empty, so existing user
            // categories are never overwritten.
            if (tree.Nodes.Count == 0)
            {
                tree.Nodes.Add(new SimpleTreeNode("Expenses", STN_NODETYPE.STN_NODE_CATEGORY, new ColorPair(System.Drawing.Color.Red)));
                tree.Nodes.Add(new SimpleTreeNode("Credits", STN_NODETYPE.STN_NODE_CATEGORY, new ColorPair(System.Drawing.Color.Blue)));
                IsDirty = true;
            }
        }

        //adds a transaction name under the unknown node unless it already exists somewhere in the trees
        internal void AddUnknownNodeIfUnique(string p, FRIENDLINESS friendliness)
        {
            STN_NODETYPE t = (friendliness == FRIENDLINESS.FRIENDLY ? STN_NODETYPE.STN_NODE_FRIENDLYNAME : STN_NODETYPE.STN_NODE_UNFRIENDLYNAME);
            // Friendly and unfriendly names with the same text count as different entries, because
            // the node type is part of the match.
            if (!tree.Contains(p, t) && !treeUnknown.Contains(p, t))
                UnknownNode.Nodes.Add(new SimpleTreeNode(p, t, ColorPair.GenerateRandom()));
        }

        internal SimpleTreeNode GetParentNode(SimpleTreeNode child)
        {
            SimpleTreeNode n = tree.GetParent(child);
            if (n != null)
                return n;
            return treeUnknown.GetParent(child);
        }
        #endregion
        #region private stuff
        private SimpleTreeNode tree = new SimpleTreeNode("#root#", STN_NODETYPE.STN_NODE_SUPERCATEGORY, new ColorPair(System.Drawing.Color.Black));
        private SimpleTreeNode treeUnknown = new SimpleTreeNode("#unknown#", STN_NODETYPE.STN_NODE_SUPERCATEGORY, new ColorPair(System.Drawing.Color.Black));
        #endregion
    }
    #endregion
}
