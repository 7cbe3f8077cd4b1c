// Stand-in for the QuickBooks SDK (Interop.QBFC6): one property bag stands behind every interface.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Xml;

namespace Interop.QBFC6
{
    /// <summary>A request or stored record: a value, named children and list items.</summary>
    public class Node
    {
        public string Name, Value, Type;
        public bool Open;   // members of an open response come into being when touched, as on a request
        public List<Node> Kids = new List<Node>(), Items = new List<Node>();
        public Node(string name) { Name = name; }

        public Node Get(string name, bool make)
        {
            Node k = Kids.Find(n => n.Name == name);
            if (k == null && make)
                Kids.Add(k = new Node(name));
            return k;
        }
        public string Val(string name) { Node k = Get(name, false); return k == null ? null : k.Value; }
        public Node Set(string name, string v) { Get(name, true).Value = v; return this; }

        public Node Clone()
        {
            Node c = new Node(Name) { Value = Value, Type = Type, Open = Open };
            Kids.ForEach(k => c.Kids.Add(k.Clone()));
            Items.ForEach(i => c.Items.Add(i.Clone()));
            return c;
        }

        /// <summary>This node and every node below it.</summary>
        public IEnumerable<Node> All()
        {
            yield return this;
            foreach (Node k in Kids) foreach (Node n in k.All()) yield return n;
            foreach (Node i in Items) foreach (Node n in i.All()) yield return n;
        }

        public XmlElement ToXml(XmlDocument doc)
        {
            XmlElement e = doc.CreateElement(Name);
            if (Value != null) e.InnerText = Value;
            Kids.ForEach(k => e.AppendChild(k.ToXml(doc)));
            Items.ForEach(i => e.AppendChild(i.ToXml(doc)));
            return e;
        }

        /// <summary>Children of an element named *List are list items; other children are members.</summary>
        public static Node FromXml(XmlElement e)
        {
            Node n = new Node(e.Name);
            foreach (XmlNode x in e.ChildNodes)
                if (x is XmlElement)
                    (e.Name.EndsWith("List") ? n.Items : n.Kids).Add(FromXml((XmlElement)x));
            if (n.Kids.Count == 0 && n.Items.Count == 0) n.Value = e.InnerText;
            return n;
        }
    }

    /// <summary>
    /// The object behind every interface. On a request a member comes into being when first
    /// touched; on a response an absent member reads as null.
    /// </summary>
    public class Bag : RealProxy, IRemotingTypeInfo
    {
        Type m_type; Node m_node; bool m_bMake;

        Bag(Type t, Node n, bool make) : base(t) { m_type = t; m_node = n; m_bMake = make; }

        public static object Wrap(Type t, Node n, bool make)
        {
            if (n == null) return null;
            if (n.Type != null) t = typeof(Bag).Assembly.GetType("Interop.QBFC6." + n.Type) ?? t;
            return new Bag(t, n, make).GetTransparentProxy();
        }
        public static T Of<T>(Node n, bool make) { return (T)Wrap(typeof(T), n, make); }
        public static Node NodeOf(object o) { return ((Bag)RemotingServices.GetRealProxy(o)).m_node; }

        public string TypeName { get { return m_type.FullName; } set { } }
        public bool CanCastTo(Type t, object o) { return t.IsAssignableFrom(m_type) || t == typeof(IQBBase); }

        public static string Str(object o)
        {
            if (o is DateTime) return ((DateTime)o).ToString("s");
            if (o is bool) return (bool)o ? "true" : "false";
            return Convert.ToString(o, CultureInfo.InvariantCulture);
        }

        public static object Conv(string v, Type t)
        {
            if (t == typeof(string)) return v ?? "";
            if (string.IsNullOrEmpty(v)) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsEnum) return Enum.IsDefined(t, v) ? Enum.Parse(t, v) : Activator.CreateInstance(t);
            if (t == typeof(DateTime)) return DateTime.Parse(v, CultureInfo.InvariantCulture);
            return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
        }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            MethodInfo mi = (MethodInfo)call.MethodBase;
            return new ReturnMessage(Call(mi.Name, mi.ReturnType, call.Args), null, 0, call.LogicalCallContext, call);
        }

        object Call(string name, Type rt, object[] a)
        {
            Node n = m_node;
            switch (name)
            {
                // Here a time interval's hours, minutes, seconds and sign flag are joined with
                // colons, whereas the SDK writes a qbXML duration such as PT1H30M0S. A
                // date-and-time SetValue also ignores its flag for writing only the date.
                case "SetValue": n.Value = a.Length == 1 || a[1] is bool ? Str(a[0]) : string.Join(":", Array.ConvertAll(a, Str)); return null;
                case "GetValue": return Conv(n.Value, rt);
                case "GetAsString": return n.Value ?? "";
                case "Add": n.Items.Add(new Node("Item") { Value = Str(a[0]) }); return null;
                case "Append": Node i = new Node(n.Name.EndsWith("List") ? n.Name.Substring(0, n.Name.Length - 4) : "Item"); n.Items.Add(i); return Wrap(rt, i, m_bMake);
                case "GetAt": return Wrap(rt, n.Items[(int)a[0]], m_bMake || n.Open);
                case "get_Count": return n.Items.Count;
                // The result is only the element's own markup, with no XML declaration or qbxml
                // version instruction, both of which the SDK's output begins with. OnError appears
                // as a child element holding the enum name, where the SDK writes an onError
                // attribute.
                case "ToXMLString": XmlDocument d = new XmlDocument(); return n.ToXml(d).OuterXml;
                case "ToString": return m_type.Name;
                case "GetHashCode": return n.GetHashCode();
                case "Equals": return a[0] != null && RemotingServices.IsTransparentProxy(a[0]) && NodeOf(a[0]) == n;
                case "GetType": return m_type;
            }
            if (name.StartsWith("Append") && name.EndsWith("Rq"))
            {
                Node rq = new Node(name.Substring(6, name.Length - 8));
                n.Items.Add(rq);
                return Wrap(rt, rq, true);
            }
            if (name.StartsWith("set_")) { n.Set(name.Substring(4), Str(a[0])); return null; }
            if (name.StartsWith("get_"))
            {
                bool make = m_bMake || n.Open;
                Node k = n.Get(name.Substring(4), make && rt.IsInterface);
                return rt.IsInterface ? Wrap(rt, k, make) : Conv(k == null ? null : k.Value, rt);
            }
            throw new NotSupportedException(m_type.Name + "." + name);
        }
    }
}
