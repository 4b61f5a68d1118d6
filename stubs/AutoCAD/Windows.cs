// Stand-in for AutoCAD: the part of Autodesk.AutoCAD.Windows that the plug-in uses.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.Windows
{
    /// <summary>
    /// A real window that holds the controls added to it, one tab each. Closing the window only
    /// hides it, as closing a palette does.
    /// </summary>
    public class PaletteSet
    {
        internal readonly Form m_form = new Form { Size = new Size(260, 320), ShowInTaskbar = false };
        readonly TabControl m_tabs = new TabControl { Dock = DockStyle.Fill };

        public PaletteSet(string name, Guid toolId)
        {
            m_form.Text = name;
            m_form.Controls.Add(m_tabs);
            m_form.FormClosing += (s, e) =>
            {
                if (e.CloseReason != CloseReason.UserClosing)
                    return;
                e.Cancel = true;
                m_form.Hide();
            };
            Host.Palettes.Add(this);
        }
        public string Text { get { return m_form.Text; } set { m_form.Text = value; } }
        public Icon Icon { get { return m_form.Icon; } set { m_form.Icon = value; } }
        public bool Visible { get { return m_form.Visible; } set { m_form.Visible = value; } }

        public void Add(string name, Control control)
        {
            TabPage page = new TabPage(name);
            control.Dock = DockStyle.Fill;
            page.Controls.Add(control);
            m_tabs.TabPages.Add(page);
        }
    }

    /// <summary>
    /// The stand-in has no drawing window: its drawing editor is the command line on standard
    /// input, which has the input at all times, so Focus has nothing to move.
    /// </summary>
    public class DocumentWindow
    {
        public void Focus() { }
    }

    /// <summary>
    /// Asks for the file on the command line, as AutoCAD does when FILEDIA is 0: it shows the
    /// title and the folder, takes a path relative to that folder or a full one, adds the default
    /// extension to a name without one, and an empty answer cancels.
    /// </summary>
    public class OpenFileDialog
    {
        [Flags]
        public enum OpenFileDialogFlags
        {
            DefaultIsFolder = 16,
            DoNotTransferRemoteFiles = 64,
            NoShellExtensions = 256,
        }

        readonly string m_title, m_folder, m_extension;

        public OpenFileDialog(string title, string defaultName, string extension, string dialogName, OpenFileDialogFlags flags)
        {
            m_title = title;
            m_folder = (flags & OpenFileDialogFlags.DefaultIsFolder) != 0 ? defaultName : Path.GetDirectoryName(defaultName);
            m_extension = extension;
        }
        public string Filename { get; private set; }

        public DialogResult ShowDialog()
        {
            string answer = Host.Prompt(m_title + " <" + m_folder + ">: ");
            if (string.IsNullOrEmpty(answer))
                return DialogResult.Cancel;
            if (Path.GetExtension(answer).Length == 0)
                answer += "." + m_extension;
            Filename = Path.GetFullPath(Path.Combine(m_folder, answer));
            return DialogResult.OK;
        }
    }
}
