using Newtonsoft.Json;
using System;
using System.Windows;
using VRemote_Client.Classes;

namespace VRemote_Client.Windows
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var response = await App.HttpClientInstance.GetAsync($"acessos/{App.Info.Cpu}/{HelperClass.DecodeJwtPayload(App.Info.Token)}");
                response.EnsureSuccessStatusCode();
                App.AcessoInfo = JsonConvert.DeserializeObject<Acesso>(await response.Content.ReadAsStringAsync());
                App.AcessoInfo.DecryptSenha();
                CreateRDP criar = new(App.AcessoInfo.ClienteCodigo);
                foreach (var produto in App.AcessoInfo.Produtos)
                {
                    criar.CriaRDP(produto);
                }
                listProdutos.ItemsSource = App.AcessoInfo.Produtos;
            }
            catch (Exception ex)
            {
                Config.SendLog("Erro ao carregar produtos", ex);
                MessageBox.Show("Erro ao carregar produtos:\n" + ex.Message, "Erro, contate o suporte", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
