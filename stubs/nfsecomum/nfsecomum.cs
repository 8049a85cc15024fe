// Stand-in for the integrator's library (nfsecomum): only the members that the plugin uses.
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using nfsetipos;

namespace nfsecomum
{
    public interface IPluginSolucao
    {
        void Versao(ref string versao);
        void RetornaURLs(ref string producao, ref string homologacao);
        void BeltaroEnviarLoteRps(BeltaroEnviarLoteRpsEnvio envio, string url, X509Certificate2 certificado, ref string resposta);
        void BeltaroEnviarLoteRpsSincrono(BeltaroEnviarLoteRpsEnvio envio, string url, X509Certificate2 certificado, int tentativas, int intervalo, ref string resposta);
        void BeltaroConsultarLoteRps(BeltaroConsultarLoteRpsEnvio envio, string url, X509Certificate2 certificado, ref string resposta);
        void BeltaroConsultarNfseRps(BeltaroConsultarNfseRpsEnvio envio, string url, X509Certificate2 certificado, ref string resposta);
        void BeltaroConsultarNfse(BeltaroConsultarNfseEnvio envio, string url, X509Certificate2 certificado, ref string resposta);
        void BeltaroCancelarNfse(BeltaroCancelarNfseEnvio envio, string url, X509Certificate2 certificado, ref string resposta);
    }

    public class BeltaroEnviarLoteRpsEnvio
    {
        // "h" for homologação, anything else for produção
        public string Ambiente { get; set; }
        public EnviarLoteRpsEnvio EnviarLoteRpsEnvio { get; set; }
        public ComplementoServico[] ComplementoServicos { get; set; }
    }

    // One service item of the batch
    public class ComplementoServico
    {
        public decimal Quantidade { get; set; }
        public decimal ValorUnitario { get; set; }
        public tcDadosServico Servico { get; set; }
    }

    public class BeltaroConsultarLoteRpsEnvio
    {
        public ConsultarLoteRpsEnvio ConsultarLoteRpsEnvio { get; set; }
    }

    public class BeltaroCancelarNfseEnvio
    {
        public string Ambiente { get; set; }
        public CancelarNfseEnvio CancelarNfseEnvio { get; set; }
    }

    public class BeltaroConsultarNfseRpsEnvio
    {
    }

    public class BeltaroConsultarNfseEnvio
    {
    }

    public static class Log
    {
        public static void WriteLine(string linha)
        {
            File.AppendAllText("integrador.log", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + linha + Environment.NewLine);
        }
    }

    public static class Rotinas
    {
        public static string OperacaoNaoImplementada(string operacao)
        {
            return "<?xml version=\"1.0\" encoding=\"iso-8859-1\"?><" + operacao + "Resposta xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns=\"http://www.abrasf.org.br/nfse.xsd\">" +
                "<ListaMensagemRetorno><MensagemRetorno><Codigo>E</Codigo>" +
                "<Mensagem>Operação " + operacao + " não implementada para este município</Mensagem>" +
                "<Correcao>Utilize as operações oferecidas pelo município</Correcao>" +
                "</MensagemRetorno></ListaMensagemRetorno></" + operacao + "Resposta>";
        }
    }
}
