/*
 * Starts the client by running the Config setup calls and then checking a stored, encrypted token
 * against the API. Depending on the answer, it shows the login window, the main window, or
 * launches a session directly. With four command-line arguments it takes the product and the
 * client from them and calls AbrirRDP. AbrirRDP either opens the printer selection window, or
 * builds the RDP file through CriarRDP, starts it, and loops forever printing the PDFs that appear
 * in the fila folder of each selected printer. The print loop uses GetNumPaginasPDF,
 * DeletarNovaPagina and PrintPDF, and moves each handled file into an old or erro folder. The
 * static members hold state that the startup path, AbrirRDP and CriarRDP share.
 */
using Newtonsoft.Json;
using PdfiumViewer;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using VRemote_Client.Classes;
using VRemote_Client.Windows;
using PrintController = System.Drawing.Printing.PrintController;
using Size = System.Drawing.Size;

namespace VRemote_Client
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Shared API client. OnStartup sets its bearer header, so the later requests in CriarRDP
        /// reuse that authorization.
        /// </summary>
        public static System.Net.Http.HttpClient HttpClientInstance { get; set; }
        public static System.Net.Http.HttpClient ElasticClient { get; set; }
        /// <summary>
        /// Filled by CriarRDP only while it is null, then reused on later calls.
        /// </summary>
        public static Acesso AcessoInfo { get; set; }
        /// <summary>
        /// Info.Cpu is read right after the Config calls, both as the decryption key and in the
        /// request path.
        /// </summary>
        public static Info Info { get; set; }

        /// <summary>
        /// Replaced by the result of ImpressoraClass.Popular in AbrirRDP. The print loop iterates
        /// it, and the selection window receives it.
        /// </summary>
        public static List<ImpressoraClass> impressoraLista = new List<ImpressoraClass>();
        /// <summary>
        /// Encrypted token file. It is deleted on a 401 or on a CryptographicException, so the next
        /// start shows the login window.
        /// </summary>
        internal static readonly string pathOnlineToken = @"C:\AlraVik\Sessões Remotas\auth.txt";

        /// <summary>
        /// The Config calls run before the try block, so an exception from them is not handled by
        /// the catch blocks here.
        /// </summary>
        protected override async void OnStartup(StartupEventArgs eArgs)
        {
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-us");
            base.OnStartup(eArgs);
            Config.ConfigHTTP();
            Config.KillProcess();
            Config.ConfigElastic();
            try
            {
                if (File.Exists(pathOnlineToken))
                {
                    // Info.Cpu is the key. A CryptographicException from this call deletes the
                    // token file in the handler below.
                    var auth = HelperClass.DecryptFile(pathOnlineToken, Info.Cpu);
                    // Only the first line of the decrypted text is used as the bearer token.
                    var token = auth.Split('\n')[0];
                    HttpClientInstance.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                    // The token is checked by requesting the access record for this machine.
                    var response = await HttpClientInstance.GetAsync($"acessos/{Info.Cpu}");
                    if (response.IsSuccessStatusCode)
                    {
                        Config.RodarConfiguracoes();
                        await Config.UpdateClient(HelperClass.DecodeJwtPayload(token));
                        // With exactly four arguments, only indices 1 and 3 are read. Any other
                        // count opens the main window.
                        if (eArgs.Args.Length == 4)
                        {
                            Info.Produto = eArgs.Args[1];
                            Info.Cliente = eArgs.Args[3];
                            // On this path Info.Token holds the whole decrypted text, while the
                            // other branch stores only the first line. CriarRDP passes Info.Token
                            // to DecodeJwtPayload.
                            Info.Token = auth;
                            AbrirRDP();
                        }
                        else
                        {
                            Info.Token = token;
                            MainWindow cMain = new();
                            cMain.Show();
                        }
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    {
                        File.Delete(pathOnlineToken);
                        // The login window gets true when the program was not started with four
                        // arguments.
                        LoginWindow cLogin = new(eArgs.Args.Length != 4);
                        cLogin.Show();
                    }
                    else
                    {
                        MessageBox.Show($"Erro no login:\n{await response.Content.ReadAsStringAsync()}", "Erro, contate o suporte", MessageBoxButton.OK, MessageBoxImage.Error);
                        // Any status other than success or 401 shows the response body and shuts
                        // the application down.
                        Current.Shutdown();
                    }
                }
                else
                {
                    LoginWindow cLogin = new(true);
                    cLogin.Show();
                }
            }
            catch (CryptographicException)
            {
                File.Delete(pathOnlineToken);
                // Answering No opens no window from this handler.
                if (MessageBox.Show("Token não correspondente", "Refaça o login", MessageBoxButton.YesNo, MessageBoxImage.Error) == MessageBoxResult.Yes)
                {
                    LoginWindow cLogin = new(true);
                    cLogin.Show();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Erro ao abrir atalho:\n" + ex.Message, "Erro, contate o suporte", MessageBoxButton.OK, MessageBoxImage.Error);
                Config.SendLog("Erro ao abrir atalho", ex);
                Current.Shutdown();
            }
        }

        /// <summary>
        /// async void, so OnStartup does not wait for it.
        /// </summary>
        private static async void AbrirRDP()
        {
            ImpressoraClass impressoraClass = new();
            // Popular receives the current list and the client, and its result replaces the static
            // list.
            impressoraLista = impressoraClass.Popular(impressoraLista, Info.Cliente);
            // The "configprinter" product opens the printer selection window instead of a session.
            // An empty client name returns without opening anything.
            if (Info.Produto == "configprinter")
            {
                if (Info.Cliente == "")
                {
                    return;
                }
                ImpressorasWindow window = new(Info.Cliente, impressoraLista);
                window.Show();
            }
            else
            {
                // The continuation leaves the UI thread, so the endless polling loop below does not
                // block it.
                if (await CriarRDP().ConfigureAwait(false))
                {
                    // The internet check runs on its own thread, started before the RDP file is
                    // opened.
                    Thread t = new(HelperClass.VerificarInternet);
                    t.Start();
                    // Opens the .rdp file that CriarRDP has just written for this client and
                    // product.
                    Process.Start(@"C:\AlraVik\Sessões Remotas\" + Info.Cliente + "\\" + Info.Produto + ".rdp");
                    // Never exits. Each pass walks the whole printer list, and Thread.Sleep(500)
                    // runs after each entry, selected or not, so three printers make a full pass
                    // sleep 1.5 seconds.
                    while (true)
                    {
                        foreach (ImpressoraClass impressora in impressoraLista)
                        {
                            if (impressora.Selecionada)
                            {
                                // Fixed paper name. PrintPDF looks it up among the printer's paper
                                // sizes.
                                string impressoraPapel = "A4";
                                try
                                {
                                    // The path ends with a backslash, so "processado_" plus the
                                    // file name is appended directly.
                                    string path = @"C:\AlraVik\Sessões Remotas\" + Info.Cliente + @"\impressos\" + impressora.Nome + @"\fila\";
                                    DirectoryInfo d = new(path);
                                    // If fila is missing, GetFiles throws and the outer catch
                                    // moves on to the next printer.
                                    foreach (var file in d.GetFiles("*.pdf"))
                                    {
                                        try
                                        {
                                            // Age is measured from the last write time. A file
                                            // last written 11 minutes ago moves to erro, while one
                                            // written 9 minutes ago is processed.
                                            if (file.LastWriteTime.AddMinutes(10) < DateTime.Now)
                                            {
                                                if (!Directory.Exists(@"C:\AlraVik\Sessões Remotas\" + Info.Cliente + @"\impressos\" + impressora.Nome + @"\erro\"))
                                                {
                                                    Directory.CreateDirectory(@"C:\AlraVik\Sessões Remotas\" + Info.Cliente + @"\impressos\" + impressora.Nome + @"\erro\");
                                                }
                                                // An older file of the same name in erro is removed
                                                // first, since the move fails when the target
                                                // already exists.
                                                if (File.Exists(@"C:\AlraVik\Sessões Remotas\" + Info.Cliente + @"\impressos\" + impressora.Nome + @"\erro\" + file.Name))
                                                {
                                                    File.Delete(@"C:\AlraVik\Sessões Remotas\" + Info.Cliente + @"\impressos\" + impressora.Nome + @"\erro\" + file.Name);
                                                }
                                                Directory.Move(file.FullName, @"C:\AlraVik\Sessões Remotas\" + Info.Cliente + @"\impressos\" + impressora.Nome + @"\erro\" + file.Name); //Move arquivos com mais de 10min para a pasta erro
                                            }
                                            else
                                            {
                                                // A file whose name already contains "processado"
                                                // skips trimming and is printed as it is.
                                                if (!file.Name.Contains("processado"))
                                                {

                                                    // With N > 1 pages, the page range passed is just
                                                    // "N", so only the last page is dropped. For
                                                    // example, 3 pages keep 1 and 2. The trimmed copy
                                                    // gets the "processado_" prefix and the source file
                                                    // is deleted. One page, or a count of 0, is printed
                                                    // whole under the same prefix.
                                                    int numPaginas = GetNumPaginasPDF(file.FullName);
                                                    if (numPaginas > 1)
                                                    {
                                                        DeletarNovaPagina(numPaginas.ToString(), file.FullName, path + "processado_" + file.Name);
                                                    }
                                                    else
                                                    {
                                                        File.Move(file.FullName, path + "processado_" + file.Name);
                                                    }
                                                    // The bool returned by PrintPDF is not checked, so
                                                    // the file moves to old whether or not printing
                                                    // succeeded.
                                                    PrintPDF(impressora.ImprimirEm, impressoraPapel, path + "processado_" + file.Name, 1);
                                                    // A previous copy with the same name in old is
                                                    // removed so that the move can succeed.
                                                    if (File.Exists(@"C:\AlraVik\Sessões Remotas\" + Info.Cliente + @"\impressos\" + impressora.Nome + @"\old\processado_" + file.Name))
                                                    {
                                                        File.Delete(@"C:\AlraVik\Sessões Remotas\" + Info.Cliente + @"\impressos\" + impressora.Nome + @"\old\processado_" + file.Name);
                                                    }
                                                    Directory.Move(path + "processado_" + file.Name, @"C:\AlraVik\Sessões Remotas\" + Info.Cliente + @"\impressos\" + impressora.Nome + @"\old\processado_" +  file.Name);
                                                }
                                                else
                                                {
                                                    PrintPDF(impressora.ImprimirEm, impressoraPapel, file.FullName, 1);
                                                    if (File.Exists(@"C:\AlraVik\Sessões Remotas\" + Info.Cliente + @"\impressos\" + impressora.Nome + @"\old\" + file.Name))
                                                    {
                                                        File.Delete(@"C:\AlraVik\Sessões Remotas\" + Info.Cliente + @"\impressos\" + impressora.Nome + @"\old\" + file.Name);
                                                    }
                                                    Directory.Move(file.FullName, @"C:\AlraVik\Sessões Remotas\" + Info.Cliente + @"\impressos\" + impressora.Nome + @"\old\" + file.Name); //passa para pasta old
                                                }

                                            }
                                        }
                                        catch(Exception ex)
                                        {
                                            // A per-file failure is only logged. A file left in
                                            // fila is tried again on the next pass, and once its
                                            // last write is more than 10 minutes old it goes to
                                            // erro.
                                            Config.SendLog("Impressao", ex);
                                        }

                                    }
                                }
                                catch (Exception)
                                {
                                    // A folder-level failure skips this printer silently. The
                                    // continue also skips the 500 ms sleep for this entry.
                                    continue;
                                }
                            }
                            Thread.Sleep(500);
                        }
                    }
                }
                else
                {
                    // Also reached after the 401 path in CriarRDP, which has already requested
                    // shutdown.
                    MessageBox.Show("Erro ao criar RDP", "Erro, contate o suporte", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Fetches the access record once and the product on every call, writes the RDP file
        /// through CreateRDP, and waits one second. Any exception is logged and turns into false.
        /// </summary>
        private static async Task<bool> CriarRDP()
        {
            try
            {
                if (AcessoInfo == null)
                {
                    // The decoded payload value is used as the second segment of the access
                    // request path.
                    string payloadId = HelperClass.DecodeJwtPayload(Info.Token);
                    var response = await HttpClientInstance.GetAsync($"acessos/{Info.Cpu}/{payloadId}");
                    // A 401 removes the stored token, shows login modally, then shuts the
                    // application down without building the RDP file.
                    if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    {
                        File.Delete(pathOnlineToken);
                        LoginWindow login = new(false);
                        login.ShowDialog();
                        Application.Current.Shutdown();
                        return false;
                    }
                    else
                    {
                        // Status codes other than 401 are not checked here. The body is
                        // deserialized as it is, and any exception from that or from DecryptSenha
                        // goes to the catch below.
                        AcessoInfo = JsonConvert.DeserializeObject<Acesso>(await response.Content.ReadAsStringAsync());
                        // The password is decrypted in place, once, because AcessoInfo is then
                        // cached for later calls.
                        AcessoInfo.DecryptSenha();
                    }
                }
                CreateRDP criar = new(Info.Cliente);
                var responseProduto = await HttpClientInstance.GetAsync($"produtos/{Info.Produto}");
                // A failed product request throws here, so CriarRDP returns false.
                responseProduto.EnsureSuccessStatusCode();
                var produto = JsonConvert.DeserializeObject<Produtos>(await responseProduto.Content.ReadAsStringAsync());
                criar.CriaRDP(produto);
                await Task.Delay(1000);
                return true;
            }
            catch (Exception ex)
            {
                Config.SendLog("Erro ao criar RDP", ex);
                return false;
            }
        }

        /// <summary>
        /// Writes a copy of the source without the listed pages. The range is comma-separated
        /// numbers or a-b spans, so "1,3-5" excludes pages 1, 3, 4 and 5. The source is deleted
        /// only after the copy succeeds. A non-numeric part throws FormatException, which is
        /// logged, shown and rethrown.
        /// </summary>
        public static void DeletarNovaPagina(string pageRange, string SourcePdfPath, string OutputPdfPath)
        {
            iTextSharp.text.pdf.PdfReader reader = null;
            try
            {
                List<int> lPagina = new List<int>();
                if (pageRange.IndexOf(",") != -1)
                {
                    string[] lPageRange;
                    lPageRange = pageRange.Split(',');
                    foreach (var page in lPageRange)
                    {
                        if (page.IndexOf("-") != -1)
                        {
                            string[] split = page.Split('-');
                            // Spans are inclusive. A reversed span such as "5-3" adds nothing.
                            for (int i = Convert.ToInt32(split[0]); i <= Convert.ToInt32(split[1]); i++)
                            {
                                lPagina.Add(i);
                            }
                        }
                        else
                        {
                            lPagina.Add(Convert.ToInt32(page));
                        }

                    }
                }

                else if (pageRange.IndexOf("-") != -1)
                {
                    string[] split = pageRange.Split('-');
                    for (int i = Convert.ToInt32(split[0]); i <= Convert.ToInt32(split[1]); i++)
                    {
                        lPagina.Add(i);
                    }
                }
                else
                {
                    // A single number such as "3" excludes just that page. A number beyond the
                    // page count excludes nothing.
                    lPagina.Add(Convert.ToInt32(pageRange));
                }
                // The reader is opened only after parsing, so a parse error leaves nothing to
                // close.
                reader = new(SourcePdfPath);

                // iTextSharp page numbers are 1-based, matching the numbers in the range.
                int[] pages = Enumerable.Range(1, reader.NumberOfPages).ToArray();

                using (MemoryStream memoryStream = new MemoryStream())
                {
                    // FileMode.Create truncates an output file that already exists.
                    using (var fs = new FileStream(OutputPdfPath, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        using (var doc = new iTextSharp.text.Document())
                        {
                            using (var pdfWriter = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, fs))
                            {
                                doc.Open();
                                foreach (var p in pages)
                                {
                                    if (lPagina.FindIndex(s => s == p) == -1)
                                    {
                                        // The size is set before NewPage so that the new page
                                        // takes the kept page's rotated size.
                                        doc.SetPageSize(reader.GetPageSizeWithRotation(p));
                                        doc.NewPage();
                                        iTextSharp.text.pdf.PdfContentByte content = pdfWriter.DirectContent;
                                        iTextSharp.text.pdf.PdfImportedPage page = pdfWriter.GetImportedPage(reader, p);
                                        int rotation = reader.GetPageRotation(p);
                                        // Imported pages do not carry their /Rotate entry. For 90
                                        // the quarter-turn matrix (0,-1,1,0), shifted up by the
                                        // rotated height, is applied, and for 270 its opposite
                                        // (0,1,-1,0), shifted right by the rotated width. Other
                                        // rotations are copied untransformed.
                                        if (rotation == 90)
                                        {
                                            content.AddTemplate(page, 0, -1, 1, 0, 0, reader.GetPageSizeWithRotation(p).Height);
                                        }
                                        else if (rotation == 270)
                                        {
                                            content.AddTemplate(page, 0, 1, -1, 0, reader.GetPageSizeWithRotation(p).Width, 0);
                                        }
                                        else
                                        {
                                            content.AddTemplate(page, 1, 0, 0, 1, 0, 0);
                                        }
                                    }
                                }
                                memoryStream.CopyTo(fs);
                                fs.Flush();
                                doc.Close();
                            }
                        }
                    }
                    reader.Close();
                    reader = null;
                }
            }
            catch (Exception ex)
            {
                // Closes the reader if parsing got far enough to open it.
                reader?.Close();
                Config.SendLog("Erro deletar nova página", ex);
                MessageBox.Show(ex.Message);
                // The failure reaches the print loop, which keeps the source for the next pass.
                throw;
            }
            // Deleting the source leaves only the processado_ copy in fila for the print loop.
            if (File.Exists(SourcePdfPath))
            {
                File.Delete(SourcePdfPath);
            }
        }

        /// <summary>
        /// Counts "/Type /Page" entries followed by any character other than "s", so the "/Pages"
        /// tree nodes are not counted. Page objects inside compressed object streams are not
        /// visible as text, which gives 0, and the caller then prints the file whole.
        /// </summary>
        public static int GetNumPaginasPDF(string fileName)
        {
            using var sr = new StreamReader(System.IO.File.OpenRead(fileName));
            var regex = new Regex(@"/Type\s*/Page[^s]");
            var matches = regex.Matches(sr.ReadToEnd());
            return matches.Count;
        }

        /// <summary>
        /// Builds printer and page settings, chooses the paper named paperName if the printer has
        /// one, loads the PDF with PdfiumViewer, and sizes the page from the first PDF page. Any
        /// exception is logged and returns false.
        /// </summary>
        public static bool PrintPDF(string printer, string paperName, string filename, int copies)
        {
            try
            {
                PrinterSettings settings = new PrinterSettings()
                {
                    PrinterName = printer,

                    Copies = (short)copies
                };

                PageSettings pgSettings = new PageSettings(settings);
                // Zero margins, so the rendered page is not shrunk by default margins.
                pgSettings.Margins = new Margins(0, 0, 0, 0);

                Console.WriteLine("Sem definição de tamanho");
                Console.WriteLine("tamanho {0}. {1}", pgSettings.PaperSize.Width.ToString(), pgSettings.PaperSize.Height.ToString());
                // If no paper size of the printer matches paperName, the printer's default paper
                // stays.
                foreach (PaperSize papersize in settings.PaperSizes)
                {
                    if (papersize.PaperName == paperName)
                    {
                        Console.WriteLine("tamanho alterado para {0}", paperName);
                        Console.WriteLine("tamanho {0}. {1}", papersize.Width.ToString(), papersize.Height.ToString());
                        pgSettings.PaperSize = papersize;
                        Console.WriteLine("formato {0}",pgSettings.PaperSize.PaperName.ToString());
                        break;
                    }
                }
                using (PdfDocument document = PdfDocument.Load(filename))
                {
                    using (PrintDocument printDoc = document.CreatePrintDocument())
                    {
                        printDoc.PrinterSettings = settings;
                        printDoc.DefaultPageSettings = pgSettings;
                        printDoc.PrintController = new StandardPrintController();

                        // Requests a 600 by 600 resolution on the default page settings.
                        printDoc.PrinterSettings.DefaultPageSettings.PrinterResolution.Kind = PrinterResolutionKind.Custom;
                        printDoc.DefaultPageSettings.PrinterResolution.X = 600;
                        printDoc.DefaultPageSettings.PrinterResolution.Y = 600;

                        // Only the first page's size decides paper and orientation for the whole
                        // document.
                        SizeF size = document.PageSizes[0];
                        int width = (int)size.Width;
                        int height = (int)size.Height;
                        // PDF sizes are in points (1/72 inch), and dividing by 0.72 gives
                        // hundredths of an inch, the unit PaperSize uses. For example, A4 at 595
                        // by 842 points becomes about 826 by 1169.
                        var larguraPapel = width / 0.72f;
                        var alturaPapel = height / 0.72f;
                        Console.WriteLine("altura: {0}, largura {1}", alturaPapel.ToString(), larguraPapel.ToString());
                        Console.WriteLine("Landscape é: {0}", printDoc.DefaultPageSettings.Landscape.ToString());
                        
                        
                        Console.WriteLine("Width: {0}, Height: {1}", larguraPapel.ToString(), alturaPapel.ToString());
                        // Both sides must be large. A4 portrait (826 by 1169) passes and stays
                        // portrait because its width is not above 1000. A small 226 by 400 point
                        // page gives about 313 by 555 and gets a custom paper size instead.
                        if ((larguraPapel > 1000 && alturaPapel > 760) || (alturaPapel > 1000 && larguraPapel > 760))
                        {
                            Console.WriteLine("Definido como A4");
                            printDoc.PrinterSettings = settings;
                            printDoc.DefaultPageSettings = pgSettings;
                            // A landscape A4 page (1169 by 826) has a width above 1000 that is
                            // larger than its height, so it prints in landscape.
                            if ((int)larguraPapel > 1000 && (int)larguraPapel > (int)alturaPapel)
                            {
                                printDoc.DefaultPageSettings.Landscape = true;
                                Console.WriteLine("Landscape setado para true");
                                Console.WriteLine("Orientação Paisagem");
                            }
                            else
                            {
                                printDoc.DefaultPageSettings.Landscape = false;
                                Console.WriteLine("Landscape setado para false");
                                Console.WriteLine("Orientação Retrato");
                            }
                            printDoc.PrintController = new StandardPrintController();
                        }
                        else
                        {
                             printDoc.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
                             // The custom paper size is in hundredths of an inch, truncated to
                             // whole units.
                             printDoc.DefaultPageSettings.PaperSize = new PaperSize("custom", (int)larguraPapel, (int)alturaPapel);
                             Console.WriteLine("Definido como Custom");
                        }
                        Console.WriteLine("Enviou para Impressor (polegada): tamanho {0}. {1}", ((int)larguraPapel).ToString(), ((int)alturaPapel).ToString());
                        Console.WriteLine("Enviou para Impressor (mm) : tamanho {0}. {1}", ((int)larguraPapel * 0.0254).ToString(), ((int)alturaPapel * 0.0254).ToString());
                        Console.WriteLine("Pressione qualquer tecla para imprimir");
                        // StandardPrintController prints without showing a progress dialog.
                        printDoc.Print();
                    }
                }
            }
            catch (Exception ex)
            {
                Config.SendLog("Erro ao printar pdf", ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the text of an RDP file with the address, the user name, the encrypted password
        /// and remote-app mode, and writes it to a temporary file named with a new GUID. The method
        /// does not start the file and does not return its path.
        /// </summary>
        public static void AbrirRdpRemoto(string host, int port, string username, string password, string remoteAppPath)
        {
            var config = $"full address:s:{host}:{port}\n" +
                $"username:s:{username}\n" +
                $"password 51:b:{CreateRDP.EncryptToRDP(password)}\n" +
                "remoteapplicationmode:i:1\n" +
                $"remoteapplicationprogram:s:{remoteAppPath}\n";
            string tempRdpFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".rdp");
            File.WriteAllText(tempRdpFile, config);
        }
    }
}
