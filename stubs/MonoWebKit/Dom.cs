// A stand-in for a browser engine (no rendering): the page's DOM. The page is parsed by
// HtmlAgilityPack and served through Mono.WebBrowser.DOM with the members that Mono's HtmlDocument,
// HtmlElement and HtmlElementCollection call for this program: GetElementById,
// GetElementsByTagName, All, DocumentElement.OuterHTML, HasAttribute, GetAttribute, SetAttribute,
// InnerText and the click that HtmlElement.InvokeMember("click") asks for. Attribute names match
// without regard to case. What a person would change in a form is kept in the markup itself, so
// OuterHTML shows it:
//   "value" of a SELECT is its selected option's value; setting it selects the first option with
//     that value (with no such option the selection stays). An OPTION without a value attribute
//     has its text as value. "value" of a TEXTAREA is its text.
//   "checked" of an INPUT reads "True" or "False"; setting it to "", "0" or "false" clears it,
//     anything else checks it. A checked radio button unchecks the others of its group (same name,
//     same form).
//   InnerText of an INPUT is its value; of anything else its text, and setting it replaces the
//     content with that text.
//   A click checks a radio button, toggles a check box, then raises the element's Click handlers,
//     and does nothing else (no script runs and no form is submitted).
// Members that nothing here calls throw NotSupportedException.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using HtmlAgilityPack;
using Mono.WebBrowser.DOM;

namespace Mono.WebKit
{
    internal static class Dom
    {
        internal static NotSupportedException Unsupported([CallerMemberName] string member = null)
        {
            return new NotSupportedException("The stand-in engine mono-webkit does not support " + member + ".");
        }

        // The elements under root (not root itself) whose tag is tag, or all of them for "*".
        internal static IEnumerable<HtmlNode> ElementsUnder(HtmlNode root, string tag)
        {
            return root.Descendants().Where(n => n.NodeType == HtmlNodeType.Element
                && (tag == "*" || string.Equals(n.Name, tag, StringComparison.OrdinalIgnoreCase)));
        }

        // An attribute's value as the page means it (entities decoded), or "" without the attribute.
        internal static string Attr(HtmlNode node, string name)
        {
            HtmlAttribute attribute = node.Attributes[name];
            return attribute == null ? "" : WebUtility.HtmlDecode(attribute.Value);
        }

        internal static void SetAttr(HtmlNode node, string name, string value)
        {
            node.SetAttributeValue(name, WebUtility.HtmlEncode(value));
        }

        internal static string Text(HtmlNode node)
        {
            return WebUtility.HtmlDecode(node.InnerText);
        }
    }

    // What Document and Element share. Two wrappers of the same parsed node are equal.
    public abstract class Node : INode
    {
        protected readonly HtmlNode mNode;

        protected Node(HtmlNode node)
        {
            mNode = node;
        }

        public override bool Equals(object obj) => obj is Node other && other.mNode == mNode;
        public override int GetHashCode() => mNode.GetHashCode();

        public virtual IDocument Owner => throw Dom.Unsupported();

        public INode InsertBefore(INode newChild, INode refChild) => throw Dom.Unsupported();
        public INode ReplaceChild(INode newChild, INode oldChild) => throw Dom.Unsupported();
        public INode RemoveChild(INode child) => throw Dom.Unsupported();
        public INode AppendChild(INode child) => throw Dom.Unsupported();
        public void FireEvent(string eventName) => throw Dom.Unsupported();
        public void AttachEventHandler(string eventName, EventHandler handler) => throw Dom.Unsupported();
        public void DetachEventHandler(string eventName, EventHandler handler) => throw Dom.Unsupported();
        public void AttachEventHandler(string eventName, Delegate handler) => throw Dom.Unsupported();
        public void DetachEventHandler(string eventName, Delegate handler) => throw Dom.Unsupported();
        public IAttributeCollection Attributes => throw Dom.Unsupported();
        public INodeList ChildNodes => throw Dom.Unsupported();
        public INode FirstChild => throw Dom.Unsupported();
        public INode LastChild => throw Dom.Unsupported();
        public string LocalName => throw Dom.Unsupported();
        public INode Next => throw Dom.Unsupported();
        public INode Parent => throw Dom.Unsupported();
        public INode Previous => throw Dom.Unsupported();
        public NodeType Type => throw Dom.Unsupported();
        public string Value { get => throw Dom.Unsupported(); set => throw Dom.Unsupported(); }
        public IntPtr AccessibleObject => throw Dom.Unsupported();

