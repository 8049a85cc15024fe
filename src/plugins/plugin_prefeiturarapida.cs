/*
 * Converts a generic NFS-e batch request into the municipal RPS layout, serializes it to XML,
 * saves it under lotes\<CNPJ>\, posts that file as a multipart upload and maps the XML reply back
 * into an ABRASF-style response string. Cancellation takes the same path (convert, save, post,
 * map) with its own request type. A reply without an error list is saved under consultas\<CNPJ>\.
 * The batch query later answers from that saved file without calling the server, so a batch must
 * be sent before it can be queried. Per-CNPJ settings read from the configurator, above all
 * layoutItaboraiRJ, switch several format adjustments on the way out, and the remaining operations
 * answer with a not-implemented reply.
 */
using RestSharp;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;
using System.Xml;
using nfsetipos;
using nfsecomum;
using System.IO;
using nfse_prefeiturarapida_cancelamento;
using nfse_prefeiturarapida;
using System.Net;
using System.Net.Security;

namespace plugins
{
    /// <summary>
    /// Sending and querying are linked by files written to disk, named from the CNPJ plus the first
    /// RPS's number and series.
    /// </summary>
    public class plugin_prefeiturarapida : IPluginSolucao
    {
        /// <summary>
        /// VERSAONOVA is the short value Versao hands back to the host. VERSAO is the longer text
        /// written into each operation's log line.
        /// </summary>
        const string VERSAONOVA = "6";//28/03/2024
        const string VERSAO = "v6 28/03/2024";
        const string NAMESPACE = "";
        const string CABECALHO = "<cabecalho versao=\"2.00\"><versaoDados>2.00</versaoDados></cabecalho>";
        string protocolo;

        /// <summary>
        /// Overwrites the caller's string with VERSAONOVA, whatever it held before.
        /// </summary>
        public void Versao(ref string versao)
        {
            versao = VERSAONOVA;
        }

        /// <summary>
        /// Both reference parameters are overwritten with fixed endpoints, production first and
        /// homologation second. Nothing here depends on the CNPJ or on the configurator.
        /// </summary>
        public void RetornaURLs(ref string producao, ref string homologacao)
        {
            // Prod - https://prefeituradeitaborai.online/wsnfse
            // HML - https://pmihomologacao.com.br/wsnfse
            producao = "https://prefeituradeitaborai.online/wsnfse";
            homologacao = "https://pmihomologacao.com.br/wsnfse";
        }
        /// <summary>
        /// Installed by Transmite as the RestSharp server-certificate callback. It logs the server
        /// certificate's name and accepts the TLS connection only when the platform reported no SSL
        /// policy errors, so a name mismatch or an untrusted chain makes the request fail.
        /// </summary>
        private static bool ValidaCertificado(Object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            //mostra os dados do certificado
            Log.WriteLine("Validando certificado: " + certificate.GetName());

            return sslPolicyErrors == SslPolicyErrors.None;
        }


        /// <summary>
        /// Sends one batch: ConverteEnviarLoteRpsEnvio builds the request, which is serialized,
        /// written to disk and posted by Transmite. The reply then picks one of three outcomes: an
        /// error list mapped through ConverteListaMensagemRetornoNovo, a success response carrying
        /// NumeroLote, DataRecebimento and Protocolo, or the catch-all error message when anything
        /// throws.
        /// </summary>
        public void BeltaroEnviarLoteRps(BeltaroEnviarLoteRpsEnvio envio, string url, X509Certificate2 certificado, ref string resposta)
        {
            // Per-CNPJ switch read from the configurator. Only a case-insensitive "sim" turns on
            // the layout tweaks below; any other value, including an empty one, leaves the XML as
            // serialized.
            string layoutItaboraiRJ = Funcoes.FunGenericas.BuscaComplementosConfigurador(envio.EnviarLoteRpsEnvio.LoteRps.CpfCnpj.Item, "layoutItaboraiRJ");
            Log.WriteLine("plugin_prefeiturarapida BeltaroEnviarLoteRps " + VERSAO);

            // Converte o EnviarLoteRpsEnvio para o LoteNFSEEnviado
            RpsNfse loteRps = ConverteEnviarLoteRpsEnvio(envio);

            // Converte o LoteNFSEEnviado para XML
            Stream streamRps = new MemoryStream(512000); 
            // XmlSerializer writes the RpsNfse tree into the memory stream. The 512000 passed to
            // MemoryStream is only an initial capacity, and the stream grows past it when needed.
            XmlSerializer serializerRps = new XmlSerializer(typeof(RpsNfse));
            serializerRps.Serialize(streamRps, loteRps); 
            // After Serialize the stream position sits at the end, so it is rewound before the
            // bytes are read back into MyData.
            streamRps.Seek(0, SeekOrigin.Begin);
            byte[] MyData = new byte[streamRps.Length];
            streamRps.Read(MyData, 0, Convert.ToInt32(streamRps.Length));
            // The bytes are decoded as UTF-8 into the string that is logged, possibly patched
            // below, and written to disk for upload.
            string xmlLoteRps = Encoding.UTF8.GetString(MyData);
            Log.WriteLine("ENVIO convertido\r\n" + xmlLoteRps);

            // ConverteEnviarLoteRpsEnvio reads the same flag, where it controls the dot in
            // ItemListaServico, the integer quantities and the "0" municipal registration. Here it
            // controls transport settings and the empty-element rewrite.
            if (layoutItaboraiRJ.Equals("sim", StringComparison.OrdinalIgnoreCase))
            {
                // These ServicePointManager settings are process-wide. Once a batch is sent for a
                // CNPJ with the flag, later HTTP requests from the same process, for any CNPJ,
                // also run without the Expect: 100-continue handshake and with TLS 1.2 only.
                ServicePointManager.Expect100Continue = false;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                // An empty InscricaoMunicipal can leave the serializer as a self-closing element,
                // with or without a space before the slash. Both spellings become an explicit
                // start and end tag pair, so "<InscricaoMunicipal/>" turns into
                // "<InscricaoMunicipal></InscricaoMunicipal>".
                xmlLoteRps = xmlLoteRps.Replace("<InscricaoMunicipal/>", "<InscricaoMunicipal></InscricaoMunicipal>"); // ITABORAÍ ESPECIFICO
                xmlLoteRps = xmlLoteRps.Replace("<InscricaoMunicipal />", "<InscricaoMunicipal></InscricaoMunicipal>"); // ITABORAÍ ESPECIFICO
                Log.WriteLine("Xml de envio alterado\n");
                Log.WriteLine(xmlLoteRps);
            }


            // Salva XML
            string dirEnvio = "lotes\\" + envio.EnviarLoteRpsEnvio.LoteRps.CpfCnpj.Item + "\\";
            // The path is relative, so lotes\<CNPJ>\ is resolved against the process's current
            // working directory.
            if (!Directory.Exists(dirEnvio))
            {
                Directory.CreateDirectory("lotes");
                Directory.CreateDirectory(dirEnvio);
            }
            // The name combines the lot's CNPJ with the first RPS's number and series; for
            // example, CNPJ X, Numero 15 and Serie 1 give "X.15.1.xml". The same name is reused
            // for the copy under consultas. ListaRps must hold at least one RPS, or this indexing
            // throws before anything is sent.
            string arq = envio.EnviarLoteRpsEnvio.LoteRps.CpfCnpj.Item + "." + envio.EnviarLoteRpsEnvio.LoteRps.ListaRps[0].InfDeclaracaoPrestacaoServico.Rps.IdentificacaoRps.Numero + "." + envio.EnviarLoteRpsEnvio.LoteRps.ListaRps[0].InfDeclaracaoPrestacaoServico.Rps.IdentificacaoRps.Serie + ".xml";

            // StreamWriter on a path replaces an existing file, so resending the same first RPS
            // number and series for a CNPJ overwrites the earlier saved request.
            StreamWriter sw1 = new StreamWriter(dirEnvio + arq);
            sw1.WriteLine(xmlLoteRps);
            sw1.Close();

            // Transmite uploads the file from disk, not the string in memory, so the write above
            // must be closed before this path is used.
            string arq_envio = dirEnvio + arq;

            // Transmite
            // Transmite never throws. A transport failure comes back as text starting with "ERRO",
            // which then fails to parse and ends up in the catch.
            string respostaXml = Transmite(url, arq_envio);
            Log.WriteLine("arq_envio " + arq_envio);
            Log.WriteLine("RESPOSTA.\r\n" + respostaXml);

            try
            {
                // The first character of the reply is dropped before parsing. An empty or null
                // reply skips the removal and then fails in LoadXml, so it ends in the catch, with
                // the parser message as Correcao.
                if (!string.IsNullOrEmpty(respostaXml))
                    respostaXml = respostaXml.Remove(0, 1);
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(respostaXml);
                // Passing "*" as the namespace makes each lookup match elements by local name in
                // any namespace, in document order, so index 0 is the first such element anywhere
                // in the reply.
                XmlNodeList numeroLote = doc.GetElementsByTagName("NumeroNFSe", "*");
                XmlNodeList retorno = doc.GetElementsByTagName("RetornoNfse", "*");
                XmlNodeList dataEmissao = doc.GetElementsByTagName("DataEmissao", "*");
                XmlNodeList listaDeErros = doc.GetElementsByTagName("ListadeErros", "*");

                // Checa se contém lista de erros
                if (listaDeErros != null && listaDeErros.Count > 0)
                {
                    // Only the first ListadeErros element is converted. The returned fragment
                    // replaces respostaXml and is wrapped in ListaMensagemRetorno. Nothing is
                    // saved under consultas on this path, so a rejected batch leaves no file for
                    // BeltaroConsultarLoteRps to read.
                    ConverteListaMensagemRetornoNovo(listaDeErros, out respostaXml);
                    resposta = "<?xml version=\"1.0\" encoding=\"iso-8859-1\"?><EnviarLoteRpsResposta xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns=\"http://www.abrasf.org.br/nfse.xsd\"><ListaMensagemRetorno>" + respostaXml + "</ListaMensagemRetorno></EnviarLoteRpsResposta>";
                }
                else
                {
                    // Success needs a RetornoNfse element. If NumeroNFSe or DataEmissao is then
                    // absent, the [0] access yields null, InnerText throws and the catch answers
                    // instead. NumeroLote keeps only the digits of NumeroNFSe, so "NF-00123"
                    // becomes "00123". With neither an error list nor RetornoNfse, resposta keeps
                    // whatever the caller passed in, while the reply is still saved below.
                    if (retorno != null && retorno.Count > 0)
                    {
                        // The protocol handed back is Numero.Serie of the first RPS.
                        // BeltaroConsultarLoteRps rebuilds the saved file name as CNPJ + "." +
                        // Protocolo + ".xml", which gives the same name used when saving. Changing
                        // this format breaks lookups of batches already sent.
                        string protocolo = envio.EnviarLoteRpsEnvio.LoteRps.ListaRps[0].InfDeclaracaoPrestacaoServico.Rps.IdentificacaoRps.Numero + "." + envio.EnviarLoteRpsEnvio.LoteRps.ListaRps[0].InfDeclaracaoPrestacaoServico.Rps.IdentificacaoRps.Serie;
                        
                        // Gera resposta
                        resposta = "<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>" +
                            "<EnviarLoteRpsResposta xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns=\"http://www.abrasf.org.br/nfse.xsd\">" +
                            "<NumeroLote>" + Regex.Replace(numeroLote[0].InnerText, "[^0-9]+", "") + "</NumeroLote>" +
                            "<DataRecebimento>" + dataEmissao[0].InnerText + "</DataRecebimento>" +
                            "<Protocolo>" + protocolo + "</Protocolo>" +
                            "</EnviarLoteRpsResposta>";
                    }

                    // ITABORAI - Salva Xml para pesquisa posterior
                    string dirConsulta = "consultas\\" + envio.EnviarLoteRpsEnvio.LoteRps.CpfCnpj.Item + "\\";
                    // Written whenever no ListadeErros was found, including the case where
                    // RetornoNfse is missing and no success response was built.
                    if (!Directory.Exists(dirConsulta))
                    {
                        Directory.CreateDirectory("consultas");
                        Directory.CreateDirectory(dirConsulta);
                    }

                    // The stored text is the service's raw reply minus its first character, not
                    // the ABRASF response built above. BeltaroConsultarLoteRps parses this raw
                    // reply again.
                    StreamWriter sw = new StreamWriter(dirConsulta + arq);
                    sw.WriteLine(respostaXml);
                    sw.Close();
                }
            }
            catch (Exception e)
            {
                // Any exception in parsing, mapping or saving lands here, including the case where
                // Transmite returned its error text, which is not XML. The caller receives one
                // MensagemRetorno with code E and the exception message as Correcao, while the
                // full exception with its stack trace goes to the log.
                Log.WriteLine("Nota com erro 2: catch: " + e.ToString());
                resposta = "<?xml version=\"1.0\" encoding=\"iso-8859-1\"?><EnviarLoteRpsResposta xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns=\"http://www.abrasf.org.br/nfse.xsd\"><ListaMensagemRetorno><MensagemRetorno><Codigo>E</Codigo><Mensagem>Verficiar Log do integrador para identificar erro</Mensagem><Correcao>" + e.Message + "</Correcao></MensagemRetorno></ListaMensagemRetorno></EnviarLoteRpsResposta>";
            }
        }

