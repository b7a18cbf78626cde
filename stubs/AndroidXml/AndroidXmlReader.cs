// Stand-in for AndroidXml's AndroidXmlReader: the manifest is kept as text XML (not binary AXML),
// so this reads it through System.Xml.XmlReader with the members FaceRecognition calls.
using System;
using System.IO;
using System.Xml;

namespace AndroidXml
{
    public class AndroidXmlReader : IDisposable
    {
        private readonly XmlReader reader;

        public AndroidXmlReader(Stream stream)
        {
            reader = XmlReader.Create(stream);
        }

        public XmlNodeType NodeType => reader.NodeType;
        public int AttributeCount => reader.AttributeCount;
        /// <summary>The qualified name, e.g. android:versionName.</summary>
        public string Name => reader.Name;
        public string Value => reader.Value;

        public bool Read() => reader.Read();
        public void MoveToAttribute(int i) => reader.MoveToAttribute(i);
        public bool MoveToElement() => reader.MoveToElement();
        public void Dispose() => reader.Dispose();
    }
}
