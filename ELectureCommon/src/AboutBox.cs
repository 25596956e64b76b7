using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ELectureCommon
{
    /// <summary>
    /// The About dialog of the console and the administration: the running program's name and
    /// version.
    /// </summary>
    public partial class AboutBox : Form
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AboutBox()
        {
            InitializeComponent();
            // The program that opens the box.
            AssemblyName name = Assembly.GetCallingAssembly().GetName();
            labelProduct.Text = name.Name;
            labelVersion.Text = "Version " + name.Version.ToString();
            Text = "About " + name.Name;
        }
    }
}
