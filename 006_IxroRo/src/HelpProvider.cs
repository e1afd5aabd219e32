/*
 * Extends the WinForms help provider so that a control placed directly inside a FlowHeaderPanel
 * takes its help keyword, navigator and string from that panel first, and falls back to its own
 * settings when the panel has none. Setting the help file path also redirects it to a
 * culture-specific copy when one exists.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Threading;

namespace IxroRo {
    /// <summary>
    /// Proporciona Help con extensión de la clase <see cref="HelpProvider"/>
    /// </summary>
    public class HelpProvider : System.Windows.Forms.HelpProvider {

        #region VARIABLES

        /// <summary>
        /// Created by InitializeComponent and disposed in Dispose.
        /// </summary>
        private IContainer components;

        #endregion
        #region CONSTRUCT/DESTRUCT

        protected override void Dispose( bool disposing ) {
            if (disposing && ( components != null )) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>required for Designer support</summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Constructor de la clase <see cref="HelpProvider"/>
        /// </summary>
        public HelpProvider() {
            this.InitializeComponent();
        }

        /// <summary>
        /// Constructor de la clase <see cref="HelpProvider"/>
        /// </summary>
        public HelpProvider( IContainer container ) {
            // Registering with the container lets the container's disposal also dispose this
            // provider.
            container.Add(this);
            this.InitializeComponent();
        }

        #endregion
        #region INTERFACE

        public override string GetHelpKeyword( Control ctl ) {
            string help = string.Empty;
            // The parent's keyword wins; an empty result means the panel has none, so the
            // control's own keyword is used.
            if (ctl.Parent is FlowHeaderPanel) {
                help = base.GetHelpKeyword(ctl.Parent);
            }
            if (string.IsNullOrEmpty(help)) {
                help = base.GetHelpKeyword(ctl);
            }
            return help;
        }

        public override HelpNavigator GetHelpNavigator( Control ctl ) {
            // AssociateIndex serves as the "not set" marker, so a panel explicitly set to
            // AssociateIndex still defers to the control's own navigator.
            HelpNavigator help = HelpNavigator.AssociateIndex;
            if (ctl.Parent is FlowHeaderPanel) {
                help = base.GetHelpNavigator(ctl.Parent);
            }
            if (help.Equals(HelpNavigator.AssociateIndex)) {
                help = base.GetHelpNavigator(ctl);
            }
            return help;
        }

        public override string GetHelpString( Control ctl ) {
            string help = String.Empty;
            // Same parent-first lookup as GetHelpKeyword, with an empty string meaning no help
            // string.
            if (ctl.Parent is FlowHeaderPanel) {
                help = base.GetHelpString(ctl.Parent);
            }
            if (string.IsNullOrEmpty(help)) {
                help = base.GetHelpString(ctl);
            }
            return help;
        }

        /// <summary>
        /// Se invalida para que establezca una ruta de Help en el CurrentUICulture
        /// </summary>
        public override string HelpNamespace {
            get {
                return base.HelpNamespace;
            }
            set {
                // For example, with value "app.chm" and UI culture "es-ES", this gives
                // StartupPath\HelpPacks\es-ES\app.chm. If that file is absent, the value is stored
                // unchanged.
                String newValue = Path.Combine(Application.StartupPath,Path.Combine("HelpPacks", Path.Combine(Thread.CurrentThread.CurrentUICulture.Name, value)));
                if (File.Exists(newValue)) {
                    value = newValue;
                }
                base.HelpNamespace = value;
            }
        }
        #endregion
    }
}
