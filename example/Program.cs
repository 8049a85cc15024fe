// The integrator's part and no more: it creates the plugin as an IPluginSolucao, loads the request
// file into the matching envelope class, calls the operation and prints what the plugin answers.
// Usage: dotnet run --project example -- <operation> [request.xml] [url]
using System;
using System.IO;
using System.Xml.Serialization;
using nfsecomum;
using plugins;

class Program
{
    static int Main(string[] args)
    {
        IPluginSolucao plugin = new plugin_prefeiturarapida();
        // With no arguments the operation is "", which reaches the default branch, prints the
        // usage line and returns 2.
        string operacao = args.Length > 0 ? args[0] : "";
        // The url is the third argument. Without it the plugin receives "" as the address.
        string url = args.Length > 2 ? args[2] : "";
        string resposta = "";
        switch (operacao)
        {
            case "Versao":
                plugin.Versao(ref resposta);
                break;
            case "RetornaURLs":
                string homologacao = "";
                plugin.RetornaURLs(ref resposta, ref homologacao);
                // RetornaURLs fills both refs, and the two values are joined into one two-line
                // text so a single WriteLine prints them.
                resposta = "producao: " + resposta + Environment.NewLine + "homologacao: " + homologacao;
                break;
            case "EnviarLoteRps":
                // Every web-service operation gets null for the certificate and reads its request
                // envelope from args[1] through Le.
                plugin.BeltaroEnviarLoteRps(Le<BeltaroEnviarLoteRpsEnvio>(args), url, null, ref resposta);
                break;
            case "EnviarLoteRpsSincrono":
                // The synchronous send also gets fixed values for the int parameters: 1 for
                // tentativas and 0 for intervalo.
                plugin.BeltaroEnviarLoteRpsSincrono(Le<BeltaroEnviarLoteRpsEnvio>(args), url, null, 1, 0, ref resposta);
                break;
            case "ConsultarLoteRps":
                plugin.BeltaroConsultarLoteRps(Le<BeltaroConsultarLoteRpsEnvio>(args), url, null, ref resposta);
                break;
            case "ConsultarNfseRps":
                plugin.BeltaroConsultarNfseRps(Le<BeltaroConsultarNfseRpsEnvio>(args), url, null, ref resposta);
                break;
            case "ConsultarNfse":
                plugin.BeltaroConsultarNfse(Le<BeltaroConsultarNfseEnvio>(args), url, null, ref resposta);
                break;
            case "CancelarNfse":
                plugin.BeltaroCancelarNfse(Le<BeltaroCancelarNfseEnvio>(args), url, null, ref resposta);
                break;
            default:
                Console.Error.WriteLine("uso: <Versao|RetornaURLs|EnviarLoteRps|EnviarLoteRpsSincrono|ConsultarLoteRps|ConsultarNfseRps|ConsultarNfse|CancelarNfse> [request.xml] [url]");
                return 2;
        }
        // Prints whatever the plugin left in resposta, which is "" if it set nothing.
        Console.WriteLine(resposta);
        return 0;
    }

    // The request file, when one is given
    static T Le<T>(string[] args) where T : new()
    {
        // Without a request path the plugin gets a freshly constructed envelope whose members keep
        // their defaults.
        if (args.Length < 2)
            return new T();
        // A missing file makes File.OpenRead throw, and XML that does not match T makes
        // Deserialize throw. Neither is caught, so Main ends with that exception.
        using (FileStream arquivo = File.OpenRead(args[1]))
            return (T)new XmlSerializer(typeof(T)).Deserialize(arquivo);
    }
}
