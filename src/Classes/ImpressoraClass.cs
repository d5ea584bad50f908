/*
 * Builds the list of locally installed printers for a client and marks the ones that already have
 * a print folder under that client's remote-session directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;

namespace VRemote_Client.Classes
{
    public class ImpressoraClass
    {
        public string Nome { get; set; }       
        public string ImprimirEm { get; set; }
        public bool Selecionada { get; set; }
        public string TipoPapel { get; set; }

        public bool IsShared { get; set; }

        /// <summary>
        /// Appends to and returns the same list it is given, and the marking pass also covers
        /// entries that were in the list before the call.
        /// </summary>
        public List<ImpressoraClass> Popular(List<ImpressoraClass> lImpressora, string cliente)
        {
            var impressorasInstaladas = System.Drawing.Printing.PrinterSettings.InstalledPrinters;
            using var server = new System.Printing.PrintServer();

            foreach (var imp in impressorasInstaladas)
            {
                var newImp = new ImpressoraClass()
                {
                    Selecionada = false,
                    ImprimirEm = imp.ToString(),
                    TipoPapel = "A4",                    
                    IsShared = imp.ToString().Contains("\\")
                };

                if (newImp.IsShared)
                {
                    // A shared name such as \\srv\laser loses its leading backslashes and splits
                    // into srv and laser, giving the name "laser em srv". When there is no second
                    // part, Nome stays null.
                    string[] parts = imp.ToString().TrimStart('\\').Split('\\');
                    // Verify if the string contains a backslash
                    if (parts.Length > 1)
                    {
                        // Get the substring after the backslash
                        newImp.Nome = parts[1] + " em " + parts[0];
                    }
                }
                else
                {
                    newImp.Nome = imp.ToString();
                }

                lImpressora.Add(newImp);
            }

            foreach (var item in lImpressora)
            {
                // A null Nome concatenates as empty, so the check then falls on the impressos
                // folder itself.
                if (Directory.Exists(@"C:\AlraVik\Sessões Remotas\" + cliente + @"\impressos\" + item.Nome))
                {                   
                    item.Selecionada = true;                    
                }
            }

            return lImpressora;
        }
    }
}
