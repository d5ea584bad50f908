/*
 * Turns each product of the logged-in client into a RemoteApp .rdp file plus a desktop shortcut.
 * The constructor prepares the per-client session folder and a shared icon folder. CriaRDP then
 * writes the product's icon, fills in the client code, protects the password with Windows DPAPI
 * through EncryptToRDP and writes the connection settings. AppShortcutToDesktop builds the .lnk
 * through the shell's COM link object. Host, user, password and client code are read from the
 * global App.AcessoInfo, so it must be loaded before any of this runs.
 */
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace VRemote_Client.Classes
{
    public class CreateRDP
    {
        /// <summary>
        /// Shared by all clients. Icons are named after the product, so two products with the same
        /// NomeProduto overwrite each other's icon.
        /// </summary>
        private readonly string iconFolder = @"C:\AlraVik\ICONS\";
        /// <summary>
        /// This initializer runs before the constructor body and dereferences App.AcessoInfo, so
        /// construction throws when that is null, even though the constructor then replaces the
        /// value using the given client code.
        /// </summary>
        private readonly string RDPFolder = @"C:\AlraVik\Sessões Remotas\" + App.AcessoInfo.ClienteCodigo + @"\";
        /// <summary>
        /// Shortcuts launch this executable with product and client arguments; they do not point at
        /// the .rdp file itself.
        /// </summary>
        private readonly string AutolacOnlineExecPath = @"C:\AlraVik\Autolac Online\VRemote_Client.exe";

        /// <summary>
        /// Creates both folders when missing; Directory.CreateDirectory also creates any missing
        /// parent folders.
        /// </summary>
        public CreateRDP(string codigoCliente)
        {
            RDPFolder = @"C:\AlraVik\Sessões Remotas\" + codigoCliente + @"\";
            if (!Directory.Exists(RDPFolder))
            {
                Directory.CreateDirectory(RDPFolder);
            }

            if (!Directory.Exists(iconFolder))
            {
                Directory.CreateDirectory(iconFolder);
            }
        }

        /// <summary>
        /// Every call rewrites the icon and the .rdp file and saves the shortcut again, so
        /// rerunning it refreshes a product after its data changes.
        /// </summary>
        public void CriaRDP(Produtos produto)
        {
            // Protects whatever AcessoSenha holds at this moment, which is plaintext only if
            // Acesso.DecryptSenha has already run.
            string encryptedPassword = EncryptToRDP(App.AcessoInfo.AcessoSenha);

            // Decodificar o ícone de base64
            byte[] iconBytes = Convert.FromBase64String(produto.Icon);
            // Invalid Base64 in Icon throws FormatException before anything is written.
            File.WriteAllBytes(iconFolder + produto.NomeProduto + ".ico", iconBytes);

            string filePath = RDPFolder + produto.NomeProduto + ".rdp";

            //substitui o código do cliente no AppLine
            produto.ApplicationLine = produto.ApplicationLine.Replace(":COD_CLIENTE:", App.AcessoInfo.ClienteCodigo);

            // Deleting first means the block below always writes a fresh file rather than keeping
            // an old one.
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            // Verifica se o arquivo já existe, caso não, cria o .RDP e cria o atalho pra ele na área de trabalho

            if (!File.Exists(filePath))
            {
                // The shortcut is saved before the .rdp is written. If writing the file then
                // fails, the desktop still has a shortcut for this product.
                AppShortcutToDesktop(produto.NomeProduto, AutolacOnlineExecPath, iconFolder + produto.NomeProduto + ".ico");
                // Create a new .rdp file
                using (StreamWriter writer = File.CreateText(filePath))
                {
                    // Each line uses the .rdp name:type:value form, where i is integer, s is
                    // string and b is binary. Screen mode id 2 means full screen.
                    writer.WriteLine("screen mode id:i:2");
                    writer.WriteLine("use multimon:i:0");
                    writer.WriteLine("desktopwidth:i:1920");
                    writer.WriteLine("desktopheight:i:1080");
                    writer.WriteLine("session bpp:i:32");
                    writer.WriteLine("winposstr:s:0,1,445,156,1747,902");
                    writer.WriteLine("compression:i:1");
                    writer.WriteLine("keyboardhook:i:2");
                    writer.WriteLine("audiocapturemode:i:0");
                    writer.WriteLine("videoplaybackmode:i:1");
                    writer.WriteLine("connection type:i:7");
                    writer.WriteLine("networkautodetect:i:1");
                    writer.WriteLine("bandwidthautodetect:i:1");
                    writer.WriteLine("displayconnectionbar:i:1");
                    writer.WriteLine("enableworkspacereconnect:i:0");
                    writer.WriteLine("disable wallpaper:i:0");
                    writer.WriteLine("allow font smoothing:i:0");
                    writer.WriteLine("allow desktop composition:i:0");
                    writer.WriteLine("disable full window drag:i:1");
                    writer.WriteLine("disable menu anims:i:1");
                    writer.WriteLine("disable themes:i:0");
                    writer.WriteLine("disable cursor setting:i:0");
                    writer.WriteLine("bitmapcachepersistenable:i:1");
                    writer.WriteLine("audiomode:i:0");
                    writer.WriteLine("redirectprinters:i:0");
                    writer.WriteLine("redirectcomports:i:1");
                    writer.WriteLine("redirectsmartcards:i:1");
                    writer.WriteLine("redirectclipboard:i:1");
                    writer.WriteLine("redirectposdevices:i:1");
                    writer.WriteLine("redirectlocation:i:1");
                    writer.WriteLine("autoreconnection enabled:i:1");
                    // Authentication level 2 warns but still lets the connection proceed when the
                    // server can't be authenticated. The next line lets the stored username and
                    // password be used without a prompt.
                    writer.WriteLine("authentication level:i:2");
                    writer.WriteLine("prompt for credentials:i:0");
                    writer.WriteLine("negotiate security layer:i:1");
                    // Mode 1 opens only the program named in remoteapplicationprogram as a
                    // RemoteApp window instead of a full remote desktop.
                    writer.WriteLine("remoteapplicationmode:i:1");
                    writer.WriteLine("remoteapplicationname:s:");
                    writer.WriteLine("shell working directory:s:");
                    writer.WriteLine("gatewayhostname:s:");
                    writer.WriteLine("gatewayusagemethod:i:4");
                    writer.WriteLine("gatewaycredentialssource:i:4");
                    writer.WriteLine("gatewayprofileusagemethod:i:0");
                    writer.WriteLine("promptcredentialonce:i:0");
                    writer.WriteLine("gatewaybrokeringtype:i:0");
                    writer.WriteLine("use redirection server name:i:0");
                    writer.WriteLine("rdgiskdcproxy:i:0");
                    writer.WriteLine("kdcproxyname:s:");
                    writer.WriteLine("drivestoredirect:s: *");
                    writer.WriteLine("redirectwebauthn:i:1");
                    writer.WriteLine("enablerdsaadauth:i:0");
                    writer.WriteLine("camerastoredirect:s:*");
                    writer.WriteLine("full address:s:" + App.AcessoInfo.Host);
                    writer.WriteLine("username:s:" + App.AcessoInfo.AcessoUsuario);
                    // Holds the hex DPAPI blob from EncryptToRDP. It is bound to the current
                    // Windows user, so the saved password only works for that user.
                    writer.WriteLine("password 51:b:" + encryptedPassword);
                    writer.WriteLine("remoteapplicationprogram:s:\"" + produto.CmdLine + "\"");
                    // The :COD_CLIENTE: placeholder was replaced on the caller's Produtos object
                    // itself, so the substituted line persists after this call.
                    writer.WriteLine("remoteapplicationcmdline:s:\"" + produto.ApplicationLine + "\"");
                }
            }
        }

        /// <summary>
        /// Encodes the password as UTF-16 bytes and protects them with CryptProtectData, using the
        /// description psw and flag 0x01 (no UI). It returns the blob as uppercase hex with the
        /// dashes removed; for example, bytes 01 A2 become 01A2.
        /// </summary>
        public static string EncryptToRDP(string password)
        {
            DPAPI.DATA_BLOB DataIn;
            DataIn = new DPAPI.DATA_BLOB();

            DPAPI.CRYPTPROTECT_PROMPTSTRUCT PromptStruct;
            PromptStruct = new DPAPI.CRYPTPROTECT_PROMPTSTRUCT();
            DPAPI.InitPrompt(ref PromptStruct);

            DPAPI.DATA_BLOB DataOut;
            DataOut = new DPAPI.DATA_BLOB();

            DPAPI.DATA_BLOB OptionalEntropy;
            OptionalEntropy = new DPAPI.DATA_BLOB();

            DPAPI.InitBLOB(Encoding.Unicode.GetBytes(password), ref DataIn);
            _ = DPAPI.CryptProtectData(ref DataIn, "psw", ref OptionalEntropy, IntPtr.Zero, ref PromptStruct, 0x01, ref DataOut);

            var byteArray = new byte[DataOut.cbData];
            // DataOut points to native memory allocated by the API, so it is copied into a managed
            // array first.
            Marshal.Copy(DataOut.pbData, byteArray, 0, DataOut.cbData);
            // Both native buffers are released only after the copy; freeing DataOut earlier would
            // leave Marshal.Copy reading released memory.
            Marshal.FreeHGlobal(DataIn.pbData);
            DPAPI.LocalFree(DataOut.pbData);

            return BitConverter.ToString(byteArray).Replace("-", string.Empty);
        }

        /// <summary>
        /// Saves a .lnk on the current user's desktop that runs linkDir with -produto and -cliente
        /// arguments and shows linkIcon. The file name is fixed for configprinter and is
        /// "&lt;produto&gt; - Online.lnk" otherwise.
        /// </summary>
        public static void AppShortcutToDesktop(string produto, string linkDir, string linkIcon)
        {
            IShellLink link = (IShellLink)new ShellLink();
            link.SetDescription(produto);
            link.SetPath(linkDir);
            link.SetIconLocation(linkIcon, 0);
            link.SetArguments("-produto " + produto + " -cliente " + App.AcessoInfo.ClienteCodigo);

            // The same COM object also implements IPersistFile, which is what writes the link to
            // disk.
            IPersistFile file = (IPersistFile)link;
            string desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

            // This is an ordinal comparison, so only the exact lowercase configprinter gets the
            // fixed file name.
            if (produto == "configprinter")
            {
                //Salva o atalho no desktop do usuário do Windows
                file.Save(Path.Combine(desktopPath, "Autolac Impressoras.lnk"), false);

                return;
            }

            //Salva o atalho no desktop do usuário do Windows
            file.Save(Path.Combine(desktopPath, produto + " - Online.lnk"), false);
        }
    }

    /// <summary>
    /// Declares the wide-character shell link interface. COM calls go by slot position, so the
    /// methods must keep exactly this order and count. Reordering or removing one would invoke the
    /// wrong native method.
    /// </summary>
    [ComImport]
    [Guid("000214F9-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IShellLink
    {
        /// <summary>
        /// The caller supplies a StringBuilder with room for at least cchMaxPath characters; pfd
        /// receives a pointer to find data.
        /// </summary>
        void GetPath([Out][MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszFile, int cchMaxPath, out IntPtr pfd, int fFlags);

        void GetIDList(out IntPtr ppidl);

        void SetIDList(IntPtr pidl);

        void GetDescription([Out][MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszName, int cchMaxName);

        void SetDescription([MarshalAs(UnmanagedType.LPWStr)] string pszName);

        void GetWorkingDirectory([Out][MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszDir, int cchMaxPath);

        void SetWorkingDirectory([MarshalAs(UnmanagedType.LPWStr)] string pszDir);

        void GetArguments([Out][MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszArgs, int cchMaxPath);

        void SetArguments([MarshalAs(UnmanagedType.LPWStr)] string pszArgs);

        void GetHotkey(out short pwHotkey);

        void SetHotkey(short wHotkey);

        void GetShowCmd(out int piShowCmd);

        void SetShowCmd(int iShowCmd);

        void GetIconLocation([Out][MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszIconPath, int cchIconPath, out int piIcon);

        void SetIconLocation([MarshalAs(UnmanagedType.LPWStr)] string pszIconPath, int iIcon);

        void SetRelativePath([MarshalAs(UnmanagedType.LPWStr)] string pszPathRel, int dwReserved);

        void Resolve(IntPtr hwnd, int fFlags);

        void SetPath([MarshalAs(UnmanagedType.LPWStr)] string pszFile);
    }

    /// <summary>
    /// The CLSID of the shell's link object. new ShellLink() creates that COM object, which is then
    /// cast to IShellLink and IPersistFile.
    /// </summary>
    [ComImport]
    [Guid("00021401-0000-0000-C000-000000000046")]
    internal class ShellLink
    {
    }
}
