/*
 * Holds one log line as a date and a text; the string constructor parses the dd/MM - HH:mm text
 * built by AtividadeViewModel.GetDate, which carries no year.
 */
using System;


namespace Sharp.Domain.ViewModels
{
    class LogVmDTO : ILogDTO
    {
        public LogVmDTO(DateTime date, string description)
        {
            Date = date;
            Description = description;
        }
        public LogVmDTO(string date, string description)
        {
            int dia = int.Parse(date.Substring(0, 2));
            int mes = int.Parse(date.Substring(3, 2));
            int hora = int.Parse(date.Substring(8, 2));
            int min = int.Parse(date.Substring(11, 2));
            int dataHora = mes * 100 + dia;
            int dataAtual = DateTime.Now.Day + DateTime.Now.Month * 100;
            int ano = DateTime.Now.Year;
            // A day and month later than today is taken as last year, e.g. 20/12 read on 05/03
            // gives 1220 > 305; non-digit text or an impossible day throws.
            if (dataHora > dataAtual)
            {
                ano--;
            }
            Date = new DateTime(ano, mes, dia, hora, min, 0);
            Description = description;
        }

        public LogVmDTO(string description)
        {
            Date = new DateTime();
            Description = description;
        }

        public DateTime Date { get; protected set; }

        public string Description { get; protected set; }
    }
}
