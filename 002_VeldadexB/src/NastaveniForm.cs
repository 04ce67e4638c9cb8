/*
 * Settings dialog that edits the shared static values on Helper directly. Load copies them into
 * the controls, and each change handler writes its parsed value straight back, so edits apply at
 * once with no OK or Cancel step.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace VeldadexB
{
  public partial class NastaveniForm : Form
  {
    public NastaveniForm()
    {
      InitializeComponent();
    }

    private void NastaveniForm_Load(object sender, EventArgs e)
    {
      txtWorkingFolder.Text = Helper.WorkingFolder;

      cmbAlfa.Text = Helper.Alfa.ToString();
      txRozliseni.Text = Helper.Rozliseni.ToString();
      txOblastVlivu.Text = Helper.OblastVlivu.ToString();
    }

    private void btnSelectWorkingFolder_Click(object sender, EventArgs e)
    {
      FolderBrowserDialog dialog = new FolderBrowserDialog();
      dialog.Description = "Vyber úložiště dočasných souborů";
      dialog.SelectedPath= Helper.WorkingFolder;
 
      if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        txtWorkingFolder.Text = dialog.SelectedPath;
        // Stored only when the user confirms with OK; cancelling keeps the previous folder.
        Helper.WorkingFolder = txtWorkingFolder.Text;
      }
    }

    private void cmbAlfa_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Czech culture makes the comma the decimal separator, so the item "1,5" becomes 1.5.
      Helper.Alfa = Convert.ToDouble(cmbAlfa.Text, new System.Globalization.CultureInfo("cs-CZ"));
    }

    private void txRozliseni_TextChanged(object sender, EventArgs e)
    {
      // When the text is not a whole number, such as an empty box, TryParse sets Helper.Rozliseni
      // to 0.
      Int32.TryParse(txRozliseni.Text, out Helper.Rozliseni);
    }

    private void txOblastVlivu_TextChanged(object sender, EventArgs e)
    {
      Int32.TryParse(txOblastVlivu.Text, out Helper.OblastVlivu);
    }
  }
}
