using System.Windows.Forms;

namespace CimSyntaxGen
{
    /// <summary>
    /// a small window showing the state of a long treatment
    /// </summary>
    public class Affiche : Form
    {
        private Label label = new Label();

        public Affiche()
        {
            label.Dock = DockStyle.Fill;
            Controls.Add(label);
        }

        public void newtext(string text)
        {
            label.Text = text;
            Refresh();
        }
    }
}
