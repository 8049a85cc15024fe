/*
 * Tests drive the plugin through its interface against a local server that answers with a fixed
 * reply body and keeps the request in Pedido. Each test then checks the ABRASF-style XML the
 * plugin returns, and some also check the files it writes. A successful send stores the lot under
 * lotes and the city reply under consultas, in a folder named by the provider CNPJ. The lot query
 * test depends on that ordering, since it sends first and then queries with no server at all.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using nfsecomum;
using nfsetipos;
using plugins;
using Xunit;

// The plugin's jobs, called through IPluginSolucao as the integrator calls them
public class PluginTests
{
    /// <summary>
    /// City reply for an issued NFS-e; the tests expect "NFSe 42" to become number 42, Numero 7 to
    /// feed protocol 7.A, and DataEmissao to become the received or issue date.
    /// </summary>
    const string Emitida = "<RetornoNfse><NumeroNFSe>NFSe 42</NumeroNFSe><Numero>7</Numero><ChaveSeguranca>AB12CD34</ChaveSeguranca><DataEmissao>2026-12-13T11:00:00</DataEmissao></RetornoNfse>";
    /// <summary>
    /// Error messages are looked up in this namespace, while success checks match raw substrings.
    /// </summary>
    static readonly XNamespace Abrasf = "http://www.abrasf.org.br/nfse.xsd";
    readonly IPluginSolucao plugin = new plugin_prefeiturarapida();

    public PluginTests()
    {
        // xUnit creates a new instance for each test, so this call runs before every test.
        Apoio.Trabalho();
    }

    /// <summary>
    /// Sends a lot holding one RPS numbered 7 to the given address and returns whatever the plugin
    /// puts in its ref output.
    /// </summary>
    string Envia(string url)
    {
        string resposta = "";
        plugin.BeltaroEnviarLoteRps(Apoio.Lote(Apoio.Rps("7")), url, null, ref resposta);
        return resposta;
    }

    [Fact]
    public void Versao_Responde6()
    {
        string versao = "";
        plugin.Versao(ref versao);
        Assert.Equal("6", versao);
    }

    [Fact]
    public void RetornaURLs_ProducaoEHomologacao()
    {
        string producao = "", homologacao = "";
        plugin.RetornaURLs(ref producao, ref homologacao);
        Assert.Equal("https://prefeituradeitaborai.online/wsnfse", producao);
        Assert.Equal("https://pmihomologacao.com.br/wsnfse", homologacao);
    }

    [Fact]
    public void OperacoesNaoOferecidas_RespondemNaoImplementada()
    {
        string sincrono = "", nfseRps = "", nfse = "";
        plugin.BeltaroEnviarLoteRpsSincrono(Apoio.Lote(Apoio.Rps("7")), "", null, 1, 0, ref sincrono);
        plugin.BeltaroConsultarNfseRps(new BeltaroConsultarNfseRpsEnvio(), "", null, ref nfseRps);
        plugin.BeltaroConsultarNfse(new BeltaroConsultarNfseEnvio(), "", null, ref nfse);
        // Each unoffered operation still answers with the root element of its own response type,
        // so callers can parse it as usual.
        Assert.Equal("EnviarLoteRpsSincronoResposta", XDocument.Parse(sincrono).Root.Name.LocalName);
        Assert.Equal("ConsultarNfseRpsResposta", XDocument.Parse(nfseRps).Root.Name.LocalName);
        Assert.Equal("ConsultarNfseResposta", XDocument.Parse(nfse).Root.Name.LocalName);
        Assert.Contains("ConsultarNfse não implementada", nfse);
    }

    [Fact]
    public void EnviarLoteRps_DevolveProtocoloESalvaEnvioEResposta()
    {
        using (var servidor = new Servidor(Emitida))
        {
            string resposta = Envia(servidor.Url);
            // Traced from Emitida: NumeroNFSe "NFSe 42" becomes NumeroLote 42, DataEmissao becomes
            // DataRecebimento, and the protocol is 7.A.
            Assert.Contains("<NumeroLote>42</NumeroLote><DataRecebimento>2026-12-13T11:00:00</DataRecebimento><Protocolo>7.A</Protocolo>", resposta);
            Assert.Contains("name=\"file\"", servidor.Pedido);
            Assert.Contains("<RpsNfse", servidor.Pedido);
        }
        // Saved files are named CNPJ.protocol.xml inside a folder named by the CNPJ.
        string nome = Apoio.Cnpj + "\\" + Apoio.Cnpj + ".7.A.xml";
        Assert.Contains("<RpsNfse", File.ReadAllText("lotes\\" + nome));
        Assert.Contains("<ChaveSeguranca>AB12CD34</ChaveSeguranca>", File.ReadAllText("consultas\\" + nome));
    }

    [Fact]
    public void ConsultarLoteRps_LeARespostaDoEnvio()
    {
        using (var servidor = new Servidor(Emitida))
            Envia(servidor.Url);
        // No URL is passed, so the answer can only come from the consultas file saved by the send
        // above.
        var consulta = new BeltaroConsultarLoteRpsEnvio { ConsultarLoteRpsEnvio = new ConsultarLoteRpsEnvio { Prestador = new tcIdentificacaoPrestador { CpfCnpj = Apoio.Doc(Apoio.Cnpj) }, Protocolo = "7.A" } };
        string resposta = "";
        plugin.BeltaroConsultarLoteRps(consulta, "", null, ref resposta);
        // ChaveSeguranca from the city reply comes back as CodigoVerificacao.
        Assert.Contains("<InfNfse><Numero>42</Numero><CodigoVerificacao>AB12CD34</CodigoVerificacao>", resposta);
        Assert.Contains("<IdentificacaoRps><Numero>7</Numero>", resposta);
    }

    [Fact]
    public void CancelarNfse_DevolveNumeroECnpj()
    {
        string resposta = "";
        using (var servidor = new Servidor("<RetornoCancelamento><Numero>42</Numero><Cnpj>" + Apoio.Cnpj + "</Cnpj><DataEmissao>2026-12-13T12:00:00</DataEmissao></RetornoCancelamento>"))
        {
            plugin.BeltaroCancelarNfse(Apoio.Cancelamento("42"), servidor.Url, null, ref resposta);
            Assert.Contains("<CancelaNfse", servidor.Pedido);
        }
        // Number and CNPJ come from the cancellation reply, and its DataEmissao becomes DataHora.
        Assert.Contains("<IdentificacaoNfse><Numero>42</Numero><CpfCnpj><Cnpj>" + Apoio.Cnpj + "</Cnpj></CpfCnpj></IdentificacaoNfse>", resposta);
        Assert.Contains("<DataHora>2026-12-13T12:00:00</DataHora>", resposta);
    }

    [Fact]
    public void EnviarLoteRps_ListaDeErros_UmaMensagemPorCodigo()
    {
        string resposta;
        // The city packs its errors as pipe-separated CODIGO, MENSAGEM and LINHA fields in a
        // single text node.
        using (var servidor = new Servidor("<ListadeErros>CODIGO: 0101 | MENSAGEM: Cnpj do prestador não informado | LINHA: 5 |CODIGO: 0103 | MENSAGEM: ChaveSeguranca inválida | LINHA: 3 |</ListadeErros>"))
            resposta = Envia(servidor.Url);
        var mensagens = XDocument.Parse(resposta).Descendants(Abrasf + "MensagemRetorno").ToList();
        // Two CODIGO groups give two MensagemRetorno elements, in the same order.
        Assert.Equal(new[] { "0101", "0103" }, mensagens.Select(m => (string)m.Element(Abrasf + "Codigo")));
        Assert.Contains("ChaveSeguranca inválida", (string)mensagens[1].Element(Abrasf + "Mensagem"));
        // On an error reply, nothing is written to consultas for this protocol.
        Assert.False(File.Exists("consultas\\" + Apoio.Cnpj + "\\" + Apoio.Cnpj + ".7.A.xml"));
    }

    [Fact]
    public void CancelarNfse_ListaDeErros_PeloConversorAntigo()
    {
        string resposta = "";
        using (var servidor = new Servidor("<ListadeErros>CODIGO: 0104 | MENSAGEM: NFS-e não emitida | LINHA: 9 |</ListadeErros>"))
            plugin.BeltaroCancelarNfse(Apoio.Cancelamento("42"), servidor.Url, null, ref resposta);
        XElement mensagem = XDocument.Parse(resposta).Descendants(Abrasf + "MensagemRetorno").Single();
        Assert.Equal("0104", (string)mensagem.Element(Abrasf + "Codigo"));
        // StartsWith is used because the message may carry more text after the city's wording.
        Assert.StartsWith("NFS-e não emitida", (string)mensagem.Element(Abrasf + "Mensagem"));
        // Correcao holds a fixed text here, not anything taken from the reply.
        Assert.Equal("Verificar erro no LOG!", (string)mensagem.Element(Abrasf + "Correcao"));
    }

    [Fact]
    public void EnviarLoteRps_TomadorSemContato_EnviaSemTelefoneEEmail()
    {
        var rps = Apoio.Rps("7");
        // With Contato set to null, the request must leave out the phone and email fields and must
        // not fail.
        rps.InfDeclaracaoPrestacaoServico.Tomador.Contato = null;
        string resposta = "";
        using (var servidor = new Servidor(Emitida))
        {
            plugin.BeltaroEnviarLoteRps(Apoio.Lote(rps), servidor.Url, null, ref resposta);
            Assert.DoesNotContain("TelefoneContatoTomador", servidor.Pedido);
        }
        Assert.Contains("<Protocolo>7.A</Protocolo>", resposta);
    }

    [Fact]
    public void SemServidor_EnvioECancelamentoRespondemErroE()
    {
        // Nothing listens on a free port, so both calls fail at connection time.
        string url = "http://127.0.0.1:" + Apoio.PortaLivre() + "/wsnfse/";
        string cancelamento = "";
        plugin.BeltaroCancelarNfse(Apoio.Cancelamento("42"), url, null, ref cancelamento);
        Assert.Contains("<MensagemRetorno><Codigo>E</Codigo>", Envia(url));
        Assert.Contains("<CancelarNfseResposta", cancelamento);
        // The cancellation failure is still wrapped in its normal response root and uses code E.
        Assert.Contains("<MensagemRetorno><Codigo>E</Codigo>", cancelamento);
    }
}
