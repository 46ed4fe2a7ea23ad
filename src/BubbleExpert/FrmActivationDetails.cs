/*
 * Shows one licence record in a fixed, read-only window: a name and key passed in by the caller,
 * and eleven string fields of an AppLicense, each in a text box beside a right-aligned caption.
 * The constructor builds the controls through InitializeComponent and then fills them; nothing is
 * written back to the licence object.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BubbleExpert
{
    public class FrmActivationDetails : Form
    {
        private IContainer components;
        private TextBox text_activations;
        private Label label_activations;
        private TextBox text_site_count;
        private Label label_site_count;
        private TextBox text_limit;
        private Label label_limit;
        private TextBox text_customer_email;
        private Label label_customer_email;
        private TextBox text_customer_name;
        private Label label_customer_name;
        private TextBox text_expires;
        private Label label_expires;
        private TextBox text_item_name;
        private Label label_item_name;
        private TextBox text_license_status;
        private Label label_license_status;
        private TextBox text_success;
        private Label label_success;
        private TextBox text_payment_id;
        private Label label_payment_id;
        private Label label_name;
        private TextBox text_key;
        private TextBox text_name;
        private Label label1;
        private Label label_Key;

        /// <summary>
        /// Copies each value straight into its box with no formatting or checks, so licInfo must
        /// not be null or the first field access throws; a null string field just leaves its box
        /// empty.
        /// </summary>
        public FrmActivationDetails(string sName, string sKey, AppLicense licInfo)
        {
            // Has to run before the assignments below, because it is what creates the text boxes
            // they write to.
            InitializeComponent();
            text_name.Text = sName;
            text_key.Text = sKey;
            text_success.Text = licInfo.success;
            text_license_status.Text = licInfo.license;
            text_item_name.Text = licInfo.item_name;
            text_expires.Text = licInfo.expires;
            text_payment_id.Text = licInfo.payment_id;
            text_customer_name.Text = licInfo.customer_name;
            text_customer_email.Text = licInfo.customer_email;
            text_limit.Text = licInfo.license_limit;
            text_site_count.Text = licInfo.site_count;
            text_activations.Text = licInfo.activations_left;
        }

        /// <summary>
        /// Releases the container's components along with the form when disposing is true;
        /// base.Dispose always runs so the window's own resources are freed too.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof (FrmActivationDetails));
            text_activations = new TextBox();
            label_activations = new Label();
            text_site_count = new TextBox();
            label_site_count = new Label();
            text_limit = new TextBox();
            label_limit = new Label();
            text_customer_email = new TextBox();
            label_customer_email = new Label();
            text_customer_name = new TextBox();
            label_customer_name = new Label();
            text_expires = new TextBox();
            label_expires = new Label();
            text_item_name = new TextBox();
            label_item_name = new Label();
            text_license_status = new TextBox();
            label_license_status = new Label();
            text_success = new TextBox();
            label_success = new Label();
            text_payment_id = new TextBox();
            label_payment_id = new Label();
            label_name = new Label();
            text_key = new TextBox();
            text_name = new TextBox();
            label1 = new Label();
            label_Key = new Label();
            SuspendLayout();
            text_activations.Location = new Point(147, 300);
            text_activations.Name = "text_activations";
            text_activations.ReadOnly = true;
            text_activations.Size = new Size(211, 20);
            text_activations.TabIndex = 66;
            label_activations.Location = new Point(26, 303);
            label_activations.Name = "label_activations";
            label_activations.Size = new Size(117, 13);
            label_activations.TabIndex = 67;
            label_activations.Text = "Remaining Activations:";
            label_activations.TextAlign = ContentAlignment.MiddleRight;
            text_site_count.Location = new Point(147, 274);
            text_site_count.Name = "text_site_count";
            text_site_count.ReadOnly = true;
            text_site_count.Size = new Size(211, 20);
            text_site_count.TabIndex = 64;
            label_site_count.Location = new Point(26, 277);
            label_site_count.Name = "label_site_count";
            label_site_count.Size = new Size(117, 13);
            label_site_count.TabIndex = 65;
            label_site_count.Text = "Site Count:";
            label_site_count.TextAlign = ContentAlignment.MiddleRight;
            text_limit.Location = new Point(147, 248);
            text_limit.Name = "text_limit";
            text_limit.ReadOnly = true;
            text_limit.Size = new Size(211, 20);
            text_limit.TabIndex = 62;
            label_limit.Location = new Point(26, 251);
            label_limit.Name = "label_limit";
            label_limit.Size = new Size(117, 13);
            label_limit.TabIndex = 63;
            label_limit.Text = "License Limit:";
            label_limit.TextAlign = ContentAlignment.MiddleRight;
            text_customer_email.Location = new Point(147, 222);
            text_customer_email.Name = "text_customer_email";
            text_customer_email.ReadOnly = true;
            text_customer_email.Size = new Size(211, 20);
            text_customer_email.TabIndex = 60;
            label_customer_email.Location = new Point(26, 225);
            label_customer_email.Name = "label_customer_email";
            label_customer_email.Size = new Size(117, 13);
            label_customer_email.TabIndex = 61;
            label_customer_email.Text = "Customer Email:";
            label_customer_email.TextAlign = ContentAlignment.MiddleRight;
            text_customer_name.Location = new Point(147, 196);
            text_customer_name.Name = "text_customer_name";
            text_customer_name.ReadOnly = true;
            text_customer_name.Size = new Size(211, 20);
            text_customer_name.TabIndex = 58;
            label_customer_name.Location = new Point(26, 199);
            label_customer_name.Name = "label_customer_name";
            label_customer_name.Size = new Size(117, 13);
            label_customer_name.TabIndex = 59;
            label_customer_name.Text = "Customer Name:";
            label_customer_name.TextAlign = ContentAlignment.MiddleRight;
            text_expires.Location = new Point(147, 144);
            text_expires.Name = "text_expires";
            text_expires.ReadOnly = true;
            text_expires.Size = new Size(211, 20);
            text_expires.TabIndex = 56;
            label_expires.Location = new Point(26, 147);
            label_expires.Name = "label_expires";
            label_expires.Size = new Size(117, 13);
            label_expires.TabIndex = 57;
            label_expires.Text = "Expires:";
            label_expires.TextAlign = ContentAlignment.MiddleRight;
            text_item_name.Location = new Point(147, 118);
            text_item_name.Name = "text_item_name";
            text_item_name.ReadOnly = true;
            text_item_name.Size = new Size(211, 20);
            text_item_name.TabIndex = 54;
            label_item_name.Location = new Point(26, 121);
            label_item_name.Name = "label_item_name";
            label_item_name.Size = new Size(117, 13);
            label_item_name.TabIndex = 55;
            label_item_name.Text = "Item Name:";
            label_item_name.TextAlign = ContentAlignment.MiddleRight;
            text_license_status.Location = new Point(147, 92);
            text_license_status.Name = "text_license_status";
            text_license_status.ReadOnly = true;
            text_license_status.Size = new Size(211, 20);
            text_license_status.TabIndex = 52;
            label_license_status.Location = new Point(26, 95);
            label_license_status.Name = "label_license_status";
            label_license_status.Size = new Size(117, 13);
            label_license_status.TabIndex = 53;
            label_license_status.Text = "License Status:";
            label_license_status.TextAlign = ContentAlignment.MiddleRight;
            text_success.Location = new Point(147, 66);
            text_success.Name = "text_success";
            text_success.ReadOnly = true;
            text_success.Size = new Size(211, 20);
            text_success.TabIndex = 50;
            label_success.Location = new Point(26, 69);
            label_success.Name = "label_success";
            label_success.Size = new Size(117, 13);
            label_success.TabIndex = 51;
            label_success.Text = "Success:";
            label_success.TextAlign = ContentAlignment.MiddleRight;
            text_payment_id.Location = new Point(147, 170);
            text_payment_id.Name = "text_payment_id";
            text_payment_id.ReadOnly = true;
            text_payment_id.Size = new Size(211, 20);
            text_payment_id.TabIndex = 48;
            label_payment_id.Location = new Point(26, 173);
            label_payment_id.Name = "label_payment_id";
            label_payment_id.Size = new Size(117, 13);
            label_payment_id.TabIndex = 49;
            label_payment_id.Text = "Payment ID:";
            label_payment_id.TextAlign = ContentAlignment.MiddleRight;
            label_name.AutoSize = true;
            label_name.Location = new Point(-3, -15);
            label_name.Name = "label_name";
            label_name.Size = new Size(38, 13);
            label_name.TabIndex = 69;
            label_name.Text = "Name:";
            text_key.Location = new Point(147, 40);
            text_key.Name = "text_key";
            text_key.ReadOnly = true;
            text_key.Size = new Size(211, 20);
            text_key.TabIndex = 73;
            text_name.Location = new Point(147, 14);
            text_name.Name = "text_name";
            text_name.ReadOnly = true;
            text_name.Size = new Size(211, 20);
            text_name.TabIndex = 72;
            label1.Location = new Point(28, 17);
            label1.Name = "label1";
            label1.Size = new Size(115, 13);
            label1.TabIndex = 71;
            label1.Text = "Name:";
            label1.TextAlign = ContentAlignment.MiddleRight;
            label_Key.Location = new Point(26, 43);
            label_Key.Name = "label_Key";
            label_Key.Size = new Size(117, 13);
            label_Key.TabIndex = 70;
            label_Key.Text = "License Key:";
            label_Key.TextAlign = ContentAlignment.MiddleRight;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(369, 334);
            Controls.Add(text_key);
            Controls.Add(text_name);
            Controls.Add(label1);
            Controls.Add(label_Key);
            Controls.Add(label_name);
            Controls.Add(text_activations);
            Controls.Add(label_activations);
            Controls.Add(text_site_count);
            Controls.Add(label_site_count);
            Controls.Add(text_limit);
            Controls.Add(label_limit);
            Controls.Add(text_customer_email);
            Controls.Add(label_customer_email);
            Controls.Add(text_customer_name);
            Controls.Add(label_customer_name);
            Controls.Add(text_expires);
            Controls.Add(label_expires);
            Controls.Add(text_item_name);
            Controls.Add(label_item_name);
            Controls.Add(text_license_status);
            Controls.Add(label_license_status);
            Controls.Add(text_success);
            Controls.Add(label_success);
            Controls.Add(text_payment_id);
            Controls.Add(label_payment_id);
            Icon = (Icon) componentResourceManager.GetObject("$this.Icon");
            Name = "FrmActivationDetails";
            Text = "License Details";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