        // Only an element's Click is raised (see Element); other handlers are refused rather than kept unheard.
        public virtual event NodeEventHandler Click { add => throw Dom.Unsupported(); remove => throw Dom.Unsupported(); }
        public event NodeEventHandler DoubleClick { add => throw Dom.Unsupported(); remove => throw Dom.Unsupported(); }
        public event NodeEventHandler KeyDown { add => throw Dom.Unsupported(); remove => throw Dom.Unsupported(); }
        public event NodeEventHandler KeyPress { add => throw Dom.Unsupported(); remove => throw Dom.Unsupported(); }
        public event NodeEventHandler KeyUp { add => throw Dom.Unsupported(); remove => throw Dom.Unsupported(); }
        public event NodeEventHandler MouseDown { add => throw Dom.Unsupported(); remove => throw Dom.Unsupported(); }
        public event NodeEventHandler MouseEnter { add => throw Dom.Unsupported(); remove => throw Dom.Unsupported(); }
        public event NodeEventHandler MouseLeave { add => throw Dom.Unsupported(); remove => throw Dom.Unsupported(); }
        public event NodeEventHandler MouseMove { add => throw Dom.Unsupported(); remove => throw Dom.Unsupported(); }
        public event NodeEventHandler MouseOver { add => throw Dom.Unsupported(); remove => throw Dom.Unsupported(); }
        public event NodeEventHandler MouseUp { add => throw Dom.Unsupported(); remove => throw Dom.Unsupported(); }
        public event NodeEventHandler OnFocus { add => throw Dom.Unsupported(); remove => throw Dom.Unsupported(); }
        public event NodeEventHandler OnBlur { add => throw Dom.Unsupported(); remove => throw Dom.Unsupported(); }
    }

    public sealed class Document : Node, IDocument
    {
        private readonly string mUrl;

        // Mono's HtmlElement.InvokeMember(name) runs element.Owner.InvokeScript("eval ('name()');"),
        // which names no element, so Element.Owner notes here the element that asked.
        internal Element mScriptTarget;

        // Each lookup makes a new Element, so Click handlers are kept here by parsed node.
        internal readonly Dictionary<HtmlNode, NodeEventHandler> mClickHandlers = new Dictionary<HtmlNode, NodeEventHandler>();

        public Document(string html, string url) : base(Parse(html))
        {
            mUrl = url;
        }

        private static HtmlNode Parse(string html)
        {
            var parsed = new HtmlDocument();
            parsed.LoadHtml(html);
            return parsed.DocumentNode;
        }

        public IElement GetElementById(string id)
        {
            HtmlNode found = Dom.ElementsUnder(mNode, "*").FirstOrDefault(n => Dom.Attr(n, "id") == id);
            return found == null ? null : new Element(found, this);
        }

        public IElementCollection GetElementsByTagName(string id) => new ElementList(Dom.ElementsUnder(mNode, id), this);

        // The html element, or the whole parse where the markup has none.
        public IElement DocumentElement => new Element(mNode.Element("html") ?? mNode, this);

        public string Url => mUrl;

        public string InvokeScript(string script)
        {
            Element target = mScriptTarget;
            mScriptTarget = null;
            if (target == null || script != "eval ('click()');")
                throw Dom.Unsupported();
            target.PerformClick();
            return null;
        }

