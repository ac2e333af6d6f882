// Stand-in for Polenter SharpSerializer: writes the object's type name, then the object graph
// through System.Xml.Serialization.XmlSerializer, and reads both back.
using System;
using System.IO;
using System.Xml.Serialization;

namespace Polenter.Serialization
{
    public sealed class SharpSerializer
    {
        public SharpSerializer(bool binarySerialization)
        {
        }

        public void Serialize(object data, Stream stream)
        {
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(data.GetType().AssemblyQualifiedName);
            writer.Flush();
            new XmlSerializer(data.GetType()).Serialize(stream, data);
        }

        public object Deserialize(Stream stream)
        {
            BinaryReader reader = new BinaryReader(stream);
            Type type = Type.GetType(reader.ReadString(), true);
            return new XmlSerializer(type).Deserialize(stream);
        }
    }
}
