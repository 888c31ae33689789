namespace WellaNor.Tools.Common
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;

    /// <summary>
    /// Reads the XML configuration files of the install commands: a root element holding elements with attributes.
    /// </summary>
    internal static class ConfigFiles
    {
        /// <summary>
        /// Gets the elements of a file whose root is rootName; badFormat, when given, is the message for a wrong root.
        /// </summary>
        public static List<XElement> Elements(string file, string rootName, string elementName, string badFormat = null)
        {
            XElement root = XDocument.Load(file, LoadOptions.SetLineInfo).Root;
            if (root.Name.LocalName != rootName)
            {
                throw new InvalidOperationException(badFormat ?? string.Format(CultureInfo.InvariantCulture, "The file {0} is badly formatted: its root element must be {1}.", file, rootName));
            }

            return root.Elements().Where(e => e.Name.LocalName == elementName).ToList();
        }

        /// <summary>
        /// Gets a required attribute; badFormat, when given, is the message for a missing one.
        /// </summary>
        public static string Attribute(XElement element, string name, string badFormat = null)
        {
            string value = (string)element.Attribute(name);
            if (string.IsNullOrEmpty(value))
            {
                throw new InvalidOperationException(badFormat ?? string.Format(CultureInfo.InvariantCulture, "The element {0} on line {1} has no {2} attribute.", element.Name.LocalName, ((System.Xml.IXmlLineInfo)element).LineNumber, name));
            }

            return value;
        }
    }
}
