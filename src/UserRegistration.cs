/*
 * Shows a fixed notice that downloading to Excel needs the purchased version, with one button
 * whose text callers can change through BtnText before showing it; clicking it tries to open the
 * purchase page in the default browser and then closes the dialog.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace SMS_Export
{
    /// <summary>
    /// Tells the user that this is the unregistered version; its button opens the purchase page.
    /// It unlocks nothing.
    /// </summary>
    public class UserRegistration : Form
    {
        private IContainer components;
        private Label lblUnregistered;
        private Button btnRegister;

        public UserRegistration()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The button's text: "Register" at start, "Buy Now" from Download Excel.
        /// </summary>
        public string BtnText
        {
            get { return btnRegister.Text; }
            set { btnRegister.Text = value; }
        }

        private void btnRegister_Click(object sender, EventArgs e)
        {
            try
            {
                // Process.Start hands the address to the shell; any exception is swallowed, so the
                // dialog still closes below.
                Process.Start("https://shopper.mycommerce.com/checkout/cart/add/PRODUCT_ID");
            }
            catch (Exception) { }
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblUnregistered = new Label();
            this.btnRegister = new Button();
            this.SuspendLayout();
            // 
            // lblUnregistered
            // 
            this.lblUnregistered.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblUnregistered.Location = new Point(20, 20);
            this.lblUnregistered.Name = "lblUnregistered";
            this.lblUnregistered.Size = new Size(360, 60);
            this.lblUnregistered.TabIndex = 0;
            this.lblUnregistered.Text = "This is the unregistered version. Downloading the messages to Excel needs the purchased version.";
            this.lblUnregistered.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // btnRegister
            // 
            this.btnRegister.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnRegister.Location = new Point(145, 95);
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.Size = new Size(110, 32);
            this.btnRegister.TabIndex = 1;
            this.btnRegister.Text = "Register";
            this.btnRegister.UseVisualStyleBackColor = true;
            this.btnRegister.Click += new EventHandler(this.btnRegister_Click);
            // 
            // UserRegistration
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(400, 145);
            this.Controls.Add(this.btnRegister);
            this.Controls.Add(this.lblUnregistered);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserRegistration";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "iPhone SMS BackUp/Extractor";
            this.ResumeLayout(false);
        }
    }
}
