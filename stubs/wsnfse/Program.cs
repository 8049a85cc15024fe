// Stand-in for the city of Itaboraí's NFS-e web service (wsnfse). It takes a POST with the
// multipart field "file", checks the RpsNfse or CancelaNfse in it against the issuer's chave in
// configurador.ini (working directory), and answers RetornoNfse, the cancellation or ListadeErros.
using System.Collections.Concurrent;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Funcoes;

var app = WebApplication.CreateBuilder(args).Build();
int ultimaNfse = 0;
var emitidas = new ConcurrentDictionary<string, bool>();

app.MapPost("/wsnfse", async (HttpContext contexto) =>
{
    var arquivo = (await contexto.Request.ReadFormAsync()).Files["file"];
    XElement resposta = null;
    try
    {
        if (arquivo != null)
            resposta = Responde(XDocument.Load(arquivo.OpenReadStream(), LoadOptions.SetLineInfo).Root);
    }
    catch (XmlException)
    {
    }
    resposta ??= new XElement("ListadeErros", "CODIGO: 0100 | MENSAGEM: Arquivo XML não enviado no campo file ou ilegível | LINHA: 0 |");
    byte[] corpo = Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes(resposta.ToString(SaveOptions.DisableFormatting))).ToArray();
    return Results.Bytes(corpo, "text/xml; charset=utf-8");
});

app.Run();

XElement Responde(XElement raiz)
{
    var erros = new List<string>();
    XElement prestador = raiz.Element("Prestador");
    string cnpj = (string)prestador?.Element("Cnpj") ?? "";
    string data = (string)prestador?.Element("DataEmissao") ?? "";
    if (cnpj == "")
        erros.Add(Erro("0101", "Cnpj do prestador não informado", prestador ?? raiz));
    string chave = FunGenericas.BuscaChaveConfigurador(cnpj);
    XElement chaveSeguranca = raiz.Element("ChaveSeguranca");
    if (chave == "" || (string)chaveSeguranca != FunGenericas.CriptografaSHA256(cnpj + chave + data))
        erros.Add(Erro("0103", "ChaveSeguranca inválida para o prestador", chaveSeguranca ?? raiz));
    string agora = DateTime.Now.ToString("s");

    if (raiz.Name == "RpsNfse")
    {
        var listaRps = raiz.Element("ListaRps")?.Elements("Rps").ToList() ?? new List<XElement>();
        if (listaRps.Count == 0)
            erros.Add(Erro("0102", "Nenhum RPS informado", raiz));
        foreach (XElement rps in listaRps.Where(r => string.IsNullOrEmpty((string)r.Element("IdentificacaoRps")?.Element("Numero"))))
            erros.Add(Erro("0102", "Numero do RPS não informado", rps));
        if (erros.Count == 0)
        {
            int numero = Interlocked.Increment(ref ultimaNfse);
            emitidas[cnpj + "/" + numero] = true;
            return new XElement("RetornoNfse",
                new XElement("NumeroNFSe", numero),
                new XElement("Numero", (string)listaRps[0].Element("IdentificacaoRps").Element("Numero")),
                new XElement("ChaveSeguranca", FunGenericas.CriptografaSHA256(cnpj + numero + agora).Substring(0, 8).ToUpper()),
                new XElement("DataEmissao", agora));
        }
    }
    else if (raiz.Name == "CancelaNfse")
    {
        string numero = (string)raiz.Element("Nfse")?.Element("Numero");
        if (erros.Count == 0 && !emitidas.TryRemove(cnpj + "/" + numero, out _))
            erros.Add(Erro("0104", "NFS-e " + numero + " não emitida para o prestador ou já cancelada", raiz.Element("Nfse") ?? raiz));
        if (erros.Count == 0)
            return new XElement("RetornoCancelamento", new XElement("Numero", numero), new XElement("Cnpj", cnpj), new XElement("DataEmissao", agora));
    }
    else
    {
        erros.Add(Erro("0100", "Documento " + raiz.Name + " não reconhecido", raiz));
    }
    return new XElement("ListadeErros", string.Concat(erros));
}

string Erro(string codigo, string mensagem, XElement onde)
{
    return "CODIGO: " + codigo + " | MENSAGEM: " + mensagem + " | LINHA: " + ((IXmlLineInfo)onde).LineNumber + " |";
}
