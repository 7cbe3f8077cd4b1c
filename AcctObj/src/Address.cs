/*
 * Holds a postal address with coordinates and a contact person, and formats it as a text block for
 * display. GetAddressBlock builds the block line by line and skips empty parts, and
 * GetAddressBlockHtml wraps that block for HTML output. The type defines no field layout, so its
 * FieldMgr.Fields stays null.
 */
using System;

using Core;

namespace AcctObj
{
    public class Address : AcctObj
    {
        protected string m_sAddr1 = "";
        protected string m_sAddr2 = "";
        protected string m_sAddr3 = "";
        protected string m_sAddr4 = "";
        protected string m_sAddr5 = "";
        protected string m_sCity = "";
        protected string m_sState = "";
        protected string m_sZip = "";
        protected string m_sCountry = "";
        protected double m_dLatitude = 0.0;
        protected double m_dLongitude = 0.0;
        protected string m_sContactPerson = string.Empty;

        public string Addr1
        {
            get { return m_sAddr1; }
            set { m_sAddr1 = value; }
        }

        public string Addr2
        {
            get { return m_sAddr2; }
            set { m_sAddr2 = value; }
        }

        public string Addr3
        {
            get { return m_sAddr3; }
            set { m_sAddr3 = value; }
        }

        public string Addr4
        {
            get { return m_sAddr4; }
            set { m_sAddr4 = value; }
        }

        public string Addr5
        {
            get { return m_sAddr5; }
            set { m_sAddr5 = value; }
        }

        public string City
        {
            get { return m_sCity; }
            set { m_sCity = value; }
        }

        public string State
        {
            get { return m_sState; }
            set { m_sState = value; }
        }

        public string Zip
        {
            get { return m_sZip; }
            set { m_sZip = value; }
        }

        public string Country
        {
            get { return m_sCountry; }
            set { m_sCountry = value; }
        }

        /// <summary>
        /// Same block as GetAddressBlock, HTML-encoded, with each newline turned into an HTML line
        /// break.
        /// </summary>
        public string GetAddressBlockHtml(string sName)
        {
            // Encoding runs before the replacement, so the inserted br tags are not themselves
            // escaped.
            return System.Net.WebUtility.HtmlEncode(GetAddressBlock(sName)).Replace("\n", "<br/>");
        }

        /// <summary>
        /// Example: name N, Addr1 N, Addr2 A2, City C, State S and Zip Z give N, newline, A2,
        /// newline, then C, S, two spaces and Z. No newline follows the last line.
        /// </summary>
        public string GetAddressBlock(string sName)
        {
            string s = string.Empty;
            // Parts are compared against string.Empty, so a null name or part is not skipped and
            // yields an empty line.
            if(string.Empty != sName)
            {
                s = sName + "\n";
            }

            // Addr1 is left out when it repeats the name, so the same text is not printed twice.
            if( (sName != m_sAddr1) && 
                (string.Empty != m_sAddr1))
            {
                s = s + m_sAddr1 + "\n";
            }
            if(string.Empty != m_sAddr2)
            {
                s = s + m_sAddr2 + "\n";
            }
            if(string.Empty != m_sAddr3)
            {
                s = s + m_sAddr3 + "\n";
            }
            if(string.Empty != m_sAddr4)
            {
                s = s + m_sAddr4 + "\n";
            }
            if(string.Empty != m_sAddr5)
            {
                s = s + m_sAddr5 + "\n";
            }
            // City and state share one line as City, State followed by two spaces. If only one of
            // them is present it appears alone with the same two spaces, and the zip follows on
            // that line.
            if(string.Empty != m_sCity &&
               string.Empty != m_sState)
            {
                s += string.Format("{0}, {1}  ", m_sCity, m_sState);
            }
            else
            {
                if(string.Empty != m_sCity)
                {
                    s = s + m_sCity + "  ";
                }
                else
                {
                    if(string.Empty != m_sState)
                    {
                        s = s + m_sState + "  ";
                    }
                }
            }
            // The zip is appended even when city and state are both empty, and then sits directly
            // after the last newline.
            if(string.Empty != m_sZip)
            {
                s += m_sZip;
            }

            return s;
        }

        public double Latitude
        {
            get { return m_dLatitude; }
            set { m_dLatitude = value; }
        }

        public double Longitude
        {
            get { return m_dLongitude; }
            set { m_dLongitude = value; }
        }

        public string ContactPerson
        {
            get { return m_sContactPerson; }
            set { m_sContactPerson = value; }
        }
    }
}
