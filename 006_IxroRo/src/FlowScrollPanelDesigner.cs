/*
 * Designer for WrapScrollPanel. After base initialization, it registers the control's PanelMain
 * with the designer under its own name so the inner panel can be edited at design time. The
 * constructor turns off drag-drop.
 */
using System.ComponentModel;
using System.Windows.Forms.Design;

namespace IxroRo {
    // This is a custom designer to allow the docking of PanelMain
    // https://stackoverflow.com/questions/14480/can-you-nest-panels-in-vs2005-designer
    internal class FlowScrollPanelDesigner : ScrollableControlDesigner {
        FlowScrollPanelDesigner() {
            EnableDragDrop(false);
        }

        public override void Initialize(IComponent component) {
            base.Initialize(component);

            if (Control is WrapScrollPanel) {
                WrapScrollPanel ctl = component as WrapScrollPanel;
                EnableDesignMode(ctl.PanelMain, ctl.PanelMain.Name);
            }
        }
    }
}
