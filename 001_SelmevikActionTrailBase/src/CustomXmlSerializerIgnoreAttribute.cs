/*
 * Marker attribute, allowed at most once per field or property; it holds no data.
 */
using System;

namespace Selmevik.ActionTrail.Base
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class CustomXmlSerializerIgnoreAttribute : Attribute
    {

        public CustomXmlSerializerIgnoreAttribute()
        {
        }

    }
}
