using Sharp.Infra.ViewModelHelpers;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Sharp.Infra.Services
{
    public static class Services
    {
        /// <summary>
        /// A row for each public property with a Display name; an array gives a row for each
        /// element, its name formatted with the element's number from 1.
        /// </summary>
        public static PropertyViewModel[] CreateItemVmArrayByProperties(object obj)
        {
            var rows = new List<PropertyViewModel>();
            foreach (var prop in obj.GetType().GetProperties())
            {
                var display = prop.GetCustomAttribute<DisplayAttribute>();
                if (display == null)
                    continue;
                if (prop.GetValue(obj) is Array array)
                {
                    for (int i = 0; i < array.Length; i++)
                        rows.Add(new PropertyViewModel(obj, prop.Name, i, string.Format(display.Name, i + 1)));
                }
                else
                {
                    rows.Add(new PropertyViewModel(obj, prop.Name, 0, display.Name));
                }
            }
            return rows.ToArray();
        }
    }
}
