/*
 * Designer for the header panel controls. After base initialization, it checks whether the
 * designed control is a FlowHeaderPanel or a FlowHeaderMultiPanel and registers that control's
 * PanelHeader and PanelMain with the designer under their own names, so each child can be edited
 * at design time. The constructor turns off drag-drop.
 */
using System.ComponentModel;
using System.Windows.Forms.Design;


namespace IxroRo {
    // This is a custom designer to allow the docking of PanelMain/PanelHeader
    // https://stackoverflow.com/questions/14480/can-you-nest-panels-in-vs2005-designer
    internal class FlowHeaderPanelDesigner : ScrollableControlDesigner {
        FlowHeaderPanelDesigner() {
            EnableDragDrop(false);
        }

        public override void Initialize(IComponent component) {
            base.Initialize(component);

            // base.Initialize must run first, because Control is read from the component it
            // stores; any other control type gets no child panels registered.
            if (Control is FlowHeaderPanel) {
                FlowHeaderPanel ctl = component as FlowHeaderPanel;
                EnableDesignMode(ctl.PanelHeader, ctl.PanelHeader.Name);
                EnableDesignMode(ctl.PanelMain, ctl.PanelMain.Name);
            }
            else if (Control is FlowHeaderMultiPanel) {
                FlowHeaderMultiPanel ctl = component as FlowHeaderMultiPanel;
                EnableDesignMode(ctl.PanelHeader, ctl.PanelHeader.Name);
                EnableDesignMode(ctl.PanelMain, ctl.PanelMain.Name);
            }
        }
    }
}
