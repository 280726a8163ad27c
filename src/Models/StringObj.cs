namespace Sharp.Domain.Models
{
    /// <summary>
    /// One name slot, kept as an object so the slot can be edited in place.
    /// </summary>
    public class StringObj
    {
        public string s = "";
    }
}
