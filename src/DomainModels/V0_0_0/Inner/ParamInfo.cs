/*
 * Maps each ParamsDM parameter to its place in the serialized parameter block, so ParamsUtils can
 * read and write it by property name. ParamInfoItem entries describe whole fields by byte offset,
 * size and element count. ParamInfoItemBit entries describe single flags by byte offset and bit
 * mask, so several flags may share one byte.
 */
namespace Sharp.Domain.DomainModels.V0_0_0.Inner
{
    public class ParamInfo
    {
        public IParamInfoItem[] Items { get; }

        public ParamInfo()
        {
            // Names come from nameof on ParamsDM, and ParamsUtils.Build resolves them by
            // reflection. Vazao takes its element count from DosVazaoCount, with each element
            // placed Size bytes after the one before it.
            Items = new IParamInfoItem[] {
                new ParamInfoItemBit(nameof(ParamsDM.SenhaEnable), (int)ParamFieldBit.SenhaEn, (int)ParamFieldBit.SenhaEnMask, 1),
                new ParamInfoItemBit(nameof(ParamsDM.VolumePorKg), (int)ParamFieldBit.VolumePorKgEn, (int)ParamFieldBit.VolumePorKgEnMask, 1),
                new ParamInfoItemBit(nameof(ParamsDM.FlushJunto), (int)ParamFieldBit.FlushJuntoEn, (int)ParamFieldBit.FlushJuntoMask, 1),
                new ParamInfoItemBit(nameof(ParamsDM.Modo), (int)ParamFieldBit.ModoFormulaEn, (int)ParamFieldBit.ModoFormulaMask, 1),
                new ParamInfoItem(nameof(ParamsDM.Senha), (int)ParamField.Senha, (int)ParamField.SenhaSize, 1),
                new ParamInfoItem(nameof(ParamsDM.Capacidade), (int)ParamField.Capacidade, (int)ParamField.CapacidadeSize, 1),
                new ParamInfoItem(nameof(ParamsDM.FiltroSel), (int)ParamField.FiltroSel, (int)ParamField.FiltroSelSize, 1),
                new ParamInfoItem(nameof(ParamsDM.FiltroCont), (int)ParamField.FiltroCont, (int)ParamField.FiltroContSize, 1),
                new ParamInfoItem(nameof(ParamsDM.FlushTAntes), (int)ParamField.PreFlush, (int)ParamField.PreFlushSize, 1),
                new ParamInfoItem(nameof(ParamsDM.FlushTDepois), (int)ParamField.PosFlush, (int)ParamField.PosFlushSize, 1),
                new ParamInfoItemBit(nameof(ParamsDM.Dos8Junto), (int)ParamFieldBit.Dos8JuntoEn, (int)ParamFieldBit.Dos8JuntoEnMask, 1),
                new ParamInfoItem(nameof(ParamsDM.Vazao), (int)ParamField.DosVazao, (int)ParamField.DosVazaoSize, (int)ParamField.DosVazaoCount),
                new ParamInfoItem(nameof(ParamsDM.Prioridade), (int)ParamField.DosPry, (int)ParamField.DosPrySize, 1)
            };
        }
    }
}
