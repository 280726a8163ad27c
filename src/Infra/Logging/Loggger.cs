using System;
using System.Collections.Generic;
using System.IO;

namespace Sharp.Infra.Logging
{
    /// <summary>
    /// Keeps timestamped events and appends them to path + name + ".log" when one is registered;
    /// does nothing while Enable is false.
    /// </summary>
    public class Loggger
    {
        private string _file;
        private List<string> _eventos = new List<string>();

        public Loggger(string path, string name)
        {
            _file = path + name + ".log";
        }

        public bool Enable { get; set; }

        public void ArmazenaEvento(string evento)
        {
            if (Enable)
                _eventos.Add($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {evento}");
        }

        /// <summary>
        /// Adds the event, then writes every kept event to the file and forgets them.
        /// </summary>
        public void RegistraEvento(string evento)
        {
            if (!Enable)
                return;
            ArmazenaEvento(evento);
            File.AppendAllLines(_file, _eventos);
            _eventos.Clear();
        }
    }
}
