using System;

namespace Sharp.Infra.Common
{
    /// <summary>
    /// Characters an LCD text may hold: upper and lower case letters, symbols and digits.
    /// </summary>
    [Flags]
    public enum LcdCharsMask
    {
        U1 = 1,
        L1 = 2,
        S1 = 4,
        Digits = 8,
    }

    /// <summary>
    /// Value range of an edited property, in its stored type.
    /// </summary>
    public class CustomRangeAttribute : Attribute
    {
        public CustomRangeAttribute(Type type, object min, object max)
        {
            Type = type;
            Min = min;
            Max = max;
        }

        public Type Type { get; }
        public object Min { get; }
        public object Max { get; }
    }

    /// <summary>
    /// An integer range shown with that many decimal places, e.g. 250 with 2 decimals is 2,50.
    /// </summary>
    public class RangeIntAsDecimalAttribute : CustomRangeAttribute
    {
        public RangeIntAsDecimalAttribute(Type type, object min, object max, int decimals)
            : base(type, min, max)
        {
            Decimals = decimals;
        }

        public int Decimals { get; }
    }

    /// <summary>
    /// A value picked from options: an enum's names, a member of source that names each value,
    /// or the names given.
    /// </summary>
    public class OptionsAttribute : CustomRangeAttribute
    {
        public OptionsAttribute(Type type, object min, object max, Type source, string member = null)
            : base(type, min, max)
        {
            Source = source;
            Member = member;
        }

        public OptionsAttribute(Type type, object min, object max, params string[] names)
            : base(type, min, max)
        {
            Names = names;
        }

        public Type Source { get; }
        public string Member { get; }
        public string[] Names { get; }
    }

    /// <summary>
    /// A text for the LCD, of the characters in mask and minLength to maxLength long.
    /// </summary>
    public class StringLcdAttribute : Attribute
    {
        public StringLcdAttribute(LcdCharsMask mask, int minLength, int maxLength)
        {
            Mask = mask;
            MinLength = minLength;
            MaxLength = maxLength;
        }

        public LcdCharsMask Mask { get; }
        public int MinLength { get; }
        public int MaxLength { get; }
    }
}
