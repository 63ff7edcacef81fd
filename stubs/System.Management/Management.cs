// Stand-in for WMI (System.Management): there is no WMI provider on this machine, so every query finds no instances.
using System;
using System.Collections;
using System.Collections.Generic;

namespace System.Management
{
    /// <summary>Runs a WQL query against the local WMI providers; here there are none.</summary>
    public class ManagementObjectSearcher : IDisposable
    {
        public ManagementObjectSearcher(string queryString)
        {
            QueryString = queryString;
        }

        public string QueryString { get; }

        /// <summary>The instances the query selects: none, since no provider serves any class here.</summary>
        public ManagementObjectCollection Get()
        {
            return new ManagementObjectCollection(new List<ManagementObject>());
        }

        public void Dispose()
        {
        }
    }

    /// <summary>The instances a query returned.</summary>
    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> _objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            _objects = objects;
        }

        public int Count
        {
            get { return _objects.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return _objects.GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>One WMI instance: its properties by name.</summary>
    public class ManagementObject
    {
        public PropertyDataCollection Properties { get; } = new PropertyDataCollection();
    }

    public class PropertyDataCollection
    {
        private readonly Dictionary<string, PropertyData> _properties = new Dictionary<string, PropertyData>(StringComparer.OrdinalIgnoreCase);

        public PropertyData this[string propertyName]
        {
            get { return _properties[propertyName]; }
        }
    }

    public class PropertyData
    {
        public object Value { get; set; }
    }
}
