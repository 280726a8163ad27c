/*
 * Writes a step view-model back into a Passo, updating the given model in place or a new one when
 * none is passed. Id always comes from the step's Type, and only the arguments that step type uses
 * are written.
 */
using Sharp.Domain.Models;
using Sharp.Domain.ViewModels.Passos;
using System;

namespace Sharp.Domain.ViewModels.Passos
{
    class PassoModelFactory
    {
        protected readonly PassoBase _passoDTO;
        protected readonly Passo _passoModel;

        public PassoModelFactory(PassoBase passoDTO, Passo passoModel = null)
        {
            _passoDTO = passoDTO;
            _passoModel = passoModel ?? new Passo();
        }

        public Passo GetPasso()
        {
            _passoModel.Id = _passoDTO.Type;
            // Wait and undefined steps set only Id, so a reused model keeps its previous argument
            // bytes.
            switch (_passoDTO.Type)
            {
                case PassoId.Etapa:
                    _passoModel.Arg1 = ((EtapaPasso)_passoDTO).EtapaNum;
                    break;
                case PassoId.Dosagem:
                    // Both dosage classes store the product in Arg1 and the raw volume in Arg2w;
                    // only the cast differs, so the unit is not recorded here.
                    if (_passoDTO is DosagemPasso)
                    {
                        _passoModel.Arg1 = ((DosagemPasso)_passoDTO).Produto;
                        _passoModel.Arg2w = ((DosagemPasso)_passoDTO).Volume;
                    }
                    else
                    {
                        _passoModel.Arg1 = ((DosagemMlKgPasso)_passoDTO).Produto;
                        _passoModel.Arg2w = ((DosagemMlKgPasso)_passoDTO).Volume;
                    }

                    break;
                case PassoId.Tempo:
                    _passoModel.Arg1 = ((TempoPasso)_passoDTO).Tempo;
                    _passoModel.Arg2 = (byte)(((TempoPasso)_passoDTO).Unidade ? 0x01 : 0x00);
                    break;
            }


            return _passoModel;

        }
    }
}
