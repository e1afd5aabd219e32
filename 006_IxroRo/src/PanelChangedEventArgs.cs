/*
 * Event arguments carrying an integer Index and a string Name, both settable.
 */
using System;

namespace IxroRo
{
    public class PanelChangedEventArgs : EventArgs
    {
        public int Index { get; set; }

        public string Name { get; set; }
    }
}
