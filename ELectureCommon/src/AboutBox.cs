using System.Reflection;
using System.Windows.Forms;

namespace ELectureCommon
{
    /// <summary>
    /// The About dialog of the console and the administration: the running program's name and
    /// version.
    /// </summary>
    public partial class AboutBox : Form
    {
        public AboutBox()
        {
            InitializeComponent();
            AssemblyName name = Assembly.GetEntryAssembly().GetName();
            labelProduct.Text = name.Name;
            labelVersion.Text = "Version " + name.Version.ToString();
            Text = "About " + name.Name;
        }
    }
}
