/*
 * Saves and loads CPU data as a file of named byte arrays. FileCpuStream fills or reads a File
 * dictionary with one key per section, and Helpers serializes it with BinaryFormatter. On load,
 * FileBinder limits which types may be rebuilt. Helpers is a single instance created on first use
 * that also supplies the app version strings.
 */
using Sharp.Domain.DomainModels;
using Sharp.Infra.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Sharp.Domain.Common
{
    [Serializable()]
    public class File : Dictionary<string, byte[]>
    {
        public File() : base() { }
        public File(Dictionary<string, byte[]> dict) : base(dict) { }
    }

    /// <summary>
    /// Maps each stream call to a dictionary key. Reads use the indexer, so a missing key throws
    /// KeyNotFoundException. Writes use Add, so each section can be put only once per File and a
    /// second Put throws ArgumentException.
    /// </summary>
    class FileCpuStream : ICpuInStream, ICpuOutStream
    {
        File _file;
        protected const string appVersionKey = "app";
        protected const string infoNomeKey = "in";
        protected const string infoKey = "i";
        protected const string formulasKey = "f";
        protected const string atividadeKey = "a";
        protected const string totalKey = "t";
        protected const string paramsKey = "p";
        protected const string textosKey = "x";

        public FileCpuStream(File file)
        {
            _file = file;
        }

        byte[] ICpuOutStream.GetAllFormulas() => _file[formulasKey];
        byte[] ICpuOutStream.GetAtividade() => _file[atividadeKey];
        byte[] ICpuOutStream.GetTotais() => _file[totalKey];

        public Models.CpuInfo GetCpuInfo()
        {
            var data = _file[infoNomeKey];
            var name = System.Text.Encoding.UTF8.GetString(data);
            data = _file[infoKey];
            // The bytes are stored as major, minor, patch and type, one byte each.
            return new Models.CpuInfo(name, data[0], data[1], data[2], (Models.CpuInfo.Type)data[3]);
        }

        void ICpuInStream.PutCpuInfo(Models.CpuInfo info)
        {
            var name = System.Text.Encoding.UTF8.GetBytes(info.Name);
            _file.Add(infoNomeKey, name);

            // A CPU source is saved as CpuFile, so the loaded info records that it came from a
            // file. Versions above 255 are truncated by the byte casts.
            int type = (int)(info.SourceType == Models.CpuInfo.Type.Cpu ? Models.CpuInfo.Type.CpuFile : info.SourceType);
            var data = new byte[] { (byte)info.MajorVersion, (byte)info.MinorVersion, (byte)info.PatchVersion, (byte)type };
            _file.Add(infoKey, data);
        }

        byte[] ICpuOutStream.GetFormula(int pos)
        {
            throw new NotSupportedException();
        }

        int ICpuOutStream.GetFormulasCount()
        {
            // The count comes from the data length: 1248 bytes give 3 formulas, and a trailing
            // partial formula is dropped.
            return _file[formulasKey].Length / Constants.Sharp.Formula.Size;
        }
        
        byte[] ICpuOutStream.GetParams()
        {
            return _file[paramsKey];
        }

        byte[] ICpuOutStream.GetTextos()
        {
            return _file[textosKey];
        }

        void ICpuInStream.PutAllFormulas(byte[] data)
        {
            _file.Add(formulasKey, data);
        }

        void ICpuInStream.PutAtividade(byte[] data)
        {
            _file.Add(atividadeKey, data);
        }

        void ICpuInStream.PutFormula(int pos, byte[] data)
        {
            _file.Add(formulasKey, data);
        }

        void ICpuInStream.PutFormulasCount(int count)
        {
        }

        void ICpuInStream.PutParams(byte[] data)
        {
            _file.Add(paramsKey, data);
        }

        void ICpuInStream.PutTextos(byte[] data)
        {
            _file.Add(textosKey, data);
        }

        void ICpuInStream.PutTotais(byte[] data)
        {
            _file.Add(totalKey, data);
        }

        void ICpuInStream.Setup()
        {
        }

        /// <summary>
        /// Stamps the file with the app's version date string under the app key.
        /// </summary>
        void ICpuInStream.End()
        {
            var appVersion = Helpers.Obj.GetAppVersionDateString();
            var version = new ByteStream(new byte[appVersion.Length]);
            version.Put(appVersion, 0, '\0');
            _file.Add(appVersionKey, version.Model);
        }

        void ICpuOutStream.Setup()
        {
        }

        void ICpuOutStream.End()
        {
        }
    }

    /// <summary>
    /// Allows only the types needed for a Dictionary&lt;string, byte[]&gt;, plus string equality
    /// comparers from the core library, because the dictionary's comparer is serialized with it.
    /// Any other type, or one that cannot be resolved, throws SerializationException.
    /// </summary>
    class FileBinder : SerializationBinder
    {
        static readonly Type[] _allowed =
        {
            typeof(Dictionary<string, byte[]>),
            typeof(KeyValuePair<string, byte[]>),
            typeof(KeyValuePair<string, byte[]>[]),
            typeof(string),
            typeof(byte[])
        };

        public override Type BindToType(string assemblyName, string typeName)
        {
            var type = Type.GetType($"{typeName}, {assemblyName}");
            if (type != null &&
                (Array.IndexOf(_allowed, type) >= 0 ||
                 (type.Assembly == typeof(object).Assembly && typeof(IEqualityComparer<string>).IsAssignableFrom(type))))
                return type;
            throw new SerializationException("Tipo não permitido: " + typeName);
        }
    }

    class Helpers
    {
        #region singlentos

        static Helpers _helpers;

        protected Helpers() { }

        /// <summary>
        /// The instance is created on first access.
        /// </summary>
        public static Helpers Obj
        {
            get
            {
                if (_helpers == null)
                {
                    _helpers = new Helpers();
                }
                return _helpers;
            }
        }
        internal bool IsinAdmMode { get; set; }
        internal bool IsReporOnlyEnabled { get; set; }


        #endregion

        public string GetAppVersionString()
            => $"{Constants.Sharp.LastVersion.Major}.{Constants.Sharp.LastVersion.Minor}.{Constants.Sharp.LastVersion.Patch}";

        public string GetAppVersionDateString()
            => "07/09/2021";

        #region Save/Load data

        /// <summary>
        /// The data is copied into a plain Dictionary first, because File itself is not among
        /// FileBinder's allowed types, so a saved File could not be loaded. FileMode.Create
        /// overwrites an existing file.
        /// </summary>
        internal void SaveFile(File filecpu, string path)
        {
            Dictionary<string, byte[]> dict = new Dictionary<string, byte[]>(filecpu);
            using (FileStream fileStream = new FileStream(path, FileMode.Create))
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                try
                {
                    binaryFormatter.Serialize(fileStream, dict);
                }
                catch (SerializationException)
                {
                    throw;
                }
                finally
                {
                    fileStream.Close();
                }
            }
        }

        /// <summary>
        /// Any failure, including a type rejected by FileBinder, shows an error dialog and returns
        /// null, so callers must check for null.
        /// </summary>
        internal FileCpuStream LoadFile(string path)
        {
            FileStream fileStream = null;
            try
            {
                fileStream = new FileStream(path, FileMode.Open);
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                binaryFormatter.Binder = new FileBinder();
                Dictionary<string, byte[]> file = (Dictionary<string, byte[]>)binaryFormatter.Deserialize(fileStream);
                return new FileCpuStream(new File(file));
            }
            catch (Exception e)
            {
                DialogUtils.Err("Erro ao abrir arquivo\n\n" + e.Message);
            }
            finally
            {
                fileStream?.Close();
            }
            return null;
        }

        #endregion
    }
}
