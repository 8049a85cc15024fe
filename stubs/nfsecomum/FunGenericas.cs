// Stand-in for the integrator's library (Funcoes): the issuer's settings, read from
// configurador.ini in the working directory, and the SHA-256 of the security key.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Funcoes
{
    public static class FunGenericas
    {
        const string CONFIGURADOR = "configurador.ini";

        public static string BuscaChaveConfigurador(string cnpj)
        {
            return BuscaComplementosConfigurador(cnpj, "chave");
        }

        // The value of "nome=valor" in the section [cnpj]; "" when the file, section or setting is missing
        public static string BuscaComplementosConfigurador(string cnpj, string nome)
        {
            if (!File.Exists(CONFIGURADOR))
                return "";

            bool naSecao = false;
            foreach (string linha in File.ReadAllLines(CONFIGURADOR))
            {
                string texto = linha.Trim();
                if (texto.StartsWith("[") && texto.EndsWith("]"))
                {
                    naSecao = texto.Substring(1, texto.Length - 2).Trim() == cnpj;
                }
                else if (naSecao && texto.Contains("="))
                {
                    int igual = texto.IndexOf('=');
                    if (texto.Substring(0, igual).Trim().Equals(nome, StringComparison.OrdinalIgnoreCase))
                        return texto.Substring(igual + 1).Trim();
                }
            }
            return "";
        }

        public static string CriptografaSHA256(string texto)
        {
            using (SHA256 sha = SHA256.Create())
            {
                StringBuilder hex = new StringBuilder();
                foreach (byte b in sha.ComputeHash(Encoding.UTF8.GetBytes(texto)))
                    hex.Append(b.ToString("x2"));
                return hex.ToString();
            }
        }
    }
}
