using Sharp.Infra.Common;

namespace Sharp.Infra.ViewModelHelpers
{
    /// <summary>
    /// One row of a property list; Value is read from the object on every get.
    /// </summary>
    public class PropertyViewModel
    {
        private object _obj;
        private string _property;
        private int _index;

        public PropertyViewModel(object obj, string property, int index, string name)
        {
            _obj = obj;
            _property = property;
            _index = index;
            Name = name;
        }

        public string Name { get; }

        public object Value => ObjectPropertyPath.GetValue(_obj, _property, _index);
    }
}
