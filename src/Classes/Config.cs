using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using VRemote_Client.Properties;

namespace VRemote_Client.Classes
{
    public class Config
    {
        public static void ConfigHTTP()
        {
            using (var searcher = new ManagementObjectSearcher("SELECT ProcessorId FROM Win32_Processor"))
            {
                App.Info = new()
                {
                    Cpu = searcher.Get().Cast<ManagementObject>().First()["ProcessorId"].ToString()
                };
            }
            App.HttpClientInstance = new() { BaseAddress = new Uri(Settings.Default.UrlApi) };
        }

        public static void KillProcess()
        {
            var atual = Process.GetCurrentProcess();
            foreach (var processo in Process.GetProcessesByName(atual.ProcessName).Where(p => p.Id != atual.Id))
            {
                processo.Kill();
            }
        }

        public static void ConfigElastic()
        {
            App.ElasticClient = new() { BaseAddress = new Uri(Settings.Default.UrlElastic) };
        }

        public static void SendLog(string mensagem, Exception ex)
        {
            try
            {
                var log = new
                {
                    data = DateTime.Now,
                    cpu = App.Info.Cpu,
                    cliente = App.Info.Cliente,
                    produto = App.Info.Produto,
                    mensagem,
                    erro = ex.ToString()
                };
                var conteudo = new StringContent(JsonConvert.SerializeObject(log), Encoding.UTF8, "application/json");
                Task.Run(() => App.ElasticClient.PostAsync("_doc", conteudo)).Wait();
            }
            catch (Exception)
            {
            }
        }

        public static void RodarConfiguracoes()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(App.pathOnlineToken));
            Directory.CreateDirectory(@"C:\AlraVik\ICONS\");
        }

        public static async Task UpdateClient(string cnpj)
        {
            var response = await App.HttpClientInstance.GetAsync($"update/{cnpj}");
            if (!response.IsSuccessStatusCode)
            {
                return;
            }
            var update = JsonConvert.DeserializeObject<Update>(await response.Content.ReadAsStringAsync());
            if (string.IsNullOrEmpty(update?.Url))
            {
                return;
            }
            string exePath = Process.GetCurrentProcess().MainModule.FileName;
            if (update.DoBackup)
            {
                File.Copy(exePath, exePath + ".bak", true);
            }
            var url = new Uri(App.HttpClientInstance.BaseAddress, update.Url);
            string instalador = Path.Combine(Path.GetTempPath(), Path.GetFileName(url.LocalPath));
            File.WriteAllBytes(instalador, await App.HttpClientInstance.GetByteArrayAsync(url));
            Process.Start(instalador);
            Environment.Exit(0);
        }
    }
}
