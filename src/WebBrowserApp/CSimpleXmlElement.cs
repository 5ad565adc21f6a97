/*
 * Wraps one XmlNode together with its owning XmlDocument and offers XPath lookups relative to that
 * node, which return "", a default value or null instead of throwing. Every wrapper built from
 * another shares its mDocument, so AddChildElement can create nodes in that document and append
 * them. The public constructor starts a new document with the element as its root, while
 * OpenDocument and LoadXml wrap the first node after any XML declaration of a parsed document.
 * ReLoadXml replaces the content of the shared document in place, and SaveTo writes the whole
 * document, not only this node.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace WebBrowserApp
{
    public class CSimpleXmlElement
    {
        private System.Xml.XmlNode mNode;
        private System.Xml.XmlDocument mDocument;

        public CSimpleXmlElement(string Name)
        {
            this.mDocument = new System.Xml.XmlDocument();
            this.mNode = this.mDocument.CreateElement(Name);
            this.mDocument.AppendChild(this.mNode);
        }

        /// <summary>
        /// Creates an element that is not attached to any parent; AddChildElement appends it right
        /// after construction.
        /// </summary>
        private CSimpleXmlElement(System.Xml.XmlDocument Document, string Name)
        {
            this.mDocument = Document;
            this.mNode = this.mDocument.CreateElement(Name);
        }

        /// <summary>
        /// Wraps an existing node by reference, so changes through this wrapper change the shared
        /// document.
        /// </summary>
        private CSimpleXmlElement(System.Xml.XmlDocument Document, System.Xml.XmlNode Node)
        {
            this.mDocument = Document;
            this.mNode = Node;
        }

        public CSimpleXmlElement AddChildElement(string Name)
        {
            CSimpleXmlElement newChild = new CSimpleXmlElement(this.mDocument, Name);
            this.mNode.AppendChild(newChild.mNode);
            return newChild;
        }

        public CSimpleXmlElement AddChildElement(string Name, string Data)
        {
            CSimpleXmlElement newChild = this.AddChildElement(Name);
            newChild.Value = Data;
            return newChild;
        }

        /// <summary>
        /// Appends a CDATA section directly under this node without creating an element; Value and
        /// GetElement read only the first child.
        /// </summary>
        public void AddChildCDataElement(string Data)
        {
            System.Xml.XmlCDataSection CDataSection = this.mDocument.CreateCDataSection(Data);
            this.mNode.AppendChild(CDataSection);
        }

        public string Value
        {
            // Requires at least one child node, because reading FirstChild.InnerText on a
            // childless node throws a NullReferenceException.
            get { return this.mNode.FirstChild.InnerText; }
            set
            {
                // Creates a text node when the element has no children, then sets the first
                // child's InnerText, so the written text is always value. If the first child is an
                // element, its content is replaced.
                if (this.mNode.FirstChild == null)
                {
                    System.Xml.XmlText Text = this.mDocument.CreateTextNode("v");
                    this.mNode.AppendChild(Text);
                }
                this.mNode.FirstChild.InnerText = value; 
            }
        }

        public void SetAttribute(string Name, string Value)
        {
            System.Xml.XmlAttribute Attribute;
            Attribute = this.mDocument.CreateAttribute(Name);
            Attribute.Value = Value;
            // SetNamedItem replaces any existing attribute with the same name.
            this.mNode.Attributes.SetNamedItem(Attribute);
        }

        public string GetAttribute(string Attribute)
        {
            if (this.mNode.Attributes[Attribute] == null)
            {
                return "";
            }
            return this.mNode.Attributes[Attribute].InnerText;
        }

        public string GetAttribute(string Path, string Attribute)
        {
            // Returns "" both when Path matches no node and when the matched node lacks the
            // attribute.
            System.Xml.XmlNode Child = this.mNode.SelectSingleNode(Path);
            if (Child == null)
            {
                return "";
            }
            else
            {
                if (Child.Attributes[Attribute] != null)
                {
                    return Child.Attributes[Attribute].InnerText;
                }
                else
                {
                    return "";
                }
            }
        }

        public string TheXml 
        {
            // OuterXml of this node only, which excludes the XML declaration and any sibling
            // nodes.
            get { return this.mNode.OuterXml; }
        }

        public System.Xml.XmlNode TheXmlElement
        {
            get { return this.mNode; }
        }

        public CSimpleXmlElement GetSimpleXmlElement(string Path)
        {
            System.Xml.XmlNode Child = this.mNode.SelectSingleNode(Path);

            if (Child == null)
            {
                return null;
            }
            else
            {
                return new CSimpleXmlElement(this.mDocument, Child);
            }
        }

        public CSimpleXmlElement GetSimpleXmlElement(string Path, int Index)
        {
            // XPath positions start at 1, so a zero-based Index is shifted by one. Example: Path
            // "item" with Index 2 becomes "item[3]", and the predicate applies to the last step of
            // Path.
            string path = Path + "[" + (Index + 1).ToString() + "]";
            System.Xml.XmlNodeList Children = this.mNode.SelectNodes(path);

            if (Children == null || Children.Count == 0)
            {
                return null;
            }
            else
            {
                return new CSimpleXmlElement(this.mDocument, Children[0]);
            }
        }

        public List<CSimpleXmlElement> GetSimpleXmlElements(string Path)
        {
            // Returns null rather than an empty list when nothing matches, so callers must check
            // for null.
            System.Xml.XmlNodeList Children = this.mNode.SelectNodes(Path);

            if (Children == null || Children.Count == 0)
            {
                return null;
            }

            List<CSimpleXmlElement> Elements = new List<CSimpleXmlElement>();

            foreach (System.Xml.XmlNode node in Children)
            {
                Elements.Add(new CSimpleXmlElement(this.mDocument, node));
            }
            return Elements;
        }

        public int NumberOfElements(string Path)
        {
            System.Xml.XmlNodeList Children = this.GetNodes(Path);

            if (Children == null)
            {
                return 0;
            }
            else
            {
                return Children.Count;
            }
        }

        public string GetElement(string Path)
        {
            // Returns the first child's Value, which is the text of a text node; when the first
            // child is an element, XmlNode.Value is null.
            System.Xml.XmlNode Child = this.mNode.SelectSingleNode(Path);

            if (Child == null)
            {
                return "";
            }
            else
            {
                if (Child.FirstChild == null)
                {
                    return "";
                }
                return Child.FirstChild.Value;
            }
        }

        public string GetElement(string Path, string Default)
        {
            System.Xml.XmlNode Child = this.mNode.SelectSingleNode(Path);

            if (Child == null)
            {
                return Default;
            }
            else
            {
                if (Child.FirstChild == null)
                {
                    return Default;
                }
                return Child.FirstChild.Value;
            }
        }

        public double GetElementAsDouble(string Path, double Default)
        {
            System.Xml.XmlNode Child = this.mNode.SelectSingleNode(Path);

            if (Child == null)
            {
                return Default;
            }
            
            if (Child.FirstChild == null)
            {
                return Default;
            }

            double Value;
            // Parses in the fixed format through CNumericGlobalization; text that is not a number
            // gives Default.
            if (CNumericGlobalization.TryBritishParse(Child.FirstChild.Value, out Value))
            {
                return Value;
            }
            return Default;
        }

        public int GetElementAsInt(string Path, int Default)
        {
            System.Xml.XmlNode Child = this.mNode.SelectSingleNode(Path);

            if (Child == null)
            {
                return Default;
            }

            if (Child.FirstChild == null)
            {
                return Default;
            }

            int Value;
            // Parsed with the current culture; a missing node, an empty node or text that is not a
            // number gives Default.
            if (int.TryParse(Child.FirstChild.Value, out Value))
            {
                return Value;
            }
            return Default;
        }

        public bool DeleteElement(string Path)
        {
            // RemoveChild removes only direct children; if the path matches a deeper node, the
            // ArgumentException it throws is caught and the method returns false.
            System.Xml.XmlNode Child = this.mNode.SelectSingleNode(Path);
            if (Child == null)
            {
                return false;
            }
            try
            {
                this.mNode.RemoveChild(Child);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool DeleteElement(CSimpleXmlElement Element)
        {
            if (Element == null)
            {
                return false;
            }

            try
            {
                this.mNode.RemoveChild(Element.TheXmlElement);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    
        /// <summary>
        /// Index is zero-based here, unlike GetSimpleXmlElement(Path, Index), which builds a
        /// one-based XPath predicate.
        /// </summary>
        public string GetElement(string Path, int Index)
        {
            System.Xml.XmlNodeList Children = this.GetNodes(Path);

            if (Children == null)
            {
                return "";
            }
            else
            {
                if ((Children.Count > Index) && (Children[Index].FirstChild != null))
                {
                    return Children[Index].FirstChild.Value;
                }
                return "";
            }
        }

        public string GetAttribute(string Path, int Index, string Attribute)
        {
            System.Xml.XmlNodeList Children = this.GetNodes(Path);

            if (Children == null)
            {
                return "";
            }
            else
            {
                if ((Children.Count > Index) && (Children[Index].Attributes[Attribute] != null))
                {
                    return Children[Index].Attributes[Attribute].InnerText;
                }
                return "";
            }
        }

        public System.Xml.XmlNodeList GetNodes(string Path)
        {
            return this.mNode.SelectNodes(Path);
        }

        public bool SaveTo(string FileName, bool PreserveWhitespace)
        {
            try
            {
                // Inserts an XML 1.0 declaration before the root when the document's first node is
                // not one; this changes the document, so later saves find it. An empty document
                // makes this throw, and the catch returns false.
                System.Xml.XmlNode Dec = this.mDocument.FirstChild;
                if (Dec.NodeType != System.Xml.XmlNodeType.XmlDeclaration)
                {
                    System.Xml.XmlDeclaration NewDec = this.mDocument.CreateXmlDeclaration("1.0", null, null);
                    System.Xml.XmlElement root = this.mDocument.DocumentElement;
                    this.mDocument.InsertBefore(NewDec, root);
                }

                // With PreserveWhitespace false, XmlDocument.Save indents its output; with true,
                // it writes the whitespace it holds as is.
                this.mDocument.PreserveWhitespace = PreserveWhitespace;
                this.mDocument.Save(FileName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static CSimpleXmlElement OpenDocument(string FileName)
        {
            try
            {
                System.Xml.XmlDocument Doc = new System.Xml.XmlDocument();
                // A null XmlResolver stops the document from fetching external DTDs or entities
                // while it loads.
                Doc.XmlResolver = null;

                Doc.Load(FileName);

                // Only an XML declaration is skipped, so a leading comment or processing
                // instruction becomes the wrapped node.
                System.Xml.XmlNode Root = Doc.FirstChild;
                if (Root != null && Root.NodeType == System.Xml.XmlNodeType.XmlDeclaration)
                {
                    Root = Root.NextSibling;
                }

                return new CSimpleXmlElement(Doc, Root);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static CSimpleXmlElement LoadXml(string XmlData)
        {
            try
            {
                System.Xml.XmlDocument Doc = new System.Xml.XmlDocument();
                Doc.XmlResolver = null;

                Doc.LoadXml(XmlData);

                System.Xml.XmlNode Root = Doc.FirstChild;
                if (Root != null && Root.NodeType == System.Xml.XmlNodeType.XmlDeclaration)
                {
                    Root = Root.NextSibling;
                }

                return new CSimpleXmlElement(Doc, Root);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public bool ReLoadXml(string XmlData)
        {
            try
            {
                this.mDocument.XmlResolver = null;
                // LoadXml replaces all content of the shared document, so other wrappers over its
                // old nodes no longer point into it. mNode is reassigned only after parsing
                // succeeds.
                this.mDocument.LoadXml(XmlData);

                System.Xml.XmlNode Root = this.mDocument.FirstChild;
                if (Root != null && Root.NodeType == System.Xml.XmlNodeType.XmlDeclaration)
                {
                    Root = Root.NextSibling;
                }
                this.mNode = Root;

                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }
    }
}
