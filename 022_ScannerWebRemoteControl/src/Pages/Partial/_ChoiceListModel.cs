/*
 * Holds the data for a list of text choices: the items, which of them are greyed out, and the
 * receiver that clicks are routed to. The receiver's controller name decides the panel color. Five
 * settings controllers mark the list as an input list. Each item is styled by whether its text
 * appears in DisabledItems.
 */
using Microsoft.AspNetCore.Mvc.RazorPages;
using ScannerWebRemoteControl.Utilities;
using System;
using System.Collections.Generic;

namespace ScannerWebRemoteControl.Pages.Partial
{
    public class _ChoiceListModel
    {
        public List<string> Items { get; set; } = new List<string>();
        public List<string> DisabledItems { get; set; } = new List<string>();
        public EventReceiverOptions Receiver { get; set; } = new EventReceiverOptions();

        public string ItemColor
        {
            get
            {
                if (!IsInput)
                {
                    return "color_panel";
                }
                return "color_panel_input";
            }
        }

        public bool IsInput
        {
            get
            {
                // With a null Receiver this yields null, which falls to default and counts as not
                // input.
                switch (Receiver?.Controller)
                {
                    case "Preset" : return true;
                    case "InputSize": return true;
                    case "Resolution" : return true;
                    case "SoftHandling" : return true;
                    case "PositionAfterScan" : return true;
                    default: return false;
                }
            }
        }
        /// <summary>
        /// Looks the item up by index and then checks it by text, so duplicate texts share one
        /// enabled state. An index outside Items throws.
        /// </summary>
        public string ItemTextColor(int i)
        {
            string text = Items[i];
            if (IsEnabled(text))
            {
                return "small_text_light";
            }
            return "small_text_disabled";
        }
        public bool IsEnabled(string text)
        {
           return !DisabledItems.Contains(text);
        }
    }
}
