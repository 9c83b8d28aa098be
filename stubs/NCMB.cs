// Stand-in for the NCMB client, the ranking server's: a small working store of rows per class name,
// kept in this process. Callbacks are called at once.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NCMB
{
    public class NCMBException : Exception
    {
        public NCMBException(string message) : base(message) { }
    }

    public class NCMBObject
    {
        static readonly Dictionary<string, List<NCMBObject>> store = new Dictionary<string, List<NCMBObject>>();
        readonly string className;
        readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public NCMBObject(string className) { this.className = className; }

        public string ObjectId { get; set; }

        public object this[string key]
        {
            get { return fields.TryGetValue(key, out object value) ? value : null; }
            set { fields[key] = value; }
        }

        internal static List<NCMBObject> Rows(string className)
        {
            if (!store.ContainsKey(className)) store[className] = new List<NCMBObject>();
            return store[className];
        }

        // A new row gets a fresh objectId; with an objectId, that row is updated.
        public void SaveAsync(Action<NCMBException> callback)
        {
            NCMBObject row = Rows(className).Find(r => ObjectId != null && r.ObjectId == ObjectId);
            if (ObjectId == null)
            {
                // The id here is sixteen hex characters cut from a new GUID and made in this
                // process, whereas the real client takes the objectId that the server assigns when
                // it saves.
                ObjectId = Guid.NewGuid().ToString("N").Substring(0, 16);
                row = new NCMBObject(className) { ObjectId = ObjectId };
                Rows(className).Add(row);
            }
            else if (row == null)
            {
                callback(new NCMBException("No object " + ObjectId + " in " + className));
                return;
            }
            foreach (var field in fields) row.fields[field.Key] = field.Value;
            callback(null);
        }

        internal NCMBObject Copy()
        {
            var copy = new NCMBObject(className) { ObjectId = ObjectId };
            foreach (var field in fields) copy.fields[field.Key] = field.Value;
            return copy;
        }
    }

    public class NCMBQuery<T> where T : NCMBObject
    {
        readonly string className;
        readonly List<Func<NCMBObject, bool>> filters = new List<Func<NCMBObject, bool>>();
        string orderKey;

        public NCMBQuery(string className) { this.className = className; }

        public int Limit { get; set; } = 100;

        // "objectId" is the row's id.
        public void WhereEqualTo(string key, object value)
        {
            filters.Add(r => Equals(key == "objectId" ? r.ObjectId : r[key], value));
        }

        public void OrderByDescending(string key) { orderKey = key; }

        public void FindAsync(Action<List<T>, NCMBException> callback)
        {
            IEnumerable<NCMBObject> rows = NCMBObject.Rows(className).Where(r => filters.All(f => f(r)));
            if (orderKey != null) rows = rows.OrderByDescending(r => r[orderKey]);
            callback(rows.Take(Limit).Select(r => (T)r.Copy()).ToList(), null);
        }
    }
}
