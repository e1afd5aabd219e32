/*
 * Describes one setting tile: which setting it shows, where its clicks go, and how it is colored
 * and laid out in the Bootstrap grid. The copy constructor builds new option objects from the
 * source's, so reassigning the copy's Setting or Receiver leaves the original alone.
 */
using Microsoft.AspNetCore.Mvc.RazorPages;

namespace ScannerWebRemoteControl.Pages.Partial
{
    public class _SettingModel : PageModel
    {
        public _SettingModel()
        {
        }
        public _SettingModel(_SettingModel model)
        {
            IsDummy = model.IsDummy;
            IsInput = model.IsInput;
            ItemWidth = model.ItemWidth;
            ItemOffset = model.ItemOffset;
            Setting = new SettingOptions(model.Setting);
            Receiver = new EventReceiverOptions(model.Receiver);
        }

        public SettingOptions Setting { get; set; } = new SettingOptions();
        public EventReceiverOptions Receiver { get; set; } = new EventReceiverOptions();

        public bool IsDummy { get; set; }
        public bool IsInput { get; set; }
        
        public string ItemColor
        {
            get
            {
                // A dummy tile takes the remote class before the input check, so IsInput has no
                // effect on it. The trailing space is kept in the returned class text.
                if (IsDummy)
                {
                    return "remote ";
                }
                if (!IsInput)
                {
                    return "color_panel";
                }
                return "color_panel_input";
            }
        }
        public int ItemWidth { get; set; } = 6;
        public string ItemNormalBootstrap => $"col-xs-{ItemWidth} col-xs-offset-{ItemOffset} small_text_light";
        /// <summary>
        /// The small layout doubles the width while keeping the offset. The default ItemWidth of 6
        /// gives col-xs-12, a full row, against col-xs-6 in the normal layout.
        /// </summary>
        public string ItemSmallBootstrap => $"col-xs-{2*ItemWidth} col-xs-offset-{ItemOffset} small_text_light";
        public int ItemOffset { get; set; }
    }
}