        /// <summary>
        /// Synchronous sending is not supported by this plugin. resposta is replaced with what
        /// Rotinas.OperacaoNaoImplementada builds for the operation name, and no conversion or
        /// network call happens.
        /// </summary>
        public void BeltaroEnviarLoteRpsSincrono(BeltaroEnviarLoteRpsEnvio envio, string url, X509Certificate2 certificado, int tentativas, int intervalo, ref string resposta)
        {
            Log.WriteLine("plugin_prefeiturarapida BeltaroEnviarLoteRpsSincrono " + VERSAO);
            // Cria resposta de erro: não implementado

            resposta = Rotinas.OperacaoNaoImplementada("EnviarLoteRpsSincrono");
        }

        /// <summary>
        /// Answers a batch query from disk. The protocol is expected in the Numero.Serie form
        /// returned by BeltaroEnviarLoteRps, and the reply saved at sending time is parsed to fill
        /// a ConsultarLoteRpsResposta; the service itself is not contacted.
        /// </summary>
        public void BeltaroConsultarLoteRps(BeltaroConsultarLoteRpsEnvio envio, string url, X509Certificate2 certificado, ref string resposta)
        {
            Log.WriteLine("plugin_prefeiturarapida BeltaroConsultarLoteRps " + VERSAO);

            string cnpj = envio.ConsultarLoteRpsEnvio.Prestador.CpfCnpj.Item;
            // For CNPJ X and protocol "15.1" this gives consultas\X\X.15.1.xml, the name used when
            // the send reply was saved.
            string arq = cnpj + "." + envio.ConsultarLoteRpsEnvio.Protocolo + ".xml";
            string nomeArq = "consultas\\" + cnpj + "\\" + arq;

            // The StreamReader constructor throws to the caller when the file does not exist. This
            // happens, for example, when the batch was rejected and no reply was saved, or when
            // the process runs from another working directory.
            StreamReader sr = new StreamReader(nomeArq);
            string xmlRetorno = sr.ReadToEnd();
            sr.Close();

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlRetorno);
            // Only the first match of each list is used, and a saved reply missing any of these
            // elements makes the [0] access below throw to the caller.
            XmlNodeList numeroRetorno = doc.GetElementsByTagName("NumeroNFSe", "*");
            // "Numero" matches only elements whose local name is exactly Numero, not NumeroNFSe,
            // so this is the first plain Numero element in the saved reply. It is used as the RPS
            // number below.
            XmlNodeList numeroRetornoRps = doc.GetElementsByTagName("Numero", "*");
            XmlNodeList codigoVerificacao = doc.GetElementsByTagName("ChaveSeguranca", "*");
            XmlNodeList dataEmissao = doc.GetElementsByTagName("DataEmissao", "*");


