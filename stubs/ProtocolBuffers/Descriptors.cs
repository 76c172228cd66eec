// Stand-in for the descriptor types of the protobuf-csharp-port runtime (namespaces
// Google.ProtocolBuffers.Descriptors and .FieldAccess). The generated messages of 003_IM only build
// and hold them (nothing reads fields through them), so a file descriptor keeps its name and its
// message types, each known by name. A descriptor embedded in generated code is parsed with
// Google.Protobuf's FileDescriptorProto.
using System.Collections.Generic;
using GpReflection = Google.Protobuf.Reflection;

namespace Google.ProtocolBuffers.Descriptors
{
    public sealed class MessageDescriptor
    {
        public MessageDescriptor(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public sealed class FileDescriptor
    {
        public delegate ExtensionRegistry InternalDescriptorAssigner(FileDescriptor descriptor);

        internal FileDescriptor(string name, params string[] messageTypeNames)
        {
            Name = name;
            List<MessageDescriptor> types = new List<MessageDescriptor>();
            foreach (string typeName in messageTypeNames) types.Add(new MessageDescriptor(typeName));
            MessageTypes = types.AsReadOnly();
        }

        public string Name { get; }

        public IList<MessageDescriptor> MessageTypes { get; }

        /// <summary>Builds the descriptor from its serialized form and hands it to the generated holder.</summary>
        public static FileDescriptor InternalBuildGeneratedFileFrom(byte[] descriptorData,
            FileDescriptor[] dependencies, InternalDescriptorAssigner descriptorAssigner)
        {
            GpReflection.FileDescriptorProto proto = GpReflection.FileDescriptorProto.Parser.ParseFrom(descriptorData);
            List<string> names = new List<string>();
            foreach (GpReflection.DescriptorProto type in proto.MessageType) names.Add(type.Name);
            FileDescriptor result = new FileDescriptor(proto.Name, names.ToArray());
            descriptorAssigner(result);
            return result;
        }
    }
}

namespace Google.ProtocolBuffers.FieldAccess
{
    public sealed class FieldAccessorTable<TMessage, TBuilder>
    {
        public FieldAccessorTable(Descriptors.MessageDescriptor descriptor, string[] propertyNames)
        {
            Descriptor = descriptor;
        }

        public Descriptors.MessageDescriptor Descriptor { get; }
    }
}
