/*
 * Describes a flag held in the bits that Mask selects within byte Index, bound to the named
 * boolean property.
 */
namespace Sharp.Domain.DomainModels.V0_0_0.Inner
{
    class ParamInfoItemBit : IParamInfoItem
    {
        public ParamInfoItemBit(string property, int index, int mask, int count = 1)
        {
            Property = property;
            Index = index;
            Mask = mask;
            Count = count;
        }
        public string Property { get; }

        public int Index { get; }

        public int Mask { get; }

        public int Count { get; }
    }
}
