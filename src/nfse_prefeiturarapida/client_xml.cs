using System;
using System.Xml.Serialization;

namespace nfse_prefeiturarapida {

    #region RpsNfse
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]

    public class RpsNfse {

        private string chaveSegurancaField;

        private string producaoField;

        private RpsNfsePrestador prestadorField;

        private RpsNfseListaRpsRps[] listaRpsField;

        private string versaoField;

        private string idField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ChaveSeguranca {
            get {
                return this.chaveSegurancaField;
            }
            set {
                this.chaveSegurancaField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Producao {
            get {
                return this.producaoField;
            }
            set {
                this.producaoField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Prestador", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RpsNfsePrestador Prestador {
            get {
                return this.prestadorField;
            }
            set {
                this.prestadorField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Rps", typeof(RpsNfseListaRpsRps), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public RpsNfseListaRpsRps[] ListaRps {
            get {
                return this.listaRpsField;
            }
            set {
                this.listaRpsField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string versao {
            get {
                return this.versaoField;
            }
            set {
                this.versaoField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class RpsNfsePrestador {
        private string dataEmissaoField;
        private string cnpjField;
        private string inscricaoEstadualField;
        private string inscricaoMunicipalField;
        private string optanteSimplesNacionalField;
        private string incentivoFiscalImunidadeField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DataEmissao {
            get {
                return this.dataEmissaoField;
            }
            set {
                this.dataEmissaoField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Cnpj {
            get {
                return this.cnpjField;
            }
            set {
                this.cnpjField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string InscricaoEstadual {
            get {
                return this.inscricaoEstadualField;
            }
            set {
                this.inscricaoEstadualField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string InscricaoMunicipal {
            get {
                return this.inscricaoMunicipalField;
            }
            set {
                this.inscricaoMunicipalField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string OptanteSimplesNacional {
            get {
                return this.optanteSimplesNacionalField;
            }
            set {
                this.optanteSimplesNacionalField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IncentivoFiscalImunidade {
            get {
                return this.incentivoFiscalImunidadeField;
            }
            set {
                this.incentivoFiscalImunidadeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class RpsNfseListaRpsRps {
        private RpsNfseListaRpsRpsIdentificacaoRps identificacaoRpsField;
        private RpsNfseListaRpsRpsServico1 servico1Field;
        private RpsNfseListaRpsRpsServico2 servico2Field;
        private RpsNfseListaRpsRpsServico3 servico3Field;
        private RpsNfseListaRpsRpsServico4 servico4Field;
        private RpsNfseListaRpsRpsServico5 servico5Field;
        private RpsNfseListaRpsRpsValores valoresField;
        private RpsNfseListaRpsRpsInformacoes informacoesField;
        private RpsNfseListaRpsRpsValoresRetencoes valoresRetencoesField;
        private string observacoesField;
        private RpsNfseListaRpsRpsTomador tomadorField;
        private RpsNfseListaRpsRpsEndereco enderecoField;

        [System.Xml.Serialization.XmlElementAttribute("IdentificacaoRps", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RpsNfseListaRpsRpsIdentificacaoRps IdentificacaoRps {
            get {
                return this.identificacaoRpsField;
            }
            set {
                this.identificacaoRpsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Servico1", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RpsNfseListaRpsRpsServico1 Servico1 {
            get {
                return this.servico1Field;
            }
            set {
                this.servico1Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Servico2", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RpsNfseListaRpsRpsServico2 Servico2 {
            get {
                return this.servico2Field;
            }
            set {
                this.servico2Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Servico3", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RpsNfseListaRpsRpsServico3 Servico3 {
            get {
                return this.servico3Field;
            }
            set {
                this.servico3Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Servico4", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RpsNfseListaRpsRpsServico4 Servico4 {
            get {
                return this.servico4Field;
            }
            set {
                this.servico4Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Servico5", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RpsNfseListaRpsRpsServico5 Servico5 {
            get {
                return this.servico5Field;
            }
            set {
                this.servico5Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Valores", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RpsNfseListaRpsRpsValores Valores {
            get {
                return this.valoresField;
            }
            set {
                this.valoresField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Informacoes", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RpsNfseListaRpsRpsInformacoes Informacoes {
            get {
                return this.informacoesField;
            }
            set {
                this.informacoesField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("ValoresRetencoes", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RpsNfseListaRpsRpsValoresRetencoes ValoresRetencoes {
            get {
                return this.valoresRetencoesField;
            }
            set {
                this.valoresRetencoesField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Observacoes {
            get {
                return this.observacoesField;
            }
            set {
                this.observacoesField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Tomador", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RpsNfseListaRpsRpsTomador Tomador {
            get {
                return this.tomadorField;
            }
            set {
                this.tomadorField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Endereco", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RpsNfseListaRpsRpsEndereco Endereco {
            get {
                return this.enderecoField;
            }
            set {
                this.enderecoField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class RpsNfseListaRpsRpsIdentificacaoRps {
        private string numeroField;
        private string dataDeEmissaoField;
        private string competenciaField;
        private string localDaPrestacaoField;
        private string localDoRecolhimentoField;
        private string codigoDaObraField;
        private string tipodeTributacaoField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Numero {
            get {
                return this.numeroField;
            }
            set {
                this.numeroField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DataDeEmissao {
            get {
                return this.dataDeEmissaoField;
            }
            set {
                this.dataDeEmissaoField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Competencia {
            get {
                return this.competenciaField;
            }
            set {
                this.competenciaField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LocalDaPrestacao {
            get {
                return this.localDaPrestacaoField;
            }
            set {
                this.localDaPrestacaoField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LocalDoRecolhimento {
            get {
                return this.localDoRecolhimentoField;
            }
            set {
                this.localDoRecolhimentoField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CodigoDaObra {
            get {
                return this.codigoDaObraField;
            }
            set {
                this.codigoDaObraField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TipoDeTributacao {
            get {
                return this.tipodeTributacaoField;
            }
            set {
                this.tipodeTributacaoField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class RpsNfseListaRpsRpsServico1 {
        private string quantidadeDoItemField;
        private string descritivoDoItemField;
        private string valorUnitarioDoItemField;
        private string valorTotalDoItemField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string QuantidadeDoItem {
            get {
                return this.quantidadeDoItemField;
            }
            set {
                this.quantidadeDoItemField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DescritivoDoItem {
            get {
                return this.descritivoDoItemField;
            }
            set {
                this.descritivoDoItemField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ValorUnitarioDoItem {
            get {
                return this.valorUnitarioDoItemField;
            }
            set {
                this.valorUnitarioDoItemField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ValorTotalDoItem {
            get {
                return this.valorTotalDoItemField;
            }
            set {
                this.valorTotalDoItemField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class RpsNfseListaRpsRpsServico2 {
        private string quantidadeDoItemField;
        private string descritivoDoItemField;
        private string valorUnitarioDoItemField;
        private string valorTotalDoItemField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string QuantidadeDoItem {
            get {
                return this.quantidadeDoItemField;
            }
            set {
                this.quantidadeDoItemField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DescritivoDoItem {
            get {
                return this.descritivoDoItemField;
            }
            set {
                this.descritivoDoItemField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ValorUnitarioDoItem {
            get {
                return this.valorUnitarioDoItemField;
            }
            set {
                this.valorUnitarioDoItemField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ValorTotalDoItem {
            get {
                return this.valorTotalDoItemField;
            }
            set {
                this.valorTotalDoItemField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class RpsNfseListaRpsRpsServico3 {
        private string quantidadeDoItemField;
        private string descritivoDoItemField;
        private string valorUnitarioDoItemField;
        private string valorTotalDoItemField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string QuantidadeDoItem {
            get {
                return this.quantidadeDoItemField;
            }
            set {
                this.quantidadeDoItemField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DescritivoDoItem {
            get {
                return this.descritivoDoItemField;
            }
            set {
                this.descritivoDoItemField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ValorUnitarioDoItem {
            get {
                return this.valorUnitarioDoItemField;
            }
            set {
                this.valorUnitarioDoItemField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ValorTotalDoItem {
            get {
                return this.valorTotalDoItemField;
            }
            set {
                this.valorTotalDoItemField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class RpsNfseListaRpsRpsServico4 {
        private string quantidadeDoItemField;
        private string descritivoDoItemField;
        private string valorUnitarioDoItemField;
        private string valorTotalDoItemField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string QuantidadeDoItem {
            get {
                return this.quantidadeDoItemField;
            }
            set {
                this.quantidadeDoItemField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DescritivoDoItem {
            get {
                return this.descritivoDoItemField;
            }
            set {
                this.descritivoDoItemField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ValorUnitarioDoItem {
            get {
                return this.valorUnitarioDoItemField;
            }
            set {
                this.valorUnitarioDoItemField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ValorTotalDoItem {
            get {
                return this.valorTotalDoItemField;
            }
            set {
                this.valorTotalDoItemField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class RpsNfseListaRpsRpsServico5 {
        private string quantidadeDoItemField;
        private string descritivoDoItemField;
        private string valorUnitarioDoItemField;
        private string valorTotalDoItemField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string QuantidadeDoItem {
            get {
                return this.quantidadeDoItemField;
            }
            set {
                this.quantidadeDoItemField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DescritivoDoItem {
            get {
                return this.descritivoDoItemField;
            }
            set {
                this.descritivoDoItemField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ValorUnitarioDoItem {
            get {
                return this.valorUnitarioDoItemField;
            }
            set {
                this.valorUnitarioDoItemField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ValorTotalDoItem {
            get {
                return this.valorTotalDoItemField;
            }
            set {
                this.valorTotalDoItemField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class RpsNfseListaRpsRpsValores {
        private string valorTotalDosServicosField;
        private string valorDeducoesField;
        private string descontoIncondicionadoField;
        private string descontoCondicionadoField;
        private string baseDeCalculoDoISSField;
        private string aliquotaField;
        private string valorIssField;
        private string valorLiquidoNotaField;
        private string cargaTributariaTotalField;
        private string valorCargaTributariaTotalField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ValorTotalDosServicos {
            get {
                return this.valorTotalDosServicosField;
            }
            set {
                this.valorTotalDosServicosField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ValorDeducoes {
            get {
                return this.valorDeducoesField;
            }
            set {
                this.valorDeducoesField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DescontoIncondicionado {
            get {
                return this.descontoIncondicionadoField;
            }
            set {
                this.descontoIncondicionadoField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DescontoCondicionado {
            get {
                return this.descontoCondicionadoField;
            }
            set {
                this.descontoCondicionadoField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BaseDeCalculoDoISS {
            get {
                return this.baseDeCalculoDoISSField;
            }
            set {
                this.baseDeCalculoDoISSField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Aliquota {
            get {
                return this.aliquotaField;
            }
            set {
                this.aliquotaField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ValorIss {
            get {
                return this.valorIssField;
            }
            set {
                this.valorIssField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ValorLiquidoNota {
            get {
                return this.valorLiquidoNotaField;
            }
            set {
                this.valorLiquidoNotaField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CargaTributariaTotal {
            get {
                return this.cargaTributariaTotalField;
            }
            set {
                this.cargaTributariaTotalField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ValorCargaTributariaTotal {
            get {
                return this.valorCargaTributariaTotalField;
            }
            set {
                this.valorCargaTributariaTotalField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class RpsNfseListaRpsRpsInformacoes {
        private string issRetidoField;
        private string responsavelRecolhimentoField;
        private string itemListaServicoField;
        private string classificacaoCNAEField;
        private string codigoTributacaoMunicipioField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IssRetido {
            get {
                return this.issRetidoField;
            }
            set {
                this.issRetidoField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ResponsavelRecolhimento {
            get {
                return this.responsavelRecolhimentoField;
            }
            set {
                this.responsavelRecolhimentoField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ItemListaServico {
            get {
                return this.itemListaServicoField;
            }
            set {
                this.itemListaServicoField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ClassificacaoCNAE {
            get {
                return this.classificacaoCNAEField;
            }
            set {
                this.classificacaoCNAEField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CodigoTributacaoMunicipio {
            get {
                return this.codigoTributacaoMunicipioField;
            }
            set {
                this.codigoTributacaoMunicipioField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class RpsNfseListaRpsRpsValoresRetencoes {
        private string aliquotaPISField;
        private string valorPISField;
        private string aliquotaCOFINSField;
        private string valorCOFINSField;
        private string aliquotaCSLLField;
        private string valorCSLLField;
        private string baseCalculoINSSField;
        private string aliquotaINSSField;
        private string valorINSSField;
        private string aliquotaIRField;
        private string valorIRField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AliquotaPIS {
            get {
                return this.aliquotaPISField;
            }
            set {
                this.aliquotaPISField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ValorPIS {
            get {
                return this.valorPISField;
            }
            set {
                this.valorPISField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AliquotaCOFINS {
            get {
                return this.aliquotaCOFINSField;
            }
            set {
                this.aliquotaCOFINSField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ValorCOFINS {
            get {
                return this.valorCOFINSField;
            }
            set {
                this.valorCOFINSField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AliquotaCSLL {
            get {
                return this.aliquotaCSLLField;
            }
            set {
                this.aliquotaCSLLField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ValorCSLL {
            get {
                return this.valorCSLLField;
            }
            set {
                this.valorCSLLField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BaseCalculoINSS {
            get {
                return this.baseCalculoINSSField;
            }
            set {
                this.baseCalculoINSSField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AliquotaINSS {
            get {
                return this.aliquotaINSSField;
            }
            set {
                this.aliquotaINSSField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ValorINSS {
            get {
                return this.valorINSSField;
            }
            set {
                this.valorINSSField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AliquotaIR {
            get {
                return this.aliquotaIRField;
            }
            set {
                this.aliquotaIRField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ValorIR {
            get {
                return this.valorIRField;
            }
            set {
                this.valorIRField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class RpsNfseListaRpsRpsTomador {
        private string tipoField;
        private string cpfCnpjField;
        private string inscricaoMunicipalField;
        private string inscricaoEstadualField;
        private string razaoSocialField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Tipo {
            get {
                return this.tipoField;
            }
            set {
                this.tipoField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CpfCnpj {
            get {
                return this.cpfCnpjField;
            }
            set {
                this.cpfCnpjField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string InscricaoMunicipal {
            get {
                return this.inscricaoMunicipalField;
            }
            set {
                this.inscricaoMunicipalField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string InscricaoEstadual {
            get {
                return this.inscricaoEstadualField;
            }
            set {
                this.inscricaoEstadualField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string RazaoSocial {
            get {
                return this.razaoSocialField;
            }
            set {
                this.razaoSocialField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class RpsNfseListaRpsRpsEndereco {
        private string tipoLogradouroField;
        private string logradouroField;
        private string numeroField;
        private string complementoField;
        private string bairroField;
        private string codigoMunicipioField;
        private string ufField;
        private string codigoPaisField;
        private string cepField;
        private string telefoneContatoTomadorField;
        private string emailTomadorField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TipoLogradouro {
            get {
                return this.tipoLogradouroField;
            }
            set {
                this.tipoLogradouroField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Logradouro {
            get {
                return this.logradouroField;
            }
            set {
                this.logradouroField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Numero {
            get {
                return this.numeroField;
            }
            set {
                this.numeroField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Complemento {
            get {
                return this.complementoField;
            }
            set {
                this.complementoField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Bairro {
            get {
                return this.bairroField;
            }
            set {
                this.bairroField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CodigoMunicipio {
            get {
                return this.codigoMunicipioField;
            }
            set {
                this.codigoMunicipioField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Uf {
            get {
                return this.ufField;
            }
            set {
                this.ufField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CodigoPais {
            get {
                return this.codigoPaisField;
            }
            set {
                this.codigoPaisField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Cep {
            get {
                return this.cepField;
            }
            set {
                this.cepField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TelefoneContatoTomador {
            get {
                return this.telefoneContatoTomadorField;
            }
            set {
                this.telefoneContatoTomadorField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EmailTomador {
            get {
                return this.emailTomadorField;
            }
            set {
                this.emailTomadorField = value;
            }
        }
    }
    #endregion
}
