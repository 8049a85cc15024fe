/*
 * Checks how ConverteEnviarLoteRpsEnvio and ConverteCancelarNfseEnvio map ABRASF requests built by
 * Apoio into the city's fields. xUnit runs the constructor before each test, giving it a working
 * directory with only the issuer's chave. A test that needs a setting calls Apoio.Trabalho again
 * before converting. One test calls BeltaroEnviarLoteRps against a port with no server and reads
 * the file the plugin saved under lotes.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using nfse_prefeiturarapida;
using nfse_prefeiturarapida_cancelamento;
using plugins;
using Xunit;

// The rules by which the plugin turns ABRASF requests into the city's layout
public class ConversaoTests
{
    readonly plugin_prefeiturarapida plugin = new plugin_prefeiturarapida();

    public ConversaoTests()
    {
        Apoio.Trabalho();
    }

    static string Sha256(string texto)
    {
        // Produces lowercase hex, the same form as FunGenericas.CriptografaSHA256, so the strings
        // compare equal.
        return Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(texto)));
    }

    RpsNfseListaRpsRps Converte(params nfsetipos.tcDeclaracaoPrestacaoServico[] rps)
    {
        return plugin.ConverteEnviarLoteRpsEnvio(Apoio.Lote(rps)).ListaRps[0];
    }

    RpsNfseListaRpsRps ConverteItens(params nfsecomum.ComplementoServico[] itens)
    {
        var lote = Apoio.Lote(Apoio.Rps("1"));
        // Replaces the lot's default single item (2 × 100) with the given items.
        lote.ComplementoServicos = itens;
        return plugin.ConverteEnviarLoteRpsEnvio(lote).ListaRps[0];
    }

    [Fact]
    public void ChaveSegurancaEProducao()
    {
        var lote = Apoio.Lote(Apoio.Rps("1"));
        RpsNfse homologacao = plugin.ConverteEnviarLoteRpsEnvio(lote);
        // The key is the SHA-256 of Cnpj + Chave + the RPS DataEmissao in "s" format. Ambiente "h"
        // gives Producao "1", and any other value, here "p", gives "2".
        Assert.Equal(Sha256(Apoio.Cnpj + Apoio.Chave + "2026-12-13T10:00:00"), homologacao.ChaveSeguranca);
        Assert.Equal("1", homologacao.Producao);
        lote.Ambiente = "p";
        Assert.Equal("2", plugin.ConverteEnviarLoteRpsEnvio(lote).Producao);
    }

    [Fact]
    public void TipoDeTributacao_DeCadaRps()
    {
        // When the issuer is an optant, a tomador in Itaborai gives "5" and one in 3304557 gives
        // "1". After only the first RPS is set to 2, the test expects "0" on both RPS.
        var lote = Apoio.Lote(Apoio.Rps("1"), Apoio.Rps("2", cidadeTomador: 3304557));
        RpsNfse optante = plugin.ConverteEnviarLoteRpsEnvio(lote);
        Assert.Equal("5", optante.ListaRps[0].IdentificacaoRps.TipoDeTributacao);
        Assert.Equal("1", optante.ListaRps[1].IdentificacaoRps.TipoDeTributacao);
        lote.EnviarLoteRpsEnvio.LoteRps.ListaRps[0].InfDeclaracaoPrestacaoServico.OptanteSimplesNacional = 2;
        Assert.All(plugin.ConverteEnviarLoteRpsEnvio(lote).ListaRps, r => Assert.Equal("0", r.IdentificacaoRps.TipoDeTributacao));
    }

    [Fact]
    public void Servicos_AteCincoItensCortadosEArredondados()
    {
        string longa = new string('x', 200);
        var lote = Apoio.Lote(Apoio.Rps("1"));
        lote.EnviarLoteRpsEnvio.LoteRps.ListaRps[0].InfDeclaracaoPrestacaoServico.Servico.Discriminacao = longa;
        // The fifth item has a 200-character description and a unit value with three decimals, to
        // test cutting and rounding.
        lote.ComplementoServicos = new[] { Apoio.Item(1m, 10m, "um"), Apoio.Item(1m, 10m, "dois"), Apoio.Item(1m, 10m, "tres"), Apoio.Item(1m, 10m, "quatro"), Apoio.Item(3m, 33.333m, longa) };
        RpsNfseListaRpsRps rps = plugin.ConverteEnviarLoteRpsEnvio(lote).ListaRps[0];
        Assert.Equal(new[] { "um", "dois", "tres", "quatro" }, new[] { rps.Servico1.DescritivoDoItem, rps.Servico2.DescritivoDoItem, rps.Servico3.DescritivoDoItem, rps.Servico4.DescritivoDoItem });
        Assert.Equal(longa.Substring(0, 190), rps.Servico5.DescritivoDoItem);
        // 33.333 rounds to "33.33", but the total 3 × 33.333 = 99.999 gives "100.00". So the total
        // comes from the unrounded product.
        Assert.Equal("33.33", rps.Servico5.ValorUnitarioDoItem);
        Assert.Equal("100.00", rps.Servico5.ValorTotalDoItem);
        // Observacoes comes from Discriminacao, cut to 190 characters like the item descriptions.
        Assert.Equal(longa.Substring(0, 190), rps.Observacoes);
    }

    [Fact]
    public void ValidaQuantidadeValorUnitario_QuantidadeLongaViraUmPeloTotal()
    {
        Apoio.Trabalho("ValidaQuantidadeValorUnitario=sim");
        // With the setting on, the whole quantity 2 stays as it is. For 1.5 × 10, the quantity
        // becomes "1" and the unit value becomes the total, "15.00".
        RpsNfseListaRpsRps rps = ConverteItens(Apoio.Item(2m, 10m, "a"), Apoio.Item(1.5m, 10m, "b"));
        Assert.Equal(("2", "10.00"), (rps.Servico1.QuantidadeDoItem, rps.Servico1.ValorUnitarioDoItem));
        Assert.Equal(("1", "15.00"), (rps.Servico2.QuantidadeDoItem, rps.Servico2.ValorUnitarioDoItem));
    }

    [Fact]
    public void LayoutItaborai_SimEmQualquerCaixa()
    {
        Apoio.Trabalho("layoutItaboraiRJ=Sim");
        // "Sim" turns the layout on, so the setting's value is matched ignoring case. Item "0107"
        // becomes "01.07". A Cnpj tomador gets InscricaoMunicipal "0", and a Cpf tomador gets "".
        RpsNfse nfse = plugin.ConverteEnviarLoteRpsEnvio(Apoio.Lote(Apoio.Rps("1"), Apoio.Rps("2", tomador: "12345678909")));
        Assert.Equal("01.07", nfse.ListaRps[0].Informacoes.ItemListaServico);
        Assert.Equal("0", nfse.ListaRps[0].Tomador.InscricaoMunicipal);
        Assert.Equal("", nfse.ListaRps[1].Tomador.InscricaoMunicipal);
    }

    [Fact]
    public void LayoutItaborai_QuantidadesInteirasSemDecimais()
    {
        Apoio.Trabalho("layoutItaboraiRJ=sim");
        // With the layout on, 2.00 and 10 lose their decimals but 1.50 keeps them. The values keep
        // two places: 10 × 5.00 gives "5.00" and "50.00".
        RpsNfseListaRpsRps rps = ConverteItens(Apoio.Item(2.00m, 1m, "a"), Apoio.Item(10m, 5.00m, "b"), Apoio.Item(1.50m, 1m, "c"));
        Assert.Equal(new[] { "2", "10", "1.50" }, new[] { rps.Servico1.QuantidadeDoItem, rps.Servico2.QuantidadeDoItem, rps.Servico3.QuantidadeDoItem });
        Assert.Equal(("5.00", "50.00"), (rps.Servico2.ValorUnitarioDoItem, rps.Servico2.ValorTotalDoItem));
    }

    [Fact]
    public void LayoutItaborai_InscricaoMunicipalVaziaAbertaEFechada()
    {
        // The saved file is named from the issuer CNPJ, the RPS number "1" and the series "A",
        // relative to the current working directory.
        string salvo = "lotes\\" + Apoio.Cnpj + "\\" + Apoio.Cnpj + ".1.A.xml";
        string resposta = "";
        // Nothing listens on this port. The test relies on the lot file being written even though
        // the send gets no answer.
        string url = "http://127.0.0.1:" + Apoio.PortaLivre() + "/wsnfse/";
        plugin.BeltaroEnviarLoteRps(Apoio.Lote(Apoio.Rps("1", tomador: "12345678909")), url, null, ref resposta);
        Assert.Contains("<InscricaoMunicipal />", File.ReadAllText(salvo));
        // Moves to a new directory, so the second read sees only the file from the second send.
        Apoio.Trabalho("layoutItaboraiRJ=sim");
        plugin.BeltaroEnviarLoteRps(Apoio.Lote(Apoio.Rps("1", tomador: "12345678909")), url, null, ref resposta);
        Assert.Contains("<InscricaoMunicipal></InscricaoMunicipal>", File.ReadAllText(salvo));
        Assert.DoesNotContain("<InscricaoMunicipal />", File.ReadAllText(salvo));
    }

    [Fact]
    public void Tomador_TipoPeloCnpjOuCpf()
    {
        RpsNfse nfse = plugin.ConverteEnviarLoteRpsEnvio(Apoio.Lote(Apoio.Rps("1"), Apoio.Rps("2", tomador: "12345678909")));
        // A Cnpj tomador gives Tipo "1" and a Cpf tomador gives "2".
        Assert.Equal("1", nfse.ListaRps[0].Tomador.Tipo);
        Assert.Equal("2", nfse.ListaRps[1].Tomador.Tipo);
    }

    [Theory]
    [InlineData("Avenida Brasil", "AV")]
    [InlineData("Av. 22 de Maio", "AV")]
    [InlineData("Praça da Matriz", "PRACA")]
    [InlineData("Alameda das Flores", "ALAMEDA")]
    [InlineData("Estrada do Contorno", "RUA")]
    public void TipoLogradouro_PelaRua(string rua, string tipo)
    {
        var rps = Apoio.Rps("1");
        rps.InfDeclaracaoPrestacaoServico.Tomador.Endereco.Endereco = rua;
        // The type comes from the start of the street name. "Avenida" and "Av." give AV, and names
        // with no known prefix fall back to RUA.
        Assert.Equal(tipo, Converte(rps).Endereco.TipoLogradouro);
    }

    [Fact]
    public void ComplementoEndereco_DoConfiguradorSubstituiODoTomador()
    {
        Assert.Equal("Loja 2", Converte(Apoio.Rps("1")).Endereco.Complemento);
        // With complementoEndereco set, that value replaces the tomador's own complement "Loja 2".
        Apoio.Trabalho("complementoEndereco=Sala 301");
        Assert.Equal("Sala 301", Converte(Apoio.Rps("1")).Endereco.Complemento);
    }

    [Fact]
    public void ResponsavelELocalDoRecolhimento()
    {
        var retido = Apoio.Rps("1", cidadeTomador: 3304557);
        // IssRetido 1 marks this RPS's tax as withheld. The second RPS keeps the default 2.
        retido.InfDeclaracaoPrestacaoServico.Servico.IssRetido = 1;
        RpsNfse nfse = plugin.ConverteEnviarLoteRpsEnvio(Apoio.Lote(retido, Apoio.Rps("2", cidadeTomador: 3304557)));
        // When withheld, the responsible party is "1" and the place is the tomador's city. When
        // not withheld, the test expects "2" and the service's city 3301900, even though the
        // tomador is elsewhere.
        Assert.Equal(("1", "3304557"), (nfse.ListaRps[0].Informacoes.ResponsavelRecolhimento, nfse.ListaRps[0].IdentificacaoRps.LocalDoRecolhimento));
        Assert.Equal(("2", "3301900"), (nfse.ListaRps[1].Informacoes.ResponsavelRecolhimento, nfse.ListaRps[1].IdentificacaoRps.LocalDoRecolhimento));
    }

    [Fact]
    public void Cancelamento_ChaveDaDataEnviada()
    {
        CancelaNfse cancela = plugin.ConverteCancelarNfseEnvio(Apoio.Cancelamento("42"));
        // The key uses the DataEmissao that the conversion itself put in Prestador, so the test
        // reads that date back rather than fixing one.
        Assert.Equal(Sha256(Apoio.Cnpj + Apoio.Chave + cancela.Prestador.DataEmissao), cancela.ChaveSeguranca);
        // The NFS-e number fills both Id and Nfse.Numero, and Ambiente "h" gives Producao "1".
        Assert.Equal(("42", "42", "1"), (cancela.Id, cancela.Nfse.Numero, cancela.Producao));
    }
}
