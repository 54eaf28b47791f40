using System.Windows.Forms;

namespace CSTextEditor
{
    /// <summary>
    /// The pretty compiler window that CompilerControl runs in its own thread, holding the
    /// challenge's starter code in its text editor.
    /// </summary>
    public class PrettyCompilerControl : Form
    {
        public TextBox textEditorControl1;

        public PrettyCompilerControl()
        {
            textEditorControl1 = new TextBox();
            textEditorControl1.Multiline = true;
            textEditorControl1.Dock = DockStyle.Fill;
            Controls.Add(textEditorControl1);
        }
    }
}
