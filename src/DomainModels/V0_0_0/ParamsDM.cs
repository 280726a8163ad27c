/*
 * Exposes a Params model as bindable properties for editing, each carrying its category, display
 * name and allowed range or option list as attributes. Getters read the wrapped model, mostly
 * through a cast to Params. Setters pass the value and the model to SetProperty. Reset loads
 * default values, and Copy takes every value from another ParamsDM. ParamsUtils.Build creates one
 * of these, resets it, and sets its properties by name while decoding the parameter block.
 */
using Sharp.Domain.Models;
using Sharp.Domain.Models.V0_0_0;
using Sharp.Infra.Common;
using System.Security.Cryptography;

namespace Sharp.Domain.DomainModels.V0_0_0
{
    // to be use inside the domain, but, for now, in the domain only needs to access the model
    public class ParamsDM : BindableBase, IParamsDM
    {
        protected IParams _model;
        /// <summary>
        /// ParamsUtils.Build uses this constructor and then calls Reset before filling in fields.
        /// </summary>
        public ParamsDM() { _model = new Params(); }
        public ParamsDM(IParams model) { _model = model; }
        /// <summary>
        /// Replacing Model redirects every getter and setter to the new object.
        /// </summary>
        public virtual IParams Model { get { return _model; } set { _model = value; } }

        #region This needs Presentation Presentation layer dependency

        /// <summary>
        /// Each option enum has as many members as there are values in the Options range that names
        /// it: two for the 0 to 1 ranges, and seven for Compartilhamento's 0 to 6.
        /// </summary>
        public enum ModoDeFuncionamento{ [System.ComponentModel.DataAnnotations.Display(Name = "Escravo")] Escravo, [System.ComponentModel.DataAnnotations.Display(Name = "Receita")] Receita }

        public enum YesNo { [System.ComponentModel.DataAnnotations.Display(Name = "Não")]No, [System.ComponentModel.DataAnnotations.Display(Name = "Sim")]Yes}

        public enum VolumeModo {[System.ComponentModel.DataAnnotations.Display(Name = "ml")]ml, [System.ComponentModel.DataAnnotations.Display(Name = "ml/kg")]mlPerKg}

        public enum Enable { [System.ComponentModel.DataAnnotations.Display(Name = "Habilitar")]Enable, [System.ComponentModel.DataAnnotations.Display(Name = "Desabilitar")]Disable}

        public enum Compartilhamento { [System.ComponentModel.DataAnnotations.Display(Name = "Desabilitado")]Desabilitado, [System.ComponentModel.DataAnnotations.Display(Name = "Prioridade 1")]P1, [System.ComponentModel.DataAnnotations.Display(Name = "Prioridade 2")]P2, [System.ComponentModel.DataAnnotations.Display(Name = "Prioridade 3")]P3, [System.ComponentModel.DataAnnotations.Display(Name = "Prioridade 4")]P4, [System.ComponentModel.DataAnnotations.Display(Name = "Prioridade 5")]P5, [System.ComponentModel.DataAnnotations.Display(Name = "Prioridade 6")]P6 }

        public enum LigarFlush { [System.ComponentModel.DataAnnotations.Display(Name = "Depois da dosagem")]Depois, [System.ComponentModel.DataAnnotations.Display(Name = "Junto com a dosagem")]Junto}
        /// <summary>
        /// Category names used to group the properties below.
        /// </summary>
        protected const string CatSistema = "Sistema";
        protected const string CatDosagem = "Dosagem";
        protected const string CatFlush = "Flush";

        #region Sistema
        /// <summary>
        /// Serialized as a 16-bit field; the Reset default of 25 lies inside the 1 to 600 range.
        /// </summary>
        [System.ComponentModel.Category(CatSistema)]
        [System.ComponentModel.DataAnnotations.Display(Name = "Capacidade (kg)")]
        [CustomRange(typeof(ushort), 1, 600)]
        public ushort Capacidade
        {
            get { return (Model as Params).Capacidade; }
            set { SetProperty(_model, value); }
        }

        /// <summary>
        /// Serialized as a single masked bit, so only its true or false state is kept.
        /// </summary>
        [System.ComponentModel.Category(CatSistema)]
        [System.ComponentModel.DataAnnotations.Display(Name = "Modo")]
        [Options(typeof(bool), 0, 1, typeof(ModoDeFuncionamento))]
        public bool Modo
        {
            get { return (Model as Params).Modo; }
            set { SetProperty(_model, value); }
        }

        [System.ComponentModel.Category(CatSistema)]
        [System.ComponentModel.DataAnnotations.Display(Name = "Habilitar senha")]
        [Options(typeof(bool), 0, 1, typeof(YesNo))]
        public bool SenhaEnable
        {
            get { return (Model as Params).SenhaEnable; }
            set { SetProperty(_model, value); }
        }

        /// <summary>
        /// Senha must hold at least four characters when serialized, because ParamsUtils.Unbuild
        /// writes characters 0 to 3 and Build reads exactly four back.
        /// </summary>
        [System.ComponentModel.Category(CatSistema)]
        [System.ComponentModel.DataAnnotations.Display(Name = "Senha")]
        [Sharp.Infra.Common.StringLcd(Sharp.Infra.Common.LcdCharsMask.Digits, 4, 4)]
        public string Senha
        {
            get { return (Model as Params).Senha; }
            set { SetProperty(_model, value); }
        }

