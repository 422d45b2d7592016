/*
 * Hosts a TabHeader that a plus button fills with tabs, a toggle for the split container's first
 * panel, and a form-level Escape-key handler.
 */
using CaldeVan;

using System;
using System.Windows.Forms;

namespace LorlaTor
{
    public partial class TestForm : Form
    {
        int m_Counter;

        public TestForm()
        {
            InitializeComponent();
            // With KeyPreview set, the form's OnKeyDown sees keys before the focused child does,
            // so Escape shows the box from any control.
            this.KeyPreview = true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Escape)
            {
                MessageBox.Show("escape");
            }
            base.OnKeyDown(e);
        }

        private void BTN_add_Click(object sender, EventArgs e)
        {
            // The post-increment names the first tab "New tab 0", then 1, 2 and so on. Null
            // content leaves Activate and Deactivate with nothing to show or hide.
            this.tabHeader1.AddTab("New tab " + m_Counter++.ToString(), null);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (this.splitContainer1.Panel1Collapsed)
            {
                this.splitContainer1.Panel1Collapsed = false;
                this.splitContainer1.Panel1.Show();
            }
            else
            {
                this.splitContainer1.Panel1Collapsed = true;
                this.splitContainer1.Panel1.Hide();
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
        }
    }
}
