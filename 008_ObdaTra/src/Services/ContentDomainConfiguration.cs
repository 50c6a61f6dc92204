using System.Collections.Generic;
using System.Configuration;

namespace ObdaTra.Services
{
    /// <summary>
    /// The "cspDomain" section of Web.config: the site's own extra hosts that FilterConfig adds to
    /// the content security policy, one &lt;add name="..."/&gt; each.
    /// </summary>
    public class ContentDomainConfiguration : ConfigurationSection
    {
        [ConfigurationProperty("", IsDefaultCollection = true)]
        public ContentDomainCollection Instances
        {
            get { return (ContentDomainCollection)base[""]; }
            set { base[""] = value; }
        }
    }

    public class ContentDomainCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new ContentDomainElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ContentDomainElement)element).Name;
        }

        /// <summary>The configured host names, in order.</summary>
        public IEnumerable<string> Enumerate()
        {
            var list = new List<string>();
            foreach (ContentDomainElement element in this)
            {
                list.Add(element.Name);
            }
            return list;
        }
    }

    public class ContentDomainElement : ConfigurationElement
    {
        [ConfigurationProperty("name", IsKey = true)]
        public string Name
        {
            get { return (string)this["name"]; }
            set { this["name"] = value; }
        }
    }
}
