using System.Collections.Generic;

namespace ScannerWebRemoteControl
{
    /// <summary>
    /// What one setting tile shows: title, text lines, icon and pin image.
    /// </summary>
    public class SettingOptions
    {
        public SettingOptions()
        {
        }

        public SettingOptions(SettingOptions options)
        {
            Title = options.Title;
            Text = options.Text == null ? null : new List<string>(options.Text);
            Image = options.Image;
            PinImage = options.PinImage;
            SettingType = options.SettingType;
        }

        public string Title { get; set; }
        public List<string> Text { get; set; } = new List<string>();
        public string Image { get; set; }
        public string PinImage { get; set; }
        public SettingType SettingType { get; set; }
    }

    /// <summary>
    /// The page (Controller) and item index (ID) that a tile, choice or pad sends its clicks to.
    /// </summary>
    public class EventReceiverOptions
    {
        public EventReceiverOptions()
        {
        }

        public EventReceiverOptions(EventReceiverOptions options)
        {
            Controller = options.Controller;
            ID = options.ID;
        }

        public string Controller { get; set; }
        public int ID { get; set; }
    }
}
