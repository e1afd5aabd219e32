/*
 * Shows a bordered two-column table of labels listing scan, image adjustment and output file
 * settings.
 */
#region Using Directives

using System.Windows.Forms;
using IxroRo;

#endregion // Using Directives


namespace Galretia.SetupPanel
{
   public partial class SummaryControl : UserControl
   {
      public SummaryControl()
      {
         // Creates every label and adds the bordered panel; without it the control stays empty.
         InitializeComponent();
      }
   } // SummaryControl
} // Galretia.SetupPanel