        public IAttribute CreateAttribute(string name) => throw Dom.Unsupported();
        public IElement CreateElement(string tagName) => throw Dom.Unsupported();
        public IElement GetElement(int x, int y) => throw Dom.Unsupported();
        public void Write(string text) => throw Dom.Unsupported();
        public IElement Active => throw Dom.Unsupported();
        public string ActiveLinkColor { get => throw Dom.Unsupported(); set => throw Dom.Unsupported(); }
        public IElementCollection Anchors => throw Dom.Unsupported();
        public IElementCollection Applets => throw Dom.Unsupported();
        public string Background { get => throw Dom.Unsupported(); set => throw Dom.Unsupported(); }
        public string BackColor { get => throw Dom.Unsupported(); set => throw Dom.Unsupported(); }
        public IElement Body => throw Dom.Unsupported();
        public string Charset { get => throw Dom.Unsupported(); set => throw Dom.Unsupported(); }
        public string Cookie { get => throw Dom.Unsupported(); set => throw Dom.Unsupported(); }
        public IDocumentType DocType => throw Dom.Unsupported();
        public string Domain => throw Dom.Unsupported();
        public string ForeColor { get => throw Dom.Unsupported(); set => throw Dom.Unsupported(); }
        public IElementCollection Forms => throw Dom.Unsupported();
        public IElementCollection Images => throw Dom.Unsupported();
        public IDOMImplementation Implementation => throw Dom.Unsupported();
        public string LinkColor { get => throw Dom.Unsupported(); set => throw Dom.Unsupported(); }
        public IElementCollection Links => throw Dom.Unsupported();
        public IStylesheetList Stylesheets => throw Dom.Unsupported();
        public string Title { get => throw Dom.Unsupported(); set => throw Dom.Unsupported(); }
        public string VisitedLinkColor { get => throw Dom.Unsupported(); set => throw Dom.Unsupported(); }
        public IWindow Window => throw Dom.Unsupported();
        public event EventHandler LoadStopped { add => throw Dom.Unsupported(); remove => throw Dom.Unsupported(); }
    }

    public sealed class Element : Node, IElement
    {
        private readonly Document mDocument;

        public Element(HtmlNode node, Document document) : base(node)
        {
            mDocument = document;
        }

        private string Tag => mNode.Name;    // HtmlAgilityPack gives tag names in lower case
        private string InputType => Dom.Attr(mNode, "type").ToLowerInvariant();
        private bool IsChecked => mNode.Attributes["checked"] != null;
        private List<HtmlNode> Options => Dom.ElementsUnder(mNode, "option").ToList();

        public override IDocument Owner
        {
            get
            {
                mDocument.mScriptTarget = this;
                return mDocument;
            }
        }

        public bool HasAttribute(string name) => mNode.Attributes[name.ToLowerInvariant()] != null;

        public string GetAttribute(string name)
        {
            name = name.ToLowerInvariant();
            if (name == "value" && Tag == "select")
            {
                HtmlNode selected = Options.LastOrDefault(o => o.Attributes["selected"] != null) ?? Options.FirstOrDefault();
                return selected == null ? "" : OptionValue(selected);
            }
            if (name == "value" && Tag == "option")
                return OptionValue(mNode);
            if (name == "value" && Tag == "textarea")
                return Dom.Text(mNode);
            if (name == "checked" && Tag == "input")
                return IsChecked ? "True" : "False";
            return Dom.Attr(mNode, name);
        }

        public void SetAttribute(string name, string value)
        {
            name = name.ToLowerInvariant();
            value = value ?? "";
            if (name == "value" && Tag == "select")
                Select(value);
            else if (name == "value" && Tag == "textarea")
                SetText(value);
            else if (name == "checked" && Tag == "input")
                SetChecked(!(value == "" || value == "0" || value.Equals("false", StringComparison.OrdinalIgnoreCase)));
            else
                Dom.SetAttr(mNode, name, value);
        }

        public string InnerText
        {
            get => Tag == "input" ? Dom.Attr(mNode, "value") : Dom.Text(mNode);
            set
            {
                if (Tag == "input")
                    Dom.SetAttr(mNode, "value", value ?? "");
                else
                    SetText(value ?? "");
            }
        }

        public IElementCollection GetElementsByTagName(string id) => new ElementList(Dom.ElementsUnder(mNode, id), mDocument);
        public IElementCollection All => new ElementList(Dom.ElementsUnder(mNode, "*"), mDocument);

        public string OuterHTML { get => mNode.OuterHtml; set => throw Dom.Unsupported(); }

        public override event NodeEventHandler Click
        {
            add => mDocument.mClickHandlers[mNode] = ClickHandlers + value;
            remove => mDocument.mClickHandlers[mNode] = ClickHandlers - value;
        }

