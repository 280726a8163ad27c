namespace Sharp.Domain.DomainModels.V0_0_0.Inner
{
    /// <summary>
    /// Byte map of the 29-byte parameter block; offsets must not overlap and must fit inside it.
    /// </summary>
    public class ParamInfo
    {
        public IParamInfoItem[] Items { get; }

        public ParamInfo()
        {
            Items = new IParamInfoItem[] {
                new ParamInfoItemBit(nameof(ParamsDM.SenhaEnable), 0, 1, 1),
                new ParamInfoItemBit(nameof(ParamsDM.VolumePorKg), 0, 2, 1),
                new ParamInfoItemBit(nameof(ParamsDM.FlushJunto), 0, 4, 1),
                new ParamInfoItemBit(nameof(ParamsDM.Modo), 0, 8, 1),
                new ParamInfoItem(nameof(ParamsDM.Senha), 1, 4, 1),
                new ParamInfoItem(nameof(ParamsDM.Capacidade), 5, 2, 1),
                new ParamInfoItem(nameof(ParamsDM.FiltroSel), 7, 1, 1),
                new ParamInfoItem(nameof(ParamsDM.FiltroCont), 8, 1, 1),
                new ParamInfoItem(nameof(ParamsDM.FlushTAntes), 9, 1, 1),
                new ParamInfoItem(nameof(ParamsDM.FlushTDepois), 10, 1, 1),
                new ParamInfoItemBit(nameof(ParamsDM.Dos8Junto), 11, 1, 1),
                new ParamInfoItem(nameof(ParamsDM.Vazao), 12, 2, 8),
                new ParamInfoItem(nameof(ParamsDM.Prioridade), 28, 1, 1)
            };
        }
    }
}
