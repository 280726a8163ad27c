/*
 * Model of one CPU's data: identity, parameters, cadastro texts, formulas and report. Info and
 * Params cannot be replaced.
 */
using Sharp.Domain.DomainModels;
using System.Collections.Generic;

namespace Sharp.Domain.Models
{
    public interface ICpu
    {
        CpuInfo Info { get; }
        IParams Params { get; }
        Cadastro Cadastro { get; set; }
        List<Formula> Formulas { get; set; }
        Relatorio Relatorio { get; set; }
    }
}
