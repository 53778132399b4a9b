using System;

using ValvaNia;

namespace Update_II
{
  partial class FormDevSelection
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

    #region Windows-Generated-Code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.cmdOK = new System.Windows.Forms.Button();
      this.cmdCancel = new System.Windows.Forms.Button();
      this.grpDevice = new System.Windows.Forms.GroupBox();
      this.radTurb430T = new System.Windows.Forms.RadioButton();
      this.radTurb430IR = new System.Windows.Forms.RadioButton();
      this.radPHotoFlexTurb = new System.Windows.Forms.RadioButton();
      this.radPHotoFlex = new System.Windows.Forms.RadioButton();
      this.grpDevice.SuspendLayout();
      this.SuspendLayout();
      // 
      // cmdOK
      // 
      this.cmdOK.Location = new System.Drawing.Point(12, 245);
      this.cmdOK.Name = "cmdOK";
      this.cmdOK.Size = new System.Drawing.Size(94, 23);
      this.cmdOK.TabIndex = 12;
      this.cmdOK.Text = "cmdOK";
      this.cmdOK.UseVisualStyleBackColor = true;
      this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
      // 
      // cmdCancel
      // 
      this.cmdCancel.Location = new System.Drawing.Point(308, 245);
      this.cmdCancel.Name = "cmdCancel";
      this.cmdCancel.Size = new System.Drawing.Size(94, 23);
      this.cmdCancel.TabIndex = 13;
      this.cmdCancel.Text = "cmdCancel";
      this.cmdCancel.UseVisualStyleBackColor = true;
      this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
      // 
      // grpDevice
      // 
      this.grpDevice.Controls.Add(this.radTurb430T);
      this.grpDevice.Controls.Add(this.radTurb430IR);
      this.grpDevice.Controls.Add(this.radPHotoFlexTurb);
      this.grpDevice.Controls.Add(this.radPHotoFlex);
      this.grpDevice.Location = new System.Drawing.Point(12, 24);
      this.grpDevice.Name = "grpDevice";
      this.grpDevice.Size = new System.Drawing.Size(390, 131);
      this.grpDevice.TabIndex = 14;
      this.grpDevice.TabStop = false;
      this.grpDevice.Text = "grpDevice";
      // 
      // radTurb430T
      // 
      this.radTurb430T.AutoSize = true;
      this.radTurb430T.Location = new System.Drawing.Point(228, 69);
      this.radTurb430T.Name = "radTurb430T";
      this.radTurb430T.Size = new System.Drawing.Size(87, 17);
      this.radTurb430T.TabIndex = 3;
      this.radTurb430T.TabStop = true;
      this.radTurb430T.Text = "radTurb430T";
      this.radTurb430T.UseVisualStyleBackColor = true;
      // 
      // radTurb430IR
      // 
      this.radTurb430IR.AutoSize = true;
      this.radTurb430IR.Location = new System.Drawing.Point(228, 29);
      this.radTurb430IR.Name = "radTurb430IR";
      this.radTurb430IR.Size = new System.Drawing.Size(91, 17);
      this.radTurb430IR.TabIndex = 2;
      this.radTurb430IR.TabStop = true;
      this.radTurb430IR.Text = "radTurb430IR";
      this.radTurb430IR.UseVisualStyleBackColor = true;
      // 
      // radPHotoFlexTurb
      // 
      this.radPHotoFlexTurb.AutoSize = true;
      this.radPHotoFlexTurb.Location = new System.Drawing.Point(21, 69);
      this.radPHotoFlexTurb.Name = "radPHotoFlexTurb";
      this.radPHotoFlexTurb.Size = new System.Drawing.Size(111, 17);
      this.radPHotoFlexTurb.TabIndex = 1;
      this.radPHotoFlexTurb.TabStop = true;
      this.radPHotoFlexTurb.Text = "radPHotoFlexTurb";
      this.radPHotoFlexTurb.UseVisualStyleBackColor = true;
      // 
      // radPHotoFlex
      // 
      this.radPHotoFlex.AutoSize = true;
      this.radPHotoFlex.Location = new System.Drawing.Point(21, 29);
      this.radPHotoFlex.Name = "radPHotoFlex";
      this.radPHotoFlex.Size = new System.Drawing.Size(89, 17);
      this.radPHotoFlex.TabIndex = 0;
      this.radPHotoFlex.TabStop = true;
      this.radPHotoFlex.Text = "radPHotoFlex";
      this.radPHotoFlex.UseVisualStyleBackColor = true;
      // 
      // FormDevSelection
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(412, 279);
      this.Controls.Add(this.grpDevice);
      this.Controls.Add(this.cmdCancel);
      this.Controls.Add(this.cmdOK);
      this.Name = "FormDevSelection";
      this.Text = "FormDevSelection";
      this.Shown += new System.EventHandler(this.FormDevSelection_Shown);
      this.grpDevice.ResumeLayout(false);
      this.grpDevice.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion Windows-Generated-Code

    private System.Windows.Forms.Button cmdOK;
    private System.Windows.Forms.Button cmdCancel;
    private System.Windows.Forms.GroupBox grpDevice;
    private System.Windows.Forms.RadioButton radPHotoFlexTurb;
    private System.Windows.Forms.RadioButton radPHotoFlex;
    private System.Windows.Forms.RadioButton radTurb430T;
    private System.Windows.Forms.RadioButton radTurb430IR;

  }
}
