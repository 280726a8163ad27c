using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Sharp.Infra.ViewModelHelpers
{
    public class BindableCollection<T> : ObservableCollection<T>
    {
        public BindableCollection() { }

        public BindableCollection(IEnumerable<T> items) : base(items) { }

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
                Add(item);
        }

        /// <summary>
        /// Replaces the contents in place, so bindings to this collection stay valid.
        /// </summary>
        public void Update(IEnumerable<T> items)
        {
            Clear();
            AddRange(items);
        }
    }
}
