using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Windows;
using VRemote_Client.Classes;

namespace VRemote_Client.Windows
{
    /// <summary>
    /// Interaction logic for LoginWindow.xaml
    /// </summary>
    public partial class LoginWindow : Window
    {
        private readonly bool abrirPrincipal;

        public LoginWindow(bool abrirPrincipal)
        {
            this.abrirPrincipal = abrirPrincipal;
            InitializeComponent();
        }

        private async void Entrar_Click(object sender, RoutedEventArgs e)
        {
            if (txtUsuario.Text == "" || txtSenha.Password == "")
            {
                MessageBox.Show("Informe o usuário e a senha", "Login", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            try
            {
                var login = new { usuario = txtUsuario.Text, senha = txtSenha.Password, cpu = App.Info.Cpu };
                var response = await App.HttpClientInstance.PostAsync("login", new StringContent(JsonConvert.SerializeObject(login), Encoding.UTF8, "application/json"));
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    MessageBox.Show("Usuário ou senha inválidos", "Login", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                response.EnsureSuccessStatusCode();
                string token = JsonConvert.DeserializeObject<Acesso>(await response.Content.ReadAsStringAsync()).token;
                Config.RodarConfiguracoes();
                HelperClass.EncryptFile(App.pathOnlineToken, token, App.Info.Cpu);
                App.HttpClientInstance.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                App.Info.Token = token;
                if (abrirPrincipal)
                {
                    MainWindow cMain = new();
                    cMain.Show();
                }
                Close();
            }
            catch (Exception ex)
            {
                Config.SendLog("Erro no login", ex);
                MessageBox.Show("Erro no login:\n" + ex.Message, "Erro, contate o suporte", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
