using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Update_II
{
    /// <summary>
    /// Display the  FormAbout windows.
    /// </summary>
    public class FormAbout : System.Windows.Forms.Form
    {
        // document String of Web site
        private const string m_strWTWURL = "https://www.vendor.example/";
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblProductName;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label lblCopyright;
        private System.Windows.Forms.Label lblEMail;
        private System.Windows.Forms.Label lblInternet;
        private System.Windows.Forms.Label lblEMailAddress;
        private System.Windows.Forms.LinkLabel lnkInternetAddress;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.PictureBox pbxCaption;


        public FormAbout()
          : base()
        {
            // Must run first: the steps below write to label fields that InitializeComponent
            // creates, and they are null before it.
            InitializeComponent();

            // Initialize Dialog
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            // AssemblyProductName is a computed property, so the INI file is opened here and again
            // for lblProductName on the next line.
            this.Text = Program.g_resMan.GetString("strAboutCaption") + " " + this.AssemblyProductName;
            this.lblProductName.Text = this.AssemblyProductName;
            this.lblVersion.Text = Program.g_resMan.GetString("strAboutSoftVersion") + " " + this.AssemblyVersion;
            this.lblCopyright.Text = this.AssemblyCopyright;
            this.lblEMail.Text = Program.g_resMan.GetString("strAboutEMail") + ":";
            this.lblEMailAddress.Text = "info@vendor.example";
            this.lblInternet.Text = Program.g_resMan.GetString("strAboutInternet") + ":";
            this.lnkInternetAddress.Text = m_strWTWURL;
            this.cmdOK.Text = Program.g_resMan.GetString("strCommonOK");

        }

        public string AssemblyProductName
        {
            get
            {
                string strKey = "";
                // Starting with the plain ProductName means any exception in the try block below
                // still returns a usable name without the INI suffix.
                string strRetVal = this.ProductName;

                try
                {
                    // The file is looked up in the folder of the running executable, joined with a
                    // literal backslash.
                    string strIniFilePath = Path.GetDirectoryName(Application.ExecutablePath) + @"\" + "ProgDevice.ini";
                    CIni ini = new CIni(strIniFilePath);

                    strKey = ini.getValue("Common", "ProdName", true);
                    // The INI value is appended after one space, e.g. ProductName "Tool" with
                    // ProdName "Pro" gives "Tool Pro".
                    strRetVal = this.ProductName + " " + strKey;
                }
                catch (Exception ex)
                {
                    // The message is only stored in a local, so a missing or unreadable INI file
                    // leaves no trace and the plain name is returned.
                    string strError = ex.Message;
                }

                return strRetVal;
            }
        }

        public string AssemblyVersion
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        public string AssemblyCopyright
        {
            get
            {
                // Passing false skips inherited attributes; only the first match is used, and an
                // empty string comes back when the assembly has none.
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                else
                {
                    return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
                }
            }
        }

        public string AssemblyCompany
        {
            get
            {
                // Same lookup as AssemblyCopyright, for the company attribute; empty string when
                // absent.
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                else
                {
                    return ((AssemblyCompanyAttribute)attributes[0]).Company;
                }
            }
        }

        /// <summary>
        /// Closes the form.
        /// </summary>
        private void cmdOK_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Opens the web page.
        /// </summary>
        private void lnkInternetAddress_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Set before the launch, so the link shows as visited even if starting the URL
                // fails.
                this.lnkInternetAddress.LinkVisited = true;

                // Navigate to a URL
                System.Diagnostics.Process.Start(m_strWTWURL);
            }
            catch (Exception ex)
            {
                // Shows the localized error text and the exception message on separate lines; the
                // dialog stays open.
                MessageBox.Show(Program.g_resMan.GetString("strErrURL") + Environment.NewLine + ex.Message,
                                Program.g_resMan.GetString("strMsgBoxError"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Child components are disposed only on an explicit dispose, not from the finalizer
            // path; the base class is called in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; the placeholder texts set here are all replaced in the constructor, and
        /// the header image is loaded from this form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Update_II.FormAbout));
            this.lblProductName = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblCopyright = new System.Windows.Forms.Label();
            this.lblEMail = new System.Windows.Forms.Label();
            this.lblInternet = new System.Windows.Forms.Label();
            this.lblEMailAddress = new System.Windows.Forms.Label();
            this.lnkInternetAddress = new System.Windows.Forms.LinkLabel();
            this.cmdOK = new System.Windows.Forms.Button();
            this.pbxCaption = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbxCaption)).BeginInit();
            this.SuspendLayout();
            // 
            // lblProductName
            // 
            this.lblProductName.AutoSize = true;
            this.lblProductName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProductName.Location = new System.Drawing.Point(19, 91);
            this.lblProductName.Name = "lblProductName";
            this.lblProductName.Size = new System.Drawing.Size(135, 20);
            this.lblProductName.TabIndex = 0;
            this.lblProductName.Text = "lblProductName";
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new System.Drawing.Point(20, 121);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(52, 13);
            this.lblVersion.TabIndex = 1;
            this.lblVersion.Text = "lblVersion";
            // 
            // lblCopyright
            // 
            this.lblCopyright.AutoSize = true;
            this.lblCopyright.Location = new System.Drawing.Point(20, 144);
            this.lblCopyright.Name = "lblCopyright";
            this.lblCopyright.Size = new System.Drawing.Size(61, 13);
            this.lblCopyright.TabIndex = 2;
            this.lblCopyright.Text = "lblCopyright";
            // 
            // lblEMail
            // 
            this.lblEMail.AutoSize = true;
            this.lblEMail.Location = new System.Drawing.Point(20, 190);
            this.lblEMail.Name = "lblEMail";
            this.lblEMail.Size = new System.Drawing.Size(43, 13);
            this.lblEMail.TabIndex = 4;
            this.lblEMail.Text = "lblEMail";
            // 
            // lblInternet
            // 
            this.lblInternet.AutoSize = true;
            this.lblInternet.Location = new System.Drawing.Point(20, 213);
            this.lblInternet.Name = "lblInternet";
            this.lblInternet.Size = new System.Drawing.Size(53, 13);
            this.lblInternet.TabIndex = 5;
            this.lblInternet.Text = "lblInternet";
            // 
            // lblEMailAddress
            // 
            this.lblEMailAddress.AutoSize = true;
            this.lblEMailAddress.Location = new System.Drawing.Point(131, 190);
            this.lblEMailAddress.Name = "lblEMailAddress";
            this.lblEMailAddress.Size = new System.Drawing.Size(81, 13);
            this.lblEMailAddress.TabIndex = 9;
            this.lblEMailAddress.Text = "lblEMailAddress";
            // 
            // lnkInternetAddress
            // 
            this.lnkInternetAddress.AutoSize = true;
            this.lnkInternetAddress.Location = new System.Drawing.Point(131, 213);
            this.lnkInternetAddress.Name = "lnkInternetAddress";
            this.lnkInternetAddress.Size = new System.Drawing.Size(95, 13);
            this.lnkInternetAddress.TabIndex = 10;
            this.lnkInternetAddress.TabStop = true;
            this.lnkInternetAddress.Text = "lnkInternetAddress";
            this.lnkInternetAddress.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkInternetAddress_LinkClicked);
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(308, 245);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(94, 23);
            this.cmdOK.TabIndex = 11;
            this.cmdOK.Text = "cmdOK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // pbxCaption
            // 
            this.pbxCaption.Image = ((System.Drawing.Image)(resources.GetObject("pbxCaption.Image")));
            this.pbxCaption.InitialImage = null;
            this.pbxCaption.Location = new System.Drawing.Point(-1, -1);
            this.pbxCaption.Name = "pbxCaption";
            this.pbxCaption.Size = new System.Drawing.Size(415, 76);
            this.pbxCaption.TabIndex = 15;
            this.pbxCaption.TabStop = false;
            // 
            // FormAbout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(412, 279);
            this.Controls.Add(this.pbxCaption);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.lnkInternetAddress);
            this.Controls.Add(this.lblEMailAddress);
            this.Controls.Add(this.lblInternet);
            this.Controls.Add(this.lblEMail);
            this.Controls.Add(this.lblCopyright);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblProductName);
            this.Name = "FormAbout";
            this.Text = "FormAbout";
            ((System.ComponentModel.ISupportInitialize)(this.pbxCaption)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
