// Stand-in for ELMAH's handler of the elmah/errorLog section: the attributes of
// <errorLog type="Elmah.XmlFileErrorLog, Elmah" logPath="..."/> as a dictionary.
using System.Collections;
using System.Configuration;
using System.Xml;

namespace Elmah
{
    public class ErrorLogSectionHandler : IConfigurationSectionHandler
    {
        public object Create(object parent, object configContext, XmlNode section)
        {
            var config = new Hashtable();
            foreach (XmlAttribute attribute in section.Attributes)
            {
                config[attribute.Name] = attribute.Value;
            }

            return config;
        }
    }
}
