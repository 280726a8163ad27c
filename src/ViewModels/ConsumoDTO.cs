/*
 * Declares an empty type with no members or data.
 */
namespace Sharp.Domain.ViewModels
{
    public class ConsumoDTO
    {
    }
}
