// Stand-in for the coded streams and the unknown-field set of the protobuf-csharp-port runtime
// (namespace Google.ProtocolBuffers), reduced to the calls the generated messages of 003_IM make:
// tags, uint32, uint64, string and bytes fields, their repeated forms, the field size helpers, and
// keeping fields a message does not know. The wire encoding is done by Google.Protobuf's
// CodedInputStream, CodedOutputStream and UnknownFieldSet. Repeated numbers are read packed or
// unpacked and written unpacked; field names are never on the wire, so ReadTag reports none.
using System;
using System.Collections.Generic;
using Gp = Google.Protobuf;

namespace Google.ProtocolBuffers
{
    public interface ICodedInputStream
    {
        bool ReadTag(out uint fieldTag, out string fieldName);
        bool ReadUInt64(ref ulong value);
        bool ReadUInt32(ref uint value);
        bool ReadString(ref string value);
        bool ReadBytes(ref ByteString value);
        void ReadUInt64Array(uint fieldTag, string fieldName, ICollection<ulong> list);
        void ReadUInt32Array(uint fieldTag, string fieldName, ICollection<uint> list);
        void ReadStringArray(uint fieldTag, string fieldName, ICollection<string> list);
    }

    public interface ICodedOutputStream
    {
        void WriteUInt64(int fieldNumber, string fieldName, ulong value);
        void WriteUInt32(int fieldNumber, string fieldName, uint value);
        void WriteString(int fieldNumber, string fieldName, string value);
        void WriteBytes(int fieldNumber, string fieldName, ByteString value);
        void WriteUInt64Array(int fieldNumber, string fieldName, IEnumerable<ulong> list);
        void WriteUInt32Array(int fieldNumber, string fieldName, IEnumerable<uint> list);
        void WriteStringArray(int fieldNumber, string fieldName, IEnumerable<string> list);
    }

    internal sealed class CodedInputStream : ICodedInputStream
    {
        internal readonly Gp.CodedInputStream inner;

        internal CodedInputStream(Gp.CodedInputStream inner)
        {
            this.inner = inner;
        }

        public bool ReadTag(out uint fieldTag, out string fieldName)
        {
            fieldName = null;
            fieldTag = inner.ReadTag();
            return fieldTag != 0;
        }

        public bool ReadUInt64(ref ulong value)
        {
            value = inner.ReadUInt64();
            return true;
        }

        public bool ReadUInt32(ref uint value)
        {
            value = inner.ReadUInt32();
            return true;
        }

        public bool ReadString(ref string value)
        {
            value = inner.ReadString();
            return true;
        }

        public bool ReadBytes(ref ByteString value)
        {
            value = ByteString.CopyFrom(inner.ReadBytes().ToByteArray());
            return true;
        }

        public void ReadUInt64Array(uint fieldTag, string fieldName, ICollection<ulong> list)
        {
            ReadArray(fieldTag, list, s => s.ReadUInt64());
        }

        public void ReadUInt32Array(uint fieldTag, string fieldName, ICollection<uint> list)
        {
            ReadArray(fieldTag, list, s => s.ReadUInt32());
        }

        public void ReadStringArray(uint fieldTag, string fieldName, ICollection<string> list)
        {
            // Adds a single string and ignores the tag, whereas the runtime's version keeps
            // reading while the next tag repeats; here the message's own read loop meets each
            // repeated entry and calls this once per entry.
            list.Add(inner.ReadString());
        }

        /// <summary>A length-delimited tag carries a packed run of numbers; any other, one number.</summary>
        private void ReadArray<T>(uint fieldTag, ICollection<T> list, Func<Gp.CodedInputStream, T> read)
        {
            // An unpacked number is likewise read one per call, where the runtime's version goes
            // on reading entries for as long as the same tag follows.
            if (Gp.WireFormat.GetTagWireType(fieldTag) != Gp.WireFormat.WireType.LengthDelimited)
            {
                list.Add(read(inner));
                return;
            }
            Gp.CodedInputStream packed = new Gp.CodedInputStream(inner.ReadBytes().ToByteArray());
            while (!packed.IsAtEnd)
            {
                list.Add(read(packed));
            }
        }
    }

    public sealed class CodedOutputStream : ICodedOutputStream
    {
        internal readonly Gp.CodedOutputStream inner;

        internal CodedOutputStream(Gp.CodedOutputStream inner)
        {
            this.inner = inner;
        }

