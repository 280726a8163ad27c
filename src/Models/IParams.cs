/*
 * A parameter view limited to the per-kg volume flag and the doser flow values.
 */
using Sharp.Domain.DomainModels;

namespace Sharp.Domain.Models
{
    public interface IParams
    {
        bool VolumePorKg { get; set; }
        ushort[] Vazao { get; set; }
    }
}
