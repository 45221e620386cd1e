/*
 * Parses an XML license fragment into name, company, serial, email, source IP, type, count and a
 * start/expiry window, and echoes most of them to the console. isValid then accepts the license
 * only while the current time lies strictly inside that window.
 */
using System;
using System.Xml;

namespace com.streamchecker
{
    public class License
    {
        private string name;
        private string company;
        private string serial;
        private string email;
        private string sourceIp;
        private DateTime startTime;
        private DateTime expireTime;
        private string licenseType;
        private int licenseCount;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Company
        {
            get { return company; }
            set { company = value; }
        }

        public string Serial
        {
            get { return serial; }
            set { serial = value; }
        }

        public string Email
        {
            get { return email; }
            set { email = value; }
        }

        public string SourceIp
        {
            get { return sourceIp; }
            set { sourceIp = value; }
        }

        public DateTime StartTime
        {
            get { return startTime; }
            set { startTime = value; }
        }

        public DateTime ExpireTime
        {
            get { return expireTime; }
            set { expireTime = value; }
        }

        public string LicenseType
        {
            get { return licenseType; }
            set { licenseType = value; }
        }

        public int LicenseCount
        {
            get { return licenseCount; }
            set { licenseCount = value; }
        }

        /// <summary>
        /// Every element must be present: a missing tag makes the [0] lookup yield null, and
        /// reading InnerText then throws, so the constructor fails rather than leaving fields
        /// unset.
        /// </summary>
        public License(string xmlLicense)
        {
            NameTable nt = new NameTable();
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(nt);
            // The fragment context lets the string be parsed as element content without an XML
            // declaration.
            XmlParserContext context = new XmlParserContext(null, nsmgr, null, XmlSpace.None);
            XmlTextReader reader = new XmlTextReader(xmlLicense, XmlNodeType.Element, context);
            // With no resolver, external entities and DTDs are not fetched while loading.
            reader.XmlResolver = null;
            XmlDocument doc = new XmlDocument();
            doc.Load(reader);
            this.name = doc.GetElementsByTagName("name")[0].InnerText;
            this.company = doc.GetElementsByTagName("company")[0].InnerText;
            this.serial = doc.GetElementsByTagName("serial")[0].InnerText;
            this.email = doc.GetElementsByTagName("email")[0].InnerText;
            this.sourceIp = doc.GetElementsByTagName("sourceIp")[0].InnerText;
            this.licenseType = doc.GetElementsByTagName("licenseType")[0].InnerText;
            // A non-numeric count throws FormatException, and a value outside the Int32 range
            // throws OverflowException.
            this.licenseCount = System.Convert.ToInt32(doc.GetElementsByTagName("licenseCount")[0].InnerText);
            // Start and expiry are stored as raw tick counts, 100-nanosecond units from
            // 0001-01-01, so "0" yields DateTime.MinValue.
            this.startTime = new DateTime(System.Convert.ToInt64(doc.GetElementsByTagName("startTime")[0].InnerText));
            this.expireTime = new DateTime(System.Convert.ToInt64(doc.GetElementsByTagName("expireTime")[0].InnerText));
            reader.Close();
            Console.Out.WriteLine(name);
            Console.Out.WriteLine(company);
            Console.Out.WriteLine(serial);
            Console.Out.WriteLine(email);
            Console.Out.WriteLine(sourceIp);
            Console.Out.WriteLine(startTime.ToString());
            Console.Out.WriteLine(expireTime.ToString());
        }

        public bool isValid()
        {
            // Both bounds are exclusive, so the license is invalid at the exact start or expiry
            // instant. DateTime.Now is read separately for each comparison.
            if (DateTime.Now > startTime && DateTime.Now < expireTime)
            {
                return true;
            }            
            return false;
        }
    }
}
