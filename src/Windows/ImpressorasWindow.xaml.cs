/*
 * Lets the user choose which of a client's printers are enabled, and records that choice as
 * folders on disk. The constructor copies the received printer list into a DataTable with a flag
 * column, a name column and a note column, then binds the table's default view to the grid. As
 * each grid row loads, the checkbox is disabled for printer names containing "/". Saving reads the
 * table back and asks for confirmation when nothing is selected. It then deletes the folders of
 * unselected printers and creates fila and old subfolders for each selected one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using VRemote_Client.Classes;

namespace VRemote_Client.Windows
{
    /// <summary>
    /// Interaction logic for ImpressorasWindow.xaml
    /// </summary>
    public partial class ImpressorasWindow : Window
    {
        /// <summary>
        /// Client name, used as a folder name under the sessions directory when the selection is
        /// saved.
        /// </summary>
        private readonly string cliente;
        /// <summary>
        /// Backing table for the grid. Gravar_Click reads its rows by position: index 0 is the flag
        /// and index 1 is the name.
        /// </summary>
        DataTable dt = new();
        /// <summary>
        /// Names of the rows checked when Gravar_Click runs. They are compared against the names of
        /// the existing printer folders.
        /// </summary>
        List<string> lImpressoraSelecionada = new();
        /// <summary>
        /// Holds the caller's list object. This window only reads it to fill the table.
        /// </summary>
        List<ImpressoraClass> lImpressora = new();

        public ImpressorasWindow(string cliente, List<ImpressoraClass> lImpressoraReceive)
        {
            this.cliente = cliente;
            lImpressora = lImpressoraReceive;
            InitializeComponent();
            // Column order matters, because GetCellCheckbox is called with column 0 and
            // Gravar_Click reads ItemArray[0] and ItemArray[1].
            dt.Columns.Add("Selecionada", typeof(Boolean));
            dt.Columns.Add("Nome", typeof(string));
            dt.Columns.Add("Observacao", typeof(string));

            foreach (var impressora in lImpressora)
            {
                DataRow dr = dt.NewRow();
                // For a name containing "/", Selecionada stays DBNull, so the save loop's "is
                // Boolean" test fails for that row.
                if (!impressora.Nome.Contains("/"))
                {
                    dr["Selecionada"] = impressora.Selecionada;
                }
                dr["Nome"] = impressora.Nome;
                dr["Observacao"] = impressora.Nome.Contains("/") ? "Impressora contém /, renomeie e abra a configuração novamente" : "";
                dt.Rows.Add(dr);
            }
            dataGridImpressoras.ItemsSource = dt.DefaultView;
        }
        /// <summary>
        /// Runs for each row as the grid creates it. When no CheckBox comes back for the first
        /// column, the row is left as it is.
        /// </summary>
        private void DataGridImpressoras_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            DataGridRow row = e.Row;
            DataRowView item = row.Item as DataRowView;
            if (item != null)
            {
                // Verifique se a coluna "Nome" contém "/"
                if (item["Nome"].ToString().Contains("/"))
                {
                    // Encontre a célula do CheckBox na linha e desative-a
                    CheckBox checkBoxCell = GetCellCheckbox(row, 0);
                    if (checkBoxCell != null)
                    {
                        checkBoxCell.IsEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the content of that column's cell in this row is not a CheckBox.
        /// </summary>
        private CheckBox GetCellCheckbox(DataGridRow row, int columnIndex)
        {
            var column = dataGridImpressoras.Columns[columnIndex];
            var cellContent = column.GetCellContent(row);
            return cellContent as CheckBox;
        }

        /// <summary>
        /// Example: rows (true,"A"), (false,"B") and (true,"x/y") add only "A". "B" is unchecked,
        /// and "x/y" fails the "/" test even if its flag were set.
        /// </summary>
        private void Gravar_Click(object sender, RoutedEventArgs e)
        {
            foreach (DataRow dr in dt.Rows)
            {
                if ((dr.ItemArray[0] is Boolean selecionada && selecionada) && !((string)dr.ItemArray[1]).Contains("/"))
                {
                    lImpressoraSelecionada.Add(dr.ItemArray[1].ToString());
                }
            }
            
            // The dialog appears only when the list is empty. Answering Yes goes on and deletes
            // every printer folder of the client.
            if(lImpressoraSelecionada.Count == 0 && MessageBox.Show("Nenhuma impressora selecionada, isso desabiltiará todas as impressoras no sistema Autolac, tem certeza que deseja continuar?", "Seleção de Impressora", MessageBoxButton.YesNo,MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }
            // Only the folders of printers no longer selected are deleted, with their files, so
            // queued and old files of selected printers stay. The selection is stored only as
            // which folders exist.
            if (Directory.Exists(@"C:\AlraVik\Sessões Remotas\" + cliente + @"\impressos\"))
            {
                // Path.GetFileName returns the last folder name, which is matched against the
                // selected names with List.Contains.
                foreach (string pasta in Directory.GetDirectories(@"C:\AlraVik\Sessões Remotas\" + cliente + @"\impressos\"))
                {
                    if (!lImpressoraSelecionada.Contains(Path.GetFileName(pasta)))
                    {
                        Directory.Delete(pasta, true);
                    }
                }
            }
            foreach (string impressora in lImpressoraSelecionada)
            {
                // CreateDirectory also creates the missing parent folders, and it leaves existing
                // folders and their files untouched.
                Directory.CreateDirectory(@"C:\AlraVik\Sessões Remotas\" + cliente + @"\impressos\" + impressora + @"\fila");
                Directory.CreateDirectory(@"C:\AlraVik\Sessões Remotas\" + cliente + @"\impressos\" + impressora + @"\old");
            }
            Close();
        }

        private void Cancelar_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
