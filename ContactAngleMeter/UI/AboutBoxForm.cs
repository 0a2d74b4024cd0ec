/*
 * Fills an about dialog from the executing assembly's attributes. The constructor builds the
 * designer controls, then reads each accessor property once and writes its text into the matching
 * label or description box. All accessors but the version share one generic helper that returns
 * the first attribute of a type, or null. The title falls back to the file name; the other
 * attribute-based texts fall back to an empty string.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace ContactAngleMeter.UI
{
    /// <summary>
    /// About box: product name, version, copyright and description from the assembly's attributes.
    /// </summary>
    partial class AboutBoxForm : Form
    {
        public AboutBoxForm()
        {
            // Must run first, because the labels filled below are created here.
            InitializeComponent();
            this.Text = String.Format("About {0}", AssemblyTitle);
            this.labelProductName.Text = AssemblyProduct;
            this.labelVersion.Text = String.Format("Version {0}", AssemblyVersion);
            this.labelCopyright.Text = AssemblyCopyright;
            this.labelCompanyName.Text = AssemblyCompany;
            this.textBoxDescription.Text = AssemblyDescription;
        }

        #region Assembly Attribute Accessors

        private static T Attribute<T>() where T : Attribute
        {
            object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(T), false);
            // Only the first attribute counts; with none, null is returned and each accessor
            // substitutes its fallback.
            return attributes.Length == 0 ? null : (T)attributes[0];
        }

        public string AssemblyTitle
        {
            get
            {
                AssemblyTitleAttribute title = Attribute<AssemblyTitleAttribute>();
                // An empty title counts as missing, so the file-name fallback applies.
                if (title != null && title.Title != "")
                {
                    return title.Title;
                }
                // The path's directory and extension are dropped, e.g. a CodeBase ending in
                // "/App.exe" gives "App".
                return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        public string AssemblyVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public string AssemblyDescription
        {
            get { return Attribute<AssemblyDescriptionAttribute>() == null ? "" : Attribute<AssemblyDescriptionAttribute>().Description; }
        }

        public string AssemblyProduct
        {
            get { return Attribute<AssemblyProductAttribute>() == null ? "" : Attribute<AssemblyProductAttribute>().Product; }
        }

        public string AssemblyCopyright
        {
            get { return Attribute<AssemblyCopyrightAttribute>() == null ? "" : Attribute<AssemblyCopyrightAttribute>().Copyright; }
        }

        public string AssemblyCompany
        {
            get { return Attribute<AssemblyCompanyAttribute>() == null ? "" : Attribute<AssemblyCompanyAttribute>().Company; }
        }
        #endregion
    }
}
