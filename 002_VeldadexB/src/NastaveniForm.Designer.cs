namespace VeldadexB
{
  partial class NastaveniForm
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NastaveniForm));
      this.tabControl1 = new System.Windows.Forms.TabControl();
      this.tabKon = new System.Windows.Forms.TabPage();
      this.tabPraSlo = new System.Windows.Forms.TabPage();
      this.cmbAlfa = new System.Windows.Forms.ComboBox();
      this.rtbInfo = new System.Windows.Forms.RichTextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.txtWorkingFolder = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.btnSelectWorkingFolder = new System.Windows.Forms.Button();
      this.txRozliseni = new System.Windows.Forms.TextBox();
      this.label4 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.txOblastVlivu = new System.Windows.Forms.TextBox();
      this.tabControl1.SuspendLayout();
      this.tabKon.SuspendLayout();
      this.tabPraSlo.SuspendLayout();
      this.SuspendLayout();
      // 
      // tabControl1
      // 
      this.tabControl1.Controls.Add(this.tabKon);
      this.tabControl1.Controls.Add(this.tabPraSlo);
      this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabControl1.Location = new System.Drawing.Point(0, 0);
      this.tabControl1.Name = "tabControl1";
      this.tabControl1.SelectedIndex = 0;
      this.tabControl1.Size = new System.Drawing.Size(306, 291);
      this.tabControl1.TabIndex = 0;
      // 
      // tabKon
      // 
      this.tabKon.Controls.Add(this.txOblastVlivu);
      this.tabKon.Controls.Add(this.label1);
      this.tabKon.Controls.Add(this.txRozliseni);
      this.tabKon.Controls.Add(this.label4);
      this.tabKon.Controls.Add(this.cmbAlfa);
      this.tabKon.Controls.Add(this.rtbInfo);
      this.tabKon.Controls.Add(this.label3);
      this.tabKon.Location = new System.Drawing.Point(4, 22);
      this.tabKon.Name = "tabKon";
      this.tabKon.Padding = new System.Windows.Forms.Padding(3);
      this.tabKon.Size = new System.Drawing.Size(298, 265);
      this.tabKon.TabIndex = 0;
      this.tabKon.Text = "Konektivita";
      this.tabKon.UseVisualStyleBackColor = true;
      // 
      // tabPraSlo
      // 
      this.tabPraSlo.Controls.Add(this.txtWorkingFolder);
      this.tabPraSlo.Controls.Add(this.label2);
      this.tabPraSlo.Controls.Add(this.btnSelectWorkingFolder);
      this.tabPraSlo.Location = new System.Drawing.Point(4, 22);
      this.tabPraSlo.Name = "tabPraSlo";
      this.tabPraSlo.Padding = new System.Windows.Forms.Padding(3);
      this.tabPraSlo.Size = new System.Drawing.Size(298, 265);
      this.tabPraSlo.TabIndex = 1;
      this.tabPraSlo.Text = "Pracovní složky";
      this.tabPraSlo.UseVisualStyleBackColor = true;
      // 
      // cmbAlfa
      // 
      this.cmbAlfa.FormattingEnabled = true;
      this.cmbAlfa.Items.AddRange(new object[] {
            "5,0",
            "1,5",
            "1,0",
            "0,5"});
      this.cmbAlfa.Location = new System.Drawing.Point(143, 77);
      this.cmbAlfa.Name = "cmbAlfa";
      this.cmbAlfa.Size = new System.Drawing.Size(121, 21);
      this.cmbAlfa.TabIndex = 14;
      this.cmbAlfa.SelectedIndexChanged += new System.EventHandler(this.cmbAlfa_SelectedIndexChanged);
      // 
      // rtbInfo
      // 
      this.rtbInfo.Location = new System.Drawing.Point(13, 124);
      this.rtbInfo.Name = "rtbInfo";
      this.rtbInfo.ReadOnly = true;
      this.rtbInfo.Size = new System.Drawing.Size(271, 127);
      this.rtbInfo.TabIndex = 13;
      this.rtbInfo.Text = resources.GetString("rtbInfo.Text");
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(21, 77);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(62, 13);
      this.label3.TabIndex = 12;
      this.label3.Text = "Parametr α:";
      // 
      // txtWorkingFolder
      // 
      this.txtWorkingFolder.Location = new System.Drawing.Point(17, 45);
      this.txtWorkingFolder.Name = "txtWorkingFolder";
      this.txtWorkingFolder.Size = new System.Drawing.Size(209, 20);
      this.txtWorkingFolder.TabIndex = 7;
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(14, 21);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(256, 13);
      this.label2.TabIndex = 5;
      this.label2.Text = "Adresář pro ukládání mezisouborů pro další smazání";
      // 
      // btnSelectWorkingFolder
      // 
      this.btnSelectWorkingFolder.Image = ((System.Drawing.Image)(resources.GetObject("btnSelectWorkingFolder.Image")));
      this.btnSelectWorkingFolder.Location = new System.Drawing.Point(232, 43);
      this.btnSelectWorkingFolder.Name = "btnSelectWorkingFolder";
      this.btnSelectWorkingFolder.Size = new System.Drawing.Size(31, 23);
      this.btnSelectWorkingFolder.TabIndex = 6;
      this.btnSelectWorkingFolder.UseVisualStyleBackColor = true;
      this.btnSelectWorkingFolder.Click += new System.EventHandler(this.btnSelectWorkingFolder_Click);
      // 
      // txRozliseni
      // 
      this.txRozliseni.Location = new System.Drawing.Point(143, 48);
      this.txRozliseni.Name = "txRozliseni";
      this.txRozliseni.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.txRozliseni.Size = new System.Drawing.Size(121, 20);
      this.txRozliseni.TabIndex = 16;
      this.txRozliseni.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.txRozliseni.TextChanged += new System.EventHandler(this.txRozliseni_TextChanged);
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(21, 51);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(105, 13);
      this.label4.TabIndex = 15;
      this.label4.Text = "Rozlišení modelu (m)";
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(21, 25);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(79, 13);
      this.label1.TabIndex = 15;
      this.label1.Text = "Oblast vlivu (m)";
      // 
      // txOblastVlivu
      // 
      this.txOblastVlivu.Location = new System.Drawing.Point(143, 22);
      this.txOblastVlivu.Name = "txOblastVlivu";
      this.txOblastVlivu.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.txOblastVlivu.Size = new System.Drawing.Size(121, 20);
      this.txOblastVlivu.TabIndex = 16;
      this.txOblastVlivu.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.txOblastVlivu.TextChanged += new System.EventHandler(this.txOblastVlivu_TextChanged);
      // 
      // NastaveniForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(306, 291);
      this.Controls.Add(this.tabControl1);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "NastaveniForm";
      this.Text = "Nastavení";
      this.Load += new System.EventHandler(this.NastaveniForm_Load);
      this.tabControl1.ResumeLayout(false);
      this.tabKon.ResumeLayout(false);
      this.tabKon.PerformLayout();
      this.tabPraSlo.ResumeLayout(false);
      this.tabPraSlo.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.TabControl tabControl1;
    private System.Windows.Forms.TabPage tabKon;
    private System.Windows.Forms.TabPage tabPraSlo;
    private System.Windows.Forms.ComboBox cmbAlfa;
    private System.Windows.Forms.RichTextBox rtbInfo;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox txtWorkingFolder;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Button btnSelectWorkingFolder;
    private System.Windows.Forms.TextBox txRozliseni;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox txOblastVlivu;
    private System.Windows.Forms.Label label1;
  }
}
