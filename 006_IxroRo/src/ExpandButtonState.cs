/*
 * Lists the two states of an expand button: expanded or collapsed.
 */
using System.Windows.Forms;

namespace IxroRo
{
    public enum ExpandButtonState
    {
        Expanded = 0,
        Collapsed = 1
    }
}
