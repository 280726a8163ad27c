using System.Collections.Generic;

namespace Sharp.Domain.Models
{
    /// <summary>
    /// A recipe: its name and steps. A new formula holds one neutral step, so it is never empty.
    /// </summary>
    public class Formula
    {
        public Formula(string nome)
        {
            Nome = nome;
            Passos = new List<Passo> { new Passo() };
        }

        public string Nome { get; }

        public List<Passo> Passos { get; }
    }
}