        private NodeEventHandler ClickHandlers => mDocument.mClickHandlers.TryGetValue(mNode, out NodeEventHandler handlers) ? handlers : null;

        internal void PerformClick()
        {
            if (Tag == "input" && InputType == "radio")
                SetChecked(true);
            else if (Tag == "input" && InputType == "checkbox")
                SetChecked(!IsChecked);
            ClickHandlers?.Invoke(this, new NodeEventArgs(this));
        }

        private static string OptionValue(HtmlNode option)
        {
            return option.Attributes["value"] != null ? Dom.Attr(option, "value") : Dom.Text(option).Trim();
        }

        private void Select(string value)
        {
            List<HtmlNode> options = Options;
            HtmlNode match = options.FirstOrDefault(o => OptionValue(o) == value);
            if (match == null)
                return;
            foreach (HtmlNode option in options)
                option.Attributes.Remove("selected");
            match.SetAttributeValue("selected", "selected");
        }

        private void SetChecked(bool on)
        {
            if (!on)
            {
                mNode.Attributes.Remove("checked");
                return;
            }
            string name = Dom.Attr(mNode, "name");
            if (InputType == "radio" && name != "")
            {
                HtmlNode scope = mNode.Ancestors("form").FirstOrDefault() ?? mNode.OwnerDocument.DocumentNode;
                foreach (HtmlNode radio in Dom.ElementsUnder(scope, "input"))
                    if (Dom.Attr(radio, "type").ToLowerInvariant() == "radio" && Dom.Attr(radio, "name") == name)
                        radio.Attributes.Remove("checked");
            }
            mNode.SetAttributeValue("checked", "checked");
        }

        private void SetText(string text)
        {
            mNode.RemoveAllChildren();
            mNode.AppendChild(mNode.OwnerDocument.CreateTextNode(WebUtility.HtmlEncode(text)));
        }

        public IElement AppendChild(IElement child) => throw Dom.Unsupported();
        public void Blur() => throw Dom.Unsupported();
        public void Focus() => throw Dom.Unsupported();
        public void ScrollIntoView(bool alignWithTop) => throw Dom.Unsupported();
        public IElementCollection Children => throw Dom.Unsupported();
        public int ClientWidth => throw Dom.Unsupported();
        public int ClientHeight => throw Dom.Unsupported();
        public int ScrollHeight => throw Dom.Unsupported();
        public int ScrollWidth => throw Dom.Unsupported();
        public int ScrollLeft { get => throw Dom.Unsupported(); set => throw Dom.Unsupported(); }
        public int ScrollTop { get => throw Dom.Unsupported(); set => throw Dom.Unsupported(); }
        public int OffsetHeight => throw Dom.Unsupported();
        public int OffsetWidth => throw Dom.Unsupported();
        public int OffsetLeft => throw Dom.Unsupported();
        public int OffsetTop => throw Dom.Unsupported();
        public IElement OffsetParent => throw Dom.Unsupported();
        public string InnerHTML { get => throw Dom.Unsupported(); set => throw Dom.Unsupported(); }
        public string OuterText { get => throw Dom.Unsupported(); set => throw Dom.Unsupported(); }
        public string Style { get => throw Dom.Unsupported(); set => throw Dom.Unsupported(); }
        public int TabIndex { get => throw Dom.Unsupported(); set => throw Dom.Unsupported(); }
        public string TagName => throw Dom.Unsupported();
        public bool Disabled { get => throw Dom.Unsupported(); set => throw Dom.Unsupported(); }
        public System.IO.Stream ContentStream => throw Dom.Unsupported();
    }

    // A fixed list of elements, taken when it is asked for. Mono's HtmlElementCollection copies it
    // by enumerating it; being read-only, it refuses changes with NotSupportedException.
    public sealed class ElementList : ReadOnlyCollection<IElement>, IElementCollection
    {
        public ElementList(IEnumerable<HtmlNode> nodes, Document document)
            : base(nodes.Select(n => (IElement)new Element(n, document)).ToList())
        {
        }

        IElement IElementCollection.this[int index] { get => this[index]; set => throw Dom.Unsupported(); }
        INode INodeList.this[int index] { get => this[index]; set => throw Dom.Unsupported(); }
    }
}
