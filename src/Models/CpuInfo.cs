namespace Sharp.Domain.Models
{
    /// <summary>
    /// Name, firmware version and source (controller or file) of a CPU.
    /// </summary>
    public class CpuInfo
    {
        public enum Type { Cpu, CpuFile }

        public CpuInfo(string name, int major, int minor, int patch, Type sourceType)
        {
            Name = name;
            MajorVersion = major;
            MinorVersion = minor;
            PatchVersion = patch;
            SourceType = sourceType;
        }

        public string Name { get; }
        public int MajorVersion { get; }
        public int MinorVersion { get; }
        public int PatchVersion { get; }
        public Type SourceType { get; }

        /// <summary>
        /// Supported up to Constants.Sharp.LastVersion, compared major, then minor, then patch.
        /// </summary>
        public bool IsSupported()
        {
            if (MajorVersion != Common.Constants.Sharp.LastVersion.Major)
                return MajorVersion < Common.Constants.Sharp.LastVersion.Major;
            if (MinorVersion != Common.Constants.Sharp.LastVersion.Minor)
                return MinorVersion < Common.Constants.Sharp.LastVersion.Minor;
            return PatchVersion <= Common.Constants.Sharp.LastVersion.Patch;
        }

        public string GetVersionString()
            => $"{MajorVersion}.{MinorVersion}.{PatchVersion}";
    }
}
