/*
 * Builds the report screen's lists from a CpuDM: the totals as property rows from a
 * TotalViewModel, and the activity log as dated entries via AtividadeViewModel. It listens to the
 * cpu's PropertyChanged and rebuilds only the totals when formulas are added or removed or the
 * report is cleared or replaced; the activity list is rebuilt only by UpdateModel.
 */
using Sharp.Domain.DomainModels;
using Sharp.Infra.Common;
using Sharp.Infra.ViewModelHelpers;
using Sharp.Infra.Services;
using System.Collections.Generic;
using System.ComponentModel;

namespace Sharp.Domain.ViewModels
{
    public class RelatorioViewModel
    {
        private CpuDM _cpu;
        private TotalViewModel _totalVm;
        private AtividadeViewModel _atividadeVm;

        private BindableCollection<PropertyViewModel> _totais;
        public BindableCollection<PropertyViewModel> Totais => _totais;

        private BindableCollection<ILogDTO> _atividades;
        public BindableCollection<ILogDTO> Atividades => _atividades;

        private BindableCollection<ConsumoDTO> _consumos;
        public BindableCollection<ConsumoDTO> Consumos => _consumos;

        private BindableCollection<FormulaDTO> _formulas;
        public BindableCollection<FormulaDTO> Formulas => _formulas;

        private BindableCollection<KeyValuePair<string, string>> _capacidade;
        public BindableCollection<KeyValuePair<string, string>> Capacidade => _capacidade;

        public RelatorioViewModel(CpuDM cpu)
        {
            _cpu = cpu;
            _totalVm = new TotalViewModel(_cpu);
            // The totals collection must exist before UpdateModel runs, because UpdateTotais
            // clears and refills it rather than creating it.
            if (_totais == null)
            {
                _totais = new BindableCollection<PropertyViewModel>();
            }
            UpdateModel();
            _cpu.PropertyChanged += OnCpuPropertyChanged;
        }

        protected void OnCpuPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "AddFormula":
                    UpdateTotais();
                    break;
                case "RemoveFormula":
                    UpdateTotais();
                    break;
                case "RemoveFormulas":
                    UpdateTotais();
                    break;
                case "ClearRelatorio":
                    UpdateTotais();
                    break;
                case "Relatorio":
                    UpdateTotais();
                    break;
            }
        }

        public void UpdateModel()
        {

            UpdateTotais();


            UpdateAtividade();

            // The consumption, formula and capacity lists are replaced by new empty collections on
            // every call.
            _consumos = new BindableCollection<ConsumoDTO>();
            _formulas = new BindableCollection<FormulaDTO>();
            _capacidade = new BindableCollection<KeyValuePair<string, string>>();
        }

        private void UpdateAtividade()
        {
            List<ILogDTO> Atividades = new List<ILogDTO>();
            // A fresh AtividadeViewModel repoints the shared entry reader at the current report's
            // log buffer before any entry is read.
            _atividadeVm = new AtividadeViewModel(_cpu);
            for (int index = 0; index < _atividadeVm.Length; index++)
            { 
                var d = _atividadeVm.GetDate(index);
                // An entry whose date or description cannot be turned into a DTO, such as an
                // unknown event code or an impossible day, is skipped.
                try
                {
                    LogVmDTO ld = new LogVmDTO(d, _atividadeVm.GetEventDesc(index));
                    Atividades.Add(ld);
                }
                catch (System.Exception)
                {
                    
                }
                
            }
            // An empty result gets one Sem eventos line with the default DateTime, so the list is
            // never empty.
            if (Atividades.Count == 0)
            {
                Atividades.Add(new LogVmDTO("Sem eventos"));
            }
            // The first call creates the collection, and later calls update the existing instance
            // so bindings keep the same object.
            if (_atividades == null)
            {
                _atividades = new BindableCollection<ILogDTO>(Atividades);
            }
            else
            {
                _atividades.Update(Atividades);
            }
        }
        private void UpdateTotais()
        {
            // Clear followed by AddRange keeps the same collection instance that Totais exposes.
            var itens = Services.CreateItemVmArrayByProperties(_totalVm);
            _totais.Clear();
            _totais.AddRange(itens);
        }
    }
}
