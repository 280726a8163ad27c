/*
 * A parameter model with per-doser flow values, a per-kg volume flag, a read-only password and its
 * enable flag, plus Copy and Reset.
 */
using Sharp.Domain.DomainModels.V0_0_0.Inner;

namespace Sharp.Domain.DomainModels
{
    public interface IParamsDM
    {
        bool VolumePorKg { get; set; }
        ushort[] Vazao { get; set; }

        void Copy(IParamsDM pars);
        void Reset();

        string Senha { get; }
        bool SenhaEnable { get; }
    }
}
