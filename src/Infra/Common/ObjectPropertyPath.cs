using System;

namespace Sharp.Infra.Common
{
    /// <summary>
    /// Reads and writes a property by name; an array property is read and written by element.
    /// </summary>
    public static class ObjectPropertyPath
    {
        public static object GetValue(object obj, string property)
            => obj.GetType().GetProperty(property).GetValue(obj);

        /// <summary>
        /// The element at index when the value is an array, else the value itself.
        /// </summary>
        public static object GetValue(object obj, string property, int index)
        {
            var value = GetValue(obj, property);
            return value is Array array ? array.GetValue(index) : value;
        }

        public static void SetValue(object obj, string property, object value, int index)
        {
            var prop = obj.GetType().GetProperty(property);
            if (prop.PropertyType.IsArray && !(value is Array))
                ((Array)prop.GetValue(obj)).SetValue(value, index);
            else
                prop.SetValue(obj, value);
        }
    }
}
