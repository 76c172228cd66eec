// Stand-in for the phone's local database (System.Data.Linq over SQL Server Compact) with the
// members the project calls. No SQL engine: each table's rows are kept as JSON, one object per row
// holding its [Column] properties, in the isolated-storage file that the connection string names
// ("Data Source=isostore:/AppData.sdf"). A context reads the file when it is made, queries run
// over the rows in memory with LINQ to Objects, and SubmitChanges applies the pending inserts and
// deletes, gives each new row its IsDbGenerated key, and writes every row back, edits included.
using System.Collections;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace System.Data.Linq.Mapping
{
    public enum AutoSync { Default, Always, Never, OnInsert, OnUpdate }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TableAttribute : Attribute
    {
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ColumnAttribute : Attribute
    {
        public bool IsPrimaryKey { get; set; }
        public bool IsDbGenerated { get; set; }
        public string DbType { get; set; }
        public bool CanBeNull { get; set; } = true;
        public AutoSync AutoSync { get; set; }
    }
}

namespace System.Data.Linq
{
    internal interface ITable
    {
        void Load(JsonObject file);
        void Apply(JsonObject file);
    }

    public class DataContext : IDisposable
    {
        private readonly string fileName;
        private readonly Dictionary<Type, ITable> tables = new Dictionary<Type, ITable>();
        internal readonly object Sync = new object();

        public DataContext(string fileOrConnection)
        {
            string source = fileOrConnection.Split(';').Select(p => p.Trim())
                .FirstOrDefault(p => p.StartsWith("Data Source=", StringComparison.OrdinalIgnoreCase)) ?? fileOrConnection;
            fileName = source.Substring(source.IndexOf('=') + 1).Replace("isostore:", "").TrimStart('/');
            JsonObject file = Read();
            foreach (FieldInfo field in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(Table<>))
                    field.SetValue(this, Table(field.FieldType.GetGenericArguments()[0], file));
            }
        }

        public bool DatabaseExists()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
                return store.FileExists(fileName);
        }

        public void CreateDatabase()
        {
            lock (Sync) Write(new JsonObject());
        }

        public Table<T> GetTable<T>() where T : class
        {
            lock (Sync) return (Table<T>)Table(typeof(T), null);
        }

        public void SubmitChanges()
        {
            lock (Sync)
            {
                JsonObject file = Read();
                foreach (ITable table in tables.Values)
                    table.Apply(file);
                Write(file);
            }
        }

        /// <summary>
        /// Does nothing in this stub, whereas System.Data.Linq's DataContext releases its database
        /// connection on Dispose.
        /// </summary>
        public void Dispose() { }

        private ITable Table(Type rowType, JsonObject file)
        {
            ITable table;
            if (!tables.TryGetValue(rowType, out table))
            {
                table = (ITable)Activator.CreateInstance(typeof(Table<>).MakeGenericType(rowType), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { this }, null);
                table.Load(file ?? Read());
                tables[rowType] = table;
            }
            return table;
        }

        private JsonObject Read()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!store.FileExists(fileName))
                    return new JsonObject();
                using (Stream stream = store.OpenFile(fileName, FileMode.Open, FileAccess.Read))
                    return stream.Length == 0 ? new JsonObject() : (JsonNode.Parse(stream) as JsonObject ?? new JsonObject());
            }
        }

        private void Write(JsonObject file)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            using (Stream stream = store.OpenFile(fileName, FileMode.Create, FileAccess.Write))
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
                file.WriteTo(writer);
        }
    }

    public sealed class Table<T> : ITable, IEnumerable<T> where T : class
    {
        /// <summary>
        /// Only properties are collected here, so a [Column] placed on a field is neither loaded
        /// nor saved, whereas LINQ to SQL maps fields as well as properties.
        /// </summary>
        private static readonly PropertyInfo[] Columns = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
            .Where(p => p.GetCustomAttribute<ColumnAttribute>() != null).ToArray();
        /// <summary>
        /// A row type without [Table] is stored under its class name in this stub, while LINQ to
        /// SQL throws when asked for a table of a type that is not mapped.
        /// </summary>
        private static readonly string Name = typeof(T).GetCustomAttribute<TableAttribute>()?.Name ?? typeof(T).Name;

        private readonly DataContext context;
        private readonly List<T> rows = new List<T>();
        private readonly List<T> inserts = new List<T>();
        private readonly List<T> deletes = new List<T>();

        internal Table(DataContext context) { this.context = context; }

        public void InsertOnSubmit(T entity)
        {
            lock (context.Sync) if (!inserts.Contains(entity)) inserts.Add(entity);
        }

        public void DeleteOnSubmit(T entity)
        {
            lock (context.Sync)
            {
                if (inserts.Remove(entity)) return;
                if (!rows.Contains(entity))
                    throw new InvalidOperationException("Cannot remove an entity that has not been attached.");
                if (!deletes.Contains(entity)) deletes.Add(entity);
            }
        }

        public void DeleteAllOnSubmit<TSubEntity>(IEnumerable<TSubEntity> entities) where TSubEntity : T
        {
            foreach (TSubEntity entity in entities.ToList())
                DeleteOnSubmit(entity);
        }

        public IEnumerator<T> GetEnumerator()
        {
            lock (context.Sync) return rows.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        void ITable.Load(JsonObject file)
        {
            if (!(file[Name] is JsonArray stored)) return;
            foreach (JsonObject values in stored.OfType<JsonObject>())
            {
                T row = (T)Activator.CreateInstance(typeof(T), true);
                foreach (PropertyInfo column in Columns)
                    if (values.TryGetPropertyValue(column.Name, out JsonNode value) && value != null)
                        column.SetValue(row, value.Deserialize(column.PropertyType));
                rows.Add(row);
            }
        }

        void ITable.Apply(JsonObject file)
        {
            foreach (T row in deletes) rows.Remove(row);
            foreach (PropertyInfo key in Columns.Where(c => c.GetCustomAttribute<ColumnAttribute>().IsDbGenerated))
            {
                // New keys continue from the largest key among the rows left after deletes, so
                // removing the highest row lets its key be given out again, which a SQL Server
                // Compact identity column does not do.
                long next = rows.Select(r => Convert.ToInt64(key.GetValue(r))).DefaultIfEmpty(0).Max() + 1;
                foreach (T row in inserts)
                    key.SetValue(row, Convert.ChangeType(next++, key.PropertyType));
            }
            rows.AddRange(inserts);
            inserts.Clear();
            deletes.Clear();
            JsonArray stored = new JsonArray();
            foreach (T row in rows)
            {
                JsonObject values = new JsonObject();
                foreach (PropertyInfo column in Columns)
                    values[column.Name] = JsonSerializer.SerializeToNode(column.GetValue(row), column.PropertyType);
                stored.Add(values);
            }
            file[Name] = stored;
        }
    }
}
