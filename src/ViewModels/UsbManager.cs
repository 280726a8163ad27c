/*
 * Runs a background loop that keeps a cpu connected over USB and exposes it as ConnectedCpu. The
 * loop polls State: Disconnected tries to open the stream, Connecting reads the whole cpu into a
 * CpuDM and moves to Connected, Connected does nothing, and Stopped ends the loop. The stream
 * calls back through IUsbCommEvents, where OnDisconnected sets State back to Disconnected so the
 * loop reconnects. Write sends the connected cpu's data to the device behind a progress dialog.
 */
using System;
using System.Threading.Tasks;
using Sharp.Domain.Common;
using Sharp.Domain.DomainModels;
using Sharp.Infra.Common;
using Sharp.Infra.Comm;
using Sharp.Infra.Logging;
using Sharp.Infra.Services;
using Sharp.Infra.ViewModelHelpers;

namespace Sharp.Domain.ViewModels
{
    class UsbManager : BindableBase , IUsbCommEvents
    {
        CpuUsbStream _usbStream;
        private Loggger log;

        UsbCpuState _state;
        CpuDM _ConnectedCpu;
        int _progress;
        /// <summary>
        /// Only tags log lines; it is raised when a read starts and lowered when BuildUsbCpu
        /// finishes.
        /// </summary>
        int _usbTaskCounter;
        public UsbCpuState State { get => _state; protected set => SetProperty(ref _state, value); }
        public CpuDM ConnectedCpu { get => _ConnectedCpu; protected set => SetProperty(ref _ConnectedCpu, value); }
        public int Progress { get => _progress; protected set => SetProperty(ref _progress, value); }

        public UsbManager()
        {
            log = new Loggger("", "logApp");
            log.Enable = false;
            State = UsbCpuState.Disconnected;
            // The loop starts on the thread pool as soon as the object exists, so State may change
            // on that thread while callers read it.
            Task.Run(Run);
        }


        public void Run()
        {
            do
            {
                switch (State)
                {
                    case UsbCpuState.Disconnected:
                        OnUsbTaskDisconnect();
                        break;
                    case UsbCpuState.Connecting:
                        OnUsbTaskConnecting();
                        break;
                    case UsbCpuState.Connected:
                        // There is no work while connected; the loop keeps re-reading State until
                        // a callback or error changes it.
                        break;
                }
            }
            while (State != UsbCpuState.Stopped);
        }

        /// <summary>
        /// Disconnects this instance.
        /// </summary>
        public void ReconnectUsb()
        {
            _usbStream?.Dispose();
        }

        public void Write() 
        {
            // The write size comes from the current formula count and log entry count and must be
            // set on the stream before Unbuild writes.
            int size = Common.Constants.Sharp.Cpu.CalcSize(ConnectedCpu.Formulas.Count, ConnectedCpu.Relatorio.Atividades.EntriesCount);
            _usbStream.Setup(size);

            //Alerta
            var msg = new DialogViewModel("Enviando dandos", "Mantenha a cpu conectada", System.Windows.MessageBoxImage.Exclamation, null);
            msg.MaxProgress = 100;
            _usbStream.OnProgressChanged = (count) =>
            {
                msg.CurrentProgress = count;
                // Reaching 100 closes the dialog with OK.
                if (count == 100)
                {
                    msg.Result = System.Windows.MessageBoxResult.OK;
                }
            };
            // Unbuild runs on its own task so the dialog can be shown here and updated from the
            // progress callback.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    ConnectedCpu.Unbuild(_usbStream);
                }
                catch (Exception e)
                {
                    // The error is shown before the progress dialog is closed with Cancel.
                    DialogUtils.Err("Erro ao enviar dados\n\n" + e.Message);
                    msg.Result = System.Windows.MessageBoxResult.Cancel;
                }
            });
            DialogUtils.SendMessage(msg);
        }

        public void OnConnected()
        {
        }

        protected void OnUsbTaskDisconnect()
        {
            // The stream is created once and reused for every reconnect attempt, with this object
            // as its event sink.
            if (_usbStream == null)
            {
                _usbStream = new CpuUsbStream(this);
                _usbStream.LogEnable = false;
            }
            log.ArmazenaEvento("_usb.Connect();");
            // On failure State stays Disconnected and Run calls this again on its next pass.
            if (_usbStream.Connect())
            {
                State = UsbCpuState.Connecting;
            }
        }

        protected void OnUsbTaskConnecting()
        {
            _usbTaskCounter += 1;
            log.ArmazenaEvento($"Início da comunicação{_usbTaskCounter}");
            log.ArmazenaEvento($"OnCpuConnecting();{_usbTaskCounter}");
            Progress = 0;
            log.ArmazenaEvento($"new Task(BuildUsbCpu);{_usbTaskCounter}");
            // This runs synchronously on the loop thread, so Run does not poll again until the
            // read ends.
            BuildUsbCpu();
        }

        public void OnDisconnected()
        {
            State = UsbCpuState.Disconnected;
        }

        private void BuildUsbCpu()
        {
            try
            {
                log.ArmazenaEvento($"BuildUsbCpu{_usbTaskCounter}");
                // State is checked again because OnDisconnected may have reset it since Run chose
                // this branch.
                if (State == UsbCpuState.Connecting)
                {
                    _usbStream.OnProgressChanged = (x) => { Progress = x; };
                    _usbStream.GetCpuInfo();
                    // The formula count is read first to size the read, with room for the full log
                    // entry count.
                    int base_size = Common.Constants.Sharp.Cpu.CalcSize(_usbStream.GetFormulasCount(), Common.Constants.Sharp.Log.Count);
                    _usbStream.Setup(base_size);
                    ConnectedCpu = CpuDM.Build(_usbStream);
                    _usbStream.OnProgressChanged = null;
                    log.RegistraEvento($"Fim da comunicação{_usbTaskCounter}");
                    State = UsbCpuState.Connected;
                    // Keeps a copy of the data just read, saved next to the executable; a failure
                    // is shown and the cpu stays connected.
                    try
                    {
                        ConnectedCpu.Unbuild(AppDomain.CurrentDomain.BaseDirectory + "usbCpu" + Properties.Resources.FileExtension);
                    }
                    catch (Exception e)
                    {
                        DialogUtils.Err("Erro ao salvar cópia da cpu\n\n" + e.Message);
                    }
                }
                else
                {
                    log.RegistraEvento($"BuildUsbCpu Fim{_usbTaskCounter}");
                }
            }
            catch (VersionNotSupportedException e)
            {
                DialogUtils.VersaoNaoSuportada(e.CpuInfo);
                log.RegistraEvento($"Fim da comunicação: cpu com versão no suportada");
                // Stopped ends Run's loop, so an unsupported cpu is not retried.
                State = UsbCpuState.Stopped;
            }
            catch (UsbCommAbortedException)
            {
                // An aborted read drops the cpu and returns to Disconnected, so the loop starts a
                // new attempt.
                ConnectedCpu = null;
                OnDisconnected();
                log.RegistraEvento($"Comunicação abortada{_usbTaskCounter}");
            }
            _usbTaskCounter -= 1;
        }
    }
}
