// Stand-in for the Bmob SDK (cn.bmob.io): table base class, field input/output and the query operators the service uses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace cn.bmob.io
{
    public abstract class BmobTable
    {
        public string objectId;
        public string createdAt;
        public string updatedAt;

        public virtual void readFields(BmobInput input)
        {
            objectId = input.getString("objectId");
            createdAt = input.getString("createdAt");
            updatedAt = input.getString("updatedAt");
        }

        public virtual void write(BmobOutput output, bool all)
        {
        }
    }

    public class BmobDouble
    {
        private readonly double value;
        public BmobDouble(double value) { this.value = value; }
        public double Get() { return value; }
    }

    public class BmobBoolean
    {
        private readonly bool value;
        public BmobBoolean(bool value) { this.value = value; }
        public bool Get() { return value; }
    }

    // Reads one stored row; an absent field reads as null, 0 or false.
    public class BmobInput
    {
        private readonly IDictionary<string, object> fields;

        public BmobInput(IDictionary<string, object> fields)
        {
            this.fields = fields;
        }

        internal static object Field(IDictionary<string, object> row, string name)
        {
            object value;
            row.TryGetValue(name, out value);
            return value;
        }

        public string getString(string name)
        {
            object value = Field(fields, name);
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public BmobDouble getDouble(string name)
        {
            object value = Field(fields, name);
            return new BmobDouble(value is double ? (double)value : 0);
        }

        public BmobBoolean getBoolean(string name)
        {
            object value = Field(fields, name);
            return new BmobBoolean(value is bool && (bool)value);
        }
    }

    // Collects the fields a table writes; numbers are kept as double, as JSON has them.
    public class BmobOutput
    {
        internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public void Put(string name, object value)
        {
            fields[name] = Norm(value);
        }

        internal static object Norm(object value)
        {
            if (value == null || value is string || value is bool)
            {
                return value;
            }
            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        // Nulls first, numbers by value, anything else by its text.
        internal static int Compare(object a, object b)
        {
            if (a == null || b == null)
            {
                return (a == null ? 0 : 1) - (b == null ? 0 : 1);
            }
            if (a is double && b is double)
            {
                return ((double)a).CompareTo((double)b);
            }
            return string.CompareOrdinal(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture));
        }
    }

    public class BmobQuery
    {
        private readonly List<Func<IDictionary<string, object>, bool>> wheres = new List<Func<IDictionary<string, object>, bool>>();
        private string orderColumn;
        private bool descending;
        private int limit = -1;

        public BmobQuery WhereEqualTo(string column, object value)
        {
            object v = BmobOutput.Norm(value);
            wheres.Add(row => Equals(BmobInput.Field(row, column), v));
            return this;
        }

        public BmobQuery WhereGreaterThan(string column, object value)
        {
            object v = BmobOutput.Norm(value);
            wheres.Add(row => BmobInput.Field(row, column) != null && BmobOutput.Compare(BmobInput.Field(row, column), v) > 0);
            return this;
        }

        public BmobQuery OrderBy(string column)
        {
            orderColumn = column;
            descending = false;
            return this;
        }

        public BmobQuery OrderByDescending(string column)
        {
            orderColumn = column;
            descending = true;
            return this;
        }

        public BmobQuery Limit(int count)
        {
            limit = count;
            return this;
        }

        internal List<IDictionary<string, object>> Run(IEnumerable<IDictionary<string, object>> rows)
        {
            IEnumerable<IDictionary<string, object>> result = rows.Where(row => wheres.All(w => w(row)));
            if (orderColumn != null)
            {
                Comparer<object> comparer = Comparer<object>.Create(BmobOutput.Compare);
                result = descending ? result.OrderByDescending(row => BmobInput.Field(row, orderColumn), comparer)
                                    : result.OrderBy(row => BmobInput.Field(row, orderColumn), comparer);
            }
            if (limit >= 0)
            {
                result = result.Take(limit);
            }
            return result.ToList();
        }
    }
}
