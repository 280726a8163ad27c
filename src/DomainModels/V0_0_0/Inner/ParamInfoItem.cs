/*
 * Describes a whole parameter field: Count consecutive elements of Size bytes, starting at byte
 * Index and bound to the named property.
 */
namespace Sharp.Domain.DomainModels.V0_0_0.Inner
{
    class ParamInfoItem : IParamInfoItem
    {
        public ParamInfoItem(string property, int index, int size, int count = 1)
        {
            Property = property;
            Index = index;
            Size = size;
            Count = count;
        }

        public string Property { get; }

        public int Index { get; }

        public int Size { get; }

        public int Count { get; }
    }
}
