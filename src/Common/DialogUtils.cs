/*
 * Builds confirmation, error and input dialogs as DialogViewModel messages and hands them to a
 * single subscribed receiver. The receiver runs synchronously and must set the result before it
 * returns, because each method reads msg.Result right afterwards and stores it in _lastResult.
 * Confirmations run the given action on Yes; methods without an action leave the caller to read
 * LastResult.
 */
using Sharp.Domain.Models;
using Sharp.Infra.ViewModelHelpers;
using System;
using System.ComponentModel.DataAnnotations;
using System.Windows;

namespace Sharp.Domain.Common
{
    static class DialogUtils
    {
        /// <summary>
        /// SubcribeReceiver must be called before any dialog is shown. With no receiver the
        /// delegate is null and SendMessage throws NullReferenceException.
        /// </summary>
        internal static MessageSender _sender = new MessageSender();
         static MessageBoxResult _lastResult;

        #region Access by MessageSender
        internal static void SendMessage(DialogViewModel msg)
        {
            _sender.SendMessage(msg);
            _lastResult = msg.Result;
        }

        internal static void SubcribeReceiver(Action<DialogViewModel> receiver)
        {
            _sender.OnAvailableNotice = receiver;
        }
        #endregion

        /// <summary>
        /// Result of the most recent dialog. Callers of ImportOptions, RequestPassword and
        /// ClearRelatorioOnImportData read it here.
        /// </summary>
        internal static MessageBoxResult LastResult => _lastResult;

        internal static void Err(string msgText)
        {
            var dvm = new DialogViewModel("Erro", msgText, MessageBoxImage.Error, null, MessageBoxButton.OK);
            SendMessage(dvm);
        }

        /// <summary>
        /// yesAction is called without a null check, so it must not be null. The same holds for
        /// ClearFormulas and ClearRelatorio.
        /// </summary>
        internal static void ClearAll(Action yesAction)
        {
            var dvm = new DialogViewModel("Confirmação", "Deseja realmente apagar tudo?", MessageBoxImage.Warning, null, MessageBoxButton.YesNo);
                SendMessage(dvm);
            _lastResult = dvm.Result;
            if (_lastResult == MessageBoxResult.Yes)
                yesAction();
        }

        internal static void ClearFormulas(Action yesAction)
        {
            var dvm = new DialogViewModel("Confirmação", "Deseja realmente apagar todas as fórmulas?\n\nTodo o relatório será apagado junto.", MessageBoxImage.Warning, null, MessageBoxButton.YesNo);
            SendMessage(dvm);
            _lastResult = dvm.Result;
            if (_lastResult == MessageBoxResult.Yes)
                yesAction();
        }

        internal static void ClearRelatorio(Action yesAction)
        {
            var dvm = new DialogViewModel("Confirmação", "Deseja realmente apagar todo o Relatório (Totais + Atividade)?", MessageBoxImage.Warning, null, MessageBoxButton.YesNo);
            SendMessage(dvm);
            _lastResult = dvm.Result;
            if (_lastResult == MessageBoxResult.Yes)
                yesAction();
        }

        /// <summary>
        /// The action is optional; with none, the answer is only kept in LastResult.
        /// </summary>
        internal static void ClearRelatorioOnFormRemove(Action yesAction = null)
        {
            var dvm = new DialogViewModel("Confirmação", "Todo o Relatório será apagado se essa fórmula for excluída. \n\nDeseja realmente exclui-la?", MessageBoxImage.Warning, null, MessageBoxButton.YesNo);
            SendMessage(dvm);
            _lastResult = dvm.Result;
            if (_lastResult == MessageBoxResult.Yes)
                yesAction?.Invoke();
        }

        internal static void ClearRelatorioOnFormMove(Action yesAction = null)
        {
            var dvm = new DialogViewModel("Confirmação", "Todo o Relatório será apagado se essa fórmula for movida. \n\nDeseja realmente move-la?", MessageBoxImage.Warning, null, MessageBoxButton.YesNo);
            SendMessage(dvm);
            _lastResult = dvm.Result;
            if (_lastResult == MessageBoxResult.Yes)
                yesAction?.Invoke();
        }

        internal static void ClearCpu(Action yesAction = null)
        {
            var dvm = new DialogViewModel("Confirmação", "Deseja realmente excluir tudo?", MessageBoxImage.Warning, null, MessageBoxButton.YesNo);
            SendMessage(dvm);
            _lastResult = dvm.Result;
            if (_lastResult == MessageBoxResult.Yes)
                yesAction?.Invoke();
        }

       /// <summary>
       /// Passes objectToEdit to the dialog along with OK and Cancel buttons; the choice is read
       /// from LastResult.
       /// </summary>
       internal static void ImportOptions(Object objectToEdit)
        {
            var dvm = new DialogViewModel("Importação", "O que deseja copiar?", MessageBoxImage.Question, objectToEdit, MessageBoxButton.OKCancel);
            SendMessage(dvm);
            _lastResult = dvm.Result;
        }
  
        /// <summary>
        /// The password is read from the edited Password object after the dialog returns, whether
        /// OK or Cancel was chosen, so callers must check LastResult.
        /// </summary>
        internal static void RequestPassword(out string pass)
        {
            var val = new Password();
            var dvm = new DialogViewModel("Senha", "Digite a senha da cpu", MessageBoxImage.Question, val, MessageBoxButton.OKCancel);
            SendMessage(dvm);
            pass = val.Value;
            _lastResult = dvm.Result;
        }
        internal static void ClearRelatorioOnImportData()
        {
            var dvm = new DialogViewModel("Confirmação", "Todo o Relatório será apagado se as fórmulas forem excluídas. \n\nDeseja continuar?", MessageBoxImage.Warning, null, MessageBoxButton.YesNo);
            SendMessage(dvm);
            _lastResult = dvm.Result;
        }

        /// <summary>
        /// Picks the noun and its article for the source. A CPU gives "Versão da cpu" and a file
        /// gives "Versão do arquivo"; the supported version comes from LastVersion.
        /// </summary>
        internal static void VersaoNaoSuportada(CpuInfo ci)
        {
            var c = ci.SourceType == CpuInfo.Type.Cpu ? "cpu" : "arquivo";
            var o = ci.SourceType == CpuInfo.Type.Cpu ? "a" : "o";

            var dvm = new DialogViewModel(
                $"Versão de {c} não suportada",
                $"Esta {c} é de uma versão não suportada por este aplicativo" +
                $"\nEntre em contato com o seu forneceder para obter a última versão." +
                $"\n\nVersão d{o} {c}: {ci.GetVersionString()}" +
                $"\nVersão máxima suportada: {Helpers.Obj.GetAppVersionString()}",
                MessageBoxImage.Error, null, MessageBoxButton.OK);
            SendMessage(dvm);
        }

        /// <summary>
        /// Object edited by the password dialog; Value starts as an empty string.
        /// </summary>
        class Password
        {
            [Display(Name = "")]
            [Infra.Common.StringLcd(Infra.Common.LcdCharsMask.U1 | Infra.Common.LcdCharsMask.L1 | Infra.Common.LcdCharsMask.S1, 4, 4)]
            public string Value { get; set; } = "";
        }

    }
}
