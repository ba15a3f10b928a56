/*
 * Copies the server address, system name, user name and password from a Server element's
 * attributes into a new object, and rejects a null node or a node without attributes.
 */
using System;
using System.Xml;

namespace DaldaLia.M5.AttendanceListsPrinter.Configuration
{
    class ServerConfiguration
    {
        private ServerConfiguration()
        {
        }

        public string IPAddress { get; set; }
        public string SystemName { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }

        internal static ServerConfiguration Parse(XmlNode node)
        {
            if (node == null)
            {
                throw new ArgumentException("node");
            }

            if (node.Attributes == null)
            {
                throw new Exception("Missing attributes on server node");
            }

            // Values are taken as raw strings with no format check. A missing attribute makes the
            // indexer return null, so reading .Value throws a NullReferenceException.
            return new ServerConfiguration
            {
                IPAddress = node.Attributes["Address"].Value,
                SystemName = node.Attributes["SystemName"].Value,
                UserName = node.Attributes["UserName"].Value,
                Password = node.Attributes["Password"].Value,
            };
        }
    }
}
