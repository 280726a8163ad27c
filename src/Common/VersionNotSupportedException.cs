/*
 * An exception that carries the CpuInfo given at construction, read back through the CpuInfo
 * property, alongside the usual message and inner exception.
 */
using Sharp.Domain.Models;
using System;

namespace Sharp.Domain.Common
{
    class VersionNotSupportedException : Exception
    {
        CpuInfo _ci;

        public CpuInfo CpuInfo => _ci;

        public VersionNotSupportedException(CpuInfo ci)
        {
            _ci = ci;
        }

        public VersionNotSupportedException(CpuInfo ci, string message)
            : base(message)
        {
            _ci = ci;
        }

        public VersionNotSupportedException(CpuInfo ci, string message, Exception inner)
            : base(message, inner)
        {
            _ci = ci;
        }
    }
}
