/*
 * Marker attribute allowed once per class, struct, property or field. Its only logic is storing
 * the optional Name and ShouldLogPropertyName strings.
 */
using System;

namespace Selmevik.ActionTrail.Base
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct |
        AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class SelmevikSerialize : Attribute
    {
        public SelmevikSerialize(string name)
        {
            this.Name = name;
        }

        public SelmevikSerialize()
        { }

        public string Name { get; set; }

        public string ShouldLogPropertyName { get; set; }
    }
}
