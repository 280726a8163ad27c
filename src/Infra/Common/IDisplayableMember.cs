namespace Sharp.Infra.Common
{
    /// <summary>
    /// The text a list shows for an item.
    /// </summary>
    public interface IDisplayableMember
    {
        string DisplayMember { get; }
    }
}