            // The answer reports Situacao 4 with a single CompNfse. The NFS-e Numero keeps only
            // the digits of NumeroNFSe, ChaveSeguranca becomes CodigoVerificacao, and the one
            // DataEmissao fills the NFS-e date, the RPS date and Competencia. Serie 8, Tipo 1 and
            // Status 1 are fixed and are not read from the reply or the request.
            resposta = "<ConsultarLoteRpsResposta xmlns=\"http://www.abrasf.org.br/nfse.xsd\">" +
                "<Situacao>4</Situacao>" +
                "<ListaNfse>" +
                        "<CompNfse>" +
                            "<Nfse>" +
                                "<InfNfse>" +
                                    "<Numero>" + Regex.Replace(numeroRetorno[0].InnerText, "[^0-9]+", "") + "</Numero>" +
                                    "<CodigoVerificacao>" + codigoVerificacao[0].InnerText + "</CodigoVerificacao>" +
                                    "<DataEmissao>" + dataEmissao[0].InnerText + "</DataEmissao>" +
                                    "<DeclaracaoPrestacaoServico>" +
                                        "<InfDeclaracaoPrestacaoServico>" +
                                            "<Rps>" +
                                                "<IdentificacaoRps>" +
                                                    "<Numero>" + numeroRetornoRps[0].InnerText + "</Numero>" +
                                                    "<Serie>8</Serie>" +
                                                    "<Tipo>1</Tipo>" +
                                                "</IdentificacaoRps>" +
                                                    "<DataEmissao>" + dataEmissao[0].InnerText + "</DataEmissao>" +
                                                    "<Status>1</Status>" +
                                            "</Rps>" +
                                            "<Competencia>" + dataEmissao[0].InnerText + "</Competencia>" +
                                        "</InfDeclaracaoPrestacaoServico>" +
                                    "</DeclaracaoPrestacaoServico>" +
                                "</InfNfse>" +
                            "</Nfse>" +
                        "</CompNfse>" +
                "</ListaNfse>" +
                "</ConsultarLoteRpsResposta>";
        }

        /// <summary>
        /// Not supported by this plugin; answers with the not-implemented reply for
        /// ConsultarNfseRps without any conversion or network call.
        /// </summary>
        public void BeltaroConsultarNfseRps(BeltaroConsultarNfseRpsEnvio envio, string url, X509Certificate2 certificado, ref string resposta)
        {
            Log.WriteLine("plugin_prefeiturarapida BeltaroConsultarNfseRps " + VERSAO);
            // Cria resposta de erro: não implementado
            resposta = Rotinas.OperacaoNaoImplementada("ConsultarNfseRps");
        }

        /// <summary>
        /// Not supported by this plugin; answers with the not-implemented reply for ConsultarNfse.
        /// </summary>
        public void BeltaroConsultarNfse(BeltaroConsultarNfseEnvio envio, string url, X509Certificate2 certificado, ref string resposta)
        {
            Log.WriteLine("plugin_prefeiturarapida BeltaroConsultarNfse " + VERSAO);
            // Cria resposta de erro: não implementado
            resposta = Rotinas.OperacaoNaoImplementada("ConsultarNfse");
        }

