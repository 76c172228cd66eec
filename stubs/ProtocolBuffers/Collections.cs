// Stand-in for the list types of the protobuf-csharp-port runtime (namespace
// Google.ProtocolBuffers.Collections) that the generated messages of 003_IM use for repeated
// fields: a list that a builder fills and then freezes when the message is built, and the
// read-only view a message hands out.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Google.ProtocolBuffers.Collections
{
    public interface IPopsicleList<T> : IList<T>
    {
        void Add(IEnumerable<T> collection);
    }

    public sealed class PopsicleList<T> : Collection<T>, IPopsicleList<T>
    {
        private bool readOnly;

        public void MakeReadOnly()
        {
            readOnly = true;
        }

        public void Add(IEnumerable<T> collection)
        {
            foreach (T item in collection) Add(item);
        }

        private void CheckWritable()
        {
            if (readOnly) throw new NotSupportedException("The list is read-only.");
        }

        protected override void InsertItem(int index, T item)
        {
            CheckWritable();
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, T item)
        {
            CheckWritable();
            base.SetItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            CheckWritable();
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            CheckWritable();
            base.ClearItems();
        }
    }

    public static class Lists
    {
        public static IList<T> AsReadOnly<T>(IList<T> list)
        {
            return new ReadOnlyCollection<T>(list);
        }
    }
}
