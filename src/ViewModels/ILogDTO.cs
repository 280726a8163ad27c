/*
 * Read-only contract for a log entry that exposes only a date and a description.
 */
using System;

namespace Sharp.Domain.ViewModels
{
    public interface ILogDTO
    {
        DateTime Date { get; }
        string Description { get; }
    }
}
