using System;
using System.Xml.Serialization;

namespace nfse_prefeiturarapida_cancelamento {

    #region CancelaNfse
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CancelaNfse {
        private string chaveSegurancaField;
        private string producaoField;
        private CancelaNfsePrestador prestadorField;
        private CancelaNfseIdentificacaoNfse nfseField;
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
        public CancelaNfsePrestador Prestador {
            get {
                return this.prestadorField;
            }
            set {
                this.prestadorField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Nfse", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CancelaNfseIdentificacaoNfse Nfse {
            get {
                return this.nfseField;
            }
            set {
                this.nfseField = value;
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
    public class CancelaNfsePrestador {
        private string dataEmissaoField;
        private string cnpjField;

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
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class CancelaNfseIdentificacaoNfse {
        private string numeroField;
        private string justificativaField;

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
        public string Justificativa {
            get {
                return this.justificativaField;
            }
            set {
                this.justificativaField = value;
            }
        }
    }
    #endregion
}
