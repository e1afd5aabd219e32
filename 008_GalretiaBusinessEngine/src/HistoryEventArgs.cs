/*
 * Event data that carries a text and an integer ID, both held in public fields.
 */
using System;

namespace Galretia.BusinessEngine
{
    public class HistoryEventArgs : EventArgs
    {
        public HistoryEventArgs(string text, int id)
        {
            this.text = text;
            this.id = id;
        }
        public string text;
        public int id;
    }
}
