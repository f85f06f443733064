// Stand-in for the Parse .NET SDK, which no registry here serves. The real one sends the object to
// the maker's Parse backend, an analytics service; this one writes the class name and the fields to
// standard output and completes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
    public class ParseObject
    {
        private readonly string className;
        private readonly List<KeyValuePair<string, object>> fields = new List<KeyValuePair<string, object>>();

        public ParseObject(string className)
        {
            this.className = className;
        }

        public object this[string key]
        {
            set { fields.Add(new KeyValuePair<string, object>(key, value)); }
        }

        public Task SaveAsync()
        {
            Console.WriteLine("Parse " + className + ": " + string.Join(", ", fields.Select(f => f.Key + "=" + f.Value)));
            return Task.FromResult(0);
        }
    }
}
