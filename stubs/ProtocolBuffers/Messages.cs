// Stand-in for the message and builder bases of the protobuf-csharp-port runtime (namespace
// Google.ProtocolBuffers), which NuGet does not serve. It carries only what the generated messages
// of 003_IM and their callers use: the two generic bases they derive from, parsing from bytes,
// ByteString, streams and length-prefixed streams, ToByteArray, unknown-field merging, and the small
// helpers the generated code names (ExtensionRegistry, ThrowHelper, WireFormat, the parse error).
// The bytes themselves are read and written by Google.Protobuf (see CodedStreams.cs).
using System;
using System.IO;
using Google.ProtocolBuffers.Descriptors;
using Google.ProtocolBuffers.FieldAccess;
using Gp = Google.Protobuf;

namespace Google.ProtocolBuffers
{
    public interface IMessage
    {
        byte[] ToByteArray();
    }

    public abstract class GeneratedMessage<TMessage, TBuilder> : IMessage
        where TMessage : GeneratedMessage<TMessage, TBuilder>
        where TBuilder : GeneratedBuilder<TMessage, TBuilder>
    {
        internal UnknownFieldSet unknownFields = UnknownFieldSet.DefaultInstance;

        public UnknownFieldSet UnknownFields
        {
            get { return unknownFields; }
        }

        public abstract TMessage DefaultInstanceForType { get; }
        protected abstract TMessage ThisMessage { get; }
        protected abstract FieldAccessorTable<TMessage, TBuilder> InternalFieldAccessors { get; }
        public abstract bool IsInitialized { get; }
        public abstract int SerializedSize { get; }
        public abstract void WriteTo(ICodedOutputStream output);
        public abstract TBuilder ToBuilder();
        public abstract TBuilder CreateBuilderForType();

        public byte[] ToByteArray()
        {
            byte[] data = new byte[SerializedSize];
            Gp.CodedOutputStream output = new Gp.CodedOutputStream(data);
            WriteTo(new CodedOutputStream(output));
            output.Flush();
            output.CheckNoSpaceLeft();
            return data;
        }
    }

    public abstract class GeneratedBuilder<TMessage, TBuilder>
        where TMessage : GeneratedMessage<TMessage, TBuilder>
        where TBuilder : GeneratedBuilder<TMessage, TBuilder>
    {
        protected abstract TBuilder ThisBuilder { get; }
        protected abstract TMessage MessageBeingBuilt { get; }
        public abstract bool IsInitialized { get; }
        public abstract TBuilder Clear();
        public abstract TBuilder Clone();
        public abstract MessageDescriptor DescriptorForType { get; }
        public abstract TMessage DefaultInstanceForType { get; }
        public abstract TMessage BuildPartial();
        public abstract TBuilder MergeFrom(TMessage other);
        public abstract TBuilder MergeFrom(ICodedInputStream input);
        public abstract TBuilder MergeFrom(ICodedInputStream input, ExtensionRegistry extensionRegistry);

        /// <summary>A message of another type is merged field by field through its wire form.</summary>
        public virtual TBuilder MergeFrom(IMessage other)
        {
            return MergeFrom(other.ToByteArray());
        }

        public TBuilder MergeFrom(byte[] data)
        {
            return MergeFrom(data, ExtensionRegistry.Empty);
        }

        public TBuilder MergeFrom(byte[] data, ExtensionRegistry extensionRegistry)
        {
            return Merge(new Gp.CodedInputStream(data), extensionRegistry);
        }

        public TBuilder MergeFrom(ByteString data)
        {
            return MergeFrom(data.ToByteArray());
        }

        public TBuilder MergeFrom(ByteString data, ExtensionRegistry extensionRegistry)
        {
            return MergeFrom(data.ToByteArray(), extensionRegistry);
        }

        public TBuilder MergeFrom(Stream input)
        {
            return MergeFrom(input, ExtensionRegistry.Empty);
        }

        public TBuilder MergeFrom(Stream input, ExtensionRegistry extensionRegistry)
        {
            return Merge(new Gp.CodedInputStream(input, true), extensionRegistry);
        }

        public TBuilder MergeDelimitedFrom(Stream input)
        {
            return MergeDelimitedFrom(input, ExtensionRegistry.Empty);
        }

        /// <summary>Reads a varint length, then exactly that many bytes as one message.</summary>
        public TBuilder MergeDelimitedFrom(Stream input, ExtensionRegistry extensionRegistry)
        {
            int length = 0;
            for (int shift = 0; ; shift += 7)
            {
                int b = input.ReadByte();
                if (b < 0 || shift > 28)
                {
                    throw new InvalidProtocolBufferException("Truncated or malformed length prefix.");
                }
                length |= (b & 0x7F) << shift;
                if (b < 0x80) break;
            }
            byte[] data = new byte[length];
            input.ReadExactly(data);
            return MergeFrom(data, extensionRegistry);
        }

        private TBuilder Merge(Gp.CodedInputStream input, ExtensionRegistry extensionRegistry)
        {
            try
            {
                return MergeFrom(new CodedInputStream(input), extensionRegistry);
            }
            catch (Gp.InvalidProtocolBufferException e)
            {
                throw new InvalidProtocolBufferException(e.Message);
            }
        }

        public TMessage Build()
        {
            // An incomplete message throws InvalidOperationException in this stub;
            // protobuf-csharp-port throws its UninitializedMessageException here.
            if (!IsInitialized) throw new InvalidOperationException("Message is missing required fields.");
            return BuildPartial();
        }

        public TMessage BuildParsed()
        {
            if (!IsInitialized) throw new InvalidProtocolBufferException("Message is missing required fields.");
            return BuildPartial();
        }

        public UnknownFieldSet UnknownFields
        {
            get { return MessageBeingBuilt.unknownFields; }
            set { MessageBeingBuilt.unknownFields = value; }
        }

        public TBuilder MergeUnknownFields(UnknownFieldSet unknownFields)
        {
            if (unknownFields.SerializedSize > 0)
            {
                UnknownFields = UnknownFieldSet.CreateBuilder(UnknownFields).MergeFrom(unknownFields).Build();
            }
            return ThisBuilder;
        }

        protected void ParseUnknownField(ICodedInputStream input, UnknownFieldSet.Builder unknownFields,
            ExtensionRegistry extensionRegistry, uint tag, string fieldName)
        {
            unknownFields.MergeFieldFrom(input);
        }
    }

    public sealed class ByteString
    {
        private readonly byte[] bytes;

        private ByteString(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public static ByteString CopyFrom(params byte[] bytes)
        {
            return new ByteString((byte[])bytes.Clone());
        }

        public byte[] ToByteArray()
        {
            return (byte[])bytes.Clone();
        }
    }

    /// <summary>The generated messages declare no extensions, so the only registry is the empty one.</summary>
    public sealed class ExtensionRegistry
    {
        public static readonly ExtensionRegistry Empty = new ExtensionRegistry();

        private ExtensionRegistry()
        {
        }
    }

    public class InvalidProtocolBufferException : IOException
    {
        public InvalidProtocolBufferException(string message) : base(message)
        {
        }

        public static InvalidProtocolBufferException InvalidTag()
        {
            return new InvalidProtocolBufferException("Protocol message contained an invalid tag (zero).");
        }
    }

    public static class ThrowHelper
    {
        public static void ThrowIfNull(object value, string name)
        {
            if (value == null) throw new ArgumentNullException(name);
        }
    }

    public static class WireFormat
    {
        public static bool IsEndGroupTag(uint tag)
        {
            return (tag & 7) == (uint)Gp.WireFormat.WireType.EndGroup;
        }
    }
}
