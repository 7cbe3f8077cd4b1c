// Stand-in for the QuickBooks SDK (Interop.QBFC6): the session answers requests from a small
// company store, read from and written back to the company file (plain XML of stored records).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Interop.QBFC6
{
    public class QBSessionManager
    {
        string m_sFile;
        Node m_co;

        /// <summary>Loads the company file: a root element holding one element per record, named by its kind.</summary>
        public void OpenCompanyFile(string sFile)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(sFile);
            m_co = new Node(doc.DocumentElement.Name);
            foreach (XmlNode x in doc.DocumentElement.ChildNodes)
                if (x is XmlElement) m_co.Items.Add(Node.FromXml((XmlElement)x));
            m_co.Items.ForEach(Complete);
            m_sFile = sFile;
        }

        /// <summary>Gives a record written by hand what QuickBooks returns with every record it stores.</summary>
        void Complete(Node r)
        {
            bool list = IsList(r.Name);
            if (!list && !Has(r.Name + "Ret", "TxnID") && !Has(r.Name + "Ret", "TxnDate")) return;
            string now = Bag.Str(DateTime.Now);
            foreach (string k in new[] { list ? "ListID" : "TxnID", "TimeCreated", "TimeModified", "EditSequence" })
                if (r.Val(k) == null) r.Set(k, k.EndsWith("ID") ? NewId() : k == "EditSequence" ? "1" : now);
            if (!list) return;
            if (r.Name == "Employee" && r.Val("Name") == null) r.Set("Name", Name(r));
            if (r.Val("IsActive") == null) r.Set("IsActive", "true");
            if (r.Val("FullName") == null)
                r.Set("FullName", (r.Get("ParentRef", false) == null ? "" : Ref(r.Get("ParentRef", false), r.Name).Val("FullName") + ":") + r.Val("Name"));
        }

        /// <summary>An employee's name, built from its first, middle and last names.</summary>
        static string Name(Node r)
        {
            return string.Join(" ", new[] { "FirstName", "MiddleName", "LastName" }.Select(r.Val).Where(v => !string.IsNullOrEmpty(v)));
        }

        public void CloseCompanyFile()
        {
            if (m_co == null) return;
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement(m_co.Name);
            doc.AppendChild(root);
            m_co.Items.ForEach(r => root.AppendChild(r.ToXml(doc)));
            // Changes made by requests reach the company file only here, when the session closes;
            // QuickBooks stores each request's change as it processes it.
            doc.Save(m_sFile);
            m_co = null;
        }

        public IMsgSetRequest CreateMsgSetRequest() { return Bag.Of<IMsgSetRequest>(new Node("MsgSetRq"), true); }

        public string GetCurrentCompanyFileName() { return m_sFile; }

        /// <summary>
        /// The stub throws on qbXML text, while the SDK's DoRequestsFromXMLString sends the text to
        /// QuickBooks and returns the response set parsed from its reply.
        /// </summary>
        public IMsgSetResponse DoRequestsFromXMLString(string sXml) { throw new NotSupportedException("qbXML text is not read by the stand-in"); }

        public IMsgSetResponse DoRequests(IMsgSetRequest rqSet)
        {
            if (m_co == null) throw new InvalidOperationException("No company file is open");
            Node rs = new Node("MsgSetRs");
            foreach (Node rq in Bag.NodeOf(rqSet).Items)
                rs.Get("ResponseList", true).Items.Add(Answer(rq));
            return Bag.Of<IMsgSetResponse>(rs, false);
        }

        static Node Status(int code, string msg, Node detail)
        {
            Node r = new Node("Response").Set("StatusCode", code.ToString()).Set("StatusMessage", msg).Set("StatusSeverity", code < 2 ? "Info" : "Error");
            if (detail != null) { detail.Name = "Detail"; r.Kids.Add(detail); }
            return r;
        }

        static Node Typed(Node n, string type) { n.Type = type; return n; }

        IEnumerable<Node> Records(string kind) { return m_co.Items.Where(r => r.Name == kind); }

        static string Id(Node r) { return r.Val("ListID") ?? r.Val("TxnID"); }

        /// <summary>True when the interface I{name} has the member.</summary>
        static bool Has(string name, string member)
        {
            Type t = typeof(Bag).Assembly.GetType("Interop.QBFC6.I" + name);
            return t != null && t.GetProperty(member) != null;
        }

        static bool IsList(string kind) { return Has(kind + "Ret", "ListID"); }

        static string NewId() { return Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper() + "-" + DateTime.Now.ToString("yyMMddHH"); }

        Node Answer(Node rq)
        {
            string kind = rq.Name;
            DateTime now = DateTime.Now;
            now = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond));
            if (kind == "CompanyQuery" || kind == "PreferencesQuery" || kind == "HostQuery")
            {
                string k = kind.Substring(0, kind.Length - 5);
                Node info = (Records(k).FirstOrDefault() ?? new Node(k)).Clone();
                if (kind == "HostQuery")
                    info.Set("ProductName", "QuickBooks SDK stand-in Pro").Set("MajorVersion", "6").Set("MinorVersion", "0").Set("Country", "US");
                info.Open = true;
                return Status(0, "Status OK", Typed(info, "I" + k + "Ret"));
            }
            if (kind == "TxnDel")
            {
                // The stub deletes any record with the given TxnID and ignores the request's
                // TxnDelType, which a QuickBooks TxnDel request also names and which QuickBooks
                // uses to pick the transaction.
                int n = m_co.Items.RemoveAll(r => r.Val("TxnID") == rq.Val("TxnID"));
                return n == 0 ? Status(3120, "Object not found", null) : Status(0, "Status OK", null);
            }
            if (kind == "DataExtMod")
            {
                Node owner = m_co.Items.FirstOrDefault(r => Id(r) != null && rq.All().Any(i => (i.Name == "TxnID" || i.Name == "ListID") && i.Value == Id(r)));
                if (owner == null) return Status(3120, "Object specified in the request cannot be found.", null);
                Node exts = owner.Get("DataExtRetList", true);
                exts.Items.RemoveAll(d => d.Val("DataExtName") == rq.Val("DataExtName"));
                exts.Items.Add(new Node("DataExtRet").Set("OwnerID", rq.Val("OwnerID")).Set("DataExtName", rq.Val("DataExtName")).Set("DataExtValue", rq.Val("DataExtValue")));
                return Status(0, "Status OK", null);
            }
            if (kind.EndsWith("Query"))
                return Query(kind.Substring(0, kind.Length - 5), rq);

            bool add = kind.EndsWith("Add");
            kind = kind.Substring(0, kind.Length - 3);
            Node rec = Ret(rq);
            foreach (Node n in rec.All().ToList())
                if (Has(n.Name, "TxnLineID") && (n.Val("TxnLineID") ?? "-1") == "-1") n.Set("TxnLineID", NewId());
            if (add)
            {
                rec.Name = kind;
                rec.Set(IsList(kind) ? "ListID" : "TxnID", NewId()).Set("TimeCreated", Bag.Str(now));
                // A sales form added without a number gets the next one.
                if (rec.Val("RefNumber") == null && rec.Get("CustomerRef", false) != null && Has(kind + "Ret", "RefNumber"))
                    rec.Set("RefNumber", (Records(kind).Count() + 1).ToString());
                if (IsList(kind))
                {
                    if (kind == "Employee") rec.Set("Name", Name(rec));
                    string sFull = rec.Val("Name");
                    if (rec.Get("ParentRef", false) != null) sFull = Ref(rec.Get("ParentRef", false), kind).Val("FullName") + ":" + sFull;
                    if (Records(kind).Any(r => r.Val("FullName") == sFull))
                        return Status(3100, "The name \"" + sFull + "\" of the list element is already in use.", null);
                    rec.Set("FullName", sFull);
                    if (rec.Val("IsActive") == null) rec.Set("IsActive", "true");
                }
                m_co.Items.Add(rec);
            }
            else
            {
                // A Mod request is applied here without comparing its EditSequence to the stored
                // one; QuickBooks checks it and rejects a request whose edit sequence is out of
                // date.
                Node old = Records(kind).FirstOrDefault(r => Id(r) == Id(rec));
                if (old == null) return Status(3120, "Object \"" + Id(rec) + "\" specified in the request cannot be found.", null);
                Merge(old, rec);
                rec = old;
                if (kind == "Employee") rec.Set("Name", Name(rec));
                if (IsList(kind) && rec.Val("Name") != null)
                    rec.Set("FullName", (rec.Get("ParentRef", false) == null ? "" : Ref(rec.Get("ParentRef", false), kind).Val("FullName") + ":") + rec.Val("Name"));
            }
            Fill(rec).Set("TimeModified", Bag.Str(now)).Set("EditSequence", now.Ticks.ToString());
            return Status(0, "Status OK", Typed(rec.Clone(), "I" + kind + "Ret"));
        }

        /// <summary>A request tree under the names its Ret reads.</summary>
        static Node Ret(Node rq)
        {
            Node r = new Node(Rename(rq.Name)) { Value = rq.Value };
            foreach (Node k in rq.Kids)
            {
                Node c = Ret(k);
                if (k.Name == "ORApplyPayment" || k.Name == "ORDepositLineAdd" || k.Name == "DepositInfo")
                    r.Kids.AddRange(c.Kids);
                else
                    r.Kids.Add(c);
            }
            foreach (Node i in rq.Items)
                r.Items.Add(Ret(i));
            return r;
        }

        static string Rename(string n)
        {
            if (n == "ORRatePriceLevel") return "ORRate";
            if (n == "PaymentAmount") return "Amount";
            if (n.EndsWith("AddList") || n.EndsWith("ModList")) return n.Substring(0, n.Length - 7) + "RetList";
            if (n.EndsWith("LineAdd") || n.EndsWith("LineMod")) return n.Substring(0, n.Length - 3) + "Ret";
            return n.EndsWith("Mod") ? n.Substring(0, n.Length - 3) : n;
        }

        static void Merge(Node old, Node mod)
        {
            foreach (Node k in mod.Kids)
            {
                Node o = old.Get(k.Name, false);
                if (o == null || k.Name.EndsWith("List")) { old.Kids.Remove(o); old.Kids.Add(k); }
                else if (k.Kids.Count > 0) Merge(o, k);
                else o.Value = k.Value;
            }
        }

        /// <summary>Gives every reference both its ListID and its FullName, looked up in the store.</summary>
        Node Fill(Node rec)
        {
            foreach (Node n in rec.All().ToList())
                if (n.Name.EndsWith("Ref")) Ref(n, rec.Name);
            return rec;
        }

        Node Ref(Node r, string kind)
        {
            string b = r.Name == "ParentRef" ? kind : r.Name.Substring(0, r.Name.Length - 3);
            Node hit = m_co.Items.Where(x => x.Val("ListID") != null && (r.Val("ListID") != null ? x.Val("ListID") == r.Val("ListID") : x.Val("FullName") == r.Val("FullName")))
                .OrderBy(x => b.Contains(x.Name) || x.Name.Contains(b) ? 0 : 1).FirstOrDefault();
            return r.Set("ListID", hit == null ? r.Val("ListID") ?? "" : hit.Val("ListID")).Set("FullName", hit == null ? r.Val("FullName") ?? "" : hit.Val("FullName"));
        }

        Node Query(string kind, Node rq)
        {
            IEnumerable<Node> recs;
            string sList = "I" + kind + "RetList";
            if (kind == "Item" || kind == "Entity")
            {
                Type orType = kind == "Item" ? typeof(ENORItemRet) : typeof(ENOREntityRet);
                string pre = kind == "Item" ? "orir" : "or", post = kind == "Item" ? "Ret" : "";
                sList = "IOR" + kind + "RetList";
                recs = m_co.Items.Where(r => Enum.IsDefined(orType, pre + r.Name + post))
                    .Select(r => new Node("OR" + kind + "Ret") { Kids = { Rename(r, r.Name + "Ret") } }.Set("ortype", pre + r.Name + post));
            }
            else if (kind == "Transaction")
            {
                List<string> types = Find(rq, "TxnTypeFilterList").SelectMany(f => f.Items).Select(i => i.Value).ToList();
                recs = m_co.Items.Where(r => !IsList(r.Name) && r.Val("TxnID") != null && (types.Contains("tfAll") || types.Contains("tf" + r.Name)))
                    .Select(r => Entity(r.Clone().Set("TxnType", r.Name).Set("Type", "")));
            }
            else
                recs = Records(kind).Select(r => r.Clone());
            List<Node> hits = recs.Where(r => Matches(r, rq)).Select(Fill).ToList();
            if (hits.Count == 0) return Status(1, "A query request did not find a matching object in QuickBooks", null);
            if (rq.Val("IncludeLineItems") != "true")
                hits.SelectMany(h => h.All()).ToList().ForEach(n => n.Kids.RemoveAll(k => k.Name.Contains("LineRet")));
            Node list = new Node("RetList") { Type = sList };
            list.Items.AddRange(hits);
            return Status(0, "Status OK", list);
        }

        /// <summary>A transaction summary names the customer, vendor or payee as its EntityRef.</summary>
        static Node Entity(Node t)
        {
            Node e = t.Kids.FirstOrDefault(k => k.Name == "CustomerRef" || k.Name == "VendorRef" || k.Name == "PayeeEntityRef");
            if (e != null) t.Kids.Add(Rename(e, "EntityRef"));
            return t;
        }

        static Node Rename(Node n, string name) { n = n.Clone(); n.Name = name; return n; }

        static IEnumerable<Node> Find(Node n, string name) { return n.All().Where(x => x.Name == name); }

        /// <summary>A record matches every ID, name, active-status, and modified- or transaction-date filter set on the query.</summary>
        static bool Matches(Node rec, Node rq)
        {
            Node r = rec.Name.StartsWith("OR") ? rec.Kids[0] : rec;
            // Only the ID, name, active-status and date filters below take effect in this stub;
            // others, such as MaxReturned, are ignored, while QuickBooks applies them.
            foreach (Node f in rq.All())
            {
                List<string> vals = f.Items.Select(i => i.Value).ToList();
                string field = f.Name == "ListIDList" ? "ListID" : f.Name == "FullNameList" ? "FullName" : f.Name == "TxnIDList" ? "TxnID" : f.Name == "RefNumberList" ? "RefNumber" : null;
                if (f.Name == "ActiveStatus" && f.Value == "asActiveOnly" && "false".Equals(r.Val("IsActive"), StringComparison.OrdinalIgnoreCase)) return false;
                if (field == null) { }
                else if (rq.All().Any(p => p.Name == "OREntityFilter" && p.Kids.Contains(f)))
                {
                    if (!r.Kids.Any(k => k.Name.EndsWith("Ref") && vals.Contains(k.Val(field)))) return false;
                }
                else if (!vals.Contains(r.Val(field))) return false;
                string date = f.Name.EndsWith("ModifiedDate") ? r.Val("TimeModified") : f.Name.EndsWith("TxnDate") ? r.Val("TxnDate") : null;
                if (date == null || f.Value == null) continue;
                DateTime d = (DateTime)Bag.Conv(date, typeof(DateTime)), lim = (DateTime)Bag.Conv(f.Value, typeof(DateTime));
                if (f.Name.EndsWith("TxnDate")) { d = d.Date; lim = lim.Date; }
                if (f.Name.StartsWith("From") ? d < lim : d > lim) return false;
            }
            return true;
        }
    }
}
