/*
 * Shared fixtures for the plugin tests: a fresh working directory with configurador.ini, ABRASF
 * request objects, and a local HTTP server with a fixed reply. A test calls Trabalho before
 * converting, so the plugin reads the issuer's settings from that directory. It then builds a lot
 * with Lote, Rps and Item, or a cancellation with Cancelamento. Since the working directory
 * belongs to the whole process, the assembly attribute runs the tests one at a time. Servidor
 * binds a port found by PortaLivre and keeps the body of the latest request.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using nfsecomum;
using nfsetipos;
using Xunit;

// The plugin works in the process's working directory, which each test sets
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Apoio
{
    /// <summary>
    /// Has 14 digits, so Doc marks it as Cnpj. It is also the section name that Trabalho writes
    /// into configurador.ini.
    /// </summary>
    public const string Cnpj = "11222333000181";
    public const string Chave = "chave-de-teste";
    /// <summary>
    /// The default city for the service and for the tomador. Tests pass another code, such as
    /// 3304557, to get a tomador outside it.
    /// </summary>
    public const int Itaborai = 3301900;

    // A new working directory, holding configurador.ini for the issuer with these settings
    public static void Trabalho(params string[] configuracoes)
    {
        // The GUID name gives each call an empty directory, so no configurador.ini or lotes folder
        // is left over from an earlier test.
        string dir = Path.Combine(Path.GetTempPath(), "plugin-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        // Writes the section [Cnpj] with chave first. Extra settings such as
        // "layoutItaboraiRJ=sim" follow in the same section.
        File.WriteAllLines(Path.Combine(dir, "configurador.ini"), new[] { "[" + Cnpj + "]", "chave=" + Chave }.Concat(configuracoes));
        // Process-wide. The configurador.ini and lotes paths used by the plugin and FunGenericas
        // are relative, so they resolve here.
        Directory.SetCurrentDirectory(dir);
    }

    public static tcCpfCnpj Doc(string numero)
    {
        // More than 11 characters gives Cnpj, and 11 or fewer gives Cpf. For example,
        // "44555666000199" (14) is a Cnpj and "12345678909" (11) is a Cpf.
        return new tcCpfCnpj { Item = numero, ItemElementName = numero.Length > 11 ? ItemChoiceType.Cnpj : ItemChoiceType.Cpf };
    }

    // An RPS of a Simples optant, serie A, its service in Itaboraí
    public static tcDeclaracaoPrestacaoServico Rps(string numero, int cidadeTomador = Itaborai, string tomador = "44555666000199")
    {
        // DataEmissao 2026-12-13T10:00:00 enters the expected ChaveSeguranca in ConversaoTests.
        // OptanteSimplesNacional 1 and IssRetido 2 set the default tax case.
        return new tcDeclaracaoPrestacaoServico
        {
            InfDeclaracaoPrestacaoServico = new tcInfDeclaracaoPrestacaoServico
            {
                Rps = new tcInfRps { IdentificacaoRps = new tcIdentificacaoRps { Numero = numero, Serie = "A" }, DataEmissao = new DateTime(2026, 12, 13, 10, 0, 0) },
                Competencia = new DateTime(2026, 12, 13),
                OptanteSimplesNacional = 1,
                IncentivoFiscal = 2,
                Servico = new tcDadosServico
                {
                    Valores = new tcValoresDeclaracaoServico { ValorServicos = 250m, Aliquota = 5m, ValorIss = 12.5m },
                    IssRetido = 2,
                    ItemListaServico = "0107",
                    Discriminacao = "Suporte técnico",
                    CodigoMunicipio = Itaborai,
                },
                Tomador = new tcDadosTomador
                {
                    IdentificacaoTomador = new tcIdentificacaoTomador { CpfCnpj = Doc(tomador) },
                    RazaoSocial = "Tomador Exemplo",
                    Endereco = new tcEndereco { Endereco = "Rua Um", Numero = "10", Complemento = "Loja 2", Bairro = "Centro", CodigoMunicipio = cidadeTomador, Uf = "RJ", Cep = "24800000" },
                    Contato = new tcContato { Telefone = "2126450000", Email = "tomador@exemplo.com.br" },
                },
            },
        };
    }

    public static BeltaroEnviarLoteRpsEnvio Lote(params tcDeclaracaoPrestacaoServico[] rps)
    {
        // QuantidadeRps follows the number of RPS passed in. Ambiente "h" and the single 2 × 100
        // item are defaults that tests overwrite when needed.
        return new BeltaroEnviarLoteRpsEnvio
        {
            Ambiente = "h",
            EnviarLoteRpsEnvio = new EnviarLoteRpsEnvio { LoteRps = new tcLoteRps { Id = "lote1", versao = "2.00", CpfCnpj = Doc(Cnpj), InscricaoMunicipal = "12345", QuantidadeRps = rps.Length, ListaRps = rps } },
            ComplementoServicos = new[] { Item(2m, 100m, "Instalação") },
        };
    }

    public static ComplementoServico Item(decimal quantidade, decimal valorUnitario, string descricao)
    {
        // Only Discriminacao is set in the item's service. Its values stay zero.
        return new ComplementoServico { Quantidade = quantidade, ValorUnitario = valorUnitario, Servico = new tcDadosServico { Discriminacao = descricao } };
    }

    public static BeltaroCancelarNfseEnvio Cancelamento(string numero)
    {
        var identificacao = new tcIdentificacaoNfse { Numero = numero, CpfCnpj = Doc(Cnpj) };
        // The issuer CNPJ in the request is Apoio.Cnpj, so the chave in configurador.ini is found
        // for it.
        return new BeltaroCancelarNfseEnvio { Ambiente = "h", CancelarNfseEnvio = new CancelarNfseEnvio { Pedido = new tcPedidoCancelamento { InfPedidoCancelamento = new tcInfPedidoCancelamento { IdentificacaoNfse = identificacao } } } };
    }

    public static int PortaLivre()
    {
        // Port 0 lets the system pick a free port. The listener is stopped so the caller can bind
        // that port or use it as an address where nothing listens.
        var ouvinte = new TcpListener(IPAddress.Loopback, 0);
        ouvinte.Start();
        int porta = ((IPEndPoint)ouvinte.LocalEndpoint).Port;
        ouvinte.Stop();
        return porta;
    }
}

// An HTTP server on 127.0.0.1 that answers each request with the reply that the test sets, in
// UTF-8 with a byte-order mark, and keeps the last request's body
sealed class Servidor : IDisposable
{
    readonly HttpListener ouvinte = new HttpListener();
    public string Url { get; }
    public string Pedido { get; private set; }

    public Servidor(string resposta)
    {
        // The trailing slash is required for an HttpListener prefix.
        Url = "http://127.0.0.1:" + Apoio.PortaLivre() + "/wsnfse/";
        ouvinte.Prefixes.Add(Url);
        ouvinte.Start();
        Task.Run(() =>
        {
            while (ouvinte.IsListening)
            {
                // Blocks until the next request arrives. Each request is answered in turn on this
                // one background task.
                HttpListenerContext contexto = ouvinte.GetContext();
                // Overwritten by every request, so only the latest body is kept.
                Pedido = new StreamReader(contexto.Request.InputStream).ReadToEnd();
                // The UTF-8 byte-order mark goes before every reply, as the class comment says.
                byte[] corpo = Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes(resposta)).ToArray();
                contexto.Response.OutputStream.Write(corpo, 0, corpo.Length);
                contexto.Response.Close();
            }
        });
    }

    public void Dispose()
    {
        // Closing stops IsListening, which ends the loop once GetContext returns.
        ouvinte.Close();
    }
}