        public static int ComputeUInt64Size(int fieldNumber, ulong value)
        {
            return Gp.CodedOutputStream.ComputeTagSize(fieldNumber) + ComputeUInt64SizeNoTag(value);
        }

        public static int ComputeUInt32Size(int fieldNumber, uint value)
        {
            return Gp.CodedOutputStream.ComputeTagSize(fieldNumber) + ComputeUInt32SizeNoTag(value);
        }

        public static int ComputeStringSize(int fieldNumber, string value)
        {
            return Gp.CodedOutputStream.ComputeTagSize(fieldNumber) + ComputeStringSizeNoTag(value);
        }

        public static int ComputeBytesSize(int fieldNumber, ByteString value)
        {
            return Gp.CodedOutputStream.ComputeTagSize(fieldNumber) + Gp.CodedOutputStream.ComputeBytesSize(Gp.ByteString.CopyFrom(value.ToByteArray()));
        }

        public static int ComputeUInt64SizeNoTag(ulong value)
        {
            return Gp.CodedOutputStream.ComputeUInt64Size(value);
        }

        public static int ComputeUInt32SizeNoTag(uint value)
        {
            return Gp.CodedOutputStream.ComputeUInt32Size(value);
        }

        public static int ComputeStringSizeNoTag(string value)
        {
            return Gp.CodedOutputStream.ComputeStringSize(value);
        }

        public void WriteUInt64(int fieldNumber, string fieldName, ulong value)
        {
            inner.WriteTag(fieldNumber, Gp.WireFormat.WireType.Varint);
            inner.WriteUInt64(value);
        }

        public void WriteUInt32(int fieldNumber, string fieldName, uint value)
        {
            inner.WriteTag(fieldNumber, Gp.WireFormat.WireType.Varint);
            inner.WriteUInt32(value);
        }

        public void WriteString(int fieldNumber, string fieldName, string value)
        {
            inner.WriteTag(fieldNumber, Gp.WireFormat.WireType.LengthDelimited);
            inner.WriteString(value);
        }

        public void WriteBytes(int fieldNumber, string fieldName, ByteString value)
        {
            inner.WriteTag(fieldNumber, Gp.WireFormat.WireType.LengthDelimited);
            inner.WriteBytes(Gp.ByteString.CopyFrom(value.ToByteArray()));
        }

        public void WriteUInt64Array(int fieldNumber, string fieldName, IEnumerable<ulong> list)
        {
            foreach (ulong value in list) WriteUInt64(fieldNumber, fieldName, value);
        }

        public void WriteUInt32Array(int fieldNumber, string fieldName, IEnumerable<uint> list)
        {
            foreach (uint value in list) WriteUInt32(fieldNumber, fieldName, value);
        }

        public void WriteStringArray(int fieldNumber, string fieldName, IEnumerable<string> list)
        {
            foreach (string value in list) WriteString(fieldNumber, fieldName, value);
        }
    }

    /// <summary>Fields read that the message does not know, written back after its own fields.</summary>
    public sealed class UnknownFieldSet
    {
        internal static readonly UnknownFieldSet DefaultInstance = new UnknownFieldSet(null);

        private readonly Gp.UnknownFieldSet fields;

        private UnknownFieldSet(Gp.UnknownFieldSet fields)
        {
            this.fields = fields;
        }

        public int SerializedSize
        {
            get { return fields == null ? 0 : fields.CalculateSize(); }
        }

        public void WriteTo(ICodedOutputStream output)
        {
            if (fields != null) fields.WriteTo(((CodedOutputStream)output).inner);
        }

        public static Builder CreateBuilder(UnknownFieldSet original)
        {
            return new Builder(Gp.UnknownFieldSet.Clone(original.fields));
        }

        public sealed class Builder
        {
            private Gp.UnknownFieldSet fields;

            internal Builder(Gp.UnknownFieldSet fields)
            {
                this.fields = fields;
            }

            internal Builder MergeFrom(UnknownFieldSet other)
            {
                fields = Gp.UnknownFieldSet.MergeFrom(fields, other.fields);
                return this;
            }

            /// <summary>Keeps the field whose tag the input has just read.</summary>
            internal void MergeFieldFrom(ICodedInputStream input)
            {
                fields = Gp.UnknownFieldSet.MergeFieldFrom(fields, ((CodedInputStream)input).inner);
            }

            public UnknownFieldSet Build()
            {
                return new UnknownFieldSet(fields);
            }
        }
    }
}
