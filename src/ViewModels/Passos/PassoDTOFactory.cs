/*
 * Builds the step view-model for a recipe step, either from a stored Passo or, for a new step,
 * from a bare PassoId with default values. GetPasso() uses the stored model whenever one was
 * given, otherwise the id. The volMlPorKg flag decides which dosage class is made, and the same
 * raw Arg2w value is then read as millilitres or as tenths of ml/kg.
 */
using Sharp.Domain.Models;
using Sharp.Domain.ViewModels.Passos;

namespace Sharp.Domain.ViewModels.Passos
{
    class PassoDTOFactory
    {
        protected Passo _passoModel;
        protected PassoId _id;
        bool _volMlPorKg;

        public PassoDTOFactory(Passo passoModel, bool volMlPorKg = false)
        {
            _passoModel = passoModel;
            _volMlPorKg = volMlPorKg;
        }

        public PassoDTOFactory(PassoId id, bool volMlPorKg = false)
        {
            _id = id;
            _volMlPorKg = volMlPorKg;
        }

        protected PassoBase GetPasso(PassoId id, bool volMlPorKg)
        {
            // A new step gets the lowest valid values: stage 1, product 1 with volume 1, and 1
            // minute for a timer, since Unidade false means minutes.
            switch (id)
            {
                case PassoId.Etapa:
                    return new EtapaPasso() { EtapaNum = EtapaPasso.Min };
                case PassoId.Dosagem:
                    if (!volMlPorKg)
                    {
                        return new DosagemPasso() { Produto = DosagemPassoBase.ProdMin, Volume = DosagemPassoBase.VolMin };
                    }
                    else
                    {
                        return new DosagemMlKgPasso() { Produto = DosagemPassoBase.ProdMin, Volume = DosagemPassoBase.VolMin };
                    }
                case PassoId.Tempo:
                    return new TempoPasso() { Tempo = 1, Unidade = false };
                case PassoId.AguardaEntrada:
                    return new AguardarPasso();
                // Unknown ids fall through to the empty placeholder step rather than throwing.
                case PassoId.Indefinido:
                default:
                    return new IndefinidoPasso();
            }
        }

        protected PassoBase GetPasso(Passo passoModel, bool volMlPorKg)
        {
            switch (passoModel.Id)
            {
                case PassoId.Etapa:
                    return new EtapaPasso() { EtapaNum = passoModel.Arg1 };
                case PassoId.Dosagem:
                    if (!volMlPorKg)
                    {
                        return new DosagemPasso() { Produto = passoModel.Arg1, Volume = passoModel.Arg2w };
                    }
                    else
                    {
                        return new DosagemMlKgPasso() { Produto = passoModel.Arg1, Volume = passoModel.Arg2w };
                    }
                case PassoId.Tempo:
                    // Arg1 is the time count and any nonzero Arg2 means seconds, matching the 0 or
                    // 1 that PassoModelFactory writes.
                    return new TempoPasso() { Tempo = _passoModel.Arg1, Unidade = _passoModel.Arg2 != 0 };
                case PassoId.AguardaEntrada:
                    return new AguardarPasso();
                case PassoId.Indefinido:
                default:
                    return new IndefinidoPasso();
            }
        }

        public PassoBase GetPasso()
        {
            if (_passoModel != null)
            {
                return GetPasso(_passoModel, _volMlPorKg);
            }
            else
            {
                return GetPasso(_id, _volMlPorKg);
            }
        }
    }
}
