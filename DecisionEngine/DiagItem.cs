/*
 * One diagnostic entry written by XmlSerializer as attributes; Items nests child entries into a
 * tree, and Id, Name and Items are left out when they hold no value.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DecisionEngine
{
    [Serializable]
    public class DiagItem
    {
        public enum DiagType { Critical, Error, Warning, Info }
        [XmlAttribute]
        public DiagType Type { get; set; }
        [XmlAttribute]
        public string Source { get; set; }
        [XmlAttribute]
        public string Message { get; set; }
        /// <summary>
        /// XmlSerializer finds ShouldSerializeX methods by name, so an empty Id is omitted rather
        /// than written as an empty attribute.
        /// </summary>
        public bool ShouldSerializeId() { return !string.IsNullOrEmpty(Id); }
        [XmlAttribute]
        public string Id { get; set; }
        public bool ShouldSerializeName() { return !string.IsNullOrEmpty(Name); }
        [XmlAttribute]
        public string Name { get; set; }
        public bool ShouldSerializeItems() { return Items != null; }
        [XmlElement]
        public List<DiagItem> Items { get; set; }
    }
}