        // design decision: A separate transition filter for each formula
        // is not easy to config and uncertain.
        // There is no indication either that is necessary.
        // So, this method will use global filters
        [System.ComponentModel.Category(CatSistema)]
        [System.ComponentModel.DataAnnotations.Display(Name = "Filtro de sinal de seleção de formula (s)")]
        [CustomRange(typeof(byte), 1, 25)]
        public byte FiltroSel
        {
            get { return (Model as Params).FiltroSel; }
            set { SetProperty(_model, value); }
        }

        [System.ComponentModel.Category(CatSistema)]
        [System.ComponentModel.DataAnnotations.Display(Name = "Filtro de sinal para continuação de formula (s)")]
        [CustomRange(typeof(byte), 1, 25)]
        public byte FiltroCont
        {
            get { return (Model as Params).FiltroCont; }
            set { SetProperty(_model, value); }
        }
        #endregion

        #region Dosagem
        [System.ComponentModel.Category(CatDosagem)]
        [System.ComponentModel.DataAnnotations.Display(Name = "Volume")]
        [Options(typeof(bool), 0, 1, typeof(VolumeModo))]
        public bool VolumePorKg
        {
            // This getter and Vazao's read through IParams directly, without the cast to Params
            // used by the other getters.
            get { return Model.VolumePorKg; }
            set { SetProperty(_model, value); }
        }

        [System.ComponentModel.Category(CatDosagem)]
        [System.ComponentModel.DataAnnotations.Display(Name = "Compartilhamento")]
        [Options(typeof(byte), 0, 6, typeof(Compartilhamento))]
        public byte Prioridade
        {
            get { return (Model as Params).Prioridade; }
            set { SetProperty(_model, value); }
        }

        /// <summary>
        /// One flow value per dosador; ParamsUtils writes element i at DosVazao + i * DosVazaoSize,
        /// low byte first.
        /// </summary>
        [System.ComponentModel.Category(CatDosagem)]
        [System.ComponentModel.DataAnnotations.Display(Name = "Vazão do Dosador {0} (ml/s)")]
        [RangeIntAsDecimal(typeof(ushort), 100, 9999, 2)]
        public ushort[] Vazao
        {
            get { return Model.Vazao; }
            set { SetProperty(_model, value); }
        }

        [System.ComponentModel.Category(CatDosagem)]
        [System.ComponentModel.DataAnnotations.Display(Name = "Ligar dos.8 junto?")]
        [Options(typeof(bool), 0, 1, typeof(YesNo))]
        public bool Dos8Junto
        {
            get { return (Model as Params).Dos8Junto; }
            set { SetProperty(_model, value); }
        }
        #endregion
        #region Flush
        [System.ComponentModel.Category(CatFlush)]
        [System.ComponentModel.DataAnnotations.Display(Name = "Tempo antes(s)")]
        [Sharp.Infra.Common.CustomRange(typeof(byte), 0, 250)]
        public byte FlushTAntes
        {
            // Held in one byte of the parameter block; Reset sets it to 0, the bottom of its
            // range.
            get { return (Model as Params).FlushTAntes; }
            set { SetProperty(_model, value); }
        }

        [System.ComponentModel.Category(CatFlush)]
        [System.ComponentModel.DataAnnotations.Display(Name = "Tempo depois(s)")]
        [Sharp.Infra.Common.CustomRange(typeof(byte), 0, 250)]
        public byte FlushTDepois
        {
            get { return (Model as Params).FlushTDepois; }
            set { SetProperty(_model, value); }
        }

        [System.ComponentModel.Category(CatFlush)]
        [System.ComponentModel.DataAnnotations.Display(Name = "Ligar flush")]
        [Options(typeof(bool), 0, 1, typeof(LigarFlush))]
        public bool FlushJunto
        {
            get { return (Model as Params).FlushJunto; }
            set { SetProperty(_model, value); }
        }
        #endregion

        #endregion // System.ComponentModel Dependencies
        public virtual void Copy(IParamsDM toCopy)
        {
            // Values are read from toCopy after a cast to ParamsDM and assigned through this
            // object's own setters, in the order listed.
            var m = toCopy as ParamsDM;

            Capacidade = m.Capacidade;
            Modo = m.Modo;
            SenhaEnable = m.SenhaEnable;
            Senha = m.Senha;
            FiltroSel = m.FiltroSel;
            FiltroCont = m.FiltroCont;
            VolumePorKg = m.VolumePorKg;
            Prioridade = m.Prioridade;
            // The array is copied, so the two objects don't share one Vazao array.
            Vazao = (ushort[])m.Vazao.Clone();
            Dos8Junto = m.Dos8Junto;
            FlushTAntes = m.FlushTAntes;
            FlushTDepois = m.FlushTDepois;
            FlushJunto = m.FlushJunto;
        }

        public virtual void Reset()
        {
            // Each default lies inside its property's declared range: Capacidade 25 of 1 to 600,
            // both filters at their minimum of 1, and every Vazao at the lower bound of 100.
            Capacidade = 25;
            Modo = true;
            SenhaEnable = false;
            Senha = "0000";
            FiltroSel = 1;
            FiltroCont = 1;
            VolumePorKg = false;
            Prioridade = 0;
            // A new eight-element array replaces the current one; ParamsUtils.Build depends on
            // Reset creating it before elements are set by index.
            Vazao = new ushort[] { 100, 100, 100, 100,
                                   100, 100, 100, 100 };
            Dos8Junto = true;
            FlushTAntes = 0;
            // Flush defaults: no time before dosing, 10 after, and the flush turned on together
            // with dosing.
            FlushTDepois = 10;
            FlushJunto = true;
        }
    }
}
