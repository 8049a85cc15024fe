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
    readonly IPluginSolucao plugin = new plugin_prefeiturarapida();

    public PluginTests()
    {
        Apoio.Trabalho();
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
        Assert.Equal("EnviarLoteRpsSincronoResposta", XDocument.Parse(sincrono).Root.Name.LocalName);
        Assert.Equal("ConsultarNfseRpsResposta", XDocument.Parse(nfseRps).Root.Name.LocalName);
        Assert.Equal("ConsultarNfseResposta", XDocument.Parse(nfse).Root.Name.LocalName);
        Assert.Contains("ConsultarNfse não implementada", nfse);
    }
}
