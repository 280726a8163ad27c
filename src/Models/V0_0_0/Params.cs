/*
 * A plain bag of settings with no checks of its own: each property starts at its type's default,
 * so Senha and Vazao are null and the numbers are zero until assigned.
 */
namespace Sharp.Domain.Models.V0_0_0
{
    /// <summary>
    /// The parameters that ParamsDM edits and ParamInfo lays out.
    /// </summary>
    public class Params : IParams
    {
        public ushort Capacidade { get; set; }
        public bool Modo { get; set; }
        public bool SenhaEnable { get; set; }
        public string Senha { get; set; }
        public byte FiltroSel { get; set; }
        public byte FiltroCont { get; set; }
        public bool VolumePorKg { get; set; }
        public byte Prioridade { get; set; }
        public ushort[] Vazao { get; set; }
        public bool Dos8Junto { get; set; }
        public byte FlushTAntes { get; set; }
        public byte FlushTDepois { get; set; }
        public bool FlushJunto { get; set; }
    }
}