        /// <summary>
        /// Cancels one NFS-e. ConverteCancelarNfseEnvio builds the request, which is serialized,
        /// saved and posted like a batch. The reply maps either to a ListaMensagemRetorno through
        /// ConverteListaMensagemRetorno or to a RetCancelamento confirmation.
        /// </summary>
        public void BeltaroCancelarNfse(BeltaroCancelarNfseEnvio envio, string url, X509Certificate2 certificado, ref string resposta)
        {
            Log.WriteLine("plugin_prefeiturarapida BeltaroCancelarNfse " + VERSAO);

            // Converte parametros de entrada para XML
            CancelaNfse cancelaXML = ConverteCancelarNfseEnvio(envio);

            // Same serialization round trip as the send path: serialize into memory, rewind, read
            // all bytes and decode them as UTF-8. The cancellation XML gets no layout rewrite.
            Stream streamRps = new MemoryStream(512000);
            XmlSerializer serializerRps = new XmlSerializer(typeof(CancelaNfse));
            serializerRps.Serialize(streamRps, cancelaXML);
            streamRps.Seek(0, SeekOrigin.Begin);
            byte[] MyData = new byte[streamRps.Length];
            streamRps.Read(MyData, 0, Convert.ToInt32(streamRps.Length));
            string xml = Encoding.UTF8.GetString(MyData);
            Log.WriteLine("ENVIO convertido\r\n" + xml);
 

            // The CNPJ here comes from the NFS-e identification inside the cancellation request,
            // and the file shares the lotes\<CNPJ>\ directory with batch requests.
            string dirEnvio = "lotes\\" + envio.CancelarNfseEnvio.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CpfCnpj.Item + "\\";
            if (!Directory.Exists(dirEnvio))
            {
                Directory.CreateDirectory("lotes");
                Directory.CreateDirectory(dirEnvio);
            }
            // The name carries no NFS-e number, so each cancellation for a CNPJ overwrites the
            // previous cancellation file and only the latest request stays on disk.
            string nome = envio.CancelarNfseEnvio.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CpfCnpj.Item + ".cancelamento.xml";
            StreamWriter sw = new StreamWriter(dirEnvio + nome);
            sw.WriteLine(xml);
            sw.Close();

            string arq_envio = dirEnvio + nome;
            // Posted the same way as a batch, so a transport failure again comes back as text
            // instead of an exception.
            string xmlRetorno = Transmite(url, arq_envio);

            // Both the removal of the first character and the parse sit inside this try. An empty
            // reply makes Remove(0, 1) throw and non-XML text fails in LoadXml, so both end in the
            // catch.
            try
            {
                // Veririca erros
                xmlRetorno = xmlRetorno.Remove(0, 1);
                Log.WriteLine("RESPOSTA\r\n" + xmlRetorno);

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xmlRetorno);

                XmlNodeList listaDeErros = doc.GetElementsByTagName("ListadeErros", "*");
                // Checa se contém lista de erros
                if (listaDeErros != null && listaDeErros.Count > 0)
                {
                    // Cancellation errors go through ConverteListaMensagemRetorno, which always
                    // yields a single MensagemRetorno. The send path's converter can yield
                    // several.
                    ConverteListaMensagemRetorno(listaDeErros, out xmlRetorno);
                    resposta = "<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>" +
                                    "<CancelarNfseResposta xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns=\"http://www.abrasf.org.br/nfse.xsd\">" +
                                        "<ListaMensagemRetorno>" + xmlRetorno + "</ListaMensagemRetorno>" +
                                    "</CancelarNfseResposta>";
                }
                else
                {
                    // With no error list, the reply is read as a confirmation. Numero and
                    // DataEmissao are required: their first matches feed the NFS-e number and
                    // DataHora, and a missing one throws into the catch. Cnpj is optional and
                    // becomes an empty Cnpj element when absent.
                    XmlNodeList dataRetorno = doc.GetElementsByTagName("DataEmissao", "*");
                    XmlNodeList numeroRetorno = doc.GetElementsByTagName("Numero", "*");
                    XmlNodeList cnpj = doc.GetElementsByTagName("Cnpj", "*");

                    // The confirmation echoes values taken from the service's reply, not from the
                    // request. Its XML declaration carries no encoding, unlike the other responses
                    // built in this class.
                    resposta = "<?xml version=\"1.0\" ?><CancelarNfseResposta xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns=\"http://www.abrasf.org.br/nfse.xsd\"><RetCancelamento>" +
                                    "<NfseCancelamento versao=\"2.00\">" +
                                    "<Confirmacao>" +
                                        "<Pedido><InfPedidoCancelamento>" +
                                        "<IdentificacaoNfse><Numero>" + numeroRetorno[0].InnerText + "</Numero>" +
                                        "<CpfCnpj><Cnpj>" + (cnpj.Count > 0 ? cnpj[0].InnerText : "") + "</Cnpj></CpfCnpj></IdentificacaoNfse>" +
                                        "</InfPedidoCancelamento></Pedido>" +
                                        "<DataHora>" + dataRetorno[0].InnerText + "</DataHora>" +
                                     "</Confirmacao></NfseCancelamento></RetCancelamento></CancelarNfseResposta>";
                }
            }
            catch (Exception e)
            {
                // Only e.Message is logged here, not the stack trace as in the send path. The
                // caller gets code E with the message as Correcao.
                Log.WriteLine("Nota com erro 2: catch: " + e.Message);
                resposta = "<?xml version=\"1.0\" encoding=\"iso-8859-1\"?><CancelarNfseResposta xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns=\"http://www.abrasf.org.br/nfse.xsd\"><ListaMensagemRetorno><MensagemRetorno><Codigo>E</Codigo><Mensagem>Verficiar Log do integrador para identificar erro</Mensagem><Correcao>" + e.Message + "</Correcao></MensagemRetorno></ListaMensagemRetorno></CancelarNfseResposta>";
            }
        }

        #region Funções auxiliares
        /*****************************************************************************************/
        public RpsNfse ConverteEnviarLoteRpsEnvio(BeltaroEnviarLoteRpsEnvio orig)
        {
            // The two InscricaoEstadual values are trimmed and lowercased here. layoutItaboraiRJ is
            // read as it stands, and every comparison of it with "sim" ignores case.
            string inscricaoEstadualPrestador = Funcoes.FunGenericas.BuscaComplementosConfigurador(orig.EnviarLoteRpsEnvio.LoteRps.CpfCnpj.Item, "inscricaoEstadualPrestador").Trim().ToLower();
            string inscricaoEstadualTomador = Funcoes.FunGenericas.BuscaComplementosConfigurador(orig.EnviarLoteRpsEnvio.LoteRps.CpfCnpj.Item, "inscricaoEstadualTomador").Trim().ToLower();
            string layoutItaboraiRJ = Funcoes.FunGenericas.BuscaComplementosConfigurador(orig.EnviarLoteRpsEnvio.LoteRps.CpfCnpj.Item, "layoutItaboraiRJ");
            // Builds one RpsNfse for the whole lot. The security key and the Prestador come from
            // the lot and its first RPS, and the loop fills one RpsNfseListaRpsRps for each of the
            // QuantidadeRps entries. Along the way decimals are given a dot, descriptions are cut
            // to 190 characters, and per-CNPJ configurator settings override or adjust some
            // values.
            RpsNfse enviarLoteRps = new RpsNfse();

            // String do Envio 
            string nfeDataEmissao = orig.EnviarLoteRpsEnvio.LoteRps.ListaRps[0].InfDeclaracaoPrestacaoServico.Rps.DataEmissao.ToString("s");
            // The configurator key for this CNPJ is mixed into the hash but logged only as
            // "[chave]", so the log shows the layout of the hashed text without the key itself.
            string chave = Funcoes.FunGenericas.BuscaChaveConfigurador(orig.EnviarLoteRpsEnvio.LoteRps.CpfCnpj.Item);
            // The hashed text is the CNPJ, then the key, then the first RPS's issue date in the
            // sortable "s" pattern yyyy-MM-ddTHH:mm:ss, with no separators between the parts. The
            // same formatted date is sent as Prestador.DataEmissao below.
            string stringGeradora = orig.EnviarLoteRpsEnvio.LoteRps.CpfCnpj.Item + chave + nfeDataEmissao;
            Log.WriteLine("String Geradora: " + orig.EnviarLoteRpsEnvio.LoteRps.CpfCnpj.Item + "[chave]" + nfeDataEmissao);
            enviarLoteRps.ChaveSeguranca = Funcoes.FunGenericas.CriptografaSHA256(stringGeradora);
            Log.WriteLine("ChaveSeguranca GERADA: " + enviarLoteRps.ChaveSeguranca);

            // Ambiente
            enviarLoteRps.Producao = orig.Ambiente.Equals("h") ? "1" : "2";

            // Lote
            enviarLoteRps.Id = orig.EnviarLoteRpsEnvio.LoteRps.Id;
            enviarLoteRps.versao = orig.EnviarLoteRpsEnvio.LoteRps.versao;

            // Prestador
            enviarLoteRps.Prestador = new RpsNfsePrestador();
            enviarLoteRps.Prestador.DataEmissao = orig.EnviarLoteRpsEnvio.LoteRps.ListaRps[0].InfDeclaracaoPrestacaoServico.Rps.DataEmissao.ToString("s");
            enviarLoteRps.Prestador.Cnpj = orig.EnviarLoteRpsEnvio.LoteRps.CpfCnpj.Item;
            enviarLoteRps.Prestador.InscricaoEstadual = !string.IsNullOrEmpty(inscricaoEstadualPrestador) ? inscricaoEstadualPrestador : "";
            enviarLoteRps.Prestador.InscricaoMunicipal = orig.EnviarLoteRpsEnvio.LoteRps.InscricaoMunicipal;
            // The value is turned into text here, and the tax-type choice below compares that text
            // with "1", so only a value printing as "1" counts as a Simples optant.
            enviarLoteRps.Prestador.OptanteSimplesNacional = orig.EnviarLoteRpsEnvio.LoteRps.ListaRps[0].InfDeclaracaoPrestacaoServico.OptanteSimplesNacional.ToString();
            enviarLoteRps.Prestador.IncentivoFiscalImunidade = orig.EnviarLoteRpsEnvio.LoteRps.ListaRps[0].InfDeclaracaoPrestacaoServico.IncentivoFiscal.ToString();

            // Inicia contagem item lista 
            enviarLoteRps.ListaRps = new RpsNfseListaRpsRps[orig.EnviarLoteRpsEnvio.LoteRps.QuantidadeRps];

            // The output array is sized by QuantidadeRps and filled from ListaRps by index.
            // ListaRps must therefore hold at least QuantidadeRps entries, and any extra entries
            // are ignored.
            for (int i = 0; i < orig.EnviarLoteRpsEnvio.LoteRps.QuantidadeRps; i++)
            {
                // Inicia Rps
                tcInfDeclaracaoPrestacaoServico rps = orig.EnviarLoteRpsEnvio.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico;
                // servico and valores refer into the input RPS, so changes made through servico,
                // such as the dotted ItemListaServico below, are written into the caller's object.
                tcDadosServico servico = rps.Servico;
                tcValoresDeclaracaoServico valores = servico.Valores;

                enviarLoteRps.ListaRps[i] = new RpsNfseListaRpsRps();
                enviarLoteRps.ListaRps[i].IdentificacaoRps = new RpsNfseListaRpsRpsIdentificacaoRps();
                enviarLoteRps.ListaRps[i].IdentificacaoRps.Numero = orig.EnviarLoteRpsEnvio.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico.Rps.IdentificacaoRps.Numero;
                enviarLoteRps.ListaRps[i].IdentificacaoRps.DataDeEmissao = orig.EnviarLoteRpsEnvio.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico.Rps.DataEmissao.ToString("s");
                // Competencia goes out as month and year only: a March competence becomes "03-"
                // followed by the four-digit year. DataDeEmissao keeps the full "s" pattern.
                enviarLoteRps.ListaRps[i].IdentificacaoRps.Competencia = orig.EnviarLoteRpsEnvio.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico.Competencia.ToString("MM-yyyy");
                // Construção civil 
                if (rps.ConstrucaoCivil != null)
                {
                    // An RPS without construction data gets CodigoDaObra as empty text rather than
                    // having it left unset.
                    enviarLoteRps.ListaRps[i].IdentificacaoRps.CodigoDaObra = rps.ConstrucaoCivil.CodigoObra;

                }
                else
                {
                    enviarLoteRps.ListaRps[i].IdentificacaoRps.CodigoDaObra = "";
                }

                enviarLoteRps.ListaRps[i].IdentificacaoRps.LocalDaPrestacao = servico.CodigoMunicipio.ToString();
                // Left empty here; it is set after the withholding rule below chooses between the
                // taker's city and the service city.
                enviarLoteRps.ListaRps[i].IdentificacaoRps.LocalDoRecolhimento = ""; // Modificado para validar CC 17/02/2024

                // The tax type is decided from each RPS's own taker and service city. For
                // Simples optants it is "1" when the taker's city differs from the service city
                // and "5" when they match. Non-optants get "0".
                if (enviarLoteRps.Prestador.OptanteSimplesNacional.Equals("1"))
                {
                    if (orig.EnviarLoteRpsEnvio.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico.Tomador.Endereco.CodigoMunicipio != orig.EnviarLoteRpsEnvio.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico.Servico.CodigoMunicipio)
                    {
                        enviarLoteRps.ListaRps[i].IdentificacaoRps.TipoDeTributacao = "1";
                    }
                    else if (orig.EnviarLoteRpsEnvio.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico.Tomador.Endereco.CodigoMunicipio == orig.EnviarLoteRpsEnvio.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico.Servico.CodigoMunicipio)
                    {
                        enviarLoteRps.ListaRps[i].IdentificacaoRps.TipoDeTributacao = "5";
                    }
                    else
                    {
                        enviarLoteRps.ListaRps[i].IdentificacaoRps.TipoDeTributacao = "4";
                    }
                }
                else // Optante simples nacional = Não
                {
                    enviarLoteRps.ListaRps[i].IdentificacaoRps.TipoDeTributacao = "0";
                }

                // Read again for every RPS, trimmed and lowercased, so "Sim" and " SIM " also
                // match the "sim" comparison below.
                string ValidaQuantidadeValorUnitario = Funcoes.FunGenericas.BuscaComplementosConfigurador(orig.EnviarLoteRpsEnvio.LoteRps.CpfCnpj.Item, "ValidaQuantidadeValorUnitario").Trim().ToLower();
                // ITABORAÍ ESPECIFICO - Ajusta ItemListaServico para aguardar o . - 27/02/2024
                if (layoutItaboraiRJ.Equals("sim", StringComparison.OrdinalIgnoreCase))
                {
                    // A dot is inserted at half the item code's length, rounding down: "0107"
                    // becomes "01.07" and a three-character "107" becomes "1.07". The result is
                    // written back into the input Servico and later copied to
                    // Informacoes.ItemListaServico.
                    StringBuilder stringBuilder = new StringBuilder(servico.ItemListaServico);
                    stringBuilder.Insert(servico.ItemListaServico.Length / 2, '.');
                    servico.ItemListaServico = stringBuilder.ToString();
                }

                // ComplementoServiços
                for (int j = 0; j < orig.ComplementoServicos.Length; j++)
                {
                    // The items come from the request-wide ComplementoServicos, not from the
                    // current RPS, so every RPS in the lot carries the same items. The quantity is
                    // the number's default text with a decimal comma swapped for a dot, so 2,5
                    // becomes "2.5".
                    var quantidadeItemLista = orig.ComplementoServicos[j].Quantidade.ToString().Replace(",", ".");
                    // The product of unit value and quantity is formatted with two decimals,
                    // parsed back and rounded to two places. For example, 10.00 × 2.5 gives 25.00,
                    // sent as "25.00".
                    var valorTotalItemLista = decimal.Round(decimal.Parse((orig.ComplementoServicos[j].ValorUnitario * orig.ComplementoServicos[j].Quantidade).ToString("N2")), 2);
                    var valorTotalServicosStr = valorTotalItemLista.ToString().Replace(",", ".");
                    // The unit value takes the same two-decimal round trip, so 7.5 is sent as
                    // "7.50".
                    var valorUnitarioStr = decimal.Round(decimal.Parse(orig.ComplementoServicos[j].ValorUnitario.ToString("N2")), 2).ToString().Replace(",", ".");

                    Log.WriteLine("DescritivoDoItem: " + orig.ComplementoServicos[j].Servico.Discriminacao);
                    // When the flag is "sim", any quantity text longer than one character, such as
                    // "2.5", "10" or "1.00", is replaced by "1", and the unit value by the line
                    // total, so quantity × unit still equals the total. A single-character
                    // quantity such as "3" is kept.
                    if (quantidadeItemLista.Length > 1 && ValidaQuantidadeValorUnitario.Equals("sim"))
                    {
                        quantidadeItemLista = "1";
                        valorUnitarioStr = valorTotalServicosStr;
                    }
                    // ITABORAÍ ESPECIFICO - Remove zeros e pontos - 27/02/2024
                    if (layoutItaboraiRJ.Equals("sim", StringComparison.OrdinalIgnoreCase))
                    {
                        // Trailing zeros after a decimal point, and then the dot, are stripped so
                        // whole quantities go out as integers, for example "2.00" becomes "2" and
                        // "10" stays "10". Fractional values fail the integer parse and are left
                        // unchanged.
                        var tmpQtd = quantidadeItemLista.Contains(".") ? quantidadeItemLista.TrimEnd('0').TrimEnd('.') : quantidadeItemLista;
                        int intQtd;
                        if (int.TryParse(tmpQtd, out intQtd))
                            quantidadeItemLista = intQtd.ToString();
                    }

                    // The item position j picks the output slot: j 1 to 4 fill Servico2 to
                    // Servico5, and j 0 falls to default and fills Servico1. Every slot applies
                    // the same quantity, value and 190-character description rules.
                    switch (j)
                    {
                        case 1:
                            // Adiciona segundo item na lista
                            enviarLoteRps.ListaRps[i].Servico2 = new RpsNfseListaRpsRpsServico2();
                            enviarLoteRps.ListaRps[i].Servico2.QuantidadeDoItem = quantidadeItemLista;

                            // Limit the description to 190 characters
                            if (orig.ComplementoServicos[j].Servico.Discriminacao.Length > 190)
                            {
                                enviarLoteRps.ListaRps[i].Servico2.DescritivoDoItem = orig.ComplementoServicos[j].Servico.Discriminacao.Substring(0, 190);
                            }
                            else
                            {
                                enviarLoteRps.ListaRps[i].Servico2.DescritivoDoItem = orig.ComplementoServicos[j].Servico.Discriminacao;
                            }

                            enviarLoteRps.ListaRps[i].Servico2.ValorUnitarioDoItem = valorUnitarioStr;
                            enviarLoteRps.ListaRps[i].Servico2.ValorTotalDoItem = valorTotalServicosStr;
                            break;

                        case 2:
                            // Adiciona terceiro item na lista
                            enviarLoteRps.ListaRps[i].Servico3 = new RpsNfseListaRpsRpsServico3();
                            enviarLoteRps.ListaRps[i].Servico3.QuantidadeDoItem = quantidadeItemLista;

                            // Limit the description to 190 characters
                            if (orig.ComplementoServicos[j].Servico.Discriminacao.Length > 190)
                            {
                                enviarLoteRps.ListaRps[i].Servico3.DescritivoDoItem = orig.ComplementoServicos[j].Servico.Discriminacao.Substring(0, 190);
                            }
                            else
                            {
                                enviarLoteRps.ListaRps[i].Servico3.DescritivoDoItem = orig.ComplementoServicos[j].Servico.Discriminacao;
                            }

                            enviarLoteRps.ListaRps[i].Servico3.ValorUnitarioDoItem = valorUnitarioStr;
                            enviarLoteRps.ListaRps[i].Servico3.ValorTotalDoItem = valorTotalServicosStr;
                            break;

                        case 3:
                            // Adiciona quarto item na lista
                            enviarLoteRps.ListaRps[i].Servico4 = new RpsNfseListaRpsRpsServico4();
                            enviarLoteRps.ListaRps[i].Servico4.QuantidadeDoItem = quantidadeItemLista;

                            // Limit the description to 190 characters
                            if (orig.ComplementoServicos[j].Servico.Discriminacao.Length > 190)
                            {
                                enviarLoteRps.ListaRps[i].Servico4.DescritivoDoItem = orig.ComplementoServicos[j].Servico.Discriminacao.Substring(0, 190);
                            }
                            else
                            {
                                enviarLoteRps.ListaRps[i].Servico4.DescritivoDoItem = orig.ComplementoServicos[j].Servico.Discriminacao;
                            }

                            enviarLoteRps.ListaRps[i].Servico4.ValorUnitarioDoItem = valorUnitarioStr;
                            enviarLoteRps.ListaRps[i].Servico4.ValorTotalDoItem = valorTotalServicosStr;
                            break;

                        case 4:
                            // Adiciona quinto item na lista
                            enviarLoteRps.ListaRps[i].Servico5 = new RpsNfseListaRpsRpsServico5();
                            enviarLoteRps.ListaRps[i].Servico5.QuantidadeDoItem = quantidadeItemLista;

                            // Limit the description to 190 characters
                            if (orig.ComplementoServicos[j].Servico.Discriminacao.Length > 190)
                            {
                                enviarLoteRps.ListaRps[i].Servico5.DescritivoDoItem = orig.ComplementoServicos[j].Servico.Discriminacao.Substring(0, 190);
                            }
                            else
                            {
                                enviarLoteRps.ListaRps[i].Servico5.DescritivoDoItem = orig.ComplementoServicos[j].Servico.Discriminacao;
                            }

                            enviarLoteRps.ListaRps[i].Servico5.ValorUnitarioDoItem = valorUnitarioStr;
                            enviarLoteRps.ListaRps[i].Servico5.ValorTotalDoItem = valorTotalServicosStr;
                            break;

                        default:
                            // Adiciona primeiro item na lista
                            enviarLoteRps.ListaRps[i].Servico1 = new RpsNfseListaRpsRpsServico1();
                            enviarLoteRps.ListaRps[i].Servico1.QuantidadeDoItem = quantidadeItemLista;

                            // Limit the description to 190 characters
                            if (orig.ComplementoServicos[j].Servico.Discriminacao.Length > 190)
                            {
                                enviarLoteRps.ListaRps[i].Servico1.DescritivoDoItem = orig.ComplementoServicos[j].Servico.Discriminacao.Substring(0, 190);
                            }
                            else
                            {
                                enviarLoteRps.ListaRps[i].Servico1.DescritivoDoItem = orig.ComplementoServicos[j].Servico.Discriminacao;
                            }

                            enviarLoteRps.ListaRps[i].Servico1.ValorUnitarioDoItem = valorUnitarioStr;
                            enviarLoteRps.ListaRps[i].Servico1.ValorTotalDoItem = valorTotalServicosStr;
                            break;
                    }
                }
                /*-------------------------------------------------------------------*/
                enviarLoteRps.ListaRps[i].Valores = new RpsNfseListaRpsRpsValores();
                // Each value is the decimal's default text with a comma swapped for a dot, so
                // 1234,56 goes out as "1234.56" with no thousands separator.
                enviarLoteRps.ListaRps[i].Valores.ValorTotalDosServicos = valores.ValorServicos.ToString().Replace(",", ".");
                enviarLoteRps.ListaRps[i].Valores.ValorDeducoes = valores.ValorDeducoes.ToString().Replace(",", ".");
                enviarLoteRps.ListaRps[i].Valores.DescontoIncondicionado = valores.DescontoIncondicionado.ToString().Replace(",", ".");
                enviarLoteRps.ListaRps[i].Valores.DescontoCondicionado = valores.DescontoCondicionado.ToString().Replace(",", ".");
                // The ISS base and, further down, the net value both repeat ValorServicos.
                // Deductions and discounts are sent in their own fields but are not subtracted
                // from either.
                enviarLoteRps.ListaRps[i].Valores.BaseDeCalculoDoISS = valores.ValorServicos.ToString().Replace(",", ".");
                // A TipoDeTributacao of "4" zeroes both the rate and the ISS value. Any other type
                // sends the input rate and ISS value unchanged.
                if (enviarLoteRps.ListaRps[i].IdentificacaoRps.TipoDeTributacao == "4")
                {
                    enviarLoteRps.ListaRps[i].Valores.Aliquota = "0";
                    enviarLoteRps.ListaRps[i].Valores.ValorIss = "0";
                }
                else
                {
                    enviarLoteRps.ListaRps[i].Valores.Aliquota = valores.Aliquota.ToString().Replace(",", ".");
                    enviarLoteRps.ListaRps[i].Valores.ValorIss = valores.ValorIss.ToString().Replace(",", ".");
                }
                enviarLoteRps.ListaRps[i].Valores.ValorLiquidoNota = valores.ValorServicos.ToString().Replace(",", ".");
                // Both tax-burden fields are sent as empty text.
                enviarLoteRps.ListaRps[i].Valores.ValorCargaTributariaTotal = "";
                enviarLoteRps.ListaRps[i].Valores.CargaTributariaTotal = "";

                // Informações
                enviarLoteRps.ListaRps[i].Informacoes = new RpsNfseListaRpsRpsInformacoes();
                enviarLoteRps.ListaRps[i].Informacoes.IssRetido = servico.IssRetido.ToString();
                // ResponsavelRetencao is copied here, but the rule below always replaces it.
                enviarLoteRps.ListaRps[i].Informacoes.ResponsavelRecolhimento = servico.ResponsavelRetencao.ToString();

                // Valida responsavel retenção
                if (servico.IssRetido == 1 && servico.CodigoMunicipio != orig.EnviarLoteRpsEnvio.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico.Tomador.Endereco.CodigoMunicipio)
                {
                    enviarLoteRps.ListaRps[i].Informacoes.ResponsavelRecolhimento = "1"; // Reclhimento municipal - o tomador do serviço - DM pertence ao município de Itaboraí e ISS Retido
                }
                else
                {
                    enviarLoteRps.ListaRps[i].Informacoes.ResponsavelRecolhimento = "2"; // Reclhimento por retenção - o prestador do serviço - Fora Itaboraí ou ISS não retido - DM esta fora do municipio de Itaboraí
                }

                // The collection place follows the responsible party. Take ISS retained (IssRetido
                // 1) with service city A different from the taker's city B: the party is "1" and
                // LocalDoRecolhimento is B. If ISS is not retained, or A equals B, the party is
                // "2" and the place is A.
                if (enviarLoteRps.ListaRps[i].Informacoes.ResponsavelRecolhimento.Equals("1"))
                {
                    enviarLoteRps.ListaRps[i].IdentificacaoRps.LocalDoRecolhimento = orig.EnviarLoteRpsEnvio.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico.Tomador.Endereco.CodigoMunicipio.ToString();
                }
                else
                {
                    enviarLoteRps.ListaRps[i].IdentificacaoRps.LocalDoRecolhimento = servico.CodigoMunicipio.ToString();
                }
                // Already dotted above when layoutItaboraiRJ is "sim".
                enviarLoteRps.ListaRps[i].Informacoes.ItemListaServico = servico.ItemListaServico;
                enviarLoteRps.ListaRps[i].Informacoes.ClassificacaoCNAE = servico.CodigoCnae.ToString();
                enviarLoteRps.ListaRps[i].Informacoes.CodigoTributacaoMunicipio = servico.CodigoTributacaoMunicipio;

                // Retenções
                enviarLoteRps.ListaRps[i].ValoresRetencoes = new RpsNfseListaRpsRpsValoresRetencoes();
                // Every withholding rate field (PIS, COFINS, CSLL, INSS, IR) repeats the ISS rate
                // from Valores, while each value field takes its own amount. The INSS base is
                // ValorServicos.
                enviarLoteRps.ListaRps[i].ValoresRetencoes.AliquotaPIS = valores.Aliquota.ToString().Replace(",", ".");
                enviarLoteRps.ListaRps[i].ValoresRetencoes.ValorPIS = valores.ValorPis.ToString().Replace(",", ".");
                enviarLoteRps.ListaRps[i].ValoresRetencoes.AliquotaCOFINS = valores.Aliquota.ToString().Replace(",", ".");
                enviarLoteRps.ListaRps[i].ValoresRetencoes.ValorCOFINS = valores.ValorCofins.ToString().Replace(",", ".");
                enviarLoteRps.ListaRps[i].ValoresRetencoes.AliquotaCSLL = valores.Aliquota.ToString().Replace(",", ".");
                enviarLoteRps.ListaRps[i].ValoresRetencoes.ValorCSLL = valores.ValorCsll.ToString().Replace(",", ".");
                enviarLoteRps.ListaRps[i].ValoresRetencoes.BaseCalculoINSS = valores.ValorServicos.ToString().Replace(",", ".");
                enviarLoteRps.ListaRps[i].ValoresRetencoes.AliquotaINSS = valores.Aliquota.ToString().Replace(",", ".");
                enviarLoteRps.ListaRps[i].ValoresRetencoes.ValorINSS = valores.ValorInss.ToString().Replace(",", ".");
                enviarLoteRps.ListaRps[i].ValoresRetencoes.AliquotaIR = valores.Aliquota.ToString().Replace(",", ".");
                enviarLoteRps.ListaRps[i].ValoresRetencoes.ValorIR = valores.ValorIr.ToString().Replace(",", ".");

                // Observa
                Log.WriteLine("Obs Lenght: " + orig.EnviarLoteRpsEnvio.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico.Servico.Discriminacao.Length);
                // Observacoes takes the RPS Discriminacao cut to its first 190 characters, the
                // same limit applied to each item description. The full text and its length are
                // logged first.
                Log.WriteLine("Obs: " + orig.EnviarLoteRpsEnvio.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico.Servico.Discriminacao);
                if (orig.EnviarLoteRpsEnvio.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico.Servico.Discriminacao.Length > 190)
                {
                    enviarLoteRps.ListaRps[i].Observacoes = orig.EnviarLoteRpsEnvio.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico.Servico.Discriminacao.Substring(0, 190);
                }
                else
                {
                    enviarLoteRps.ListaRps[i].Observacoes = orig.EnviarLoteRpsEnvio.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico.Servico.Discriminacao;
                }

                // Tomador
                enviarLoteRps.ListaRps[i].Tomador = new RpsNfseListaRpsRpsTomador();
                // The output Tomador is created before the identification check, so RazaoSocial is
                // filled even when IdentificacaoTomador is null. In that case Tipo, CpfCnpj and
                // the registrations stay unset.
                tcDadosTomador tomador = orig.EnviarLoteRpsEnvio.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico.Tomador;

                if (orig.EnviarLoteRpsEnvio.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico.Tomador.IdentificacaoTomador != null)
                {
                    // Replaces the Tomador created just above; nothing has been set on it yet, so
                    // nothing is lost.
                    enviarLoteRps.ListaRps[i].Tomador = new RpsNfseListaRpsRpsTomador();
                    // A document longer than 11 characters, such as a 14-digit CNPJ, gets Tipo
                    // "1". An 11-digit CPF, or anything shorter, gets "2".
                    if (tomador.IdentificacaoTomador.CpfCnpj.Item.Length > 11)
                    {
                        enviarLoteRps.ListaRps[i].Tomador.Tipo = "1";
                    }
                    else
                    {
                        enviarLoteRps.ListaRps[i].Tomador.Tipo = "2";
                    }
                    enviarLoteRps.ListaRps[i].Tomador.CpfCnpj = tomador.IdentificacaoTomador.CpfCnpj.Item;
                    if (!string.IsNullOrEmpty(tomador.IdentificacaoTomador.InscricaoMunicipal))
                    {
                        enviarLoteRps.ListaRps[i].Tomador.InscricaoMunicipal = tomador.IdentificacaoTomador.InscricaoMunicipal;
                    }
                    else // ITABORAÍ ESPECIFICO - Em teste, envia zeros - 27/02/2024
                    {
                        // An absent municipal registration is sent as empty text, except that with
                        // layoutItaboraiRJ "sim" a CNPJ taker (Tipo "1") gets "0". A CPF taker
                        // stays empty.
                        enviarLoteRps.ListaRps[i].Tomador.InscricaoMunicipal = "";
                        if (layoutItaboraiRJ.Equals("sim", StringComparison.OrdinalIgnoreCase))
                            if (enviarLoteRps.ListaRps[i].Tomador.Tipo == "1")
                                enviarLoteRps.ListaRps[i].Tomador.InscricaoMunicipal = "0";
                    }
                    // The taker's state registration comes from the configurator for the lot's
                    // CNPJ, not from the RPS. Every taker in the lot therefore gets the same
                    // trimmed, lowercased value.
                    if (!string.IsNullOrEmpty(inscricaoEstadualTomador))
                    {
                        enviarLoteRps.ListaRps[i].Tomador.InscricaoEstadual = inscricaoEstadualTomador;
                    }
                    else
                    {
                        enviarLoteRps.ListaRps[i].Tomador.InscricaoEstadual = "";
                    }
                }

                enviarLoteRps.ListaRps[i].Tomador.RazaoSocial = tomador.RazaoSocial;
                if (tomador.Endereco != null)
                {
                    // Address fields are filled only when the taker has an Endereco; otherwise the
                    // output Endereco stays null.
                    enviarLoteRps.ListaRps[i].Endereco = new RpsNfseListaRpsRpsEndereco();

                    tcEndereco endereco = orig.EnviarLoteRpsEnvio.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico.Tomador.Endereco;
                    if (!string.IsNullOrEmpty(endereco.ToString()))
                    {
                        // The street type comes from the uppercased street text, and the first
                        // match wins: "AVENIDA" anywhere or a leading "AV", then PRAÇA or PRACA,
                        // then ALAMEDA, then RUA, with "RUA" as the default. So "Rua da Praça"
                        // yields "PRACA" and "Travessa X" yields "RUA". Logradouro still gets the
                        // full street text unchanged.
                        if (endereco.Endereco.ToUpper().Contains("AVENIDA") || endereco.Endereco.ToUpper().Substring(0, 2).Equals("AV"))
                        {
                            enviarLoteRps.ListaRps[i].Endereco.TipoLogradouro = "AV";
                        }
                        else if (endereco.Endereco.ToUpper().Contains("PRAÇA") || endereco.Endereco.ToUpper().Contains("PRACA"))
                        {
                            enviarLoteRps.ListaRps[i].Endereco.TipoLogradouro = "PRACA";
                        }
                        else if (endereco.Endereco.ToUpper().Contains("ALAMEDA"))
                        {
                            enviarLoteRps.ListaRps[i].Endereco.TipoLogradouro = "ALAMEDA";
                        }
                        else if (endereco.Endereco.ToUpper().Contains("RUA"))
                        {
                            enviarLoteRps.ListaRps[i].Endereco.TipoLogradouro = "RUA";
                        }
                        else
                        {
                            enviarLoteRps.ListaRps[i].Endereco.TipoLogradouro = "RUA";
                        }
                    }

                    // A non-empty complementoEndereco configured for the lot's CNPJ replaces every
                    // taker's address complement. When it is empty, the complement from the RPS is
                    // kept.
                    string complementoEndereco = Funcoes.FunGenericas.BuscaComplementosConfigurador(orig.EnviarLoteRpsEnvio.LoteRps.CpfCnpj.Item, "complementoEndereco").Trim();
                    enviarLoteRps.ListaRps[i].Endereco.Logradouro = endereco.Endereco;
                    enviarLoteRps.ListaRps[i].Endereco.Numero = endereco.Numero;
                    if (!string.IsNullOrEmpty(complementoEndereco))
                    {
                        enviarLoteRps.ListaRps[i].Endereco.Complemento = complementoEndereco;
                    }
                    else
                    {
                        enviarLoteRps.ListaRps[i].Endereco.Complemento = endereco.Complemento;
                    }

                    enviarLoteRps.ListaRps[i].Endereco.Bairro = endereco.Bairro;
                    enviarLoteRps.ListaRps[i].Endereco.CodigoMunicipio = endereco.CodigoMunicipio.ToString();
                    enviarLoteRps.ListaRps[i].Endereco.Uf = endereco.Uf;
                    // "1058" is used only when the country code's text is empty; otherwise that
                    // text is sent as it is.
                    if (!string.IsNullOrEmpty(endereco.CodigoPais.ToString()))
                    {
                        enviarLoteRps.ListaRps[i].Endereco.CodigoPais = endereco.CodigoPais.ToString();
                    }
                    else
                    {
                        enviarLoteRps.ListaRps[i].Endereco.CodigoPais = "1058";
                    }

                    // The CEP is read through tomador.Endereco, which is the same object as
                    // endereco.
                    enviarLoteRps.ListaRps[i].Endereco.Cep = tomador.Endereco.Cep;
                    // On a newly created Endereco both contact fields are empty, so this condition
                    // holds and the taker's phone and email are copied when Contato is set.
                    if (tomador.Contato != null && !(string.IsNullOrEmpty(enviarLoteRps.ListaRps[i].Endereco.TelefoneContatoTomador) && !string.IsNullOrEmpty(enviarLoteRps.ListaRps[i].Endereco.EmailTomador)))
                    {
                        enviarLoteRps.ListaRps[i].Endereco.TelefoneContatoTomador = tomador.Contato.Telefone;
                        enviarLoteRps.ListaRps[i].Endereco.EmailTomador = tomador.Contato.Email;
                    }
                }

            }

            // The caller serializes this object unchanged. The only later edit is the
            // InscricaoMunicipal text rewrite in BeltaroEnviarLoteRps.
            return enviarLoteRps;
        }

        /// <summary>
        /// Builds the cancellation request from the NFS-e identification alone: the number and
        /// CNPJ, a security key, the environment and a fixed justification.
        /// </summary>
        public CancelaNfse ConverteCancelarNfseEnvio(BeltaroCancelarNfseEnvio orig)
        {
            CancelaNfse canceloXML = new CancelaNfse();
            // The NFS-e number serves both as the request Id and as Nfse.Numero.
            canceloXML.Id = orig.CancelarNfseEnvio.Pedido.InfPedidoCancelamento.IdentificacaoNfse.Numero;
            canceloXML.versao = "2.00";

            // The cancellation key uses the current clock instead of an issue date: SHA-256 of
            // CNPJ + configured key + now in sortable format. The Prestador DataEmissao below
            // sends that same instant.
            string nfeDataEmissao = DateTime.Now.ToString("s");
            string chave = Funcoes.FunGenericas.BuscaChaveConfigurador(orig.CancelarNfseEnvio.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CpfCnpj.Item);
            string stringGeradora = orig.CancelarNfseEnvio.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CpfCnpj.Item + chave + nfeDataEmissao;
            Log.WriteLine("String Geradora: " + orig.CancelarNfseEnvio.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CpfCnpj.Item + "[chave]" + nfeDataEmissao);
            canceloXML.ChaveSeguranca = Funcoes.FunGenericas.CriptografaSHA256(stringGeradora);
            Log.WriteLine("ChaveSeguranca GERADA: " + canceloXML.ChaveSeguranca);

            // Environment "h" maps to Producao "1" and any other value to "2", the same mapping
            // the batch converter uses. The comparison is exact, so "H" also gives "2".
            if (orig.Ambiente.Equals("h"))
                canceloXML.Producao = "1";
            else
                canceloXML.Producao = "2";

            canceloXML.Prestador = new CancelaNfsePrestador();
            canceloXML.Prestador.DataEmissao = nfeDataEmissao;
            canceloXML.Prestador.Cnpj = orig.CancelarNfseEnvio.Pedido.InfPedidoCancelamento.IdentificacaoNfse.CpfCnpj.Item;
            canceloXML.Nfse = new CancelaNfseIdentificacaoNfse();
            canceloXML.Nfse.Numero = orig.CancelarNfseEnvio.Pedido.InfPedidoCancelamento.IdentificacaoNfse.Numero;
            // Every cancellation carries this fixed justification, and nothing in the request
            // changes it.
            canceloXML.Nfse.Justificativa = "Servico nao prestado";
            return canceloXML;
        }

        /// <summary>
        /// Turns the first ListadeErros text of a send reply into MensagemRetorno elements, one
        /// entry per '|'-separated piece. An entry with CODIGO opens an element that the next
        /// MENSAGEM entry closes, so the two must arrive in that order. ERRO CRÍTICO, ERRO and Lote
        /// entries each form a complete element on their own, and every other entry is dropped.
        /// </summary>
        private void ConverteListaMensagemRetornoNovo(XmlNodeList listaDeErros, out string resp)
        {
            StringBuilder xmlBuilder = new StringBuilder();
            char[] delimiter = new char[] { '|' };
            // RemoveEmptyEntries drops empty pieces, such as the one after a trailing '|', so
            // "CODIGO: 12|MENSAGEM: X|" yields two entries.
            string[] errorLines = listaDeErros[0].InnerText.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);

            // Create a regular expression pattern to extract the error message
            var pattern = new Regex("CODIGO: (\\d+)");

            // Traced through the loop, "CODIGO: 12|MENSAGEM: X" gives
            // <MensagemRetorno><Codigo>12</Codigo><Mensagem>MENSAGEM:
            // X</Mensagem><Correcao>MENSAGEM: X</Correcao></MensagemRetorno>. The MENSAGEM entry
            // is copied whole, label included.
            foreach (string errorLine in errorLines)
            {
                // Use the regular expression pattern to extract the error message
                Match match = pattern.Match(errorLine);

                // The branches are exclusive and tested in order, so an entry containing both
                // CODIGO and MENSAGEM only opens an element. When the regex finds no digits after
                // "CODIGO: ", the whole entry becomes the code.
                if (errorLine.Contains("CODIGO"))
                {
                    xmlBuilder.Append("<MensagemRetorno>");
                    if(match.Success)
                        xmlBuilder.Append("<Codigo>" + match.Groups[1].Value + "</Codigo>");
                    else
                        xmlBuilder.Append("<Codigo>" + errorLine + "</Codigo>");
                }
                else if (errorLine.Contains("MENSAGEM"))
                {
                    xmlBuilder.Append("<Mensagem>" + errorLine + "</Mensagem>");
                    xmlBuilder.Append("<Correcao>" + errorLine + "</Correcao>");
                    // Previnir o erro: "Não foram encontrados elementos filhos de MensagemRetorno."
                    xmlBuilder.Append("</MensagemRetorno>");
                }
                else if (errorLine.Contains("ERRO CRÍTICO"))
                {
                    // This branch must come before the plain "ERRO" one, since every ERRO CRÍTICO
                    // entry also contains "ERRO". It gets code "00" and the other branch gets
                    // "01".
                    xmlBuilder.Append("<MensagemRetorno>");
                    xmlBuilder.Append("<Codigo>" + "00" + "</Codigo>");
                    xmlBuilder.Append("<Mensagem>" + errorLine + "</Mensagem>");
                    xmlBuilder.Append("<Correcao>" + errorLine + "</Correcao>");
                    xmlBuilder.Append("</MensagemRetorno>");
                }
                else if (errorLine.Contains("ERRO") || errorLine.Contains("Lote"))
                {
                    // Matching is case-sensitive, so an entry with only "Erro" or "lote" falls
                    // through every branch and is dropped.
                    xmlBuilder.Append("<MensagemRetorno>");
                    xmlBuilder.Append("<Codigo>" + "01" + "</Codigo>");
                    xmlBuilder.Append("<Mensagem>" + errorLine + "</Mensagem>");
                    xmlBuilder.Append("<Correcao>" + errorLine + "</Correcao>");
                    xmlBuilder.Append("</MensagemRetorno>");
                }
            }

            // Empty when no entry matched any branch; the caller then wraps an empty
            // ListaMensagemRetorno.
            resp = xmlBuilder.ToString();
        }

        /// <summary>
        /// Turns the first ListadeErros text of a cancellation reply into exactly one
        /// MensagemRetorno. Text carrying CODIGO, MENSAGEM or LINHA is cut at fixed offsets. Any
        /// other text is split on '|' into message and correction, with code E99.
        /// </summary>
        private void ConverteListaMensagemRetorno(XmlNodeList listadeerros, out string msgRetorno)
        {
            string codigo = "";
            string mensagem = "";
            string correcao = "";

            if (listadeerros[0].InnerText.Contains("CODIGO") ||
                listadeerros[0].InnerText.Contains("MENSAGEM") ||
                listadeerros[0].InnerText.Contains("LINHA"))
            {
                // The code is the four characters after "CODIGO: ". The message runs from after
                // "MENSAGEM: " up to 9 characters past the start of "LINHA: ", or to the end of
                // the text when there is no "LINHA: ". A missing "CODIGO: " or "MENSAGEM: " makes
                // IndexOf return -1, which shifts those offsets.
                int indexofmsg = listadeerros[0].InnerText.IndexOf("MENSAGEM: ") + 10;
                int indexofmsglinha = listadeerros[0].InnerText.Contains("LINHA: ") ? listadeerros[0].InnerText.IndexOf("LINHA: ") + 9 : listadeerros[0].InnerText.Length;
                codigo = listadeerros[0].InnerText.Substring(listadeerros[0].InnerText.IndexOf("CODIGO: ") + 8, 4);
                mensagem = listadeerros[0].InnerText.Substring(indexofmsg, indexofmsglinha - indexofmsg);

                // correcao is not assigned in this branch before the check, so this branch always
                // sends "Verificar erro no LOG!" as Correcao. E99 and the stock message cover a
                // blank code or message. For example, "CODIGO: 1234 MENSAGEM: X" gives code "1234"
                // and message "X".
                if (codigo.Trim().Equals(""))
                    codigo = "E99";
                if (mensagem.Trim().Equals(""))
                    mensagem = "Não foi retornada mensagem de retorno!";
                if (correcao.Trim().Equals(""))
                    correcao = "Verificar erro no LOG!";
            }
            else
            {
                // Without the markers, the text is expected to be "message|correction". A text
                // with no '|' is all message, with an empty correction.
                string[] split = listadeerros[0].InnerText.Split('|');
                // "A|B" gives Mensagem "A" and Correcao "B"; any pieces after the second are
                // ignored.
                codigo = "E99";
                mensagem = split[0].Trim();
                correcao = split.Length > 1 ? split[1].Trim() : "";
            }

            // The three values go into one element in the fixed order Codigo, Mensagem, Correcao.
            msgRetorno = "<MensagemRetorno>" +
                        "<Codigo>" + codigo + "</Codigo>" +
                        "<Mensagem>" + mensagem + "</Mensagem>" +
                        "<Correcao>" + correcao + "</Correcao>" +
                        "</MensagemRetorno>";
        }
        #endregion Funções auxiliares

        /******** Extras *************/

        private string Transmite(string url, string nome_arquivo)
        {
            // Posts the saved XML file to url as a multipart upload and returns the body text. An
            // exception thrown while building or running the request becomes text starting with
            // "ERRO Transmite(): " followed by the full exception.
            string resposta = "";
            try
            {
                // A new RestClient is made per call, so the certificate callback set below applies
                // only to this call's client.
                var client = new RestClient(url);
                client.RemoteCertificateValidationCallback = ValidaCertificado;
                var request = new RestRequest(Method.POST);
                // The file is read from disk under the form field name "file"; the XML is not sent
                // as the raw request body.
                request.AddFile("file", nome_arquivo);
                IRestResponse response = client.Execute(request);
                // Execute reports HTTP error statuses in the response rather than throwing, so
                // their body text is returned as it is and left for the caller's parse to reject.
                resposta = response.Content;
            }
            catch (Exception e)
            {
                // e.ToString() includes the exception type and stack trace, so this text is never
                // valid XML for the caller's parse.
                resposta = "ERRO Transmite(): " + e.ToString();
            }
            return resposta;
        }

    }
}
