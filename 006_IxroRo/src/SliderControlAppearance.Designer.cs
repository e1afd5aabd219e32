using System.ComponentModel;

namespace IxroRo
{
    partial class SliderControlAppearance
    {
        private IContainer components = null;
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
